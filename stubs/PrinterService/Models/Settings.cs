// Stands in for the session-settings models of the printer driver library.
using System.Collections.Generic;
using System.Globalization;
using Common.Enums;
using PrinterService.BasePrinterServices;
using PrinterService.Enums;

namespace PrinterService.Models
{
    /// <summary>
    /// Who prints on which device, in which language and country.
    /// </summary>
    public class SelectedSettingsDevice
    {
        public string UserNumber { get; set; }
        public string UserPassword { get; set; }
        public string UserName { get; set; }
        public string PrinterName { get; set; }
        public string FiscalDevise { get; set; }
        public CultureInfo Language { get; set; }
        public SupportedCountriesEnum SupportedCountriesEnum { get; set; }
    }

    /// <summary>
    /// Settings of a printer session: the selection and the receipt templates.
    /// </summary>
    public class BaseFiscalPrintSettings
    {
        public BaseFiscalPrintSettings(SelectedSettingsDevice settings, IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> templates)
        {
            Settings = settings;
            Templates = templates ?? new Dictionary<SupportedDocumentsEnum, List<TemplateSemantic>>();
        }

        public SelectedSettingsDevice Settings { get; }

        public IDictionary<SupportedDocumentsEnum, List<TemplateSemantic>> Templates { get; }
    }
}
