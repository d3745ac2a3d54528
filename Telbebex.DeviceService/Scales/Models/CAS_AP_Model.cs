/*
 * Sets up a general CAS AP series entry named "AP_Series" as one EScalesModels value, for serial
 * use at 9600 baud without parity under the CAS AP exchange protocol.
 */
using Common.Enums;
using Telbebex.DeviceService.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Telbebex.DeviceService.Scales.Models
{
    /// <summary> CAS AP series model </summary>
    sealed class CAS_AP_Model : EScalesModels
    {
        /// <summary>
        /// Unlike the sized AP models, this entry passes 0 for both the minimum and the maximum
        /// quantity. Its commands and its checkResponse pair match those of the other CAS entries.
        /// </summary>
        public CAS_AP_Model(int enumIndex)
            : base(enumIndex: enumIndex,
                   name: "AP_Series",
                   caption: "AP series",
                   supportedProtocols: new List<SupportedCommunicationEnum>() { SupportedCommunicationEnum.Serial },
                   defaultBaudRate: 9600,
                   parity: Parity.None,
                   scalesExchangeProtocol: EScalesExchangeProtocols.CAS_APProtocol,
                   minimumQuantity: 0,
                   maximumQuantity: 0,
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
                            new byte [] { 5},//sample resolution command
                            new byte[] { 6}//response
                        }
                   })
        {

        }
    }
}
