/*
 * Sets up the CAS AP 15 M/EX scales as one EScalesModels value: serial only, 9600 baud, no parity
 * and the CAS AP exchange protocol.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> CAS AP 15 M/EX model </summary>
    sealed class CAS_AP_15MEX_Model : EScalesModels
    {
        /// <summary>
        /// CAS_APProtocol shares the CAS case in ScalesService.ExtractWeight with the AD, DB and CS
        /// protocols, so its 15-byte replies are read just like the AD models' replies. The
        /// commands and the checkResponse pair are the same as the AD entries.
        /// </summary>
        public CAS_AP_15MEX_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "CAS_AP_15MEX",
                   caption: "CAS AP 15 M/EX",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 9600,
                   parity: Parity.None,
                   scalesExchangeProtocol: EScalesExchangeProtocols.CAS_APProtocol,
                   minimumQuantity: 20,
                   maximumQuantity: 15000,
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
