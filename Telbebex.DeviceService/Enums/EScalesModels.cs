using Ardalis.SmartEnum;
using Common.Enums;
using Telbebex.DeviceService.Scales.Models;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Telbebex.DeviceService.Enums
{
    /// <summary>
    /// Predefined Scales models
    /// </summary>
    public abstract class EScalesModels : SmartEnum<EScalesModels>
    {
        /// <summary>
        /// Protocol converter модул ELVES EVL-6/15 used for Elicom scales/
        /// </summary>
        public static readonly EScalesModels Evl_6_15 = new Evl_6_15_Model(0);

        /// <summary>
        /// Skin Analyzer MK-15-TH21 used for Elicom scales/
        /// </summary>   
        public static readonly EScalesModels MK_15_TH21 = new MK_15_TH21_Model(1);
        public static readonly EScalesModels Protocol_100_LAN = new Protocol100_LAN_Model(2);

        //https://casglobal.com/hubfs/Datasheet/casterminal_users_manual_1.92_-_rev6.pdf
        public static readonly EScalesModels CAS_AD_2_5 = new CAS_AD_2_5_Model(3);
        public static readonly EScalesModels CAS_AD_5 = new CAS_AD_5_Model(4);
        public static readonly EScalesModels CAS_AD_10 = new CAS_AD_10_Model(5);
        public static readonly EScalesModels CAS_AD_25 = new CAS_AD_25_Model(9);
        public static readonly EScalesModels CAS_AP_6MEX = new CAS_AP_6MEX_Model(6);
        public static readonly EScalesModels CAS_AP_15MEX = new CAS_AP_15MEX_Model(7);
        public static readonly EScalesModels CAS_AP_30MEX_BigTray = new CAS_AP_30MEX_BigTray_Model(8);

        private readonly byte[] checkConnectionCommand;
        private readonly byte[] samplingResolutionCommand;
        private readonly byte[][] weightCommand;
        /// <summary>
        /// The keys are byte arrays, so dictionary lookup compares references; CheckResponse
        /// therefore scans and compares contents.
        /// </summary>
        private readonly Dictionary<byte[], byte[]> weightMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartEnum{TEnum}" /> class.
        /// </summary>
        /// <param name="enumIndex"></param>
        /// <param name="name"></param>
        /// <param name="caption">Scales model</param>
        /// <param name="supportedProtocols">Supported protocols</param>
        /// <param name="defaultBaudRate">Default baud rates</param>
        /// <param name="parity">Parity</param>
        /// <param name="scalesExchangeProtocol">Internal communication protocol</param>
        /// <param name="minimumQuantity">Min available weight in grams</param>
        /// <param name="maximumQuantity">Max available weight in grams</param>
        /// <param name="commandTransferWeightData">The check connection command.</param>
        /// <param name="commandSetAutoSend">The sampling resolution command.</param>
        /// <param name="getWeightCommands">The weight command.</param>
        /// <param name="checkResponse">The weight map.</param>
        protected EScalesModels(int enumIndex, string name, string caption, IList<SupportedCommunicationEnum> supportedProtocols, int defaultBaudRate, Parity parity, EScalesExchangeProtocols scalesExchangeProtocol, ushort minimumQuantity, ushort maximumQuantity, byte[] commandTransferWeightData, byte[] commandSetAutoSend, byte[][] getWeightCommands, Dictionary<byte[], byte[]> checkResponse)
            : base(name, enumIndex)
        {
            ModelName = caption;
            SupportedProtocols = supportedProtocols;
            DefaultBaudRates = defaultBaudRate;
            Parity = parity;
            ExchangeProtocol = scalesExchangeProtocol;
            MinWeight = minimumQuantity;
            MaxWeight = maximumQuantity;
            this.checkConnectionCommand = commandTransferWeightData;
            this.samplingResolutionCommand = commandSetAutoSend;
            this.weightCommand = getWeightCommands;
            this.weightMap = checkResponse;
        }

        /// <summary>
        /// Scales model.
        /// </summary>
        public string ModelName { get; private set; }

        /// <summary>
        /// Scales supported protocols
        /// </summary>
        public IList<SupportedCommunicationEnum> SupportedProtocols { get; private set; }

        /// <summary>
        /// Default baud rates
        /// </summary>
        public int DefaultBaudRates { get; private set; }

        /// <summary>
        /// Parity
        /// </summary>
        public Parity Parity { get; private set; }

        /// <summary>
        /// Internal communication protocol
        /// </summary>
        public EScalesExchangeProtocols ExchangeProtocol { get; private set; }

        /// <summary>
        /// Minimum whight
        /// </summary>
        public ushort MinWeight { get; private set; }

        /// <summary>
        /// Maximum whight
        /// </summary>
        public ushort MaxWeight { get; private set; }

        internal byte[] GetCheckConnectionCommand()
        {
            return checkConnectionCommand;
        }

        internal byte[] GetSamplingResolutionCommand()
        {
            return samplingResolutionCommand;
        }

        internal byte[][] GetWeightCommand()
        {
            return weightCommand;
        }

        /// <summary>
        /// Compares a response with the one mapped to a command. A command with no entry is
        /// accepted with any response.
        /// </summary>
        internal bool CheckResponse(byte[] command, byte[] responce)
        {
            foreach (var pair in weightMap)
            {
                // The first key whose contents match decides the result; any later duplicate keys
                // are never reached.
                if (pair.Key.SequenceEqual(command))
                {
                    return pair.Value.SequenceEqual(responce);
                }
            }
            return true;
    }
    }
}
