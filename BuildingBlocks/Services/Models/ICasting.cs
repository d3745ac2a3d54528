namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A model that is built from other data and converts itself into other models.
    /// </summary>
    /// <typeparam name="T">The model's own interface.</typeparam>
    public interface ICasting<T>
    {
        /// <summary>
        /// Fills the model from the given data and returns it.
        /// </summary>
        T Create(object baseData);

        /// <summary>
        /// Converts the model into another model.
        /// </summary>
        TOut ParseTo<TOut>();
    }
}
