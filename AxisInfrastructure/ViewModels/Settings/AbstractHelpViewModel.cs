using AxisInfrastructure.Models;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using System.Collections.Generic;

namespace AxisInfrastructure.ViewModels.Settings
{
    /// <summary>
    /// Class representing data and operations for help page.
    /// </summary>
    public abstract class AbstractHelpViewModel : ViewModelBase
    {
        /// <summary>
        /// Specifies the list of ListboxItemModel containing information about general help content.
        /// </summary>
        private readonly List<HelpModel> helps;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractHelpViewModel"/> class.         
        /// </summary>
        /// <param name="settingsService">Settings service.</param>        
        /// <param name="loggerService">Logger Service instance.</param>
        /// <param name="validationService">Validation service instance.</param>
        /// <param name="translationService">The translation service.</param>
        /// <param name="eventsAggregator">Event aggregator service.</param>
        public AbstractHelpViewModel(
            ISettingsService settingsService,
            ILoggerService loggerService,
            IValidationService validationService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator)
            : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            // The abstract method is called from the base constructor, before the derived
            // constructor body runs. Overrides must not rely on fields that the derived class
            // initialises there.
            this.helps = this.InitHelpsData();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize data for help page.
        /// </summary>
        /// <returns>List of HelpModels.</returns>
        protected abstract List<HelpModel> InitHelpsData();
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the list of ListboxItemModel containing information about general help content of the application.
        /// </summary>        
        public IReadOnlyList<HelpModel> Helps
        {
            get
            {
                // The list is returned as IReadOnlyList over the same instance and is never
                // rebuilt. Help topics are therefore fixed for the life of the view model.
                return this.helps;
            }
        }
        #endregion
    }
}
