/*
 * Wraps a library fiscal printer service behind one class that prints receipts, refunds,
 * transaction slips, and daily and period reports. CreateInstance builds a PrinterModel from
 * device settings. The constructor copies that model into properties, then builds a communicator
 * and the library printer service with receipt templates and two callbacks. Every print command
 * follows the same pattern: ask DeviceHelper for a base result, clear PrinterEnabled while the
 * device is in use, and call the library. Exceptions are wrapped into a DeviceException carrying
 * the library's last status and the last callback message. A finally block closes the connection,
 * re-enables the printer and tags the result. Each Async method runs its synchronous counterpart
 * on the thread pool.
 */
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Enums;
using Telbebex.DeviceService.Exceptions;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Interfaces;
using Telbebex.DeviceService.Models;
using PinPadService.Interfaces;
using PrinterService.Enums;
using PrinterService.Helpers;
using PrinterService.Interfaces;
using PrinterService.Models;
using PrinterService.Models.Templates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using SelectedSettingsDevice = PrinterService.Models.SelectedSettingsDevice;

namespace Telbebex.DeviceService
{
    /// <summary>
    /// Contains printer-related helper functions.
    /// </summary>
    public class PrinterService : IDisposable
    {
        /// <summary>
        /// Built once in the constructor from the model's printer type and the receipt provider;
        /// its templates are handed to the library service in SetPrinterService.
        /// </summary>
        private readonly ReceiptTemplatesGenerator templatesGenerator;
        /// <summary>
        /// Country chosen at creation. The refund builder converts it into the library's country
        /// value for RefundData.
        /// </summary>
        private readonly ECountries currentCountry;
        /// <summary>
        /// Library printer service that every command calls. SetPrinterService disposes any
        /// previous instance before replacing it, and Dispose releases it.
        /// </summary>
        private IPrinterService printerService;
        /// <summary>
        /// Connection shared with the library service. CloseCommunicator closes it after each
        /// command, so every command works on a connection the library reopens as needed.
        /// </summary>
        private ICommunicator communicator;
        /// <summary>
        /// Backing store for CommunicationHistory; it stays null until first read, when the getter
        /// creates it.
        /// </summary>
        private IList<CommunicationHistoryModel> communicationHistory;
        /// <summary>
        /// Last message reported through UserInterventionRequired. It is copied into any
        /// DeviceException, and most commands reset it to empty in their finally block.
        /// </summary>
        private string communicationError;

        /// <summary>
        /// Private constructor of the class.
        /// </summary>
        /// <param name="printerModel">Initialization values of the printer.</param>
        /// <param name="country">Country mode the printer is set to.</param>
        private PrinterService(PrinterModel printerModel, ECountries country, IReceiptProvider receiptProvider)
        {
            this.currentCountry = country;
            // Created before SetPrinterService runs, because that method reads this generator's
            // templates when it builds the library settings.
            this.templatesGenerator = new ReceiptTemplatesGenerator(printerModel.Model.PrinterType, receiptProvider);

            // Must run before SetPrinterService, which validates and uses the Protocol, port, baud
            // rate and IP values copied here.
            this.RestoreSettings(printerModel);
            // Throws when the connection parameters fail validation, so no instance is returned
            // and PrinterEnabled is never set.
            this.SetPrinterService(country);

            // Marks the printer idle. Each command clears this flag while it talks to the device
            // and sets it back in its finally block.
            this.PrinterEnabled = true;
        }

        #region Public section

