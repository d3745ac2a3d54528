namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// An additional code (barcode) of an item in another measure: one <see cref="Measure"/> holds
    /// <see cref="Multiplier"/> units of the item's main measure.
    /// </summary>
    public interface IBaseItemCode
    {
        int Id { get; }
        string Code { get; }
        string Measure { get; }
        double Multiplier { get; }
    }
}
