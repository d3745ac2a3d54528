using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Settings;
using Common.Interfaces;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Infrastructure.Models.Payment;
using Infrastructure.Services.Payment.Device;
using Splat;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Interfaces;
using Telbebex.DeviceService.Models;

namespace Infrastructure.Services.Payment
{
    /// <summary>
    /// Payments through the devices the settings name: the fiscal device (the device service's
    /// <see cref="FiscalService"/>, or <see cref="NoFiscal"/> when none is set up or it can not be
    /// opened) and the card terminal (<see cref="RealPOSTerminal"/>, or <see cref="NoPOSTerminal"/>).
    /// The devices are opened in the background when the service is created; every device call
    /// waits for that first.
    /// </summary>
    public class PaymentService : IPaymentService, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Milliseconds the fiscal device has to report its serial and fiscal memory numbers.
        /// </summary>
        private const int DeviceAnswerTimeOut = 5000;

        private readonly ISettingsService settingsService;
        private readonly ILoggerService loggerService;
        private readonly IOperations operations;
        private readonly IReceiptProvider receiptProvider;
        private readonly IPaymentTypesProvider paymentTypesProvider;
        private readonly IErrorProvider<DeviceErrorDescription> errorProvider;

        private FiscalService fiscalService;
        private IPOSTerminalDevice posTerminal;
        /// <summary>
        /// Terminal settings (manufacturer, model, protocol, port, baud rate, address, IP port) the
        /// terminal in use was made from.
        /// </summary>
        private string[] posTerminalSettings;
        private string operatorCode;
        private Task initialization;
        #endregion

        #region Constructors
        /// <summary>
        /// Takes its services from Splat's locator and opens the devices of the settings.
        /// </summary>
        public PaymentService()
            : this(Locator.Current.GetRequiredService<ISettingsService>(),
                   Locator.Current.GetRequiredService<ILoggerService>(),
                   Locator.Current.GetRequiredService<IOperations>(),
                   Locator.Current.GetRequiredService<IReceiptProvider>(),
                   Locator.Current.GetRequiredService<IPaymentTypesProvider>(),
                   Locator.Current.GetRequiredService<IErrorProvider<DeviceErrorDescription>>())
        {
        }

        /// <summary>
        /// Opens the devices of the settings.
        /// </summary>
        /// <param name="settingsService">Settings naming the devices.</param>
        /// <param name="loggerService">Log of the card terminal.</param>
        /// <param name="operations">Saved operations (last unique sale number).</param>
        /// <param name="receiptProvider">Receipt templates of the fiscal device.</param>
        /// <param name="paymentTypesProvider">Payment names printed by the fiscal device.</param>
        /// <param name="errorProvider">Describes and logs the errors of opening a device.</param>
        public PaymentService(ISettingsService settingsService, ILoggerService loggerService, IOperations operations, IReceiptProvider receiptProvider,
                              IPaymentTypesProvider paymentTypesProvider, IErrorProvider<DeviceErrorDescription> errorProvider)
        {
            this.settingsService = settingsService;
            this.loggerService = loggerService;
            this.operations = operations;
            this.receiptProvider = receiptProvider;
            this.paymentTypesProvider = paymentTypesProvider;
            this.errorProvider = errorProvider;
            posTerminal = new NoPOSTerminal();
            initialization = InitializeDevicesAsync();
        }
        #endregion

        #region Events
        /// <inheritdoc/>
        public event Action<EDevices, bool> DeviceInitializedStateChanged;
        #endregion

        #region Properties
        /// <summary>
        /// True while a fiscal device (not the <see cref="NoFiscal"/> fallback) is open.
        /// </summary>
        public bool FiscalDeviceInitialized => fiscalService is not null;

        /// <inheritdoc/>
        public bool POSTerminalInitialized => posTerminal.POSTerminalIsInitialized;

        /// <summary>
        /// Full number of the next receipt ("serial-operator-sale"); without a fiscal device the
        /// default serial number and the program's own counter are used.
        /// </summary>
        public string ReceiptNumber
        {
            get
            {
                try
                {
                    if (fiscalService is not null)
                        return fiscalService.ReceiptNumber;
                }
                catch (Exception)
                {
                    // The device's sale number is not set yet: fall back to the program's counter.
                }
                return DeviceHelper.GetFullReceiptNumber(FiscalService.GetDefaultSerialNumber(), OperatorCode, settingsService.UniqueSaleNumber + 1);
            }
        }