        /// <summary>
        /// Public instance creator of the class.
        /// </summary>
        /// <param name="printerSettings">Connection settings.</param>
        /// <param name="country">Country mode the printer is set to.</param>
        /// <returns>Printer facilitator with pre-loaded settings.</returns>
        public static InitNewInstanceStatus<PrinterService> CreateInstance(IDeviceSettings printerSettings,
                                                                           ECountries country,
                                                                           IReceiptProvider receiptProvider)
        {
            // The status's IsSuccess decides the outcome. On failure its Error is passed through
            // unchanged and no service or connection is created.
            InitNewInstanceStatus<PrinterModel> printer = PrinterModel.InitInstance(printerSettings.Manufacturer,
                                                                                    printerSettings.ModelType,
                                                                                    printerSettings.ModelName,
                                                                                    printerSettings.Protocol,
                                                                                    printerSettings.SerialPort,
                                                                                    printerSettings.BaudRate,
                                                                                    printerSettings.IPAddress,
                                                                                    printerSettings.IPPort,
                                                                                    printerSettings.OperatorCode);

            if (printer.IsSuccess)
            {
                // An exception from SetPrinterService inside the constructor is not caught here
                // and propagates to the caller of CreateInstance.
                PrinterService printerServices = new PrinterService(printer.Instance, country, receiptProvider);
                // Login and password are assigned after the constructor has already built the
                // library settings. They reach the device through the per-document data that the
                // non-fiscal, refund and transaction methods fill in.
                printerServices.PrinterLogin = printerSettings.Login;
                printerServices.PrinterPassword = printerSettings.Password;
                return new InitNewInstanceStatus<PrinterService>(true, printerServices, null);
            }

            // Failure is reported as a status with a null instance rather than as an exception.
            return new InitNewInstanceStatus<PrinterService>(false, null, printer.Error);
        }

        /// <summary>
        /// Gets the manufacturer of the printer.
        /// </summary>
        public global::PrinterService.Interfaces.IPrinterManufacturer Manufacturer { get; private set; }

        /// <summary>
        /// Gets the model of the printer.
        /// </summary>
        public global::PrinterService.Interfaces.IDefaultPrinterConfiguration Model { get; private set; }

        /// <summary>
        /// Gets the communication protocol of the printer.
        /// </summary>
        public SupportedCommunicationEnum Protocol { get; private set; }

        /// <summary>
        /// Gets the serial port the printer is plugged to.
        /// </summary>
        public string SerialPort { get; private set; }

        /// <summary>
        /// Gets the COM port communication speed.
        /// </summary>
        public int BaudRate { get; private set; }

        /// <summary>
        /// Gets the IP address of the printer.
        /// </summary>
        public string IPAddress { get; private set; }

        /// <summary>
        /// Gets the IP communication port.
        /// </summary>
        public int IPPort { get; private set; }

        /// <summary>
        /// Gets the printer Login.
        /// </summary>
        public string PrinterLogin { get; private set; }

        /// <summary>
        /// Gets the printer Password.
        /// </summary>
        public string PrinterPassword { get; private set; }

        /// <summary>
        /// Gets or sets the code of the current operator.
        /// </summary>
        public string OperatorCode { get; set; }

        /// <summary>
        /// Gets a value indicating whether deviceService is available.
        /// </summary>
        public bool PrinterEnabled { get; private set; }

