using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Interfaces;

namespace Telbebex.DeviceService.Helpers.Communicators
{
  /// <summary>
  /// Http communicator for ExternDLL
  /// </summary>
  public class ExternDLLCommunicator : HttpCommunicator
  {
    /// <summary>
    /// The external DLL service listens locally on fixed port 9015.
    /// </summary>
    public ExternDLLCommunicator() : base( "127.0.0.1", 9015 ) { }

    public override SupportedCommunicationEnum ConnectionType { get => SupportedCommunicationEnum.Service_DLL; }
  }
}
