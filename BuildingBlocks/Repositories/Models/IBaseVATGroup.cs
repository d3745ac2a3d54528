namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// A VAT group: the fiscal code the device prints (e.g. "Б") and its rate in percent.
    /// </summary>
    public interface IBaseVATGroup
    {
        int Id { get; }
        string Name { get; }
        string Code { get; }
        decimal Value { get; }
    }
}
