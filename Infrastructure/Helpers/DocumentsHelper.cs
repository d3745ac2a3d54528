using BuildingBlocks.Services.Translation;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Localized labels and names of the printed documents; the translation service is set once by
    /// DocumentService.
    /// </summary>
    public static class DocumentsHelper
    {
        /// <summary>Translation service the labels are taken from.</summary>
        public static ITranslationService TranslationService { get; private set; }

        /// <summary>Sets the translation service the labels are taken from.</summary>
        public static void InitTranslationService(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        /// <summary>Document label of a translation key; the key itself while no service is set.</summary>
        public static string GetDocumentLabel(string key)
        {
            return TranslationService?.LocalizeDocument(key) ?? key;
        }

        /// <summary>Localized name of a document type (e.g. Invoice → "strInvoice").</summary>
        public static string GetDocumentName(EDocumentTypes documentType)
        {
            return GetDocumentLabel(documentType == EDocumentTypes.ProformaInvoice ? "strProformInvoice" : $"str{documentType}");
        }

        /// <summary>Localized "original" / "copy" mark of a printed document.</summary>
        public static string GetDocumentAuthenticityString(EDocumentAuthenticities documentAuthenticity)
        {
            return GetDocumentLabel(documentAuthenticity == EDocumentAuthenticities.Original ? "strOriginal" : "strCopy");
        }
    }
}
