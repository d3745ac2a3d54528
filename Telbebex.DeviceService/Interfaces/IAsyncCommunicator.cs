/*
 * Declares a disposable communicator with asynchronous open and close, a read bounded by a
 * timeout, and a synchronous write.
 */
using System;
using System.Threading.Tasks;

namespace Telbebex.DeviceService.Interfaces
{
    internal interface IAsyncCommunicator : IDisposable
    {
        Task<bool> OpenCommunicatorAsync();
        void Write(byte[] command);
        Task<byte[]> ReadAsync(int timeOut);
        Task<bool> CloseCommunicatorAsync();
    }
}
