using AvaloniaControls11.Services.Explanation;
using AvaloniaControls11.Services.Translation;
using System;

namespace AvaloniaControls11.Services
{
    /// <summary>
    /// The <see cref="GlobalService"/> provides a centralized way to access and manage global services within the AvaloniaControls library.
    /// It ensures that services, such as translation and explanation services, are initialized before use.
    /// </summary>
    public class GlobalService
    {
        private static GlobalService? instance;
        private ITranslationService? translationService;
        private IExplanationService? explanationService;

        /// <summary>
        /// Private so that Instance is the only way to obtain the object.
        /// </summary>
        private GlobalService()
        {
        }

        /// <summary>
        /// Gets the singleton instance of the <see cref="GlobalService"/>.
        /// The instance is created lazily upon first access.
        /// </summary>
        public static GlobalService Instance => instance ?? (instance = new GlobalService());

        /// <summary>
        /// This and ExplanationService throw on every read until InitializeServices has run, so a
        /// missing startup call fails at first use instead of as a later null reference.
        /// </summary>
        public ITranslationService TranslationService => translationService ?? throw new Exception("TranslationService is not initialized! Initialize it in InitializeServices method.");

        public IExplanationService ExplanationService => explanationService ?? throw new Exception("ExplanationService is not initialized! Initialize it in InitializeServices method.");

        /// <summary>
        /// Invokes the initialization of services. 
        /// Call this during the startup phase to ensure all services are properly set up and ready to use.
        /// </summary>
        /// <param name="translationService">translationService object service to set</param>
        /// <param name="explanationService">explanationService object service to set</param>
        public void InitializeServices(ITranslationService translationService, IExplanationService explanationService)
        {
            // Each call replaces both providers; passing null makes the matching getter throw
            // again.
            this.translationService = translationService;
            this.explanationService = explanationService;
        }
    }

}
