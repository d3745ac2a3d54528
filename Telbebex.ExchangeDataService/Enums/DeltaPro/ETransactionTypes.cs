/*
 * Fixed DeltaPro transaction codes; the values are explicit and out of order, so match them by
 * number.
 */
namespace Telbebex.ExchangeDataService.Enums.DeltaPro
{
    public enum ETransactionTypes
    {
        InternalTurnover = 8,
        ReceivedSupply_WithoutTaxDeductible = 11,
        ReceivedSupply_WithFullTaxDeductible = 12,
        TaxableSupplies_VAT20 = 16,
        TaxableSupplies_VAT0 = 21,
        TaxableSupplies_VAT9 = 20
    }
}