        /// <summary>
        /// Gets the printer connection status.
        /// </summary>
        public bool IsConnected
        {
            // Probes the link by issuing a real device command, so reading this property can talk
            // to the printer.
            get
            {
                try
                {
                    // For these two manufacturers no probe is sent and the printer is reported as
                    // connected.
                    if (this.Manufacturer.Manufacturer == SupportedPrinterManufacturers.Profi
                        || this.Manufacturer.Manufacturer == SupportedPrinterManufacturers.BeenFree)
                    {
                        return true;
                    }

                    // For every other manufacturer, the library's SetDateTime result stands for
                    // the connection state.
                    return this.printerService.SetDateTime();
                }
                catch
                {
                    // Any exception from the probe, including one from a missing manufacturer or
                    // service, reads as not connected.
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets communication history.
        /// </summary>
        public IList<CommunicationHistoryModel> CommunicationHistory
        {
            get
            {
                // Created lazily, so readers never see null. WarningVisualizer appends to it
                // through this getter.
                return this.communicationHistory ?? (this.communicationHistory = new List<CommunicationHistoryModel>());
            }

            private set
            {
                this.communicationHistory = value;
            }
        }

        /// <summary>
        /// Prints the Z daily report following the common command pattern. The result is tagged as
        /// a Z report even when printing fails.
        /// </summary>
        public FiscalExecutionResult PrintDailyReportZ()
        {
            // A non-null ResultException means the helper refused the command; that result is
            // returned without touching the device. The current PrinterEnabled value is passed so
            // the helper can take it into account.
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintZReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            // Cleared only after the check passes, so a refused command leaves the flag as it was.
            this.PrinterEnabled = false;
            try
            {
                // The library's result replaces the helper's base result. If the call throws, the
                // base result is kept and only its exception is filled in.
                printingResult = (FiscalExecutionResult)this.printerService.PrintDailyReport(isZReport: true);
            }
            catch (Exception ex)
            {
                // Wraps the failure with the library's last status and any message captured by
                // UserInterventionRequired, so the caller sees device-side detail.
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintZReport);
            }
            finally
            {
                // Runs on success and on failure, so the connection is released and the printer
                // re-enabled whatever happened.
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                // Set on whichever result object ended up in printingResult, the library's or the
                // base one.
                printingResult.ReceiptType = EECCheckTypes.ZReport;

            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintDailyReportZAsync()
        {
            // The synchronous method catches its own exceptions, so the task normally completes
            // with a result carrying any error rather than faulting.
            return await Task.Run(() => this.PrintDailyReportZ());
        }

        public FiscalExecutionResult PrintDailyReportX()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintXReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            try
            {
                // Same library call as the Z report with isZReport false, which selects the X
                // report.
                printingResult = (FiscalExecutionResult)this.printerService.PrintDailyReport(isZReport: false);
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintXReport);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                // Cleared so a message from this command does not carry over into the next
                // command's DeviceException.
                this.communicationError = string.Empty;
                printingResult.ReceiptType = EECCheckTypes.XReport;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintDailyReportXAsync()
        {
            return await Task.Run(() => this.PrintDailyReportX());
        }

        public FiscalExecutionResult PrintDuplicate()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintDuplicateReceipt);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            try
            {
                // Asks the library to reprint a duplicate. The returned result replaces the base
                // result as in the report methods.
                printingResult = (FiscalExecutionResult)this.printerService.PrintDuplicate();
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintDuplicateReceipt);
            }
            finally
            {
                CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
                // Tagged as a duplicate copy whether or not the reprint succeeded.
                printingResult.ReceiptType = EECCheckTypes.DuplicateCopy;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintDuplicateAsync()
        {
            return await Task.Run(() => this.PrintDuplicate());
        }

        /// <summary>
        /// Prints the summary report for the current month.
        /// </summary>
        public FiscalExecutionResult CurrentMonthReport()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, Model, ESupportedCommands.PrintCurrentMonthReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            // Range covers the whole current month from the first to its last day; in a February
            // of a leap year that is the 1st to the 29th. It is computed after PrinterEnabled is
            // cleared and before the try block.
            DateTime firstDayOfMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // DaysInMonth gives the last day, so months of 28, 29, 30 and 31 days all end
            // correctly.
            DateTime lastDayOfMonth = new DateTime(firstDayOfMonth.Year, firstDayOfMonth.Month, DateTime.DaysInMonth(firstDayOfMonth.Year, firstDayOfMonth.Month));
            try
            {
                printingResult = (FiscalExecutionResult)this.printerService.PrintSummaryMonthReport(firstDayOfMonth, lastDayOfMonth);
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintCurrentMonthReport);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
                printingResult.ReceiptType = EECCheckTypes.SummaryMonthReport;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintCurrentMonthReportAsync()
        {
            return await Task.Run(() => this.CurrentMonthReport());
        }

        public FiscalExecutionResult PrintPreviousMonthReport()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, Model, ESupportedCommands.PrintPreviousMonthReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            // AddMonths(-1) handles the year boundary: when the current month is January, this
            // gives December and the following line gives the previous year.
            int previousMonthNumber = DateTime.Now.AddMonths(-1).Month;
            int previousMonthYear = DateTime.Now.AddMonths(-1).Year;
            DateTime firstDayOfMonth = new DateTime(previousMonthYear, previousMonthNumber, 1);
            // The range always spans the full previous month, from day 1 through its last day.
            DateTime lastDayOfMonth = new DateTime(previousMonthYear, previousMonthNumber, DateTime.DaysInMonth(previousMonthYear, previousMonthNumber));
            try
            {
                printingResult = (FiscalExecutionResult)this.printerService.PrintSummaryMonthReport(firstDayOfMonth, lastDayOfMonth);
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintPreviousMonthReport);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
                printingResult.ReceiptType = EECCheckTypes.SummaryMonthReport;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintPreviousMonthReportAsync()
        {
            return await Task.Run(() => this.PrintPreviousMonthReport());
        }

        public FiscalExecutionResult PrintCurrentYearReport()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, Model, ESupportedCommands.PrintCurrentYearReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            // Covers the current year from 1 January up to today only, not to 31 December. It uses
            // the same library summary call as the month reports.
            DateTime firstDayOfYear = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime lastDayOfYear = new DateTime(firstDayOfYear.Year, DateTime.Now.Month, DateTime.Now.Day);
            try
            {
                printingResult = (FiscalExecutionResult)this.printerService.PrintSummaryMonthReport(firstDayOfYear, lastDayOfYear);
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintCurrentYearReport);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
                // Year reports are tagged with the same SummaryMonthReport type as month reports.
                printingResult.ReceiptType = EECCheckTypes.SummaryMonthReport;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintCurrentYearReportAsync()
        {
            return await Task.Run(() => this.PrintCurrentYearReport());
        }

        public FiscalExecutionResult PrintPreviousYearReport()
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, Model, ESupportedCommands.PrintPreviousYearReport);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            // The whole previous calendar year is requested. DaysInMonth for December is always
            // 31, so the range ends on 31 December.
            int previousMonthYear = DateTime.Now.AddYears(-1).Year;
            DateTime firstDayOfYear = new DateTime(previousMonthYear, 1, 1);
            DateTime lastDayOfYear = new DateTime(previousMonthYear, 12, DateTime.DaysInMonth(previousMonthYear, 12));
            try
            {
                printingResult = (FiscalExecutionResult)this.printerService.PrintSummaryMonthReport(firstDayOfYear, lastDayOfYear);
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintPreviousYearReport);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
                printingResult.ReceiptType = EECCheckTypes.SummaryMonthReport;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintPreviousYearReportAsync()
        {
            return await Task.Run(() => this.PrintPreviousYearReport());
        }

        /// <summary>
        /// Prints receipt from sale cashing registry program.
        /// </summary>
        /// <param name="receiptData">The structure that stores receipt data.</param>
        /// <param name="uniqueSaleNumber">Sale's unique code.</param>
        /// <returns>Printer status result.</returns>
        public FiscalExecutionResult PrintFiscalReceipt(ReceiptModel receiptData, ulong uniqueSaleNumber, DateTime receiptDate, ulong receiptNumber, string verificationUrl, string deviceNumber, string deviceMemoryNumber)
        {
            // Builds fiscal print data from the sale. UserNumber and UserPassword are set to the
            // literal "1" here rather than the stored login and password; the operator code comes
            // from OperatorCode.
            PrintData<ItemPrintData> printData = new PrintData<ItemPrintData>()
            {
                OperationNumber = uniqueSaleNumber,
                UserNumber = "1",
                UserPassword = "1",
                UserCode = this.OperatorCode,
                DocumentDateTime = receiptDate,
                ReciptSerialNuber = receiptNumber,
                VerificationUrl = verificationUrl,
                DeviceSerialNuber = deviceNumber,
                FiscalMemoryNumber = deviceMemoryNumber,

                PublisherName = receiptData.CompanyName,
                PublisherAddress = receiptData.CompanyFullAddress,
                PublisherTaxNumber = receiptData.CompanyTaxNumber,
                PublisherObjectName = receiptData.TradeObjectName,
                PrintDate = receiptDate,
                Payments = receiptData.ReceivedAmount,
                Change = receiptData.OddMoney
            };

            // Empties any items the new object already holds, so only this receipt's items are
            // sent.
            if (printData.Items.Count > 0)
            {
                printData.Items.Clear();
            }

            // Each sale item is mapped by its Convert extension. A receipt with no items reaches
            // the overload below and is rejected there.
            foreach (var item in receiptData.Items)
            {
                printData.Items.Add(item.Convert());
            }

            // One total line is added for the full received amount, using the payment type and
            // name mapped from the receipt's PaymentType.
            printData.TotalAmounts.Add(new TotalPrintHelper(receiptData.ReceivedAmount, PaymentTypesHelper.GetPaymentType(receiptData.PaymentType), PaymentTypesHelper.GetPaymentName(receiptData.PaymentType)));
            printData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(receiptData.PaymentType);

            // Delegates to the overload, which performs the availability check, validation and
            // device call.
            return this.PrintFiscalReceipt(printData);
        }

        /// <summary>
        /// Prints receipt from sale cashing registry program.
        /// </summary>
        /// <param name="printData">The structure that stores receipt data..</param>
        /// <returns>Printer status result.</returns>
        public FiscalExecutionResult PrintFiscalReceipt(PrintData<ItemPrintData> printData)
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintFiscalReceipt);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            // Rejects null or item-less data before the device is touched. PrinterEnabled is left
            // unchanged and the finally block below does not run.
            if (printData == null || printData.Items == null || printData.Items.Count == 0)
            {
                printingResult.ResultException = new PrintDataIsNotInitializedException();
                return printingResult;
            }

            try
            {
                // The flag is cleared inside the try, so the finally block re-enables the printer
                // even if this call fails.
                this.PrinterEnabled = false;
                printingResult =
                    (FiscalExecutionResult)this.printerService.PrintFiscalReceipt<ItemPrintData>(printData, default(SupportedDocumentsEnum));
            }
            catch (Exception ex)
            {
                // Guards against a null result from the library call, so the exception can still
                // be attached to a result object.
                if (printingResult == null)
                {
                    printingResult = new FiscalExecutionResult();
                }

                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintFiscalReceipt);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;

                // Copies the document identifiers onto the result even on failure, so the caller
                // can match the outcome to the receipt it sent.
                printingResult.DeviceNumber = printData.DeviceSerialNuber;
                printingResult.FiscalMemoryNumber = printData.FiscalMemoryNumber;
                printingResult.ReceiptType = EECCheckTypes.Sale;
                printingResult.ReceiptNumber = printData.ReciptSerialNuber;
                printingResult.DocumentDateTime = printData.DocumentDateTime;
                printingResult.ReceiptData = printData;
            }

