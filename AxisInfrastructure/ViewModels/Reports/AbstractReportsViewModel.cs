/*
 * Lets the user pick a report from a tree of report items, generate its data for an account range
 * and date range through the reports service, and open a print view over the result. The
 * constructor restores the last report, period and dates from the serialization service before it
 * attaches its PropertyChanged handler, so the restore updates the path and the selection flag by
 * hand. After that, the handler keeps them in step with SelectedReport. Two BehaviorSubjects set
 * whether the commands can run: ReportIsSelected gates generation and IsReportDataAvailable gates
 * printing. CloseView writes the selections back and disposes the document service.
 */
using AvaloniaControls11.Controls.PrintForm.Models;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels.PrintForms;
using AxisInfrastructure.Services.GlobalEvents.EventsArgs;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Report;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Services.GlobalEvents.EventsArgs;
using Telbebex.CommonLibrary.Enums;
using BuildingBlocks.Services.Document;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using BuildingBlocks.Services.Serialization;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Printing;

namespace AxisInfrastructure.ViewModels.Reports
{
    /// <summary>
    /// ViewModel used to manage the visualization and printing of reports.
    /// </summary>
    /// <typeparam name="SG">The enum name, which is to be serialized.</typeparam>
    public abstract class AbstractReportsViewModel<SG> : ViewModelBase where SG : Enum
    {
        /// <summary>
        /// Holds the selected report key, period and dates between sessions. It is initialised with
        /// initSerializationServiceKey in the constructor and written back in CloseView.
        /// </summary>
        private readonly ISerializationService<SG, ESerializationKeys> serializationService;
        private readonly IReportsService reportsService;
        private readonly IDocumentService documentService;
        private readonly IPrintService printService;
        private readonly IDialogBoxService dialogBoxService;
        /// <summary>
        /// Used here only to be passed, together with initPrintViewSerializationServiceKey, to each
        /// PrintReportViewModel that Print_Export creates.
        /// </summary>
        private readonly ISerializationService<SG, ESerializationKeys> printViewSerializationService;
        private readonly SG initPrintViewSerializationServiceKey;

        private IReportItemModel? selectedReport;
        private string reportPath;
        private ObservableCollection<IReportDataModel> columnsData;
        private IEnumerable? source;
        private IEnumerable? summaryRowSource;
        private string acctFilterDescriptions;
        /// <summary>
        /// Kept so PrintViewClosing can detach its handler from the view model that Print_Export
        /// created most recently; each Print_Export call replaces it.
        /// </summary>
        private IPrintViewModel? printViewDataContext;

        /// <summary>
        /// Invoked to get the real widths of the displayed report columns.
        /// </summary>
        public event Func<double[]>? GetRealColumnsWidth;

        /// <summary>
        /// Creates a new ViewModel for manage the visualization and printing of reports.
        /// </summary>
        public AbstractReportsViewModel(ISettingsService settingsService,
                                ILoggerService loggerService,
                                IValidationService validationService,
                                ITranslationService translationService,
                                IEventsAggregator eventsAggregator,
                                ISerializationService<SG, ESerializationKeys> serializationService,
                                SG initSerializationServiceKey,
                                IReportsService reportsService,
                                IDocumentService documentService,
                                IPrintService printService,
                                IDialogBoxService dialogBoxService,
                                ISerializationService<SG, ESerializationKeys> printViewSerializationService,
                                SG initPrintViewSerializationServiceKey)
                    : base(settingsService, loggerService, validationService, translationService, eventsAggregator)
        {
            this.serializationService = serializationService;
            this.reportsService = reportsService;
            this.documentService = documentService;
            this.printService = printService;
            this.dialogBoxService = dialogBoxService;
            this.printViewSerializationService = printViewSerializationService;
            this.initPrintViewSerializationServiceKey = initPrintViewSerializationServiceKey;

            // The serialization data must be initialised before DeserializeVisualData reads from
            // it further down.
            this.serializationService.InitSerializationData(initSerializationServiceKey);
            // Landscape is set on the shared document service, which is later handed to each print
            // view model.
            documentService.PageParameters.PageOrientation = EPageOrientations.Landscape;
            AcctFilter = new AcctFilterModel(settingsService.AcctFormat);
            reportPath = string.Empty;
            columnsData = new ObservableCollection<IReportDataModel>();
            acctFilterDescriptions = string.Empty;

            // Each command can run only while the latest value pushed into its BehaviorSubject is
            // true. Both start false, so neither command runs until a report is chosen or data is
            // generated.
            GenerateReportCommand = ReactiveCommand.Create(GenerateReport, ReportIsSelected);
            PrintReportCommand = ReactiveCommand.Create(Print_Export, IsReportDataAvailable);

            // Runs before the PropertyChanged handler is attached, so a SelectedReport assigned
            // during the restore never reaches ReportViewModel_PropertyChanged.
            // DeserializeVisualData therefore updates ReportPath and ReportIsSelected itself.
            DeserializeVisualData();
            PropertyChanged += ReportViewModel_PropertyChanged;
        }


