using Common.Enums;
using Common.Interfaces;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Helpers.Communicators;
using Telbebex.DeviceService.Interfaces;
using PinPadService;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Telbebex.DeviceService
{
    /// <summary>
    /// Model that represents the POS terminal service
    /// </summary>
    public class POSTerminalService : IDisposable
    {
        #region Fileds 

        /// <summary>
        /// POS terminal object
        /// </summary>
        private static POSTerminalService pOSTerminal;

        /// <summary>
        /// POS terminal wait handler
        /// </summary>
        private static readonly AutoResetEvent waitHandler;

        /// <summary>
        /// Timeout timer
        /// </summary>
        private readonly Timer timer;

        /// <summary>
        /// Pin pad service 
        /// </summary>
        private IPinPadService terminalService;

        /// <summary>
        /// Current settings of POS Terminal
        /// </summary>
        private Models.POSTerminalModel curSettings;

        /// <summary>
        /// Communicator
        /// </summary>
        private ICommunicator communicator;

        /// <summary>
        /// Communication history with pin pad
        /// </summary>
        private IList<Models.CommunicationHistoryModel> communicationHistory;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Static constructor for POS Terminal
        /// </summary>
        static POSTerminalService()
        {
            // Starts signalled, so the first Instance call gets through WaitOne without blocking.
            // Every Instance call signals it again in its finally block.
            waitHandler = new AutoResetEvent(true);
        }

        /// <summary>
        /// Class constructor that initializes POS terminal
        /// </summary>
        /// <param name="model">POS terminal settings model</param>
        /// <param name="country">Country being used</param>
        private POSTerminalService(Models.POSTerminalModel model, ECountries country)
        {
            // The 5000 ms timer is started once, at construction. When it fires, ReleaseBlocker
            // stops it and signals waitHandler. It does not restart on later calls.
            this.timer = new Timer(5000);
            this.timer.Elapsed += new ElapsedEventHandler(ReleaseBlocker);
            this.timer.Start();

            // The settings must be copied into the properties before SetTerminalService runs,
            // because the validation and the communicator creation read those properties.
            this.RestoreSettings(model);
            this.SetTerminalService(country);
            // curSettings is set last. Instance compares it with incoming settings to decide
            // whether to reconfigure.
            this.curSettings = model;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets pin pad manufacturer
        /// </summary>
        public IPinPadManufacturer Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets pin pad model
        /// </summary>
        public IDefaultPinPadConfiguration Model { get; set; }

        /// <summary>
        /// Gets or sets pin pad connection protocol
        /// </summary>
        public SupportedCommunicationEnum Protocol { get; set; }

        /// <summary>
        /// Gets or sets serial port
        /// </summary>
        public string SerialPort { get; set; }

        /// <summary>
        /// Gets or sets baud rate
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Gets or sets IP Address
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets IP Port
        /// </summary>
        public int IPPort { get; set; }

        /// <summary>
        /// Gets a value indicating whether pin pad has printer
        /// </summary>
        public bool HasPrinter
        {
            get
            {
                // Reports false when no terminal service exists, which happens when the connection
                // parameters failed validation.
                return this.terminalService is null ? false : this.terminalService.HasPrinter;
            }
        }

        /// <summary>
        /// Gets a value indicating whether pin pad is connected
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // communicator is never reset to null in the shown code. After a failed validation
                // terminalService is null, the call below throws, and the catch turns that into
                // false.
                if (this.communicator != null)
                {
                    try 
                    { 
                        // Any exception from the connection check counts as "not connected".
                        return this.terminalService.IsPinPadConnection(); 
                    }
                    catch { }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets communication history
        /// </summary>
        public IList<Models.CommunicationHistoryModel> CommunicationHistory
        {
            get 
            { 
                // Created on first read, so callers and WarningVisualizer never see null.
                return this.communicationHistory = this.communicationHistory ?? new List<Models.CommunicationHistoryModel>(); 
            }
            private set 
            {
                this.communicationHistory = value; 
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reverts POS terminal settings
        /// to the saved ones
        /// </summary>
        private void RestoreSettings(Models.POSTerminalModel pOSTerminal)
        {
            this.Manufacturer = pOSTerminal.Manufacturer;
            this.Model = pOSTerminal.Model;
            this.Protocol = pOSTerminal.Protocol;
            this.SerialPort = pOSTerminal.SerialPort;
            this.BaudRate = pOSTerminal.BaudRate;
            this.IPAddress = pOSTerminal.IPAddress;
            this.IPPort = pOSTerminal.IPPort;
        }

        /// <summary>
        /// Sets communication settings for POS Terminal
        /// </summary>
        /// <param name="country">Country being used</param>
        private void SetTerminalService(ECountries country)
        {
            // With invalid parameters the existing service is disposed and cleared instead. Pay
            // then returns an empty result, and the other commands return a result carrying the
            // null-reference exception.
            if (DeviceHelper.ValidateConnectionParameters(this.Protocol, this.SerialPort, this.BaudRate, this.IPAddress, this.IPPort))
            {
                // The old service is disposed before a new communicator is built, so only one live
                // service is held at a time. The previous communicator object is replaced without
                // calling Close on it.
                this.terminalService?.Dispose();

                // The service created below receives this communicator, and Dispose closes it.
                this.communicator = DeviceHelper.CreateComunicator(this.Protocol, this.SerialPort, this.BaudRate, this.IPAddress, this.IPPort);

                // Create pin pad settings
                var selectedPinPadSettings = new SelectedSettingsPinPad()
                {
                    SupportedCountriesEnum = Helpers.EnumExtensions.Convert(country),
                    Language = new CultureInfo(country.StateLanguages.First().Alpha2Code),
                    CurrenciCode = (int)country.Currency.NumericCode,
                    TerminalID = this.IPAddress,
                    PinPadName = this.Model.PinPadType,
                    PortName = this.SerialPort,
                    BaudRateConnection = this.BaudRate,
                };

                // The language comes from the country's first state language. If that list is
                // empty, First() throws, and Instance turns the failure into a null return.
                var basePinPadSettings = new BasePinPadSettings(selectedPinPadSettings);

                // Create POS terminal communicator with the defined settings
                this.terminalService = PinPadServices.GetPinPadServices(
                    basePinPadSettings,
                    this.communicator,
                    this.CreateBoricaCommunicator(),
                    this.WarningVisualizer);
            }
            else
            {
                this.terminalService?.Dispose();
                this.terminalService = null;
            }
        }

        /// <summary>
        /// Creates socket communicator
        /// </summary>
        /// <returns>Socket communicator for pin pads that need one, otherwise null</returns>
        private Common.Interfaces.ISocketCommunicator CreateBoricaCommunicator()
        {
            ISocketCommunicator boricaCommunicator;

            // Only the four pin pad types listed below get an additional socket communicator.
            // Every other type receives null.
            var supportedSocket = this.Model.PinPadType;
            switch (supportedSocket)
            {
                case SupportedPinPadsEnum.BORICA:
                case SupportedPinPadsEnum.UPTTPAY:
                case SupportedPinPadsEnum.UPTSOFIA:
                case SupportedPinPadsEnum.UPT40:
                    {
                        boricaCommunicator = new SocketCommunicator();
                        break;
                    }

                default:
                    {
                        boricaCommunicator = null;
                        break;
                    }
            }

            return boricaCommunicator;
        }

        /// <summary>
        /// Warning visualizer
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="messages">Messages with POS terminal</param>
        private void WarningVisualizer(string caption, string[] messages)
        {
            // Only captions containing "<html>" are kept as history. All other warnings from the
            // pin pad service are dropped.
            if (caption.Contains("<html>"))
            {
                // This callback can be invoked from inside a terminal operation. The history list
                // has no locking, so readers on other threads may see it change.
                this.CommunicationHistory.Add(new Models.CommunicationHistoryModel(caption, messages));
            }
        }

        /// <summary>
        /// Release the blocker after the timeout is reached
        /// </summary>
        private static void ReleaseBlocker(object sender, ElapsedEventArgs e)
        {
            // Any non-Timer sender is ignored, so only the timeout timer can release the handle
            // here.
            Timer timer = sender as Timer;
            if (timer is object)
            {
                timer.Stop();
                waitHandler.Set();
            }
        }
        #endregion

        #region Synchronous actions

        /// <summary>
        /// Double initialization safe singleton 
        /// </summary>
        /// <param name="pOSTerminalSettings">POS terminal settings</param>
        /// <param name="country">Country</param>
        /// <returns>POS terminal instance</returns>
        public static POSTerminalService Instance(IDeviceSettings pOSTerminalSettings, ECountries country)
        {
            try
            {
                // This serializes creation and reconfiguration of the shared instance. Because the
                // handle starts signalled and is always set again in finally, the wait only blocks
                // while another Instance call is in progress.
                waitHandler.WaitOne();

                // When settings are null, an existing instance is returned unchanged, and no
                // instance is created if none exists yet.
                if (pOSTerminal != null && pOSTerminalSettings != null)
                {
                    var newSettings = new Models.POSTerminalModel(
                                                        pOSTerminalSettings.Manufacturer,
                                                        pOSTerminalSettings.ModelType,
                                                        pOSTerminalSettings.Protocol,
                                                        pOSTerminalSettings.SerialPort,
                                                        pOSTerminalSettings.BaudRate,
                                                        pOSTerminalSettings.IPAddress,
                                                        pOSTerminalSettings.IPPort);
                    // The comparison decides whether the connection is rebuilt. If
                    // POSTerminalModel does not override the != operator, this compares references
                    // and always differs for a newly built model, so every call would reconfigure.
                    if (pOSTerminal.curSettings != newSettings)
                    {
                        pOSTerminal.curSettings = newSettings;
                        // The fields must be restored before SetTerminalService, which reads them.
                        // Country changes only take effect when the connection settings also
                        // differ.
                        pOSTerminal.RestoreSettings(newSettings);
                        pOSTerminal.SetTerminalService(country);
                    }
                }
                
                if (pOSTerminal == null && pOSTerminalSettings != null)
                {
                    pOSTerminal = new POSTerminalService(
                                            new Models.POSTerminalModel(
                                                        pOSTerminalSettings.Manufacturer,
                                                        pOSTerminalSettings.ModelType,
                                                        pOSTerminalSettings.Protocol,
                                                        pOSTerminalSettings.SerialPort,
                                                        pOSTerminalSettings.BaudRate,
                                                        pOSTerminalSettings.IPAddress,
                                                        pOSTerminalSettings.IPPort),
                                            country);
                }

                return pOSTerminal;
            }
            catch
            {
                // Any failure during creation or reconfiguration is reported as a null instance,
                // so callers must check for null.
                return null;
            }
            finally
            {
                // Signalling here guarantees the next caller is released, even when an exception
                // occurs.
                waitHandler.Set();
            }
        }

        /// <summary>
        /// Pay using POS terminal
        /// </summary>
        /// <param name="amount">Transaction amount</param>
        /// <returns></returns>
        public POSTerminalExecutionResult Pay(decimal amount)
        {
            // Creation of transaction result
            var result = new POSTerminalExecutionResult();

            // If terminal service is initialized
            if (this.terminalService != null)
            {
                // Try to execute the transaction
                try
                {
                    // Result of transaction (data is populated by pin pad)
                    result.LastTransactionData = this.terminalService.MakePayment(amount);
                }

                // Catch the occurred exceptions 
                catch (Exception ex)
                {
                    // Set exception to the result from transaction
                    result.ResultException = new DeviceException(
                        ESupportedDevices.POSTerminal,
                        ex,
                        null,
                        string.Empty,
                        ESupportedCommands.Pay);
                }

                finally
                {
                    // Disconnect
                    this.terminalService.Disconnect();
                }
            }

            // Return transaction result
            return result;
        }
        #endregion

        #region Asynchronous actions

        /// <summary>
        /// Pay asynchronously using POS terminal
        /// </summary>
        /// <param name="amount">Transaction amount</param>
        /// <returns></returns>
        public async Task<POSTerminalExecutionResult> PayAsync(decimal amount)
        {
            // Task.Run offloads the blocking terminal call to the thread pool. The synchronous
            // method already captures errors in the result, so the task does not fault.
            return await Task.Run(() =>
            {
                return this.Pay(amount);
            });
        }

        #endregion

        #region Synchronous actions

        /// <summary>
        /// Get last transaction using POS terminal
        /// </summary>
        /// <returns></returns>
        public POSTerminalExecutionResult GetLastTransactionData()
        {
            // Creation of transaction result
            var result = new POSTerminalExecutionResult();

            // Try to execute the transaction
            try
            {
                // Result of transaction (data is populated by pin pad)
                result.LastTransactionData = this.terminalService.GetLastTransaction();
            }

            // Catch the occurred exceptions 
            catch (Exception ex)
            {
                // Set exception to the result from transaction
                result.ResultException = new DeviceException(
                    ESupportedDevices.POSTerminal,
                    ex,
                    null,
                    string.Empty,
                    ESupportedCommands.GetLastTransaction);
            }

            finally
            {
                // Disconnect
                this.terminalService?.Disconnect();

            }

            // Return transaction result
            return result;
        }
        #endregion
        #region Asynchronous actions

        /// <summary>
        /// Get last transaction asynchronously using POS terminal
        /// </summary>
        /// <returns></returns>
        public async Task<POSTerminalExecutionResult> GetLastTransactionDataAsync()
        {
            // The synchronous method is run on the thread pool. Its errors come back inside the
            // result, not as a faulted task.
            return await Task.Run(() =>
            {
                return this.GetLastTransactionData();
            });
        }

        #endregion

        #region Synchronous actions

        /// <summary>
        /// Get all transactions using POS terminal
        /// </summary>
        /// <returns></returns>
        public POSTerminalExecutionResult GetAllTransactions()
        {
            // Creation of transaction result
            var result = new POSTerminalExecutionResult();

            // Try to execute the transaction
            try
            {
                // Results of all transaction (data is populated by pin pad)
                result.TransactionsList = this.terminalService.GetAllTransactions();
            }

            // Catch the occurred exceptions 
            catch (Exception ex)
            {
                // Set exception to the result from transaction
                result.ResultException = new DeviceException(
                    ESupportedDevices.POSTerminal,
                    ex,
                    null,
                    string.Empty,
                    ESupportedCommands.GetAllTransactions);
            }

            finally
            {
                // Disconnect
                this.terminalService?.Disconnect();
            }

            // Return transaction result
            return result;
        }
        #endregion
        #region Asynchronous actions

        /// <summary>
        /// Get all transaction asynchronously using POS terminal
        /// </summary>
        /// <returns></returns>
        public async Task<POSTerminalExecutionResult> GetAllTransactionsAsynk()
        {
            // The synchronous method is run on the thread pool. Its errors come back inside the
            // result, not as a faulted task.
            return await Task.Run(() =>
            {
                return this.GetAllTransactions();
            });

        }

        #endregion

        #region Synchronous actions

        /// <summary>
        /// Performs the end of day for POS terminal
        /// </summary>
        public POSTerminalExecutionResult EndDayPOSTerminal()
        {
            // Creation of transaction result
            var result = new POSTerminalExecutionResult();

            // Try to execute the transaction
            try
            {
                // Results of all transaction (data is populated by pin pad)
                result.TransactionsList = this.terminalService.EndOfDay();
            }

            // Catch the occurred exceptions 
            catch (Exception ex)
            {
                // Set exception to the result from transaction
                result.ResultException = ex;
            }

            finally
            {
                // Disconnect
                this.terminalService?.Disconnect();
            }

            // Return transaction result
            return result;
        }
        #endregion

        #region Asynchronous actions

        /// <summary>
        /// EOD asynchronously for POS terminal
        /// </summary>
        /// <returns></returns>
        public async Task<POSTerminalExecutionResult> EndDayPOSTerminalAsync()
        {
            // The synchronous method is run on the thread pool. Its errors come back inside the
            // result, not as a faulted task.
            return await Task.Run(() =>
            {
                return this.EndDayPOSTerminal();
            });
        }

        #endregion

        /// <summary>
        /// Forcefuly close the connection with pin pad
        /// </summary>
        public void Disconnect()
        {
            // Does nothing when no terminal service was configured, like the command methods,
            // which use a null-conditional call.
            this.terminalService?.Disconnect();
        }

        #region Interfaces Implementation
        /// <summary>
        /// Dispose POS terminal service 
        /// </summary>
        public void Dispose()
        {
            // The communicator is closed before the service is disposed, and only when a service
            // exists. The timer and the static wait handle are not disposed here.
            if (this.terminalService != null)
            {
                this.communicator?.Close();
                this.terminalService.Dispose();
            }
        }

        #endregion
    }
}