            return printingResult;
        }

        /// <summary>
        /// Asynchronously prints receipt from sale cashing registry program.
        /// </summary>
        /// <param name="receiptData">The structure that stores receipt data.</param>
        /// <param name="uniqueSaleNumber">Sale's unique code.</param>
        /// <returns>Awaiter for the printer status.</returns>
        public async Task<FiscalExecutionResult> PrintFiscalReceiptAsync(ReceiptModel receiptData, ulong uniqueSaleNumber, DateTime receiptDate, ulong receiptNumber, string verificationUrl, string deviceNumber, string deviceMemoryNumber)
        {
            return await Task.Run(() => this.PrintFiscalReceipt(receiptData, uniqueSaleNumber, receiptDate, receiptNumber, verificationUrl, deviceNumber, deviceMemoryNumber));
        }

        /// <summary>
        /// Asynchronously prints receipt from sale cashing registry program.
        /// </summary>
        /// <param name="printData">The structure that stores receipt data.</param>
        /// <returns>Awaiter for the printer status.</returns>
        public async Task<FiscalExecutionResult> PrintFiscalReceiptAsync(PrintData<ItemPrintData> printData)
        {
            return await Task.Run(() => this.PrintFiscalReceipt(printData));
        }

        /// <summary>
        /// Prints non fiscal receipt.
        /// </summary>
        /// <param name="receiptData">Receipt printing data.</param>
        /// <returns>Printer status result.</returns>
        public FiscalExecutionResult PrintNonFiscalReceipt(ReceiptModel receiptData)
        {
            // Synchronous entry point that runs the async version on the thread pool and blocks
            // until it finishes.
            return Task.Run(() => PrintNonFiscalReceiptAsync(receiptData)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Asynchronously Prints non fiscal receipt(null reciept).
        /// </summary>
        /// <param name="receiptData">Receipt printing data.</param>
        /// <returns>Awaiter for the printer status.</returns>
        public async Task<FiscalExecutionResult> PrintNonFiscalReceiptAsync(ReceiptModel receiptData)
        {
            // Same availability check as the other commands. A refused command returns before any
            // print data is built.
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintNonFiscalReceipt);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            // Declared outside the try, so the finally block can attach it to the result even when
            // building or printing fails.
            PrintData<ItemPrintData> printData = new ExtendedPrintData<ItemPrintData>();
            try
            {
                this.PrinterEnabled = false;

                // Unlike the fiscal receipt builder, this one uses the stored PrinterLogin and
                // PrinterPassword.
                printData.UserNumber = PrinterLogin;
                printData.UserPassword = PrinterPassword;
                printData.UserCode = this.OperatorCode;
                printData.PublisherName = receiptData.CompanyName;
                printData.PublisherAddress = receiptData.CompanyFullAddress;
                printData.PublisherTaxNumber = receiptData.CompanyTaxNumber;
                printData.PublisherObjectName = receiptData.TradeObjectName;

                // The print date is the current time, not a date supplied by the caller.
                printData.PrintDate = DateTime.Now;
                printData.Payments = receiptData.ReceivedAmount;
                printData.Change = receiptData.OddMoney;

                if (printData.Items.Count > 0)
                {
                    printData.Items.Clear();
                }

                // Items are mapped field by field here instead of through Convert. A null
                // receiptData or item list throws inside the try and is reported as a
                // DeviceException.
                foreach (var item in receiptData.Items)
                {
                    ItemPrintData newItem = new ItemPrintData()
                    {
                        ItemName = item.Name,
                        Quantity = item.Quantity,
                        SinglePrice = item.Price,
                        DiscountPercent = item.Discount,
                        VAT = item.VAT
                    };

                    printData.Items.Add(newItem);
                }

                printData.TotalAmounts.Add(new TotalPrintHelper(receiptData.ReceivedAmount, PaymentTypesHelper.GetPaymentType(receiptData.PaymentType), PaymentTypesHelper.GetPaymentName(receiptData.PaymentType)));
                printData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(receiptData.PaymentType);

                // The only command that awaits the library's asynchronous API; the cast turns the
                // library's FiscalResult into the class's result type.
                FiscalResult returnvalue = await this.printerService.PrintNonFiscalReceiptAsync<ItemPrintData>(printData, default(SupportedDocumentsEnum));
                printingResult = (FiscalExecutionResult)returnvalue;
            }
            catch (Exception ex)
            {
                // Handles a null result from the library, so the exception can still be stored.
                if (printingResult == null)
                {
                    printingResult = new FiscalExecutionResult();
                }

                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintNonFiscalReceipt);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;

                printingResult.ReceiptType = EECCheckTypes.NoFiscalReceipt;
                // The data actually sent, or partly built, is returned so the caller can inspect
                // or store it.
                printingResult.ReceiptData = printData;
            }

            return printingResult;
        }

