using System;

namespace BuildingBlocks.Services.Logger
{
    /// <summary>
    /// Turns a device error into a description shown to the user (and logs it).
    /// </summary>
    /// <typeparam name="T">Description type.</typeparam>
    public interface IErrorProvider<T>
    {
        /// <summary>
        /// Describes an error raised by a device call made in a method of the sender.
        /// </summary>
        T GetDeviceErrorDescription(object sender, string methodName, Exception error);
    }
}
