using Telbebex.CommonLibrary.Enums;

namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A payment type the operations can be paid with.
    /// </summary>
    public interface IBasePaymentType
    {
        int Id { get; }
        string Name { get; }
        EPaymentTypes PaymentType { get; }
    }
}
