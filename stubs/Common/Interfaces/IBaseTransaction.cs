// Stands in for the card-transaction contract of the device-common library.
namespace Common.Interfaces
{
    /// <summary>
    /// A transaction a card terminal made.
    /// </summary>
    public interface IBaseTransaction
    {
        /// <summary>True when the transaction was approved.</summary>
        bool IsSucceed { get; }
    }
}
