using System;

namespace Telbebex.DeviceService.Exceptions
{
    /// <summary>
    /// Represents an exception thrown when invalid scales model is used.
    /// </summary>
    public sealed class InvalidModelException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidModelException"/> class.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        public InvalidModelException(string modelName) : base($"{modelName} is incorrect device model type.")
        {
            // Keeps the rejected model name as given, separate from the formatted message.
            ModelName = modelName;
        }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        /// <value>
        /// The name of the model.
        /// </value>
        public string ModelName { get; private set; }
    }
}
