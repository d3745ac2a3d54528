/*
 * Extends ICommunicator with an awaitable open whose result tells whether the connection is up.
 */
using Common.Interfaces;
using Telbebex.DeviceService.Interfaces;
using System.Threading.Tasks;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    internal interface IAsyncCommunicator : ICommunicator
    {
        Task<bool> OpenAsync();
    }
}
