namespace BuildingBlocks.Services.Models
{
    /// <summary>
    /// A model that can be cloned and can copy the data of another one.
    /// </summary>
    public interface IClone<T>
    {
        /// <summary>
        /// A copy of the model.
        /// </summary>
        T Clone();

        /// <summary>
        /// Takes over the data of another model.
        /// </summary>
        void Copy(T data);
    }
}
