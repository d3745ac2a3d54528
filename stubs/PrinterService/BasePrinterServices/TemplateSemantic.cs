// Stands in for the receipt-template engine of the printer driver library: a parsed template line.
using PrinterService.Models.Templates;

namespace PrinterService.BasePrinterServices
{
    /// <summary>
    /// One line of a receipt template: text with {Field} places.
    /// </summary>
    public class TemplateSemantic
    {
        public TemplateSemantic(ETemplateLineKinds kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        /// <summary>How the line is repeated.</summary>
        public ETemplateLineKinds Kind { get; }

        /// <summary>The line with its {Field} places.</summary>
        public string Text { get; }
    }
}
