using System;
using BuildingBlocks.Services.Translation;
using Newtonsoft.Json.Converters;

namespace Infrastructure.Services.Activation
{
    /// <summary>
    /// Creates the activation response a server answer is read into, with the translator its error
    /// descriptions need.
    /// </summary>
    public class ActivationResponseCreator : CustomCreationConverter<ActivationResponse>
    {
        private readonly ITranslationService translationService;

        public ActivationResponseCreator(ITranslationService translationService)
        {
            this.translationService = translationService;
        }

        public override ActivationResponse Create(Type objectType) => new ActivationResponse(translationService);
    }
}
