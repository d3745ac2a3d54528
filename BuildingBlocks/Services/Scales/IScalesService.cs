namespace BuildingBlocks.Services.Scales
{
    /// <summary>
    /// Scales.
    /// </summary>
    /// <typeparam name="T">Type of the scales models.</typeparam>
    public interface IScalesService<T> where T : class
    {
        /// <summary>
        /// Weight on the scales in grams; -1 when it can not be read.
        /// </summary>
        System.Threading.Tasks.Task<int> GetWeightAsync();
    }
}
