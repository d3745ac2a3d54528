/*
 * Base view model for exchanging data with outside formats. The user picks an import source or an
 * export target, and each pick pushes into a BehaviorSubject that enables or disables the matching
 * commands. Export runs a chain of rules that ends in a stage that fetches the data from the
 * exchange service and writes it to a file the user chooses. Import sends the first picked file to
 * the same service. Progress and errors are added as lines to StatusString from direct calls, from
 * the service's status event and from export rule messages sent through the events aggregator, and
 * the service's currency-rate request is answered by a dialog.
 */
using AxisInfrastructure.Models;
using System.Collections.Generic;
using System;
using System.IO;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Exchange;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Validation;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Repositories;
using System.Reactive.Subjects;
using Telbebex.ExchangeDataService.Enums;
using Infrastructure.Services.DialogBox;
using BuildingBlocks.Services.DialogBox;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Infrastructure.Commands.Common;
using Infrastructure.Rules.Exchange;
using ReactiveUI;
using Avalonia.Threading;
using Infrastructure.Models.BaseModels;

namespace AxisInfrastructure.ViewModels;

public abstract class AbstractExchangeViewModel : ViewModelBase
{
    #region Private Fields

    private readonly IExchangeService exchangeService;
    private readonly IDialogBoxService dialogBoxService;
    private readonly IExchangeRepository exchangeRepository;
    /// <summary>
    /// Maps each exchange kind to the file filters offered by the save and open dialogs.
    /// ExportData, ImportData and GetImportDataScheme index it with the selected kind, so a kind
    /// missing here would throw KeyNotFoundException. Every kind in the two item lists below has an
    /// entry.
    /// </summary>
    private readonly Dictionary<EExchanges, IList<IFileFilter>> supportedFileFormats;
    /// <summary>
    /// Values are the EExchanges members that the command handlers pattern-match on. The key
    /// "strOtherApp" maps to MIDeltaPro here but to OtherApp in the export list.
    /// </summary>
    private readonly List<IKeyValue> importFromItems;
    private readonly List<IKeyValue> exportToItems;

    private IKeyValue selectedImportFromItem;
    private IKeyValue selectedExportToItem;
    private DateTime dateFrom;
    private DateTime dateTo;
    private string statusString;

    #endregion

    #region Properties

    /// <summary>
    /// Each subject is both a command's can-execute source and a busy flag. The setters push
    /// whether an item is selected, and the handlers push false while running and true afterwards,
    /// so the commands are disabled during the work.
    /// </summary>
    public BehaviorSubject<bool> IsExportTypeSelected { get; } = new BehaviorSubject<bool>(false);
    public BehaviorSubject<bool> IsImportTypeSelected { get; } = new BehaviorSubject<bool>(false);

    #endregion

    #region Constructors

