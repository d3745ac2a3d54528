using System;
using BuildingBlocks.Services.Translation;
using Newtonsoft.Json.Converters;

namespace Infrastructure.Services.Activation
{
    /// <summary>
    /// Creates the version response a server answer is read into, with the translator its error
    /// descriptions need.
    /// </summary>
    public class VersionResponseCreator : CustomCreationConverter<VersionResponse>
    {
        private readonly ITranslationService translationService;

        public VersionResponseCreator(ITranslationService translationService)
        {
            this.translationService = translationService;
        }

        public override VersionResponse Create(Type objectType) => new VersionResponse(translationService);
    }
}
