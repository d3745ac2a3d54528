/*
 * Sets up the Elicom Evl+ 6/15 scales as one EScalesModels value for serial use at 9600 baud with
 * no parity. ScalesService.ExtractSamplingResolution always gives 1 for its exchange protocol.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> Elicom Evl+ 6/15 model </summary>
    sealed class Evl_6_15_Model : EScalesModels
    {
        /// <summary>
        /// ScalesService.ExtractWeight writes every reply byte except the last as two hex digits
        /// and parses the joined text as a decimal integer. For example, bytes 0x01 0x23 0x45 and a
        /// final byte give 12345. checkResponse is empty here.
        /// </summary>
        public Evl_6_15_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "Evl_6_15",
                   caption: "Evl+ 6/15",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 9600,
                   parity: Parity.None,
                   scalesExchangeProtocol: EScalesExchangeProtocols.ElicomStandart,
                   minimumQuantity: 40,
                   maximumQuantity: 15000,
                   commandTransferWeightData: new byte[] { 170 },
                   commandSetAutoSend: new byte[] { },
                   getWeightCommands: new byte[][]
                   {
                        new byte[]{ 170 }
                   },
                   checkResponse: new Dictionary<byte[], byte[]>())
        {

        }
    }
}