    public AbstractExchangeViewModel(ISettingsService settingsService, ILoggerService loggerService, 
        IValidationService validationService, ITranslationService translationService, 
        IEventsAggregator eventsAggregator, IExchangeService exchangeService, 
        IDialogBoxService dialogBoxService, IExchangeRepository exchangeRepository)
        : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
    {
        this.exchangeService = exchangeService;
        this.dialogBoxService = dialogBoxService;
        this.exchangeRepository = exchangeRepository;

        supportedFileFormats = new Dictionary<EExchanges, IList<IFileFilter>>
        {
            { EExchanges.Telbebex, FileFilterModel.GetTXTFileFilters() },
            { EExchanges.NAP, FileFilterModel.GetXMLFileFilters() },
            { EExchanges.OtherApp, FileFilterModel.GetTextFileFilters() },
            { EExchanges.EDelta, FileFilterModel.GetXMLFileFilters() },
            { EExchanges.MIDeltaPro, FileFilterModel.GetTextFileFilters() },
            { EExchanges.SkladPro, FileFilterModel.GetXMLFileFilters() },
        };

        importFromItems = new List<IKeyValue>
        {
            new KeyValueModel("strWarehouseSkladPro", EExchanges.SkladPro),
            new KeyValueModel("strOtherApp", EExchanges.MIDeltaPro),
        };

        exportToItems = new List<IKeyValue>
        {
            new KeyValueModel("strWarehouseSkladPro", EExchanges.EDelta),
            new KeyValueModel("strTelbebexDeltaPro", EExchanges.Telbebex),
            new KeyValueModel("strNAP", EExchanges.NAP),
            new KeyValueModel("strOtherApp", EExchanges.OtherApp),
        };

        AcctFilter = new AcctFilterModel(settingsService.AcctFormat);
        // The date range starts at the fixed start of 2023 and ends at construction time;
        // ExportData passes both ends to the rules and to the service.
        dateFrom = new DateTime(2023, 1, 1);
        dateTo = DateTime.Now;
        statusString = string.Empty;

        // Both export commands share one flag and both import commands share the other; Clear has
        // no condition and is always enabled.
        ExportDataCommand = ReactiveCommand.Create(ExportData, IsExportTypeSelected);
        GeRequiredFieldsToExportCommand = ReactiveCommand.Create(GeRequiredFieldsToExport, IsExportTypeSelected);
        ImportDataCommand = ReactiveCommand.Create(ImportData, IsImportTypeSelected);
        GetRequiredFieldsToImportCommand = ReactiveCommand.Create(GetImportDataScheme, IsImportTypeSelected);
        ClearCommand = ReactiveCommand.Create(Clear);

        // These subscriptions keep this instance reachable from the service and the aggregator;
        // CloseView removes the same three, so status lines keep arriving until it runs.
        exchangeService.ExchangeDataStatus += SetExchangeDataStatus;
        exchangeService.GetCurrencyRateAsync += GetCurrencyRate;
        // A refusing export rule tells why through the events aggregator; the status log shows it.
        eventsAggregator.AddCallBack<InvalidExportDataEventArgs>(InvalidExportData);
    }

    #endregion

    #region Public Properties

    public IReadOnlyList<IKeyValue> ImportFromItems => importFromItems;

    public IKeyValue SelectedImportFromItem
    {
        get => selectedImportFromItem;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedImportFromItem, value);