        /// <summary>
        /// Serial number of the open fiscal device; empty without one (the number NoFiscal records).
        /// </summary>
        public string FiscalPrinterSerialNumber => fiscalService?.SerialNumber ?? string.Empty;

        private string OperatorCode => string.IsNullOrEmpty(operatorCode) ? "1" : operatorCode;
        #endregion

        #region Public methods
        /// <summary>
        /// (Re)opens the fiscal device and the card terminal the settings name; a device that can not
        /// be opened is replaced by its fallback and its error goes to the error provider.
        /// </summary>
        public Task InitializeDevicesAsync()
        {
            initialization = Task.WhenAll(InitializeFiscalDeviceAsync(), InitializePOSTerminalAsync());
            return initialization;
        }

        /// <inheritdoc/>
        public void SetOperatorCode(string operatorCode)
        {
            this.operatorCode = operatorCode;
            if (fiscalService is not null)
                fiscalService.OperatorCode = operatorCode;
        }

        /// <inheritdoc/>
        public async Task<IFiscalResult> PrintReceiptAsync(IList<IBaseOperationDetails> orderList, EPaymentTypes paymentType, decimal receivedAmount)
        {
            await initialization;
            if (fiscalService is null)
                return await new NoFiscal(settingsService, operations).PrintReceiptAsync(orderList, paymentType, receivedAmount);

            decimal total = orderList.Sum(o => o.Amount);
            // A card or a payment without an amount counts as the exact total.
            decimal received = receivedAmount > total ? receivedAmount : total;
            var receipt = new ReceiptModel
            {
                CompanyName = ReadSetting(ESettingKeys.COMPANY_NAME),
                CompanyFullAddress = string.Join(", ", new[] { ReadSetting(ESettingKeys.COMPANY_CITY), ReadSetting(ESettingKeys.COMPANY_ADDRESS) }.Where(s => !string.IsNullOrEmpty(s))),
                CompanyTaxNumber = ReadSetting(ESettingKeys.COMPANY_TAXNUMBER),
                TradeObjectName = ReadSetting(ESettingKeys.Company_StoreName),
                ReceivedAmount = received,
                OddMoney = received - total,
                Items = orderList.ParseToList(),
                PaymentType = paymentType
            };
            return await RunAsync(async () =>
            {
                // A printer that is not fiscal prints a non-fiscal receipt, which does not advance
                // the device's sale number.
                FiscalResultModel result = (FiscalResultModel)(fiscalService.Model.IsFiscal
                    ? await fiscalService.SendFiscalReceiptAsync(receipt)
                    : await fiscalService.SendNonFiscalReceiptAsync(receipt));
                if (result.ErrorDescription is null)
                {
                    // The program's counter follows the number just used; the next receipt takes
                    // the one after it.
                    settingsService.UniqueSaleNumber = result.UniqueSaleNumber;
                    fiscalService.UniqueSaleNumber = (int)result.UniqueSaleNumber + 1;
                }
                return result;
            });
        }

        /// <inheritdoc/>
        public async Task<IFiscalResult> PrintRefundReceiptAsync(IList<IBaseOperationDetails> orderList, string fiscalSerialNumber, string fiscalMemoryNumber,
                                                                 string operatorNumber, ulong receiptNumber, DateTime receiptDate, ERefundReasons refundReason)
        {
            await initialization;
            if (fiscalService is null)
                return await new NoFiscal(settingsService, operations).PrintRefundReceiptAsync(orderList, fiscalSerialNumber, fiscalMemoryNumber,
                                                                                                operatorNumber, receiptNumber, receiptDate, refundReason);

            return await RunAsync(async () =>
            {
                FiscalExecutionResult result = await fiscalService.PrintRefundAsync(orderList.ParseToList(), receiptNumber, refundReason.Convert(), receiptDate);
                return result.ResultException is null ? RefundFiscalResultModel.CreateInstance(result) : (FiscalResultModel)result;
            });
        }

        /// <inheritdoc/>
        public async Task<IFiscalResult> PrintTransactionDataAsync(IPOSTerminalResult transactionData)
        {
            await initialization;
            // Without a fiscal device there is nothing to print the slip on.
            if (fiscalService is null || transactionData?.BaseTransactionData is not IBaseTransaction transaction)
                return new FiscalResultModel();

            return await RunAsync(async () => (FiscalResultModel)await fiscalService.PrintTransactionDataAsync(transaction));
        }

