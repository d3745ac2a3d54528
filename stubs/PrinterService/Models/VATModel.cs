// Stands in for the VAT-group model of the printer driver library.
namespace PrinterService.Models
{
    /// <summary>
    /// A VAT group printed on a receipt line.
    /// </summary>
    public class VATModel
    {
        public VATModel(string code, string name, decimal value)
        {
            Code = code;
            Name = name;
            Percent = value;
        }

        /// <summary>Device code of the group.</summary>
        public string Code { get; }

        /// <summary>Name of the group.</summary>
        public string Name { get; }

        /// <summary>Rate in percent.</summary>
        public decimal Percent { get; }

        public override string ToString() => Name;
    }
}
