/*
 * Sets up the CAS AD-10 scales as one EScalesModels value: serial only, 9600 baud, no parity and
 * the CAS AD exchange protocol. ScalesService.ExtractWeight accepts only a 15-byte reply from it,
 * with 'S' at index 2, and multiplies the number by 1000.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> CAS AD-10 model </summary>
    sealed class CAS_AD_10_Model : EScalesModels
    {
        /// <summary>
        /// Serial is the only entry in supportedProtocols, so ScalesService.SetLanScales throws
        /// UnsupportedProtocolException for this model. Of the two commands, only the
        /// sample-resolution command has a paired reply (6) in checkResponse.
        /// </summary>
        public CAS_AD_10_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "CAS_AD_10",
                   caption: "CAS AD-10",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 9600,
                   parity: Parity.None,
                   scalesExchangeProtocol: EScalesExchangeProtocols.CAS_ADProtocol,
                   minimumQuantity: 40,
                   maximumQuantity: 10000,
                   commandTransferWeightData: new byte[] { 5 },
                   commandSetAutoSend: new byte[] { },
                   getWeightCommands: new byte[][]
                   {
                        new byte[]{ 5 },//sample resolution
                        new byte[]{ 17 }//weight
                   },
                   checkResponse: new Dictionary<byte[], byte[]>
                   {
                        {
                            new byte[]{ 5},//sample resolution command
                            new byte[]{ 6}//response
                        }
                   })
        {

        }
    }
}