        /// <inheritdoc/>
        public Task<IFiscalResult> PrintDailyReportZAsync() => RunOnDeviceAsync(f => f.PrintDailyReportZAsync());

        /// <inheritdoc/>
        public Task<IFiscalResult> PrintDailyReportXAsync() => RunOnDeviceAsync(f => f.PrintDailyReportXAsync());

        /// <inheritdoc/>
        public Task<IFiscalResult> PrintDuplicateAsync() => RunOnDeviceAsync(f => f.PrintDuplicateAsync());

        /// <inheritdoc/>
        public Task<IFiscalResult> PrintCurrentMonthReportAsync() => RunOnDeviceAsync(f => f.CurrentMonthReportAsync());

        /// <inheritdoc/>
        public Task<IFiscalResult> PrintPreviousMonthReportAsync() => RunOnDeviceAsync(f => f.PreviousMonthReportAsync());

        /// <inheritdoc/>
        public Task<IFiscalResult> DepositeCashAsync(double amount) => RunOnDeviceAsync(f => f.InputMoneyAsync((decimal)amount));

        /// <inheritdoc/>
        public Task<IFiscalResult> WithdrawCashAsync(double amount) => RunOnDeviceAsync(f => f.OutputMoneyAsync((decimal)amount));

        /// <inheritdoc/>
        public async Task<IPOSTerminalResult> PayByCardAsync(decimal amount)
        {
            await initialization;
            return await RunAsync(() => posTerminal.PayAsync(amount));
        }

        /// <inheritdoc/>
        public async Task<IPOSTerminalResult> EndDayPOSTerminalAsync()
        {
            await initialization;
            return await RunAsync(() => posTerminal.EndDayAsync());
        }

        /// <summary>
        /// True when no card terminal is in use or <paramref name="settings"/> differ from the
        /// settings the terminal in use was made from.
        /// </summary>
        public bool POSTerminalSettingsChanged(IDeviceExtendedSettings settings)
        {
            return !posTerminal.POSTerminalIsInitialized || posTerminalSettings is null
                || !posTerminalSettings.SequenceEqual(new[]
                   {
                       settings.Manufacturer?.Value?.ToString() ?? string.Empty,
                       settings.Model?.Value?.ToString() ?? string.Empty,
                       settings.Protocol?.Value?.ToString() ?? string.Empty,
                       settings.SerialPort ?? string.Empty,
                       settings.BaudRate.ToString(),
                       settings.IPAddress ?? string.Empty,
                       settings.IPPort.ToString()
                   });
        }

        /// <summary>
        /// Puts <paramref name="posTerminal"/> in use and reports its state.
        /// </summary>
        public void SetPOSTerminal(IPOSTerminalDevice posTerminal)
        {
            this.posTerminal = posTerminal ?? new NoPOSTerminal();
            var stored = settingsService.POSTerminalSettings;
            string Read(ESettingKeys key) => stored.TryGetValue(key, out ISettingsElement element) ? element.Value ?? string.Empty : string.Empty;
            posTerminalSettings = new[]
            {
                Read(ESettingKeys.POSTerminalManufacturer), Read(ESettingKeys.POSTerminalModel), Read(ESettingKeys.POSTerminalProtocol),
                Read(ESettingKeys.POSTerminalSerialPort), ReadNumber(Read(ESettingKeys.POSTerminalBaudRate)), Read(ESettingKeys.POSTerminalIPAddress),
                ReadNumber(Read(ESettingKeys.POSTerminalIPPort))
            };
            DeviceInitializedStateChanged?.Invoke(EDevices.POSTerminal, this.posTerminal.POSTerminalIsInitialized);
        }

