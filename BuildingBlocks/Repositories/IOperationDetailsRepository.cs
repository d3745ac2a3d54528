namespace BuildingBlocks.Repositories
{
    /// <summary>
    /// The stored lines of operations.
    /// </summary>
    public interface IOperationDetailsRepository
    {
    }
}
