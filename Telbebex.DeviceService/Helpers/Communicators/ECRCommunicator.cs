/*
 * Points the shared HTTP communicator at an ECR service on port 7000 of the given address and
 * reports its connection type as Service_ECR.
 */
using Common.Enums;
using Common.Interfaces;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Interfaces;

namespace Telbebex.DeviceService.Helpers.Communicators
{
  /// <summary>
  /// Http communicator for the ECR service
  /// </summary>
  public class ECRCommunicator : HttpCommunicator
  {
    public ECRCommunicator( string ipAddress) : base( ipAddress, 7000 ) { }

    public override SupportedCommunicationEnum ConnectionType { get => SupportedCommunicationEnum.Service_ECR; }
  }
}