        /// <summary>
        /// Gets a value indicating whether the report is selected.
        /// </summary>
        public BehaviorSubject<bool> ReportIsSelected { get; } = new BehaviorSubject<bool>(false);

        /// <summary>
        /// Gets the available reports.
        /// </summary>
        public ObservableCollection<IReportItemModel> SupportedReports => reportsService.SupportedReports;

        /// <summary>
        /// Gets or sets the selected report.
        /// </summary>
        public IReportItemModel? SelectedReport
        {
            get => selectedReport;
            set => this.RaiseAndSetIfChanged(ref selectedReport, value);
        }

        /// <summary>
        /// Gets the name of the selected report.
        /// </summary>
        public string SelectedReportName
        {
            get
            {
                if (SelectedReport == null)
                {
                    return string.Empty;
                }

                // Combines the localized word for report with the selected report's localized name
                // in double quotes.
                return $"{translationService.LocalizeInterface("strReport")} \"{translationService.LocalizeInterface(SelectedReport.LocalizeReportNameKey)}\"";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the report data is available.
        /// </summary>
        public BehaviorSubject<bool> IsReportDataAvailable { get; } = new BehaviorSubject<bool>(false);

        /// <summary>
        /// Gets filter model for date.
        /// </summary>
        public DateFilterModel DateFilter { get; } = new DateFilterModel();

        /// <summary>
        /// Gets description about selected date filter.
        /// </summary>
        public string DateFilterDescriptions
        {
            get => $"{translationService.LocalizeInterface("strFrom").ToLower()} {DateFilter.DateFrom.ToShortDateString()} " +
                   $"{translationService.LocalizeInterface("strTo").ToLower()} {DateFilter.DateTo.ToShortDateString()}";
        }

        /// <summary>
        /// Gets filter model for acct.
        /// </summary>
        public AcctFilterModel AcctFilter { get; }


        /// <summary>
        /// Gets description about selected acct filter.
        /// </summary>
        public string AcctFilterDescriptions
        {
            get
            {
                // Rebuilt from scratch on every read. With AcctFrom 100 and AcctTo 200 the result
                // is the lowercased localized from-word, 100, the to-word and 200. With only
                // AcctTo set, Trim removes the leading space, and with neither set the result is
                // empty.
                acctFilterDescriptions = string.Empty;
                
                if (!string.IsNullOrEmpty(AcctFilter.AcctFrom))
                {
                    acctFilterDescriptions = $"{translationService.LocalizeInterface("strFrom").ToLower()} {AcctFilter.AcctFrom}";
                }
                
                if (!string.IsNullOrEmpty(AcctFilter.AcctTo))
                {
                    acctFilterDescriptions += $" {translationService.LocalizeInterface("strTo").ToLower()} {AcctFilter.AcctTo}";
                }

                return acctFilterDescriptions.Trim();
            }
        }

        /// <summary>
        /// Gets report generation date.
        /// </summary>
        public string ReportGenerationDate => DateTime.Now.ToString(settingsService.DateFormat);

        /// <summary>
        /// Gets or sets report path.
        /// </summary>
        public string ReportPath
        {
            get => reportPath;
            set => this.RaiseAndSetIfChanged(ref reportPath, value);
        }

        /// <summary>
        /// Gets or sets rows data.
        /// </summary>
        public ObservableCollection<IReportDataModel> ColumnsData
        {
            get => columnsData;
            set => this.RaiseAndSetIfChanged(ref columnsData, value);
        }

        /// <summary>
        /// Gets the report source.
        /// </summary>
        public IEnumerable? Source
        {
            get => source;
            private set => this.RaiseAndSetIfChanged(ref source, value);
        }

        /// <summary>
        /// Gets the report summary row source.
        /// </summary>
        public IEnumerable? SummaryRowSource
        {
            get => summaryRowSource;
            private set => this.RaiseAndSetIfChanged(ref summaryRowSource, value);
        }

        /// <summary>
        /// Gets the command to generate report data.
        /// </summary>
        public IReactiveCommand GenerateReportCommand { get; }

        /// <summary>
        /// Gets the command to print report.
        /// </summary>
        public IReactiveCommand PrintReportCommand { get; }


        #region Methods

        /// <inheritdoc/>
        protected override void CloseView()
        {
            PropertyChanged -= ReportViewModel_PropertyChanged;

            if (SelectedReport != null)
            {
                // The key is saved as text and read back with ParseTo<int> in GetSelectedReport.
                serializationService[ESerializationKeys.SelectedGroupId].Value = SelectedReport.ReportKey.ToString();
            }

            if (DateFilter.SelectedPeriod != null)
            {
                // The period is stored as its integer value, which DeserializeVisualData reads
                // back as an index into Periods.
                if (DateFilter.SelectedPeriod.Value is EPeriods period)
                {
                    serializationService[ESerializationKeys.SelectedPeriod].Value = ((int)period).ToString();
                }
            }

            // Dates are saved with the default DateTime.ToString format and are read back only
            // when the restored period is Custom.
            serializationService[ESerializationKeys.DateFrom].Value = DateFilter.DateFrom.ToString();
            serializationService[ESerializationKeys.DateTo].Value = DateFilter.DateTo.ToString();
            serializationService.Update();

            documentService.Dispose();
            base.CloseView();
        }

        private void DeserializeVisualData()
        {
            // The saved integer is used directly as an index into Periods, so the restore depends
            // on Periods being in the same order as the EPeriods values that CloseView writes.
            DateFilter.SelectedPeriod = DateFilter.Periods[serializationService[ESerializationKeys.SelectedPeriod].ParseTo<int>()];

            if (DateFilter.SelectedPeriod.Value is EPeriods period)
            {
                // For any other period the stored dates are not read, and DateFrom and DateTo stay
                // as DateFilter holds them after the period is set.
                if (period == EPeriods.Custom)
                {
                    DateFilter.DateFrom = serializationService[ESerializationKeys.DateFrom].ParseTo<DateTime>();
                    DateFilter.DateTo = serializationService[ESerializationKeys.DateTo].ParseTo<DateTime>();
                }
            }

            List<IReportItemModel>? reports = null;

            // Only the first top-level report whose subtree holds the saved key is restored. That
            // report is expanded, then each item in the returned list is expanded and marked
            // selected. Each assignment replaces ReportPath, so it ends as the path text of the
            // last item.
            foreach (IReportItemModel report in SupportedReports)
            {
                reports = GetSelectedReport(report);

                if (reports != null && reports.Count > 0)
                {
                    if (reports[reports.Count - 1] != null)
                    {
                        ReportPath = UpdateReportPath(report);
                        report.IsExpanded = true;

                        foreach (IReportItemModel? selectedReport in reports)
                        {
                            if (selectedReport != null)
                            {
                                selectedReport.IsExpanded = true;
                                UpdateReportIsSelectedValue(selectedReport);
                                ReportPath = UpdateReportPath(selectedReport);
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Searches a subtree for the item whose ReportKey equals the saved SelectedGroupId. An
        /// item without SubReports returns a one-item list on a match and an empty list otherwise.
        /// An item with SubReports appends what each child returns and stops at the first child
        /// whose last entry matches, setting SelectedReport at each enclosing level as the
        /// recursion unwinds. Items with SubReports are never added themselves, so a match two
        /// levels deep gives a list holding just that one item.
        /// </summary>
        private List<IReportItemModel>? GetSelectedReport(IReportItemModel report)
        {
            List<IReportItemModel> selectedReports = new();

            if (report.SubReports != null)
            {
                foreach (IReportItemModel? subReport in report.SubReports)
                {
                    List<IReportItemModel>? reports = GetSelectedReport(subReport);

                    if (reports.Count > 0)
                    {
                        selectedReports.AddRange(reports);

                        if (selectedReports[selectedReports.Count - 1] != null)
                        {
                            if (selectedReports[selectedReports.Count - 1].ReportKey == serializationService[ESerializationKeys.SelectedGroupId].ParseTo<int>())
                            {
                                SelectedReport = selectedReports[selectedReports.Count - 1];
                                return selectedReports;
                            }
                        }
                    }
                }
            }
            else
            {
                if (report.ReportKey == serializationService[ESerializationKeys.SelectedGroupId].ParseTo<int>())
                {
                    selectedReports.Add(report);
                }
            }
            return selectedReports;
        }

        private string UpdateReportPath(IReportItemModel reportModel)
        {
            // Items with a key above -1 get their plain localized name. A key of -1 or lower adds
            // an arrow, so such an item named Sales gives "Sales → ".
            return translationService.LocalizeInterface(reportModel.LocalizeReportNameKey) + (reportModel.ReportKey > -1 ? "" : " → ");
        }

        private void UpdateReportIsSelectedValue(IReportItemModel reportModel)
        {
            // A null report, or one whose key is -1 or lower, pushes false, which disables
            // GenerateReportCommand.
            ReportIsSelected.OnNext(reportModel != null ? reportModel.ReportKey > -1 : false);
        }

        private void ReportViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(SelectedReport):
                    if (SelectedReport != null)
                    {
                        ReportPath = UpdateReportPath(SelectedReport);
                    }
                    UpdateReportIsSelectedValue(SelectedReport);
                    break;

                case nameof(Source):
                    {
                        // The placeholder array that GenerateReport assigns has one item, so it
                        // counts as data here. This is why GenerateReport pushes false again right
                        // after assigning it.
                        IsReportDataAvailable.OnNext(Source != null && Source.Count() > 0);
                        // The header texts are re-raised on each new Source so the view refreshes
                        // them. ReportGenerationDate reads the clock on every get, so this also
                        // updates the time shown.
                        this.RaisePropertyChanged(nameof(SelectedReportName));
                        this.RaisePropertyChanged(nameof(DateFilterDescriptions));
                        this.RaisePropertyChanged(nameof(AcctFilterDescriptions));
                        this.RaisePropertyChanged(nameof(ReportGenerationDate));
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills the report data for the selected report and the current account and date filters.
        /// A true result takes all three sources from the service. A false result that still has
        /// columns keeps the column layout with a placeholder source. Any other result, or an
        /// exception, clears the data.
        /// </summary>
        private async void GenerateReport()
        {
            if (SelectedReport != null)
            {
                // The busy state is switched off however the awaited call ends. This is an async
                // void method, so an exception from the service is handled here like a failed run.
                eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(true));

                try
                {
                    if (await reportsService.GenerateReportDataAsync(SelectedReport.ReportKey, (ulong)AcctFilter.AcctFromToLong(), (ulong)AcctFilter.AcctToToLong(), DateFilter.DateFrom, DateFilter.DateTo))
                    {
                        Source = reportsService.Source;
                        SummaryRowSource = reportsService.SummaryRowSource;
                        ColumnsData = reportsService.ColumnsData;
                    }
                    else if (reportsService.ColumnsData.Count > 0)
                    {
                        ColumnsData = reportsService.ColumnsData;
                        // This one-element array, whose only item is null, keeps Source non-null
                        // beside the columns. Assigning it raises the Source handler, which pushes
                        // true, so the OnNext(false) below must come after it to keep printing
                        // disabled.
                        Source = new string[1];
                        SummaryRowSource = reportsService.SummaryRowSource;
                        IsReportDataAvailable.OnNext(false);
                    }
                    else
                    {
                        Source = null;
                        SummaryRowSource = null;
                        // Clear empties the collection that ColumnsData currently references,
                        // which after an earlier successful run is the one taken from
                        // reportsService.ColumnsData.
                        ColumnsData.Clear();
                    }
                }
                catch (Exception ex)
                {
                    loggerService.RegisterError(this, ex, nameof(GenerateReport));
                    Source = null;
                    SummaryRowSource = null;
                    ColumnsData.Clear();
                }
                finally
                {
                    eventsAggregator.InvokeCallBacks(new IsBusyStateChangedEventArgs(false));
                }
            }
        }

        private void Print_Export()
        {
            if (SelectedReport != null)
            {
                // A new print view model is built on each call. The name and filter description
                // strings are evaluated now, from the selection and filters as they stand at print
                // time.
                printViewDataContext = new PrintReportViewModel<SG>(documentService, printService, printViewSerializationService, initPrintViewSerializationServiceKey,
                            dialogBoxService, eventsAggregator, translationService, validationService, settingsService,
                            SelectedReportName, DateFilterDescriptions, AcctFilterDescriptions, ColumnsData, Source, SummaryRowSource);

                printViewDataContext.ViewClosingEvent += PrintViewClosing;

                // Assigning PrintView shows the print view, and PrintViewClosing sets it back to
                // null.
                PrintView = new AvaloniaControls11.Controls.PrintForm.PrintView(printViewDataContext);
            }
        }

        private void PrintViewClosing()
        {
            if (printViewDataContext != null)
            {
                // The handler is removed before PrintView is cleared, so the closed print view
                // model no longer holds a delegate pointing back to this one.
                printViewDataContext.ViewClosingEvent -= PrintViewClosing;
            }

            PrintView = null;
        }

        #endregion
    }
}
