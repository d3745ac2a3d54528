/*
 * Sets up a Massa-K Protocol 100 entry as one EScalesModels value that can be reached over serial
 * (4800 baud, even parity) or over LAN.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> Protocol100 LAN model </summary>
    sealed class Protocol100_LAN_Model : EScalesModels
    {
        /// <summary>
        /// Lan is in supportedProtocols, so ScalesService.SetLanScales accepts this model and opens
        /// a LanCommunicator with only an address and a port, leaving parity unused.
        /// ExtractSamplingResolution and ExtractWeight treat Protocol100Lan the same as protocol 2,
        /// and the command bytes match those of MK_15_TH21.
        /// </summary>
        public Protocol100_LAN_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "Protocol_100_LAN",
                   caption: "Protocol 100 (LAN)",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial, SupportedCommunicationEnum.Lan },
                   defaultBaudRate: 4800,
                   parity: Parity.Even,
                   scalesExchangeProtocol: EScalesExchangeProtocols.Massa_K_Protocol100Lan,
                   minimumQuantity: 100,
                   maximumQuantity: 15000,
                   commandTransferWeightData: new byte[] { 68 },
                   commandSetAutoSend: new byte[] { 72 },
                   getWeightCommands: new byte[][]
                   {
                        new byte[]{ 69 }
                   },
                   checkResponse: new Dictionary<byte[], byte[]>())
        {

        }
    }
}
