// Replaces the operation-sign enum of the maker's common library. The values are the factors a
// quantity is multiplied with.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Sign of an operation: a sale is positive, a refund negative.
    /// </summary>
    public enum EOperationSigns
    {
        NegativeOperationSign = -1,
        UnknownOperationSign = 0,
        PositiveOperationSign = 1
    }
}
