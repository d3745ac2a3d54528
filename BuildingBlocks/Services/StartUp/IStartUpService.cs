namespace BuildingBlocks.Services.StartUp
{
    /// <summary>
    /// Work done when the program starts.
    /// </summary>
    public interface IStartUpService
    {
    }
}
