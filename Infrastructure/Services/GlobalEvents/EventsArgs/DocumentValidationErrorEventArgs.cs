using System;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when a document number or date fails validation.
    /// </summary>
    public class DocumentValidationErrorEventArgs : EventArgs
    {
        public DocumentValidationErrorEventArgs(string message, EDocumentTypes documentType)
        {
            Message = message;
            DocumentType = documentType;
        }

        /// <summary>Localized validation message.</summary>
        public string Message { get; }

        /// <summary>Type of the document being validated.</summary>
        public EDocumentTypes DocumentType { get; }
    }
}
