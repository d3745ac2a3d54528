using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Helpers.ScalesCommunicators;
using Telbebex.DeviceService.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Telbebex.DeviceService
{
    /// <summary> Represent service for communication with scales </summary>
    public class ScalesService : IDisposable
    {
        #region Private fields
        /// <summary> Current scales model </summary>
        private EScalesModels scalesModel = null;

        /// <summary> Object for communication with the scales </summary>
        private IAsyncCommunicator communicator = null;
        #endregion Private fields

        #region Public Methods

        /// <summary> Setup communicator for communication with scales over serial port </summary>
        /// <param name="scales"> Scales model </param>
        /// <param name="portName"> Name of scales port </param>
        /// <param name="baudRate"> Communication port speed </param>
        public void SetSerialScales(EScalesModels scales, string portName, int baudRate)
        {
            // Check if scales support given protocol
            if (!scales.SupportedProtocols.Contains(Common.Enums.SupportedCommunicationEnum.Serial))
                throw new UnsupportedProtocolException(Common.Enums.SupportedCommunicationEnum.Serial);

            // The model is stored only after the protocol check passes, so a rejected call leaves
            // the previous model and communicator in place.
            this.scalesModel = scales;

            // The previous communicator is disposed before it is replaced, so switching scales
            // does not leave the old port or connection held open.
            if (this.communicator != null)
                this.communicator.Dispose();

            // The parity comes from the model, so the model must be stored before this line runs.
            this.communicator = new SocketCommunicator(portName, baudRate, this.scalesModel.Parity);
        }

        /// <summary> Setup communicator for communication with scales over LAN </summary>
        /// <param name="scales"> Scales model </param>
        /// <param name="iPAddress"> IP address of scales </param>
        /// <param name="iPPort"> IP port of scales </param>
        public void SetLanScales(EScalesModels scales, string iPAddress, int iPPort)
        {
            // Check if scales support given protocol
            if (!scales.SupportedProtocols.Contains(Common.Enums.SupportedCommunicationEnum.Lan))
                throw new UnsupportedProtocolException(Common.Enums.SupportedCommunicationEnum.Lan);

            // The model is stored only after the LAN check passes, so a rejected call keeps the
            // earlier setup.
            this.scalesModel = scales;

            // The old communicator is released before a new one is created, so at most one port or
            // connection is held at a time.
            if (this.communicator != null)
                this.communicator.Dispose();

            this.communicator = new LanCommunicator(iPAddress, iPPort);
        }

        /// <summary> Check connection to scales </summary>
        /// <param name="timeOut"> TimeOut (in milliseconds) for waiting response from scales </param>
        /// <returns> True if response is received , otherwise - false </returns>
        public async Task<bool> CheckConnectionAsync(int timeOut)
        {
            // One of the Set*Scales methods must run first, since this uses the communicator and
            // the model they set.
            try
            {
                // The scale counts as connected only if the port opens and a non-empty reply
                // arrives within the timeout. The content of the reply is not checked.
                if (await this.communicator.OpenCommunicatorAsync() == true)
                {
                    this.communicator.Write(this.scalesModel.GetCheckConnectionCommand());
                    var response = await this.communicator.ReadAsync(timeOut);
                    return response.Length > 0;
                }
                else
                    return false;
            }
            catch
            {
                // Any failure, such as a port error, a timeout or a write error, is reported as no
                // connection rather than thrown.
                return false;
            }
            finally
            {
                // The communicator is closed after every check, whether it succeeded or failed, so
                // it is never left open between calls.
                await this.communicator.CloseCommunicatorAsync();
            }
        }

        /// <summary> Get weight from scales </summary>
        /// <param name="timeOut"> TimeOut (in milliseconds) for waiting response from scales </param>
        /// <returns> Scale weight in grams, if the weight can't be read returns -1 </returns>
        public async Task<int> GetWeightAsync(int timeOut, MidpointRounding weightRounding = MidpointRounding.AwayFromZero)
        {
            // Every failure path returns -1, and that includes exceptions from the extract helpers
            // for protocols they do not handle.
            try
            {
                if (await this.communicator.OpenCommunicatorAsync() == true)
                {
                    var getSamplingResolutionCommand = this.scalesModel.GetSamplingResolutionCommand();
                    // Without a resolution command the raw weight is used as-is (factor 1).
                    decimal samplingResolution = 1;
                    byte[] response = null;
                    // A null or empty resolution command skips the query entirely.
                    if (getSamplingResolutionCommand != null && getSamplingResolutionCommand.Length > 0)
                    {
                        this.communicator.Write(getSamplingResolutionCommand);
                        response = await this.communicator.ReadAsync(timeOut);
                        if (!ExtractSamplingResolution(response, out samplingResolution))
                            return -1;
                    }

                    // The commands run in order and each reply must pass the model's check. Only
                    // the reply to the last command is parsed as the weight.
                    foreach (var command in this.scalesModel.GetWeightCommand())
                    {
                        this.communicator.Write(command);
                        response = await this.communicator.ReadAsync(timeOut);
                        if (!this.scalesModel.CheckResponse(command, response))
                            return -1;
                    }

                    int weight = 0;
                    // A null response here means the model sent no weight commands and no
                    // resolution query, so there is no reading.
                    if (response == null || !ExtractWeight(response, out weight))
                        return -1;

                    // The raw value is scaled to grams and then rounded. For example, raw 1234 at
                    // resolution 0.1 gives 123.4, which rounds to 123.
                    return (int)Math.Round(weight * samplingResolution, 0, weightRounding);
                }
                else
                    return -1;
            }
            catch
            {
                return -1;
            }
            finally
            {
                // The communicator is closed after every read, including failed or thrown ones.
                await this.communicator.CloseCommunicatorAsync();
            }
        }

        #region Helpers

        /// <summary> Extract scales sampling resolution by predefined format </summary>
        /// <param name="data"> Raw data for extract </param>
        /// <param name="samplingResolution"> Extracted sampling resolution </param>
        /// <returns> True if extract successfully completed, otherwise false </returns>
        internal bool ExtractSamplingResolution(byte[] data, out decimal samplingResolution)
        {
            // For Massa_K_Protocol2 the resolution code is read from the second byte of the reply.
            // Protocols with no handling here fall through to the throw.
            switch (this.scalesModel.ExchangeProtocol)
            {

                case EScalesExchangeProtocols.ElicomStandart:
                    samplingResolution = 1;
                    return true;

                // The Protocol 100 LAN model sends the same commands as protocol 2, so its replies
                // are read the same way.
                case EScalesExchangeProtocols.Massa_K_Protocol2:
                case EScalesExchangeProtocols.Massa_K_Protocol100Lan:
                    if (data.Length > 1)
                    {
                        // Code 0 gives 1, 1 gives 0.1, 4 gives 10, and 5 or 6 give 100. Any other
                        // code is rejected with factor 1.
                        switch (data[1])
                        {
                            case 0:
                                samplingResolution = 1;
                                break;
                            case 1:
                                samplingResolution = 0.1m;
                                break;
                            case 4:
                                samplingResolution = 10;
                                break;
                            case 5:
                            case 6:
                                samplingResolution = 100;
                                break;
                            default:
                                samplingResolution = 1;
                                return false;
                        }
                        return true;
                    }
                    else
                    {
                        samplingResolution = 1;
                        return false;
                    }

                case EScalesExchangeProtocols.CAS_APProtocol:

                    break;

                case EScalesExchangeProtocols.CAS_ADProtocol:

                    break;

                case EScalesExchangeProtocols.CAS_DBProtocol:

                    break;

                case EScalesExchangeProtocols.CAS_CSProtocol:

                    break;
            }
            // The exception is caught by GetWeightAsync, which turns it into -1.
            throw new NotSupportedException();
          }

         /// <summary> Extract scales weight by predefined format </summary>
        /// <param name="data"> Raw data for extract </param>
        /// <param name="weight"> Extracted weight </param>
        /// <returns> True if extract successfully completed, otherwise false </returns>
        internal bool ExtractWeight(byte[] data, out int weight)
        {
            string sWeight = string.Empty;
            int extractedWeight = 0;
            switch (this.scalesModel.ExchangeProtocol)
            {
                #region Elicom

                case EScalesExchangeProtocols.ElicomStandart:
                    {
                        // The trailing byte is excluded. Each remaining byte is written as two hex
                        // digits, and the joined digits are read as a decimal number, so bytes
                        // 0x01 0x23 0x45 plus a trailing byte give 12345.
                        for (int i = 0; i < data.Length - 1; i++)
                            sWeight += String.Format("{0:X2} ", data[i]);

                        // This fails when the reply has one byte or fewer, or when any digit is A
                        // to F.
                        if (String.IsNullOrEmpty(sWeight) ||
                            !int.TryParse(sWeight.Replace(" ", ""), out extractedWeight))
                        {
                            weight = 0;
                            return false;
                        }
                        weight = extractedWeight;
                        return true;
                    }

                #endregion

                #region Massa_K

                case EScalesExchangeProtocols.Massa_K_Protocol2:
                case EScalesExchangeProtocols.Massa_K_Protocol100Lan:
                    {
                        // The reply must be exactly two bytes long.
                        if (data.Length == 2)
                        {
                            int[] array = new int[1];
                            // Only the low 15 bits are kept: byte 0 is the low byte and the top
                            // bit of byte 1 is dropped. For example, 0x10 0x27 gives 10000.
                            BitArray ba = new BitArray(15);
                            int cnt = 0;
                            for (int i = 0; i < data.Length; i++)
                                for (int j = 0; cnt < ba.Length && j < 8; j++, cnt++)
                                {
                                    int val = (data[i] >> j) & 1;
                                    ba.Set(cnt, Convert.ToBoolean(val));
                                }

                            ba.CopyTo(array, 0);
                            weight = array[0];
                            return true;
                        }
                        else
                        {
                            weight = 0;
                            return false;
                        }
                    }

                #endregion

                #region CAS

                case EScalesExchangeProtocols.CAS_APProtocol:
                case EScalesExchangeProtocols.CAS_ADProtocol:
                case EScalesExchangeProtocols.CAS_DBProtocol:
                case EScalesExchangeProtocols.CAS_CSProtocol:
                    {
                        // The reply must be exactly 15 ASCII bytes, and the third character must
                        // be 'S'. Otherwise the reading is rejected.
                        if (data.Length == 15)
                        {
                            char[] resultData = Encoding.ASCII.GetChars(data);
                            if (resultData[2] == 'S')
                            {
                                // The reading is multiplied by 1000 to get grams. When the second
                                // byte is the value 1, the factor becomes 453.592 instead.
                                decimal resultMultiplier = 1000;

                                // Convert basic weight units
                                if (resultData[1] == 1)
                                    resultMultiplier *= 453592 / (decimal)Math.Pow(10, 6);

                                // A '-' in the fourth character makes the weight negative.
                                if (resultData[3] == '-')
                                    resultMultiplier *= -1;

                                decimal result;
                                // Characters 4 to 9 hold the number, which is parsed with the
                                // invariant culture (the scales send a point whatever the PC culture). For example, "01.250" gives 1250 g.
                                for (int i = 4; i < 10; i++)
                                    sWeight += resultData[i];

                                if (decimal.TryParse(sWeight, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result))
                                {
                                    weight = (int)Math.Round(result * resultMultiplier, 0, MidpointRounding.AwayFromZero);
                                    return true;
                                }
                            }
                        }
                        weight = 0;
                        return false;
                    }

                #endregion

                default:
                    throw new NotSupportedException();
            }
        }
        #endregion Helpers
        #endregion Public Methods

        #region interface IDisposable implementation

        /// <summary> Release the communicator </summary>
        public void Dispose()
        {
            if (this.communicator != null)
                this.communicator.Dispose();
        }
        #endregion
    }
}
