/*
 * Adds an optional wait in milliseconds; LanCommunicatorAsync.Open uses 6000 when it is null.
 */
using Common.Interfaces;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    public interface ICommunicatorExtensions
    {
        int? WriteTimeOut { get; set; }
    }
}
