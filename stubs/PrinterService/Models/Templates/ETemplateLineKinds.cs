// Stands in for the template model of the printer driver library: how a template line is repeated.
namespace PrinterService.Models.Templates
{
    /// <summary>
    /// Kinds of receipt template lines.
    /// </summary>
    public enum ETemplateLineKinds
    {
        /// <summary>Printed once.</summary>
        Text,
        /// <summary>Printed once for each receipt line ({Item.…} fields).</summary>
        Item,
        /// <summary>Printed once for each payment ({Payment.…} fields).</summary>
        Payment
    }
}
