namespace BuildingBlocks.Services.Scales
{
    /// <summary>
    /// Scales.
    /// </summary>
    /// <typeparam name="T">Type of the scales models.</typeparam>
    public interface IScalesService<T> where T : class
    {
    }
}
