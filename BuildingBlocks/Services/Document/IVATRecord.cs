namespace BuildingBlocks.Services.Document
{
    /// <summary>
    /// One VAT rate of a document with its base and sum.
    /// </summary>
    public interface IVATRecord
    {
        /// <summary>
        /// VAT rate.
        /// </summary>
        float VATRate { get; }

        /// <summary>
        /// Taxable amount.
        /// </summary>
        double VATBase { get; }

        /// <summary>
        /// VAT amount.
        /// </summary>
        double VATSum { get; }

        /// <summary>
        /// Adds the base and sum of another record of the same rate.
        /// </summary>
        void Increase(IVATRecord newVat);
    }
}
