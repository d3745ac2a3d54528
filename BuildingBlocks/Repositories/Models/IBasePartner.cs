namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A stored partner (customer or supplier). The partner with Id 1 is the base partner that can
    /// not be deleted.
    /// </summary>
    public interface IBasePartner
    {
        int Id { get; }
        string Name { get; }
        string Principal { get; }
        string City { get; }
        string Address { get; }
        string Phone { get; }
        string Email { get; }
        string TaxNumber { get; }
        string VATNumber { get; }
        string BankName { get; }
        string BankBIC { get; }
        string IBAN { get; }
        string DiscountCard { get; }
        IBaseGroup Group { get; }
    }
}