            // Null pushes false and any item pushes true, so clearing the selection disables both
            // import commands.
            IsImportTypeSelected.OnNext(value != null);
        }
    }

    public IReadOnlyList<IKeyValue> ExportToItems => exportToItems;

    public IKeyValue SelectedExportToItem
    {
        get => selectedExportToItem;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedExportToItem, value);

            IsExportTypeSelected.OnNext(value != null);
            // IsExportSchemeEnabled is computed from the export selection, so its change must be
            // raised here or bound views keep the old value.
            this.RaisePropertyChanged(nameof(IsExportSchemeEnabled));
        }
    }

    public bool IsExportSchemeEnabled
    {
        get
        {
            // True only when the value's text parses back to EDelta, e.g. EExchanges.EDelta gives
            // "EDelta", which parses to EDelta; any other kind, or a null item or value, gives
            // false.
            if(SelectedExportToItem != null && SelectedExportToItem.Value != null && Enum.TryParse(SelectedExportToItem.Value.ToString(), out EExchanges exchange) && exchange == EExchanges.EDelta)
            {
                return true;
            }
            return false;
        }
    }

    public AcctFilterModel AcctFilter { get; }

    public DateTime DateFrom
    {
        get => dateFrom;
        set
        {
            this.RaiseAndSetIfChanged(ref dateFrom, value);
        }
    }
    public DateTime DateTo
    {
        get => dateTo;
        set
        {
            this.RaiseAndSetIfChanged(ref dateTo, value);
        }
    }

    public string StatusString
    {
        get => statusString;
        set
        {
            this. RaiseAndSetIfChanged(ref statusString, value);
        }
    }

    public IReactiveCommand ExportDataCommand { get; }
    public IReactiveCommand GeRequiredFieldsToExportCommand { get; }
    public IReactiveCommand ImportDataCommand { get; }
    public IReactiveCommand GetRequiredFieldsToImportCommand { get; }
    public IReactiveCommand ClearCommand { get; }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Detaches the handlers added in the constructor before the base cleanup, so the service and
    /// aggregator stop calling into a closed view.
    /// </summary>
    protected override void CloseView()
    {
        exchangeService.ExchangeDataStatus -= SetExchangeDataStatus;
        exchangeService.GetCurrencyRateAsync -= GetCurrencyRate;
        eventsAggregator.RemoveCallBack<InvalidExportDataEventArgs>(InvalidExportData);

        base.CloseView();
    }

    #region Private Methods

    /// <summary>
    /// Builds a fresh rule chain for the selected export kind and runs it; the export commands stay
    /// disabled until the whole chain has finished.
    /// </summary>
    private async void ExportData()
    {
        if (SelectedExportToItem != null && SelectedExportToItem.Value is EExchanges exchange)
        {
            IsExportTypeSelected.OnNext(false);

            // Rules are built on every run, so they capture the current kind, dates and account
            // bounds rather than those at construction.
            var fullMonthRule = new FullMonthForNAP(translationService, eventsAggregator, exchange, DateFrom, DateTo);
            var taxNumberRule = new TaxNumberIsNotEmpty(settingsService, translationService, eventsAggregator, exchange);
            var storeTypeRule = new ShopTypeIsChosen(settingsService, translationService, eventsAggregator, exchange);
            var storeNumberRule = new ShopNumberIsNotEmpty(settingsService, translationService, eventsAggregator, exchange);
            var storeDomainRule = new DomainNameIsNotEmpty(settingsService, translationService, eventsAggregator, exchange);
            var exportSince2020YearRule = new ExportDataOnlySince2020Year(eventsAggregator, translationService, exchange, dateFrom);
            var dataWasExportedEarlierRule = new DataWasNotExportedEarlier(exchangeRepository, dialogBoxService, translationService, exchange, DateFrom, DateTo, AcctFilter.AcctFromToLong(), AcctFilter.AcctToToLong());

            // Final stage of the chain. It uses AppName and AppKey from
            // dataWasExportedEarlierRule, which is linked directly before it.
            var prepareViewStage = new PrepareView(
                        async (obj) =>
                        {
                            // Show progress wait
                            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

                            var exportedData = await exchangeService.GetDataForExportAsync(exchange, AcctFilter.AcctFromToLong(), AcctFilter.AcctToToLong(), DateFrom, DateTo, dataWasExportedEarlierRule.AppName, dataWasExportedEarlierRule.AppKey);

                            // Close progress wait
                            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

                            // An empty result logs that there is no data, and the exact text
                            // "Invalid data!" logs nothing here. Any other text goes to a file the
                            // user picks.
                            if (string.IsNullOrEmpty(exportedData))
                            {
                                SetExchangeDataStatus(translationService.LocalizeInterface("msgExportDataIsAbsent"));
                            }
                            else if(!exportedData.Equals("Invalid data!"))
                            {
                                var filePath = await dialogBoxService.ShowSaveFileDialogAsync(supportedFileFormats[exchange]);

                                if (!string.IsNullOrEmpty(filePath))
                                {
                                    SetExchangeDataStatus(translationService.LocalizeInterface("msgWritingDataToFile"));

                                    try
                                    {
                                        // Overwrites an existing file. Only IO and access errors
                                        // are caught and logged; other exceptions are not caught
                                        // here.
                                        File.WriteAllText(filePath, exportedData);

                                        SetExchangeDataStatus(translationService.LocalizeInterface("msgExportIsFinished"));
                                    }
                                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                                    {
                                        SetExchangeDataStatus(ex.Message);
                                    }
                                }
                                else
                                {
                                    SetExchangeDataStatus(translationService.LocalizeInterface("msgExportIsCanceled"));
                                }
                            }

                            // SetExchangeDataStatus already ends each line with a newline, so this
                            // adds a blank line that separates this run's messages from the next
                            // run's.
                            StatusString += "\n";
                        });

            // The chain runs in the written order: full month, tax number, shop type, shop number,
            // domain, since-2020, earlier export, then the stage.
            fullMonthRule.SetNext(taxNumberRule)
                .SetNext(storeTypeRule)
                .SetNext(storeNumberRule)
                .SetNext(storeDomainRule)
                .SetNext(exportSince2020YearRule)
                .SetNext(dataWasExportedEarlierRule)
                .SetNext(prepareViewStage);

            // Awaited so the commands are re-enabled only after every rule and the final stage
            // have completed.
            await fullMonthRule.Invoke(new object());

            IsExportTypeSelected.OnNext(true);
        }
    }

    /// <summary>
    /// Only EDelta has a required-fields message; other kinds log nothing, and the flag is only
    /// toggled around the call.
    /// </summary>
    private void GeRequiredFieldsToExport()
    {
        if (SelectedExportToItem != null && SelectedExportToItem.Value is EExchanges exchange)
        {
            IsExportTypeSelected.OnNext(false);

            if (exchange == EExchanges.EDelta)
            {
                SetExchangeDataStatus(translationService.LocalizeInterface("msgRequiredNomenclatureFields_ExportToSkladPro"));
            }

            IsExportTypeSelected.OnNext(true);
        }
    }

    private async void ImportData()
    {
        if (SelectedImportFromItem != null && SelectedImportFromItem.Value is EExchanges exchange)
        {
            // Cancelling the dialog, or picking no file, returns before the commands are disabled
            // or the busy state is shown.
            var pickedFiles = await dialogBoxService.ShowOpenFileDialogAsync(supportedFileFormats[exchange], false);

            if (pickedFiles == null || pickedFiles.Length <= 0)
            {
                return;
            }

            IsImportTypeSelected.OnNext(false);

            // Show progress wait
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

            // Only the first picked file is imported, and no status line is written here directly.
            await exchangeService.SaveImportedData(exchange, pickedFiles[0]);

            // Close progress wait
            eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));

            IsImportTypeSelected.OnNext(true);
        }
    }

    /// <summary>
    /// Asks for a target path first and only then fetches the scheme text for the selected import
    /// kind. Any exception is logged, and finally re-enables the import commands.
    /// </summary>
    private async void GetImportDataScheme()
    {
        if (SelectedImportFromItem != null && SelectedImportFromItem.Value is EExchanges exchange)
        {
            var filePath = await dialogBoxService.ShowSaveFileDialogAsync(supportedFileFormats[exchange]);

            if (!string.IsNullOrEmpty(filePath))
            {
                IsImportTypeSelected.OnNext(false);

                try
                {
                    var scheme = await exchangeService.GetSchemeAsync(exchange);

                    File.WriteAllText(filePath, scheme);
                }
                catch (Exception ex)
                {
                    SetExchangeDataStatus(ex.Message);
                }
                finally
                {
                    IsImportTypeSelected.OnNext(true);
                }
            }
        }
    }

    private void SetExchangeDataStatus(string status)
    {
        // Each status becomes its own line prefixed with "> ", e.g. "done" appends "> done\n". The
        // text keeps growing until Clear empties it.
        StatusString += $"> {status}\n";
    }

    private void InvalidExportData(InvalidExportDataEventArgs args) => SetExchangeDataStatus(args.Message);

    private void Clear()
    {
        StatusString = string.Empty;
    }

    /// <summary>
    /// Answers the service's rate request by showing the dialog through the UI dispatcher. OK
    /// returns the entered rate; any other result returns 0.
    /// </summary>
    private async Task<decimal> GetCurrencyRate(string currencies)
    {
        return await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            (var exchangeRateRersult, var exchangeRate) = await dialogBoxService.ShowCurrencyRateDialogAsync(currencies);
            if(exchangeRateRersult == EDialogBoxResults.OK)
            {
                return exchangeRate;
            }
            return 0m;
        });
    }

    #endregion
    #endregion
}
