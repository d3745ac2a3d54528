/*
 * Sets up the CAS AD-2.5 scales as one EScalesModels value: serial only, 9600 baud, no parity and
 * the CAS AD exchange protocol, with the smallest quantity range of the AD entries.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> CAS AD-2.5 model </summary>
    sealed class CAS_AD_2_5_Model : EScalesModels
    {
        /// <summary>
        /// In ScalesService.ExtractWeight, a character with code 1 at index 1 of the reply scales
        /// the 1000 multiplier by 0.453592. For example, "02.000" then gives 907.184, which rounds
        /// to 907.
        /// </summary>
        public CAS_AD_2_5_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "CAS_AD_2_5",
                   caption: "CAS AD-2.5",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 9600,
                   parity: Parity.None,
                   scalesExchangeProtocol: EScalesExchangeProtocols.CAS_ADProtocol,
                   minimumQuantity: 10,
                   maximumQuantity: 2500,
                   commandTransferWeightData: new byte[] { 5 },
                   commandSetAutoSend: new byte[] { },//auto send not supported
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
