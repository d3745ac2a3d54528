using System;
using Telbebex.CommonLibrary.Enums;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when an action on a nomenclature (item, group, partner) is refused because it is in use.
    /// </summary>
    public class ProhibitedNomenclatureActivityEventArgs : EventArgs
    {
        public ProhibitedNomenclatureActivityEventArgs(string message, ENomenclatures nomenclature)
        {
            Message = message;
            Nomenclature = nomenclature;
        }

        /// <summary>Localized reason of the refusal.</summary>
        public string Message { get; }

        /// <summary>The kind of nomenclature the refusal is about.</summary>
        public ENomenclatures Nomenclature { get; }
    }
}
