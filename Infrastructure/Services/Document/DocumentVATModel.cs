/*
 * Accumulates a VAT base and a VAT amount for one VAT rate.
 */
namespace Infrastructure.Services.Document
{
    public class DocumentVATModel : BuildingBlocks.Services.Document.IVATRecord
    {
        public DocumentVATModel(float vATRate, double vATBase, double vATSum)
        {
            VATRate = vATRate;
            VATBase = vATBase;
            VATSum = vATSum;
        }

        public float VATRate { get; private set; }
        public double VATBase { get; private set; }
        public double VATSum { get; private set; }

        /// <summary>
        /// Both overloads add to the totals but leave VATRate unchanged, so only records of the
        /// same rate should be merged. Example: base 100 and sum 21, plus 50 and 10.5, gives 150
        /// and 31.5.
        /// </summary>
        public void Increase(double vatBase, double vatSum)
        {
            VATBase += vatBase;
            VATSum += vatSum;
        }

        public void Increase(BuildingBlocks.Services.Document.IVATRecord newVat)
        {
            VATBase += newVat.VATBase;
            VATSum  += newVat.VATSum;
        }
    }
}
