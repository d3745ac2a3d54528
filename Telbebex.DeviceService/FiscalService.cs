/*
 * Wraps a configured receipt printer or fiscal device in one object that opens a device session
 * for each operation and, for the print, report and cash operations, reports the outcome as a
 * FiscalExecutionResult instead of throwing. The static Instance factory builds a FiscalModel from
 * IDeviceSettings under a process-wide lock. The constructor then copies the model's settings and
 * creates the communicator and the IPrinterService that every operation forwards to. Operations
 * use PrinterEnabled as a busy flag, call the device service and wrap failures in DeviceException
 * together with the last message captured by the UserInterventionRequired callback. Their finally
 * blocks close the connection and restore the flag. UniqueSaleNumber must hold a positive value
 * before receipts are sent, and fiscal receipts advance it after each successful print.
 */
using Common.Enums;
using Common.Interfaces;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.CustomTypes;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Helpers.Communicators;
using Telbebex.DeviceService.Interfaces;
using Telbebex.DeviceService.Models;
using PinPadService.Interfaces;
using PrinterService;
using PrinterService.Enums;
using PrinterService.Helpers;
using PrinterService.Interfaces;
using PrinterService.Models;
using PrinterService.Models.Templates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Telbebex.DeviceService
{
    public class FiscalService : IDisposable
    {
        /// <summary>
        /// Eight-character placeholder serial numbers, each a two-letter prefix followed by six
        /// zeros, set once in the static constructor. SetSerialNumber and FixPrintingResult assign
        /// the AlgoBox, system-printer and non-fiscal ones instead of asking the device, and the
        /// static helpers at the end build receipt numbers from the default and system-printer
        /// ones.
        /// </summary>
        private static readonly string defaultSerialNumber;
        private static readonly string systemPrinterSerialNumber;
        private static readonly string algoBoxSerialNumber;
        private static readonly string nonFiscalDeviceSerialNumber;
        /// <summary>
        /// Created signalled, so the first WaitOne in Instance passes at once. Because it is
        /// static, it then admits one caller at a time across all instances, and each caller's
        /// finally block calls Set to let the next one in.
        /// </summary>
        private static readonly AutoResetEvent waitHandler = new AutoResetEvent(true);

        /// <summary>
        /// Built in the constructor from the printer type and receipt provider. SetFiscalService
        /// hands its templates to the device service, so it must exist before that call.
        /// </summary>
        private readonly ReceiptTemplatesGenerator templatesGenerator;
        private readonly ECountries currentCountry;
        /// <summary>
        /// The device-specific service that every operation forwards to. Each time SetFiscalService
        /// runs, it disposes this service and replaces it.
        /// </summary>
        private IPrinterService fiscalService;
        static FiscalService()
        {
            // Each value is a two-character prefix plus six zero digits, e.g. "SP" + "000000"
            // gives "SP000000"; the default one uses the letter O twice, not the digit zero.
            defaultSerialNumber = new string('O', 2) + new string('0', 6);
            systemPrinterSerialNumber = $"SP" + new string('0', 6);
            algoBoxSerialNumber = $"AB" + new string('0', 6);
            nonFiscalDeviceSerialNumber = $"NF" + new string('0', 6);
        }
        /// <summary>
        /// Private, so callers go through Instance, which serialises construction and turns
        /// failures into a status object. The order matters: RestoreSettings fills the connection
        /// properties that SetFiscalService validates, and templatesGenerator must already exist
        /// because SetFiscalService reads its templates. Invalid connection data makes
        /// SetFiscalService throw, and Instance catches that.
        /// </summary>
        private FiscalService(FiscalModel fiscalModel, ECountries country, IReceiptProvider receiptProvider)
        {
            this.currentCountry = country;
            templatesGenerator = new ReceiptTemplatesGenerator(fiscalModel.Model.PrinterType, receiptProvider);
            RestoreSettings(fiscalModel);
            SetFiscalService(country);
            PrinterEnabled = true;
        }

        /// <summary>
        /// Returns a status with the new service on success, or with FiscalModel's error or any
        /// thrown exception on failure; construction errors never escape as exceptions.
        /// </summary>
        public static InitNewInstanceStatus<FiscalService> Instance(IDeviceSettings fiscalSettings, ECountries country, IReceiptProvider receiptProvider)
        {
            try
            {
                waitHandler.WaitOne();
                var fiscalModel = FiscalModel.InitInstance(
                    fiscalSettings.Manufacturer,
                    fiscalSettings.ModelType,
                    fiscalSettings.ModelName,
                    fiscalSettings.Protocol,
                    fiscalSettings.SerialPort,
                    fiscalSettings.BaudRate,
                    fiscalSettings.IPAddress,
                    fiscalSettings.IPPort,
                    fiscalSettings.Login,
                    fiscalSettings.Password,
                    fiscalSettings.OperatorCode);
                // A failed model lookup returns before any communicator or device service is
                // created.
                if (fiscalModel.IsSuccess)
                {
                    var iFiscal = new FiscalService(fiscalModel.Instance, country, receiptProvider);
                    return new InitNewInstanceStatus<FiscalService>(true, iFiscal);
                }
                else
                {
                    return new InitNewInstanceStatus<FiscalService>(false, null, fiscalModel.Error);
                }
            }
            catch (Exception ex)
            {
                return new InitNewInstanceStatus<FiscalService>(false, null, ex);
            }
            finally
            {
                // Runs on every path, including exceptions, so a failed construction never leaves
                // the handle unsignalled for later callers.
                waitHandler.Set();
            }
        }

        public IPrinterManufacturer Manufacturer { get; private set; }
        public IDefaultPrinterConfiguration Model { get; private set; }
        public SupportedCommunicationEnum Protocol { get; private set; }
        public string SerialPort { get; private set; }
        public int BaudRate { get; private set; }
        public string IPAddress { get; private set; }
        public int IPPort { get; private set; }
        public string PrinterLogin { get; private set; }
        public string PrinterPassword { get; private set; }
        /// <summary>
        /// Filled by SetSerialNumber or, after a receipt, by FixPrintingResult; it stays null until
        /// then, and ReceiptNumber builds on it.
        /// </summary>
        public string SerialNumber { get; private set; }
        public string FiscalMemoryNumber { get; private set; }
        /// <summary>
        /// The only setting with a public setter. The device service receives it as UserName when
        /// SetFiscalService builds it, so a later change affects ReceiptNumber and the UserCode of
        /// later receipts but not the settings already handed to the device service.
        /// </summary>
        public string OperatorCode { get; set; }
        /// <summary>
        /// Created by DeviceHelper in SetFiscalService and shared with the device service;
        /// CloseCommunicator closes it after each device operation, and Dispose closes it too.
        /// </summary>
        private ICommunicator communicator { get; set; }
        /// <summary>
        /// Backing value for UniqueSaleNumber. Nothing in this class assigns it except the
        /// increment in SendFiscalReceipt, so callers must set a positive value first.
        /// </summary>
        private UniqueSaleNumber uniqueSaleNumber;
        public UniqueSaleNumber UniqueSaleNumber
        {
            get
            {
                // The value is compared after an int conversion, so zero or a negative converted
                // value counts as unset. The receipt methods read this getter, so they fail inside
                // their try blocks until the value is assigned.
                if ((int)uniqueSaleNumber <= 0)
                {
                    throw new Exception("Unique sales number not set!");
                }
                return uniqueSaleNumber;
            }
            set { uniqueSaleNumber = value; }
        }
        /// <summary>
        /// Built from the current serial number, operator code and sale counter, so it throws the
        /// same "not set" exception as the counter until the counter is assigned. Its value changes
        /// after SetSerialNumber or an increment.
        /// </summary>
        public string ReceiptNumber => DeviceHelper.GetFullReceiptNumber(SerialNumber, OperatorCode, UniqueSaleNumber);
        /// <summary>
        /// Passed to DeviceHelper.CreateBaseFiscalInstance at the start of each operation;
        /// operations set it to false while talking to the device and back to true in their finally
        /// blocks.
        /// </summary>
        public bool PrinterEnabled { get; set; }
        public bool IsConnected
        {
            get
            {
                try
                {
                    // The two PNService manufacturers are reported as connected without any device
                    // contact. For other devices, setting the device clock serves as the probe and
                    // its boolean result is returned. Any exception, including one from a null
                    // Manufacturer, yields false, and the connection is closed on every path.
                    if (Manufacturer.Manufacturer == SupportedPrinterManufacturers.PNServiceEJournal || Manufacturer.Manufacturer == SupportedPrinterManufacturers.PNServiceWeb)
                        return true;
                    return fiscalService.SetDateTime();
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    CloseCommunicator();
                }
            }
        }
        public IList<CommunicationHistoryModel> CommunicationHistory
        {
            // Created lazily on first read, so readers never get null; WarningVisualizer appends
            // to it and nothing here clears it.
            get { return communicationHistory ?? (this.communicationHistory = new List<CommunicationHistoryModel>()); }
            private set { communicationHistory = value; }
        }
        private IList<CommunicationHistoryModel> communicationHistory;

        /// <summary>
        /// Last message passed to UserInterventionRequired during the current operation. It is
        /// folded into any DeviceException the operation raises, and most finally blocks reset it
        /// to an empty string.
        /// </summary>
        private string communicationError;
        /// <summary>
        /// Looks up the serial number on a thread-pool task and races it against a delay of timeOut
        /// milliseconds. If the delay wins, the connection is closed, the write timeout is cleared
        /// and false is returned, while the worker task keeps running and later runs its own
        /// cleanup. A true result means only that the worker finished first.
        /// </summary>
        public async Task<bool> SetSerialNumber(int timeOut)
        {
            if (communicator != null)
            {
                // The write timeout is applied only when the communicator implements
                // ICommunicatorExtensions; other communicators run without it.
                if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = timeOut;
            }
            var task = Task.Run(() =>
            {
                try
                {
                    // AlgoBox and system printers get fixed placeholder serials without any device
                    // call; other models query the device only when Model.IsFiscal is true.
                    switch (Model.PrinterType)
                    {
                        case SupportedPrintersEnum.AlgoBox:
                            this.SerialNumber = algoBoxSerialNumber;
                            break;
                        case SupportedPrintersEnum.SystemPrinter:
                            this.SerialNumber = systemPrinterSerialNumber;
                            break;
                        default:
                            if (Model.IsFiscal)
                            {
                                this.SerialNumber = fiscalService.GetPrinterSerialNumber();
                            }
                            else
                            {
                                this.SerialNumber = nonFiscalDeviceSerialNumber;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // fiscalService.LastStatus and communicationError are captured at the moment
                    // of failure, before the finally block clears the message.
                    throw new DeviceException(ESupportedDevices.FiscalDevice, ex, fiscalService.LastStatus, communicationError, ESupportedCommands.GetSerialNumber);
                }
                finally
                {
                    // Runs whether the lookup succeeded or threw: the connection is closed, the
                    // per-call timeout is removed by setting it to null, and the captured device
                    // message is discarded.
                    CloseCommunicator();
                    if (communicator != null)
                        if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = null;
                    communicationError = String.Empty;
                }
            });
            var task2 = Task.Delay(timeOut);
            // WhenAny completes with whichever task finishes first, and comparing it with task
            // shows whether the lookup beat the timeout; e.g. a 5000 ms limit and a lookup that
            // takes 6000 ms gives false.
            var completedOnTime = await Task.WhenAny(task, task2) == task;
            if (!completedOnTime)
            {
                // Repeats the worker's cleanup here, because the worker may still be blocked on
                // the device and has not reached its finally block yet.
                CloseCommunicator();
                if (communicator != null)
                    if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = null;
                communicationError = String.Empty;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same timed pattern as SetSerialNumber, but for the fiscal memory number; non-fiscal
        /// models get an empty string without a device call.
        /// </summary>
        public async Task<bool> SetMemoryNumber(int timeOut)
        {
            if (communicator != null)
            {
                if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = timeOut;
            }
            var task = Task.Run(() =>
            {
                try
                {
                    if (Model.IsFiscal)
                    {
                        this.FiscalMemoryNumber = fiscalService.GetPrinterFiscalMemoryNumber();
                    }
                    else
                    {
                        this.FiscalMemoryNumber = String.Empty;
                    }
                    
                }
                catch (Exception ex)
                {
                    throw new DeviceException(ESupportedDevices.FiscalDevice, ex, fiscalService.LastStatus, communicationError, ESupportedCommands.GetMemoryNumber);
                }
                finally
                {
                    CloseCommunicator();
                    if (communicator != null)
                        if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = null;
                    communicationError = String.Empty;
                }
            });
            var task2 = Task.Delay(timeOut);
            var completedOnTime = await Task.WhenAny(task, task2) == task;
            if (!completedOnTime)
            {
                CloseCommunicator();
                if (communicator != null)
                    if (communicator is ICommunicatorExtensions writeTOutSetter) writeTOutSetter.WriteTimeOut = null;
                communicationError = String.Empty;
                return false;
            }
            return true;
        }

        #region Private helper methods
        /// <summary>
        /// Copies the connection and credential settings from the resolved model into this
        /// instance's properties. SerialNumber and FiscalMemoryNumber are not among them and stay
        /// unset until SetSerialNumber and SetMemoryNumber run.
        /// </summary>
        private void RestoreSettings(FiscalModel printerModel)
        {
            this.Manufacturer = printerModel.Manufacturer;
            this.Model = printerModel.Model;
            this.Protocol = printerModel.Protocol;
            this.SerialPort = printerModel.SerialPort;
            this.BaudRate = printerModel.BaudRate;
            this.IPAddress = printerModel.IPAddress;
            this.IPPort = printerModel.IPPort;
            this.PrinterLogin = printerModel.PrinterLogin;
            this.PrinterPassword = printerModel.PrinterPassword;
            this.OperatorCode = printerModel.OperatorCode;
        }
        /// <summary>
        /// Validates the copied connection settings, disposes any earlier device service, then
        /// creates a new communicator and a device service bound to it, with the two private
        /// callbacks below registered for device prompts and warnings. Invalid connection data
        /// throws a plain Exception.
        /// </summary>
        private void SetFiscalService(ECountries country)
        {
            if (DeviceHelper.ValidateConnectionParameters(Protocol, SerialPort, BaudRate, IPAddress, IPPort))
            {
                // Null on the first call from the constructor, so the null-conditional call skips
                // it there.
                fiscalService?.Dispose();
                communicator = DeviceHelper.CreateComunicator(Protocol, SerialPort, BaudRate, IPAddress, IPPort);
                // The device language comes from the alpha-2 code of the country's first state
                // language, so the country needs at least one entry or the indexing fails.
                fiscalService = PrinterServices.GetFiscalDeviceServices(
                    new BaseFiscalPrintSettings(new SelectedSettingsDevice
                    {
                        UserNumber = PrinterLogin,
                        UserPassword = PrinterPassword,
                        UserName = OperatorCode,
                        PrinterName = String.Empty,
                        FiscalDevise = Model.Name,
                        Language = new CultureInfo(country.StateLanguages[0].Alpha2Code),
                        SupportedCountriesEnum = EnumExtensions.Convert(country),
                    }, templatesGenerator.GetTemplates()),
                    encoding: EncodingEnum.UTF8,
                    communicator: communicator,
                    userInterventionRequired: UserInterventionRequired,
                    warningVisualizer: WarningVisualizer);
                return;
            }
            throw new Exception("Incorrect connection data");
        }
        /// <summary>
        /// Stores the last of the device's messages as communicationError, e.g. messages {"A", "B"}
        /// stores "B"; a null or empty array leaves it unchanged. It always returns false.
        /// </summary>
        private bool UserInterventionRequired(string caption, string[] messages)
        {
            if (messages != null && messages.Length > 0) this.communicationError = messages[messages.Length - 1];
            return false;
        }
        /// <summary>
        /// Keeps only captions containing the literal "&lt;html&gt;", adding them with their
        /// messages to CommunicationHistory; other captions are dropped. A null caption throws.
        /// </summary>
        private void WarningVisualizer(string caption, string[] messages)
        {
            if (caption.Contains("<html>"))
            {
                CommunicationHistory.Add(new CommunicationHistoryModel(caption, messages));
            }
        }
        /// <summary>
        /// Looks up a method named Disconnect on the concrete device service type by reflection,
        /// public or not, and calls it with no arguments, which fits only a parameterless instance
        /// method. Types without such a method skip that step. The communicator is closed
        /// afterwards either way.
        /// </summary>
        public void CloseCommunicator()
        {
            MethodInfo close = fiscalService.GetType().GetMethod("Disconnect", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance);
            if (close != null)
            {
                close.Invoke(fiscalService, null);
            }
            communicator?.Close();
        }
        /// <summary>
        /// For AlgoBox and system printers, the device result is overwritten with the placeholder
        /// serial, the current sale counter, the given date or else the current time, and the
        /// amount passed in, and the instance SerialNumber gets the same placeholder. For other
        /// printers, only an empty SerialNumber is filled from the device number, and the result is
        /// left untouched. Callers pass received minus change as the amount, e.g. 50.00 received
        /// with 12.30 change gives 37.70.
        /// </summary>
        private void FixPrintingResult(ref FiscalExecutionResult fiscalResult, string deviceNumber, decimal receiptAmount, DateTime? receiptDate)
        {
            switch (this.Model.PrinterType)
            {
                case SupportedPrintersEnum.AlgoBox:
                    this.SerialNumber = algoBoxSerialNumber;
                    fiscalResult.DeviceNumber = algoBoxSerialNumber;
                    fiscalResult.ReceiptNumber = this.UniqueSaleNumber;
                    fiscalResult.DocumentDateTime = receiptDate ?? DateTime.Now;
                    fiscalResult.TotalReceipt = receiptAmount;
                    break;
                case SupportedPrintersEnum.SystemPrinter:
                    this.SerialNumber = systemPrinterSerialNumber;
                    fiscalResult.DeviceNumber = systemPrinterSerialNumber;
                    fiscalResult.ReceiptNumber = this.UniqueSaleNumber;
                    fiscalResult.DocumentDateTime = receiptDate ?? DateTime.Now;
                    fiscalResult.TotalReceipt = receiptAmount;
                    break;
                default:
                    if (String.IsNullOrEmpty(this.SerialNumber))
                    {
                        this.SerialNumber = deviceNumber;
                    }
                    break;
            }
        }
        #endregion
        // print daiily report Z
        public FiscalExecutionResult PrintDailyReportZ()
        {
            // When CreateBaseFiscalInstance returns a result whose ResultException is set, that
            // result is returned at once without touching PrinterEnabled or the device; every
            // operation below starts with this same check.
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintZReport);
            if (result.ResultException != null) return result;
            // Cleared only after the early-return check, so a rejected call leaves the flag as it
            // was.
            this.PrinterEnabled = false;
            try
            {
                // The device result replaces the base result; if the call throws, the base result
                // from CreateBaseFiscalInstance is kept and receives the DeviceException.
                result = (FiscalExecutionResult)this.fiscalService.PrintDailyReport(true);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintZReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                // Set in finally, so both successful and failed results carry the receipt type.
                result.ReceiptType = EECCheckTypes.DailyReportZ;
            }
            return result;
        }

        /// <summary>
        /// Runs the blocking method on the thread pool; the other Async wrappers below follow the
        /// same pattern.
        /// </summary>
        public async Task<FiscalExecutionResult> PrintDailyReportZAsync()
        {
            return await Task.Run(() =>
            {
                return PrintDailyReportZ();
            });
        }
        // print daiily report X
        public FiscalExecutionResult PrintDailyReportX()
        {
            // Same flow as the Z report; the only difference in the device call is false instead
            // of true.
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintXReport);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintDailyReport(false);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintXReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.DailyReportX;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PrintDailyReportXAsync()
        {
            return await Task.Run(() =>
            {
                return PrintDailyReportX();
            });
        }
        /// <summary>
        /// Same guarded flow, delegating to the device service's PrintDuplicate and tagging the
        /// result as DuplicateReceipt.
        /// </summary>
        public FiscalExecutionResult PrintDuplicate()
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintDuplicateReceipt);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintDuplicate();
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintDuplicateReceipt);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.DuplicateReceipt;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PrintDuplicateAsync()
        {
            return await Task.Run(() =>
            {
                return PrintDuplicate();
            });
        }
        /// <summary>
        /// Sends a deposit of sum through MoneyTransfer with the stored login and password; the
        /// amount is passed on as given, so zero or negative values reach the device unchanged.
        /// </summary>
        public FiscalExecutionResult InputMoney(decimal sum)
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.DepositCash);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.MoneyTransfer(MoneyTransferEnum.Deposit, sum, this.PrinterLogin, this.PrinterPassword);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.DepositCash);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.DepositCash;
            }
            return result;

        }
        public async Task<FiscalExecutionResult> InputMoneyAsync(decimal sum)
        {
            return await Task.Run(() =>
            {
                return InputMoney(sum);
            });
        }
        /// <summary>
        /// Mirror of InputMoney using MoneyTransferEnum.Withdrawal; the result is tagged CashOut.
        /// </summary>
        public FiscalExecutionResult OutputMoney(decimal sum)
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.WithdrawCash);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.MoneyTransfer(MoneyTransferEnum.Withdrawal, sum, this.PrinterLogin, this.PrinterPassword);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.WithdrawCash);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.CashOut;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> OutputMoneyAsync(decimal sum)
        {
            return await Task.Run(() =>
            {
                return OutputMoney(sum);
            });
        }
        public FiscalExecutionResult CurrentMonthReport()
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintCurrentMonthReport);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            // The range runs from the 1st to the month's last day via DaysInMonth, e.g. a
            // leap-year February gives the 1st to the 29th; both bounds are at midnight.
            DateTime firstDayOfCurrentMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime lastDayOfCurrentMonth = new DateTime(firstDayOfCurrentMonth.Year, firstDayOfCurrentMonth.Month, DateTime.DaysInMonth(firstDayOfCurrentMonth.Year, firstDayOfCurrentMonth.Month));
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintSummaryMonthReport(firstDayOfCurrentMonth, lastDayOfCurrentMonth);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintCurrentMonthReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.CurrentMonthlyReport;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> CurrentMonthReportAsync()
        {
            return await Task.Run(() =>
            {
                return CurrentMonthReport();
            });
        }
        public FiscalExecutionResult PreviousMonthReport()
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintPreviousMonthReport);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            int prevMonth, prevYear;
            // AddMonths(-1) handles the year boundary: in January it yields December of the year
            // before, and prevYear comes from the same shifted date.
            prevMonth = DateTime.Now.AddMonths(-1).Month;
            prevYear = DateTime.Now.AddMonths(-1).Year;
            DateTime firstDayOfPrevMonth = new DateTime(prevYear, prevMonth, 1);
            DateTime lastDayOfPrevMonth = new DateTime(prevYear, prevMonth, DateTime.DaysInMonth(prevYear, prevMonth));
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintSummaryMonthReport(firstDayOfPrevMonth, lastDayOfPrevMonth);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintPreviousMonthReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.PreviousMonthlyReport;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PreviousMonthReportAsync()
        {
            return await Task.Run(() =>
            {
                return PreviousMonthReport();
            });
        }
        public FiscalExecutionResult CurrentYearReport()
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintCurrentYearReport);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            // The range runs from 1 January of the current year to today's date at midnight,
            // passed to the same summary call the monthly reports use.
            DateTime firstDayOfYear = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime yestarDay = new DateTime(firstDayOfYear.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintSummaryMonthReport(firstDayOfYear, yestarDay);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintCurrentYearReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.CurrentMonthlyReport;
            }
            return result;

        }
        public async Task<FiscalExecutionResult> CurrentYearReportAsync()
        {
            return await Task.Run(() =>
            {
                return CurrentYearReport();
            });
        }
        public FiscalExecutionResult PreviousYearReport()
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintPreviousYearReport);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            int prevYear;
            prevYear = DateTime.Now.AddYears(-1).Year;
            DateTime firstDayOfPrevYear = new DateTime(prevYear, 1, 1);
            // December always has 31 days, so the range is 1 January to 31 December of the
            // previous year.
            DateTime lastDayOfPrevYear = new DateTime(prevYear, 12, DateTime.DaysInMonth(prevYear, 12));
            try
            {
                result = (FiscalExecutionResult)this.fiscalService.PrintSummaryMonthReport(firstDayOfPrevYear, lastDayOfPrevYear);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintPreviousYearReport);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.CurrentMonthlyReport;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PreviousYearReportAsync()
        {
            return await Task.Run(() =>
            {
                return PreviousYearReport();
            });
        }
        /// <summary>
        /// Builds print data from the receipt and from the instance's credentials and sale counter,
        /// and prints it as a fiscal receipt. It then copies the device's date, verification URL,
        /// serial, receipt number and fiscal memory number back into that data, and advances the
        /// sale counter only after all of this succeeds. The print data is attached to the result
        /// in finally, so a failed print still returns whatever was filled in before the failure.
        /// </summary>
        public FiscalExecutionResult SendFiscalReceipt(ReceiptModel receiptData)
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintFiscalReceipt);
            if (result.ResultException != null) return result;
            var fiscalData = new PrintData<ItemPrintData>();
            try
            {
                this.PrinterEnabled = false;
                // Reading UniqueSaleNumber throws when the counter is unset; the catch below
                // reports that as a PrintFiscalReceipt DeviceException before anything is sent.
                fiscalData.OperationNumber = this.UniqueSaleNumber;
                fiscalData.UserNumber = this.PrinterLogin;
                fiscalData.UserPassword = this.PrinterPassword;
                fiscalData.UserCode = this.OperatorCode;
                fiscalData.PublisherName = receiptData.CompanyName;
                fiscalData.PublisherAddress = receiptData.CompanyFullAddress;
                fiscalData.PublisherTaxNumber = receiptData.CompanyTaxNumber;
                fiscalData.PublisherObjectName = receiptData.TradeObjectName;
                fiscalData.PrintDate = DateTime.Now;
                fiscalData.Payments = receiptData.ReceivedAmount;
                fiscalData.Change = receiptData.OddMoney;
                if (fiscalData.Items.Count > 0)
                {
                    fiscalData.Items.Clear();
                }
                foreach (var currentRow in receiptData.Items)
                {
                    fiscalData.Items.Add(currentRow.Convert());
                }
                // A single total line carries the full received amount, not the net after change,
                // with the payment type and name mapped from the receipt's payment type.
                fiscalData.TotalAmounts.Add(new TotalPrintHelper(receiptData.ReceivedAmount, PaymentTypesHelper.GetPaymentType(receiptData.PaymentType), PaymentTypesHelper.GetPaymentName(receiptData.PaymentType)));
                fiscalData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(receiptData.PaymentType);
                var fiscalResult = this.fiscalService.PrintFiscalReceipt(fiscalData, SupportedDocumentsEnum.NotDefined);
                result = (FiscalExecutionResult)fiscalResult;
                fiscalData.DocumentDateTime = fiscalResult.DocumentDateTime;
                fiscalData.VerificationUrl = fiscalResult.VerificationUrl;
                fiscalData.DeviceSerialNuber = fiscalResult.DeviceNumber;
                fiscalData.ReciptSerialNuber = fiscalResult.ReceiptNumber;
                fiscalData.FiscalMemoryNumber = fiscalResult.FiscalMemoryNumber;
                // The net amount passed is received minus change; for AlgoBox and system printers
                // it becomes the result's TotalReceipt.
                FixPrintingResult(ref result, fiscalResult.DeviceNumber, receiptData.ReceivedAmount - receiptData.OddMoney, fiscalData.PrintDate);
                // Goes through the property getter and setter, so the counter advances by one only
                // when the print and the result fix-up have both succeeded; any failure leaves it
                // unchanged.
                ++this.UniqueSaleNumber;
            }
            catch (Exception ex)
            {
                // If the device returned null, the cast above yields null and the next dereference
                // fails, so a fresh result is created to carry the error.
                if (result == null) result = new FiscalExecutionResult();
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintFiscalReceipt);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.FiscalCheck;
                result.ReceiptData = fiscalData;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> SendFiscalReceiptAsync(ReceiptModel receiptData)
        {
            return await Task.Run(() =>
            {
                return SendFiscalReceipt(receiptData);
            });
        }
        /// <summary>
        /// Blocks on the async method with GetAwaiter().GetResult(), which rethrows an exception
        /// directly rather than wrapped in AggregateException.
        /// </summary>
        public FiscalExecutionResult SendNonFiscalReceipt(ReceiptModel receiptData)
        {
            return this.SendNonFiscalReceiptAsync(receiptData).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Same flow as SendFiscalReceipt, except that items are copied field by field, the device
        /// call is awaited, the device's identifiers are not copied back into the print data, and
        /// the sale counter is not advanced. Reading UniqueSaleNumber still requires the counter to
        /// be set.
        /// </summary>
        public async Task<FiscalExecutionResult> SendNonFiscalReceiptAsync(ReceiptModel receiptData)
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintNonFiscalReceipt);
            if (result.ResultException != null) return result;
            var noFiscalData = new PrintData<ItemPrintData>();
            try
            {
                this.PrinterEnabled = false;
                noFiscalData.OperationNumber = this.UniqueSaleNumber;
                noFiscalData.UserNumber = this.PrinterLogin;
                noFiscalData.UserPassword = this.PrinterPassword;
                noFiscalData.UserCode = this.OperatorCode;
                noFiscalData.PublisherName = receiptData.CompanyName;
                noFiscalData.PublisherAddress = receiptData.CompanyFullAddress;
                noFiscalData.PublisherTaxNumber = receiptData.CompanyTaxNumber;
                noFiscalData.PublisherObjectName = receiptData.TradeObjectName;
                noFiscalData.PrintDate = DateTime.Now;
                noFiscalData.Payments = receiptData.ReceivedAmount;
                noFiscalData.Change = receiptData.OddMoney;
                if (noFiscalData.Items.Count > 0)
                {
                    noFiscalData.Items.Clear();
                }
                foreach (var currentRow in receiptData.Items)
                {
                    var listItem = new ItemPrintData();
                    listItem.ItemName = currentRow.Name;
                    listItem.Quantity = currentRow.Quantity;
                    listItem.SinglePrice = currentRow.Price;
                    listItem.DiscountPercent = currentRow.Discount;
                    listItem.VAT = currentRow.VAT;
                    noFiscalData.Items.Add(listItem);
                }
                noFiscalData.TotalAmounts.Add(new TotalPrintHelper(receiptData.ReceivedAmount, PaymentTypesHelper.GetPaymentType(receiptData.PaymentType), PaymentTypesHelper.GetPaymentName(receiptData.PaymentType)));
                noFiscalData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(receiptData.PaymentType);
                var fiscalResult = await this.fiscalService.PrintNonFiscalReceiptAsync(noFiscalData, SupportedDocumentsEnum.NotDefined);
                result = (FiscalExecutionResult)fiscalResult;
                // Same fix-up as for fiscal receipts, so AlgoBox and system-printer results get
                // the placeholder serial and the current counter.
                FixPrintingResult(ref result, fiscalResult.DeviceNumber, receiptData.ReceivedAmount - receiptData.OddMoney, noFiscalData.PrintDate);
            }
            catch (Exception ex)
            {
                if (result == null)
                    result = new FiscalExecutionResult();
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintNonFiscalReceipt);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
                result.ReceiptType = EECCheckTypes.NonfiscalCheck;
                result.ReceiptData = noFiscalData;
            }
            return result;
        }
        /// <summary>
        /// Prints a refund receipt for the given goods against the original sale number and date,
        /// always as a cash payment. ReceiptType and ReceiptData are set inside the try block, so a
        /// failed refund returns the base or fresh result without them being set here.
        /// </summary>
        public FiscalExecutionResult PrintRefund(List<SaleProductModel> goodsList, ulong receiptNumber, RefundReasonEnum refundReason, DateTime saleReceiptDate)
        {
            FiscalExecutionResult result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintReturnReceipt);
            if (result.ResultException != null) return result;
            try
            {
                this.PrinterEnabled = false;
                // OperationNumber and ReceiptNumber both come from the receiptNumber argument,
                // while UnicOperationNumber uses the instance's ReceiptNumber, which throws if the
                // sale counter is unset. SerialNumber and FiscalMemoryNumber hold whatever the Set
                // methods last stored, and are null if those never ran.
                var refundReceiptData = new RefundData<ItemPrintData>(EnumExtensions.Convert(this.currentCountry))
                {
                    OperationNumber = receiptNumber,
                    UserNumber = this.PrinterLogin,
                    UserPassword = this.PrinterPassword,
                    UserCode = this.OperatorCode,
                    SerialDeviceNumber = this.SerialNumber,
                    FiscalMemoryNumber = this.FiscalMemoryNumber,
                    UnicOperationNumber = this.ReceiptNumber,
                    Reason = refundReason,
                    ReceiptDate = saleReceiptDate,
                    ReceiptNumber = receiptNumber.ToString(),
                };
                decimal total = 0;
                foreach (var item in goodsList)
                {
                    var listItem = new ItemPrintData();
                    listItem.ItemName = item.Name;
                    listItem.Quantity = item.Quantity;
                    listItem.SinglePrice = item.Price;
                    listItem.DiscountPercent = item.Discount;
                    listItem.VAT = item.VAT;
                    // The total sums each item's Price as ItemPrintData reports it, with a null
                    // Price counted as zero.
                    total += listItem.Price.GetValueOrDefault();
                    refundReceiptData.Items.Add(listItem);
                }
                refundReceiptData.TotalAmounts.Add(new TotalPrintHelper(total, PaymentTypesHelper.GetPaymentType(EPaymentTypes.Cash), PaymentTypesHelper.GetPaymentName(EPaymentTypes.Cash)));
                refundReceiptData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(EPaymentTypes.Cash);
                var fiscalResult = this.fiscalService.PrintRefund(refundReceiptData, SupportedDocumentsEnum.NotDefined);
                result = (FiscalExecutionResult)fiscalResult;
                result.ReceiptType = EECCheckTypes.RefundCheck;
                refundReceiptData.DocumentDateTime = fiscalResult.DocumentDateTime;
                refundReceiptData.VerificationUrl = fiscalResult.VerificationUrl;
                refundReceiptData.DeviceSerialNuber = fiscalResult.DeviceNumber;
                refundReceiptData.ReciptSerialNuber = fiscalResult.ReceiptNumber;
                refundReceiptData.FiscalMemoryNumber = fiscalResult.FiscalMemoryNumber;
                result.ReceiptData = refundReceiptData;
            }
            catch (Exception ex)
            {
                if (result == null) result = new FiscalExecutionResult();
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintReturnReceipt);

            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PrintRefundAsync(List<SaleProductModel> goodsList, ulong receiptNumber, RefundReasonEnum refundReason, DateTime saleReceiptDate)
        {
            return await Task.Run(() =>
            {
                return PrintRefund(goodsList, receiptNumber, refundReason, saleReceiptDate);
            });
        }
        /// <summary>
        /// Prints the transaction as a TransactionData document, and the device output is not used:
        /// the returned result is the base instance, which carries only a DeviceException on
        /// failure.
        /// </summary>
        public FiscalExecutionResult PrintTransactionData(IBaseTransaction transactionData)
        {
            var result = DeviceHelper.CreateBaseFiscalInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintTransactionData);
            if (result.ResultException != null) return result;
            this.PrinterEnabled = false;
            try
            {
                // The as-cast passes null on when transactionData does not implement
                // ITransactionPrintData.
                this.fiscalService.PrintDocument(new TransactionPrintData(transactionData as ITransactionPrintData, PrinterLogin, PrinterPassword), SupportedDocumentsEnum.TransactionData);
            }
            catch (Exception ex)
            {
                result.ResultException = new DeviceException(ESupportedDevices.FiscalDevice, ex, this.fiscalService.LastStatus, communicationError, ESupportedCommands.PrintTransactionData);
            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                communicationError = String.Empty;
            }
            return result;
        }
        public async Task<FiscalExecutionResult> PrintTransactionDataAsync(IBaseTransaction transactionData)
        {
            return await Task.Run(() =>
            {
                return PrintTransactionData(transactionData);
            });
        }

        /// <summary>
        /// Builds a receipt number from the default placeholder serial; the int sale number is cast
        /// to ulong, so in an unchecked context a negative value wraps to a very large number.
        /// </summary>
        public static string GetDefaultReceiptNumber(int operatorCode, int saleNumber)
        {
            return DeviceHelper.GetFullReceiptNumber(defaultSerialNumber, operatorCode, (ulong)saleNumber);
        }
        public static string GetDefaultSerialNumber()
        {
            return defaultSerialNumber;
        }
        /// <summary>
        /// Same as GetDefaultReceiptNumber but with the system-printer placeholder serial.
        /// </summary>
        public static string GetSystemPrinterReceiptNumber(int operatorCode, int saleNumber)
        {
            return DeviceHelper.GetFullReceiptNumber(systemPrinterSerialNumber, operatorCode, (ulong)saleNumber);
        }
        public static string GetSystemPrinterSerialNumber()
        {
            return systemPrinterSerialNumber;
        }
        #region IDisposable Support
        /// <summary>
        /// Closes the communicator before disposing the device service, and does nothing when no
        /// service was created; unlike CloseCommunicator, it does not call Disconnect.
        /// </summary>
        public void Dispose()
        {
            if (fiscalService != null)
            {
                communicator?.Close();
                fiscalService.Dispose();
            }
        }
        #endregion
    }
}
