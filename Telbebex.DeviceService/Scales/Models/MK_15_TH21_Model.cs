/*
 * Sets up the Massa-K MK-15-TH21 scales as one EScalesModels value: serial at 4800 baud with even
 * parity and Massa-K protocol 2.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> MK_15_TH21_Model </summary>
    sealed class MK_15_TH21_Model : EScalesModels
    {
        /// <summary>
        /// ScalesService.ExtractWeight needs a reply of exactly 2 bytes and reads its low 15 bits
        /// as the weight. For example, 0xE8 0x03 gives 1000. In ExtractSamplingResolution, byte 1
        /// of 0, 1, 4, 5 or 6 gives 1, 0.1, 10 or 100, and any other value fails.
        /// </summary>
        public MK_15_TH21_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "MK_15_TH21",
                   caption: "MK-15-TH21",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 4800,
                   parity: Parity.Even,
                   scalesExchangeProtocol: EScalesExchangeProtocols.Massa_K_Protocol2,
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
