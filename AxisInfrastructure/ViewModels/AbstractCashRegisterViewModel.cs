/*
 * A base view model for a cash-register screen that exposes fiscal-device and card-terminal
 * operations as ReactiveUI commands and keeps a newest-first text log of their outcomes. Each
 * command is gated by a BehaviorSubject holding its device's availability. The subject is seeded
 * from the payment service at construction and updated through its DeviceInitializedStateChanged
 * event, which CloseView detaches. A command handler disables its subject, raises a busy event,
 * awaits the payment service, prepends the formatted result to CommandsHistory, then clears busy
 * and re-enables the subject.
 */
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Enums;
using ReactiveUI;
using System.Reactive.Subjects;
using Infrastructure.Services.GlobalEvents.EventsArgs;

namespace AxisInfrastructure.ViewModels
{
    public abstract class AbstractCashRegisterViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept in a field so CloseView can detach the same handler that the constructor attached.
        /// </summary>
        private readonly IPaymentService paymentService;

        /// <summary>
        /// Passed unchanged to DepositeCashAsync and WithdrawCashAsync; this class applies no range
        /// check to it.
        /// </summary>
        private double cashAmount;
        public double CashAmount
        {
            get => cashAmount;
            set => this.RaiseAndSetIfChanged(ref cashAmount, value);
        }

        /// <summary>
        /// Backing field for CommandsHistory; SetBaseDeviceState reads it directly to decide
        /// whether a separator is needed.
        /// </summary>
        private string description;
        /// <summary>
        /// Holds the log with the newest entry first, because every writer prepends its text to the
        /// current value.
        /// </summary>
        public string CommandsHistory
        {
            get => description;
            set => this.RaiseAndSetIfChanged(ref description, value);
        }

        public IReactiveCommand Z_ReportCommand { get; }
        public IReactiveCommand X_ReportCommand { get; }
        public IReactiveCommand DuplicateChequeCommand { get; }
        public IReactiveCommand DepositeCashCommand { get; }
        public IReactiveCommand WithdrawCashCommand { get; }
        public IReactiveCommand CurrentMonthReportCommand { get; }
        public IReactiveCommand LastMonthReportCommand { get; }
        /// <summary>
        /// A BehaviorSubject replays its current value to each new subscriber, so every command
        /// gets the present availability at once and follows each OnNext.
        /// </summary>
        public BehaviorSubject<bool> IsFiscalDeviceAvailable { get; private set; }

        public IReactiveCommand ResetPOSterminalCommand { get; }
        public BehaviorSubject<bool> IsPOSTerminalAvailable { get; private set; }

        public IReactiveCommand ClearCommand { get; }

        public AbstractCashRegisterViewModel(ISettingsService settingsService,
            ILoggerService loggerService,
            IValidationService validationService,
            ITranslationService translationService,
            IEventsAggregator eventsAggregator,
            IPaymentService paymentService) : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.paymentService = paymentService;
            // Starts empty so the separator check in SetBaseDeviceState adds no blank line before
            // the first message.
            description = string.Empty;

            IsFiscalDeviceAvailable = new BehaviorSubject<bool>(paymentService.FiscalDeviceInitialized);
            IsPOSTerminalAvailable = new BehaviorSubject<bool>(paymentService.POSTerminalInitialized);

            // All seven fiscal commands share one subject, so running any of them disables all
            // seven until it finishes.
            Z_ReportCommand = ReactiveCommand.Create(Z_Report, IsFiscalDeviceAvailable);
            X_ReportCommand = ReactiveCommand.Create(X_Report, IsFiscalDeviceAvailable);
            DuplicateChequeCommand = ReactiveCommand.Create(DuplicateCheque, IsFiscalDeviceAvailable);
            DepositeCashCommand = ReactiveCommand.Create(DepositeCash, IsFiscalDeviceAvailable);
            WithdrawCashCommand = ReactiveCommand.Create(WithdrawCash, IsFiscalDeviceAvailable);
            CurrentMonthReportCommand = ReactiveCommand.Create(CurrentMonthReport, IsFiscalDeviceAvailable);
            LastMonthReportCommand = ReactiveCommand.Create(LastMonthReport, IsFiscalDeviceAvailable);
            // The terminal command has its own subject, so a fiscal operation and a terminal reset
            // do not block each other.
            ResetPOSterminalCommand = ReactiveCommand.Create(ResetPOSterminal, IsPOSTerminalAvailable);
            // Has no CanExecute source, so it is always enabled.
            ClearCommand = ReactiveCommand.Create(() => { CommandsHistory = string.Empty; });

