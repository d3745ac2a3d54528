namespace BuildingBlocks.Services.Protective
{
    /// <summary>
    /// Licence protection of the program.
    /// </summary>
    public interface IProtectiveService
    {
    }
}