        /// <summary>
        /// Prints refund receipt.
        /// </summary>
        /// <param name="goodsList">List of refundable goods.</param>
        /// <param name="receiptNumber">Sale receipt number.</param>
        /// <param name="refundReason">Reason for the refund.</param>
        /// <param name="saleReceiptDate">Sale reciept date</param>
        /// <param name="fullReceiptNumber">Sale receipt full number.</param>
        /// <returns>Printer status result.</returns>
        public FiscalExecutionResult PrintRefund(List<SaleProductModel> goodsList, ulong receiptNumber, RefundReasonEnum refundReason, DateTime saleReceiptDate, string fullReceiptNumber, string deviceNumber, string deviceMemoryNumber, ulong refundReceiptNumber, DateTime refundReceiptDate, string verificationUrl)
        {
            // Builds refund data from a list of products, then delegates printing to the
            // RefundData overload.
            RefundData<ItemPrintData> refundData;

            try
            {
                // Cleared while the data is built and restored in the finally block, so the flag
                // is back to true before the overload checks availability.
                this.PrinterEnabled = false;
                // The sale's receipt number serves as both OperationNumber and, as text,
                // ReceiptNumber. The device number fills both serial-number fields.
                refundData = new RefundData<ItemPrintData>(this.currentCountry.Convert())
                {
                    UserNumber = PrinterLogin,
                    UserPassword = PrinterPassword,
                    UserCode = this.OperatorCode,

                    SerialDeviceNumber = deviceNumber,
                    DeviceSerialNuber = deviceNumber,
                    FiscalMemoryNumber = deviceMemoryNumber,
                    OperationNumber = receiptNumber,
                    ReceiptNumber = receiptNumber.ToString(),
                    ReceiptDate = saleReceiptDate,
                    UnicOperationNumber = fullReceiptNumber,
                    Reason = refundReason,
                    ReciptSerialNuber = refundReceiptNumber,
                    DocumentDateTime = refundReceiptDate,
                    VerificationUrl = verificationUrl
                };

                // Running sum of the refunded items; it becomes the single cash total of the
                // refund.
                decimal totalAmount = 0m;

                foreach (var item in goodsList)
                {
                    ItemPrintData itemPrintData = new ItemPrintData()
                    {
                        ItemName = item.Name,
                        Quantity = item.Quantity,
                        SinglePrice = item.Price,
                        DiscountPercent = item.Discount,
                        VAT = item.VAT
                    };

                    // Adds each item's Price value, with null counted as zero; for two items
                    // priced 10.50 and 4.00 the total is 14.50.
                    totalAmount += itemPrintData.Price.GetValueOrDefault();
                    refundData.Items.Add(itemPrintData);
                }

                // Refunds are always recorded as cash, regardless of how the sale was paid.
                refundData.TotalAmounts.Add(new TotalPrintHelper(totalAmount, PaymentTypesHelper.GetPaymentType(EPaymentTypes.Cash), PaymentTypesHelper.GetPaymentName(EPaymentTypes.Cash)));
                refundData.TypeOfPayment = PaymentTypesHelper.GetPaymentName(EPaymentTypes.Cash);
            }
            catch (Exception ex)
            {
                // A failure while building the data returns a fresh failed result directly; no
                // device command has been sent and the connection is not closed here.
                return new FiscalExecutionResult { ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintReturnReceipt) };
            }
            finally
            {
                this.PrinterEnabled = true;
            }