        /// <summary>
        /// Closes the fiscal device.
        /// </summary>
        public void Dispose()
        {
            fiscalService?.Dispose();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Opens the fiscal device of the fiscal settings, sets its operator and its next sale number
        /// (after every number already recorded); none is open when the settings name no manufacturer.
        /// </summary>
        private async Task InitializeFiscalDeviceAsync()
        {
            FiscalService opened = null;
            try
            {
                if (settingsService.FiscalSettings.TryGetValue(ESettingKeys.Manufacturer, out ISettingsElement manufacturer)
                    && !string.IsNullOrEmpty(manufacturer.Value))
                {
                    var settings = new DeviceSettings(settingsService.FiscalSettings, true);
                    PaymentTypesHelper.Initialize(paymentTypesProvider);
                    InitNewInstanceStatus<FiscalService> status = await Task.Run(() => FiscalService.Instance(settings, settingsService.Country, receiptProvider));
                    if (!status.IsSuccess)
                        throw status.Error ?? new Exception("The fiscal device can not be opened!");

                    opened = status.Instance;
                    FiscalService device = opened;
                    // The device is asked off the caller's thread; the state is reported back on it.
                    bool answers = await Task.Run(async () => device.IsConnected && await device.SetSerialNumber(DeviceAnswerTimeOut)
                                                              && await device.SetMemoryNumber(DeviceAnswerTimeOut));
                    if (!answers || string.IsNullOrEmpty(opened.SerialNumber))
                        throw new Exception("The fiscal device does not answer!");

                    if (!string.IsNullOrEmpty(operatorCode))
                        opened.OperatorCode = operatorCode;
                    ulong last = await UniqueSaleNumberHelper.GetActualUSN(operations, (long)settingsService.UniqueSaleNumber, opened.SerialNumber);
                    opened.UniqueSaleNumber = (int)last + 1;
                }
            }
            catch (Exception ex)
            {
                opened?.Dispose();
                opened = null;
                errorProvider?.GetDeviceErrorDescription(this, nameof(InitializeFiscalDeviceAsync), ex);
            }

            FiscalService previous = fiscalService;
            fiscalService = opened;
            if (previous is not null && previous != opened)
                previous.Dispose();
            DeviceInitializedStateChanged?.Invoke(EDevices.FiscalDevice, fiscalService is not null);
        }

        /// <summary>
        /// Opens the card terminal of the terminal settings when it is used there.
        /// </summary>
        private async Task InitializePOSTerminalAsync()
        {
            IPOSTerminalDevice terminal = new NoPOSTerminal();
            try
            {
                if (settingsService.POSTerminalSettings.TryGetValue(ESettingKeys.POSTerminalIsUsed, out ISettingsElement isUsed)
                    && bool.TryParse(isUsed.Value, out bool used) && used)
                {
                    RealPOSTerminal realTerminal = await RealPOSTerminal.CreateInstanceAsync(settingsService, loggerService);
                    if (realTerminal is null || !realTerminal.POSTerminalIsInitialized)
                        throw new Exception("The POS terminal is not connected!");
                    terminal = realTerminal;
                }
            }
            catch (Exception ex)
            {
                errorProvider?.GetDeviceErrorDescription(this, nameof(InitializePOSTerminalAsync), ex);
            }

            SetPOSTerminal(terminal);
        }

        /// <summary>
        /// Runs a command of the open fiscal device; without one the result carries the error.
        /// </summary>
        private async Task<IFiscalResult> RunOnDeviceAsync(Func<FiscalService, Task<FiscalExecutionResult>> command)
        {
            await initialization;
            FiscalService device = fiscalService;
            if (device is null)
                return new FiscalResultModel(new InvalidOperationException("The fiscal device is not initialized!"));

            return await RunAsync(async () => (FiscalResultModel)await command(device));
        }

        /// <summary>
        /// A fiscal command; an exception of the device layer comes back as the result's error.
        /// </summary>
        private static async Task<IFiscalResult> RunAsync(Func<Task<FiscalResultModel>> command)
        {
            try
            {
                return await command();
            }
            catch (Exception ex)
            {
                return new FiscalResultModel(ex);
            }
        }

        /// <summary>
        /// A card terminal command; an exception of the device layer comes back as the result's error.
        /// </summary>
        private static async Task<IPOSTerminalResult> RunAsync(Func<Task<IPOSTerminalResult>> command)
        {
            try
            {
                return await command();
            }
            catch (Exception ex)
            {
                return new POSTerminalResultModel { ErrorDescription = ex };
            }
        }

        private string ReadSetting(ESettingKeys key)
        {
            return settingsService.AppSettings.TryGetValue(key, out ISettingsElement element) ? element.Value ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// A stored number as the settings screens give it (0 when empty).
        /// </summary>
        private static string ReadNumber(string value) => int.TryParse(value, out int number) ? number.ToString() : "0";
        #endregion
    }
}
