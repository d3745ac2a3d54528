using System;
using Infrastructure.Enums;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when a nomenclature field fails validation; the field lets the view mark it.
    /// </summary>
    public class NomenclatureValidationErrorEventArgs : EventArgs
    {
        public NomenclatureValidationErrorEventArgs(string message, EValidatedNomenclatureFields field)
        {
            Message = message;
            Field = field;
        }

        /// <summary>Localized validation message.</summary>
        public string Message { get; }

        /// <summary>The invalid field.</summary>
        public EValidatedNomenclatureFields Field { get; }
    }
}