            // Reached only when the data was built without error; the overload validates items and
            // talks to the device.
            return this.PrintRefund(refundData);
        }

        /// <summary>
        /// Prints refund receipt.
        /// </summary>
        /// <param name="refundData">The structure that stores refund data.</param>
        /// <returns>Printer status result.</returns>
        public FiscalExecutionResult PrintRefund(RefundData<ItemPrintData> refundData)
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintReturnReceipt);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            try
            {
                // Validation sits inside the try, so an empty refund still runs the finally block,
                // which closes the connection and tags the result as a refund.
                if (refundData == null || refundData.Items == null || refundData.Items.Count == 0)
                {
                    printingResult.ResultException = new PrintDataIsNotInitializedException();
                    return printingResult;
                }

                this.PrinterEnabled = false;
                // The library call's return value is not used. On success the result is the
                // helper's base result plus the fields set in the finally block.
                this.printerService.PrintDocument<RefundData<ItemPrintData>>(refundData, default(SupportedDocumentsEnum));
            }
            catch (Exception ex)
            {
                if (printingResult == null)
                {
                    printingResult = new FiscalExecutionResult();
                }

                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintReturnReceipt);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;

                // Tagged as a refund and given the data sent, whether or not the print succeeded.
                printingResult.ReceiptType = EECCheckTypes.Refund;
                printingResult.ReceiptData = refundData;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintRefundAsync(List<SaleProductModel> goodsList, ulong receiptNumber, RefundReasonEnum refundReason, DateTime saleReceiptDate, string fullReceiptNumber, string deviceNumber, string deviceMemoryNumber, ulong refundReceiptNumber, DateTime refundReceiptDate, string verificationUrl)
        {
            return await Task.Run(() => this.PrintRefund(goodsList, receiptNumber, refundReason, saleReceiptDate, fullReceiptNumber, deviceNumber, deviceMemoryNumber, refundReceiptNumber, refundReceiptDate, verificationUrl));
        }

        public async Task<FiscalExecutionResult> PrintRefundAsync(RefundData<ItemPrintData> refundData)
        {
            return await Task.Run(() => this.PrintRefund(refundData));
        }

        /// <summary>
        /// Prints a payment transaction slip using the common command pattern. The returned result
        /// is the helper's base result, plus an exception on failure; no receipt type is set.
        /// </summary>
        public FiscalExecutionResult PrintTransactionData(IBaseTransaction transactionData)
        {
            var printingResult = DeviceHelper.CreateBasePrinterInstance(this.PrinterEnabled, this.Model, ESupportedCommands.PrintTransactionData);
            if (printingResult.ResultException != null)
            {
                return printingResult;
            }

            this.PrinterEnabled = false;
            try
            {
                // The "as" cast yields null when the transaction does not implement
                // ITransactionPrintData, and that null is passed on to TransactionPrintData. The
                // stored login and password accompany the data.
                this.printerService.PrintDocument<TransactionPrintData>(new TransactionPrintData(transactionData as ITransactionPrintData, PrinterLogin, PrinterPassword), default(SupportedDocumentsEnum));
            }
            catch (Exception ex)
            {
                printingResult.ResultException = new DeviceException(ESupportedDevices.Printer, ex, this.printerService.LastStatus, this.communicationError, ESupportedCommands.PrintTransactionData);
            }
            finally
            {
                this.CloseCommunicator();
                this.PrinterEnabled = true;
                this.communicationError = string.Empty;
            }

            return printingResult;
        }

        public async Task<FiscalExecutionResult> PrintTransactionDataAsync(IBaseTransaction transactionData)
        {
            return await Task.Run(() => this.PrintTransactionData(transactionData));
        }

        /// <summary>
        /// Disposes the printer connection.
        /// </summary>
        public void Dispose()
        {
            // Closes the connection first, then disposes the library service if one exists.
            this.CloseCommunicator();
            this.printerService?.Dispose();
        }

        #endregion

        #region Private section

        /// <summary>
        /// Copies the validated model's connection and identity values into this instance's
        /// properties. SetPrinterService reads them afterwards.
        /// </summary>
        private void RestoreSettings(PrinterModel printerModel)
        {
            this.Manufacturer = printerModel.Manufacturer;
            this.Model = printerModel.Model;
            this.Protocol = printerModel.Protocol;
            this.SerialPort = printerModel.SerialPort;
            this.BaudRate = printerModel.BaudRate;
            this.IPAddress = printerModel.IPAddress;
            this.IPPort = printerModel.IPPort;
            this.OperatorCode = printerModel.OperatorCode;
        }

        private void SetPrinterService(ECountries country)
        {
            // Validates protocol, port, baud rate, IP address and IP port together before any
            // connection object is created.
            var resultValidation = DeviceHelper.ValidateConnectionParameters(this.Protocol, this.SerialPort, this.BaudRate, this.IPAddress, this.IPPort);
            if (resultValidation)
            {
                // Releases any earlier library service before a new one replaces it.
                this.printerService?.Dispose();
                // The communicator is built from the same validated values and shared with the
                // library service created next.
                this.communicator = DeviceHelper.CreateComunicator(this.Protocol, this.SerialPort, this.BaudRate, this.IPAddress, this.IPPort);

                // Passes the printer name, a culture from the country's first state language, the
                // converted country, the generated templates, Cyrillic 1251 encoding, and the two
                // callbacks below. The country must list at least one language.
                this.printerService = global::PrinterService.PrinterServices.GetPrinterServices(new BaseFiscalPrintSettings(new SelectedSettingsDevice
                {
                    UserName = PrinterLogin,
                    UserPassword = PrinterPassword,
                    UserNumber = this.OperatorCode,

                    PrinterName = this.Model.Name,
                    FiscalDevise = string.Empty,
                    Language = new CultureInfo(country.StateLanguages[0].Alpha2Code),
                    SupportedCountriesEnum = country.Convert()
                }, this.templatesGenerator.GetTemplates()), EncodingEnum.CYRILLIC1251, this.communicator, this.UserInterventionRequired, this.WarningVisualizer);
            }
            else
            {
                // Propagates out of the constructor and out of CreateInstance, so invalid
                // connection data prevents creation.
                throw new Exception("Incorrect connection data");
            }
        }

        /// <summary>
        /// Callback given to the library. It keeps the last message as communicationError for the
        /// next DeviceException and always returns false.
        /// </summary>
        private bool UserInterventionRequired(string caption, string[] messages)
        {
            if (messages != null && messages.Length != 0)
            {
                // Only the last message is kept; an empty or null array leaves the previous value
                // unchanged.
                this.communicationError = messages.Last();
            }

            return false;
        }

        private void WarningVisualizer(string caption, string[] messages)
        {
            // Only captions containing an html tag are recorded in CommunicationHistory; every
            // other warning is dropped.
            if (caption.Contains("<html>"))
            {
                this.CommunicationHistory.Add(new CommunicationHistoryModel(caption, messages));
            }
        }

        private void CloseCommunicator()
        {
            // Looks up a non-public instance method named Disconnect on the library service's
            // runtime type by reflection, and calls it with no arguments when found.
            var disconnectMethod = this.printerService.GetType().GetMethod("Disconnect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (disconnectMethod != null)
            {
                disconnectMethod.Invoke(this.printerService, null);
            }

            // Closes the shared communicator after the library's own disconnect, when one was
            // created.
            if (this.communicator != null) {
                this.communicator.Close();
            }
        }
        #endregion
    }
}
