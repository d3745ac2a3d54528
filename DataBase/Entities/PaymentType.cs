/*
 * Id is the EPaymentTypes value itself, set by hand rather than generated; the interface member
 * casts it back to the enum.
 */
using BuildingBlocks.Repositories.Models;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Entities
{
    /// <summary>
    /// A payment type row.
    /// </summary>
    public class PaymentType : IBasePaymentType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        EPaymentTypes IBasePaymentType.PaymentType => (EPaymentTypes)Id;
    }
}