            // Runs after the commands and the history exist, so a device that is down at startup
            // is logged at once. The terminal message is written first, so the fiscal message ends
            // on top when both are down.
            SetBaseDeviceState(EDevices.POSterminal, paymentService.POSTerminalInitialized);
            SetBaseDeviceState(EDevices.FiscalDevice, paymentService.FiscalDeviceInitialized);
            paymentService.DeviceInitializedStateChanged += DeviceInitializedStateChanged;
        }

        /// <summary>
        /// Unsubscribing means the payment service no longer calls into this view model after the
        /// view closes.
        /// </summary>
        protected override void CloseView()
        {
            base.CloseView();
            paymentService.DeviceInitializedStateChanged -= DeviceInitializedStateChanged;
        }

        /// <summary>
        /// ReactiveCommand.Create takes a synchronous action, so the command counts as finished at
        /// the first await. The manual OnNext(false)/OnNext(true) pair keeps the buttons disabled
        /// for the whole device call.
        /// </summary>
        private async void Z_Report()
        {
            // Disabled before the call starts, so a second click cannot start another fiscal
            // operation while this one runs.
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.PrintDailyReportZAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            // Re-enables the fiscal commands once the result has been logged.
            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void X_Report()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.PrintDailyReportXAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void DuplicateCheque()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.PrintDuplicateAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void DepositeCash()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            // CashAmount is read when the call starts, so later edits do not affect this
            // operation.
            UpdateCommandHistory(await paymentService.DepositeCashAsync(CashAmount));
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void WithdrawCash()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.WithdrawCashAsync(CashAmount));
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void CurrentMonthReport()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.PrintCurrentMonthReportAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        private async void LastMonthReport()
        {
            IsFiscalDeviceAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.PrintPreviousMonthReportAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsFiscalDeviceAvailable.OnNext(true);
        }
        /// <summary>
        /// Same pattern as the fiscal handlers, but it toggles only the terminal subject.
        /// </summary>
        private async void ResetPOSterminal()
        {
            IsPOSTerminalAvailable.OnNext(false);

            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));
            UpdateCommandHistory(await paymentService.EndDayPOSTerminalAsync());
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsPOSTerminalAvailable.OnNext(true);
        }

        /// <summary>
        /// The overload is chosen by the static type of the awaited result: fiscal calls land here
        /// and terminal calls in the overload below.
        /// </summary>
        private void UpdateCommandHistory(IFiscalResult result)
        {
            // A null ErrorDescription means success. On failure, only the error message is
            // prepended, with no timestamp.
            if (result.ErrorDescription is null)
            {
                // Produces five lines: the short time, then receipt type, receipt number, fiscal
                // number and total, each as a localized label followed by " -> " and the value.
                var text = $"{System.DateTime.Now.ToShortTimeString()}\n" +
                    $"{translationService.LocalizeInterface("strReceiptType")} -> {result.ReceiptType}\n" +
                    $"{translationService.LocalizeInterface("strReceiptNo")} -> {result.ReceiptNumber}\n" +
                    $"{translationService.LocalizeInterface("strFiscalDevice")} -> {result.FiscalNumber}\n" +
                    $"{translationService.LocalizeInterface("strTotalSum")} -> {result.ReceiptAmount:N2}";

                // The "\n\n" is added even when the history is empty, so the first entry ends in a
                // blank line.
                CommandsHistory = text + "\n\n" + CommandsHistory;
            }
            else
                CommandsHistory = result.ErrorDescription.Message + "\n\n" + CommandsHistory;
        }
        /// <summary>
        /// A terminal result carries no receipt details, so a success entry is just the time and a
        /// localized success status.
        /// </summary>
        private void UpdateCommandHistory(IPOSTerminalResult result)
        {
            if (result.ErrorDescription is null)
            {
                var text = $"{System.DateTime.Now.ToShortTimeString()}\n" +
                    $"{translationService.LocalizeInterface("strStatus")} -> {translationService.LocalizeInterface("strSuccess")}";

                CommandsHistory = text + "\n\n" + CommandsHistory;
            }
            else
                CommandsHistory = result.ErrorDescription.Message + "\n\n" + CommandsHistory;
        }

        /// <summary>
        /// Routes the event to the matching subject; any other enum value skips the switch and only
        /// reaches SetBaseDeviceState.
        /// </summary>
        private void DeviceInitializedStateChanged(EDevices deviceType, bool initializedState)
        {
            switch (deviceType)
            {
                case EDevices.POSterminal:
                    IsPOSTerminalAvailable.OnNext(initializedState);
                    break;
                case EDevices.FiscalDevice:
                    IsFiscalDeviceAvailable.OnNext(initializedState);
                    break;
            }

            // Logs only when the device became unavailable; a recovery changes the command gates
            // but writes nothing.
            SetBaseDeviceState(deviceType, initializedState);
        }
        /// <summary>
        /// Writes only for an uninitialized device and stamps it with the long time format, while
        /// command entries use the short format.
        /// </summary>
        private void SetBaseDeviceState(EDevices deviceType, bool isInitialized)
        {
            if (!isInitialized)
            {
                var stateMessage = string.Empty;
                switch (deviceType)
                {
                    case EDevices.POSterminal:
                        stateMessage = translationService.LocalizeInterface("msgPOSterminalIsNotInitialized");
                        break;
                    case EDevices.FiscalDevice:
                        stateMessage = translationService.LocalizeInterface("msgFiscalDeviceIsNotInitialized");
                        break;
                }

                // A device type without a message key leaves the text empty, so nothing is logged
                // for it.
                if (!string.IsNullOrEmpty(stateMessage))
                {
                    // The separator is added only when there is earlier history. An empty history
                    // gives "time\nmsg"; with history "X" the result is "time\nmsg\n\nX".
                    CommandsHistory = $"{System.DateTime.Now.ToLongTimeString()}\n{stateMessage}"
                        + (string.IsNullOrEmpty(description) ? string.Empty : "\n\n") + description;
                }
            }
        }
    }
}
