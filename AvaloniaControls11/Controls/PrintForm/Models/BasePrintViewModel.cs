/*
 * Holds the state behind a print dialog: the preview page bitmaps, the lists of print options with
 * the current choice from each, and the commands the view binds to. The constructors wrap the
 * mutable collections in read-only views and create the commands, with export and print gated by
 * two BehaviorSubject flags. Each option setter re-checks that every required choice is non-null
 * and pushes the result to the print flag, and UpdatePages refills the previews on the UI thread
 * and sets the export flag. Scale and page format both feed basePageWidth, from which PageWidth is
 * recomputed.
 */
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using AvaloniaControls11.Controls.PrintForm.Enums;
using Telbebex.CommonLibrary;
using Telbebex.CommonLibrary.Enums;
using Telbebex.CommonLibrary.Helpers;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;

namespace AvaloniaControls11.Controls.PrintForm.Models
{
    /// <summary>
    /// The base view model for printing view.
    /// </summary>
    public abstract class BasePrintViewModel : ReactiveObject, IPrintViewModel
    {
        /// <summary>
        /// Starts false, so export is disabled until UpdatePages delivers at least one page; as the
        /// canExecute source of ExportDocumentCommand, its latest value also reaches subscribers
        /// that attach later.
        /// </summary>
        public BehaviorSubject<bool> IsExportDocumentCommandAvailable { get; } = new BehaviorSubject<bool>(false);
        /// <summary>
        /// Starts false and changes only when a selection setter calls
        /// CheckMandatoryPrintParameters, so PrintDocumentCommand stays disabled until a selection
        /// property is assigned.
        /// </summary>
        public BehaviorSubject<bool> IsPrintDocumentCommandAvailable { get; } = new BehaviorSubject<bool>(false);

        /// <summary>
        /// Preview width at 100% scale; the SelectedPageFormat setter multiplies it by the ratio of
        /// page widths, so it builds up across format changes.
        /// </summary>
        private double basePageWidth = 690;
        /// <summary>
        /// Changed only inside UpdatePages and exposed to bindings through readOnlyPages.
        /// </summary>
        private ObservableCollection<Bitmap> pages = new ObservableCollection<Bitmap>();
        private ReadOnlyObservableCollection<Bitmap> readOnlyPages;
        private Bitmap? selectedPage;
        private double pageWidth;
        private int scale = 100;
        /// <summary>
        /// Starts at 1, and nothing in this class changes it except its public setter.
        /// </summary>
        private int currentPageIndex = 1;
        private int countOfCopies = 1;

        private ObservableCollection<string> printers;
        private ReadOnlyObservableCollection<string> readOnlyPrintersList;
        private string selectedPrinter;

        private List<PrintParameterModel<EPrintingModes>> printModes;
        private PrintParameterModel<EPrintingModes>? selectedPrintMode;
        private string pagesToPrint;
        /// <summary>
        /// Starts false, and this class never toggles it except through the IsPagesToPrintEnabled
        /// setter.
        /// </summary>
        private bool isPagesToPrintEnabled;

        private List<PrintParameterModel<ESortingPages>> sortingModes;
        private PrintParameterModel<ESortingPages> selectedSortingMode;

        private ObservableCollection<PrintParameterModel<EPageOrientations>> orientations;
        private ReadOnlyObservableCollection<PrintParameterModel<EPageOrientations>> readOnlyOrientations;
        private PrintParameterModel<EPageOrientations> selectedOrientation;

        private ObservableCollection<PrintParameterModel<ESupportedPageFormats>> pageFormats;
        private ReadOnlyObservableCollection<PrintParameterModel<ESupportedPageFormats>> readOnlyPageFormats;
        private PrintParameterModel<ESupportedPageFormats>? selectedPageFormat;

        private ObservableCollection<PrintParameterModel<EDocumentVersionsPrinting>> documentVersions;
        private ReadOnlyObservableCollection<PrintParameterModel<EDocumentVersionsPrinting>> readOnlyDocumentVersions;
        /// <summary>
        /// Stays null under the custom constructor until a value is assigned; the default
        /// constructor replaces it.
        /// </summary>
        private PrintParameterModel<EDocumentVersionsPrinting>? selectedDocumentVersion = null;
        /// <summary>
        /// Read by the default constructor to pick the default document version.
        /// </summary>
        private bool isDocumentVersionsVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePrintViewModel"/> class. 
        /// Basic parameters view model initialization for printing.
        /// </summary>
        public BasePrintViewModel(List<string> printersList,
                                  bool isDocumentVersionsVisible,
                                  Action exportDocument,
                                  Action printDocument)
            : this(printersList,
                  new List<PrintParameterModel<EPrintingModes>>()
                  {
                      new PrintParameterModel<EPrintingModes>(EPrintingModes.AllPages,
                                                              "/Assets/PrintForm/all_pages.png",
                                                              "strPrintAllPages"),
                      new PrintParameterModel<EPrintingModes>(EPrintingModes.CurrentPage,
                                                              "/Assets/PrintForm/current_page.png",
                                                              "strPrintCurrentPage"),
                      new PrintParameterModel<EPrintingModes>(EPrintingModes.CustomPrint,
                                                              "/Assets/PrintForm/select_page.png",
                                                              "strPrintCustom"),
                      new PrintParameterModel<EPrintingModes>(EPrintingModes.OddPages,
                                                              "/Assets/PrintForm/odd_pages.png",
                                                              "strPrintOddPages"),
                      new PrintParameterModel<EPrintingModes>(EPrintingModes.EvenPages,
                                                              "/Assets/PrintForm/even_pages.png",
                                                              "strPrintEvenPages")
                  },
                  new List<PrintParameterModel<ESortingPages>>()
                  {
                      new PrintParameterModel<ESortingPages>(ESortingPages.Collated,
                                                             "/Assets/PrintForm/sorting_pages.png",
                                                             "strCollated",
                                                             "1,2,3   1,2,3   1,2,3"),
                      new PrintParameterModel<ESortingPages>(ESortingPages.Uncollated,
                                                             "/Assets/PrintForm/sorting_pages.png",
                                                             "strUncollated",
                                                             "1,1,1   2,2,2   3,3,3")
                  },
                  new List<PrintParameterModel<EPageOrientations>>()
                  {
                      new PrintParameterModel<EPageOrientations>(EPageOrientations.Vertical,
                                                                  "/Assets/PrintForm/portraitOrientation.png",
                                                                  "strPortraitOrientation"),
                      new PrintParameterModel<EPageOrientations>(EPageOrientations.Horizontal,
                                                                  "/Assets/PrintForm/bookOrientation.png",
                                                                  "strLandscapeOrientation")
                  },
                  new List<PrintParameterModel<ESupportedPageFormats>>()
                  {
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.Letter,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.Letter.ToString(),
                                                                      "21,59 cm x 27,94 cm"),
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.Legal,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.Legal.ToString(),
                                                                      "21,59 cm x 35,56 cm"),
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.A6,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.A6.ToString(),
                                                                      "14,8 cm x 21 cm"),
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.B5,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.B5.ToString(),
                                                                      "18,2 cm x 25,7 cm"),
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.A4,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.A4.ToString(),
                                                                      "21 cm x 29.7 cm"),
                      new PrintParameterModel<ESupportedPageFormats>(ESupportedPageFormats.A3,
                                                                      "/Assets/PrintForm/pageIcon.png",
                                                                      ESupportedPageFormats.A3.ToString(),
                                                                      "29,7 cm x 42 cm")
                  },
                  new List<PrintParameterModel<EDocumentVersionsPrinting>>()
                  {
                      new PrintParameterModel<EDocumentVersionsPrinting>(EDocumentVersionsPrinting.Original,
                                                                         "/Assets/PrintForm/pageIcon.png",
                                                                         "strOriginal"),
                      new PrintParameterModel<EDocumentVersionsPrinting>(EDocumentVersionsPrinting.Copy,
                                                                         "/Assets/PrintForm/pageIcon.png",
                                                                         "strDuplicate"),
                      new PrintParameterModel<EDocumentVersionsPrinting>(EDocumentVersionsPrinting.OriginalAndCopy,
                                                                         "/Assets/PrintForm/pageIcon.png",
                                                                         "strOriginalAndDuplicate"),
                      new PrintParameterModel<EDocumentVersionsPrinting>(EDocumentVersionsPrinting.OriginalAndTwoCopies,
                                                                         "/Assets/PrintForm/pageIcon.png",
                                                                         "strOriginalAndTwoDuplicates")
                  },
                  isDocumentVersionsVisible,
                  exportDocument,
                  printDocument)
        {
            // Runs after the chained constructor has stored the lists, so indexing is possible
            // here. The defaults are written straight to the fields, which bypasses the setters:
            // no change notifications are raised and IsPrintDocumentCommandAvailable stays false.
            selectedPrintMode = printModes[0];
            selectedSortingMode = sortingModes[0];
            selectedOrientation = orientations[0];
            // Index 4 is A4 in the format list built above, so reordering that list changes the
            // default format.
            selectedPageFormat = pageFormats[4];
            // IsDocumentVersionsVisible has already been set by the chained constructor. If it is
            // true, Original (index 0) is chosen; if it is false, Copy (index 1) is chosen.
            selectedDocumentVersion = documentVersions[IsDocumentVersionsVisible ? 0 : 1];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePrintViewModel"/> class. 
        /// Custom parameters view model initialization for printing.
        /// </summary>
        public BasePrintViewModel(List<string> _printersList,
                                  List<PrintParameterModel<EPrintingModes>> _printModes,
                                  List<PrintParameterModel<ESortingPages>> _sortingModes,
                                  IList<PrintParameterModel<EPageOrientations>> _orientations,
                                  IList<PrintParameterModel<ESupportedPageFormats>> _pageFormats,
                                  IList<PrintParameterModel<EDocumentVersionsPrinting>> _documentVersions,
                                  bool _isDocumentVersionsVisible,
                                  Action exportDocument,
                                  Action printDocument)
        {
            // The wrapper is created once and reflects later changes to pages, so what UpdatePages
            // adds shows through Pages without rebinding.
            readOnlyPages = new ReadOnlyObservableCollection<Bitmap>(pages);
            // Matches the initial Scale of 100, so the first preview width equals basePageWidth.
            pageWidth = basePageWidth;

            // The ObservableCollection constructor copies the caller's list, so later changes to
            // _printersList do not appear in Printers.
            printers = new ObservableCollection<string>(_printersList);
            readOnlyPrintersList = new ReadOnlyObservableCollection<string>(printers);
            // An empty string rather than null; CheckMandatoryPrintParameters only tests for null.
            selectedPrinter = string.Empty;

            // The caller's list reference is kept as it is, not copied, and exposed through
            // PrintModes.
            printModes = _printModes;
            pagesToPrint = string.Empty;
            isPagesToPrintEnabled = false;
            
            sortingModes = _sortingModes;

            // The orientation, format and version lists are copied into observable collections and
            // each wrapped read-only, unlike print and sorting modes. This constructor sets no
            // selections, so they stay null until assigned.
            orientations = new ObservableCollection<PrintParameterModel<EPageOrientations>>(_orientations);
            readOnlyOrientations = new ReadOnlyObservableCollection<PrintParameterModel<EPageOrientations>>(orientations);
            
            pageFormats = new ObservableCollection<PrintParameterModel<ESupportedPageFormats>>(_pageFormats);
            readOnlyPageFormats = new ReadOnlyObservableCollection<PrintParameterModel<ESupportedPageFormats>>(pageFormats);

            documentVersions = new ObservableCollection<PrintParameterModel<EDocumentVersionsPrinting>>(_documentVersions);
            readOnlyDocumentVersions = new ReadOnlyObservableCollection<PrintParameterModel<EDocumentVersionsPrinting>>(documentVersions);
            isDocumentVersionsVisible = _isDocumentVersionsVisible;

            // CloseView and SelectedPageChanged are always executable; export and print follow the
            // two subjects, so both start disabled.
            CloseViewCommand = ReactiveCommand.Create(CloseView);
            SelectedPageChangedCommand = ReactiveCommand.Create<Bitmap>(SelectedPageChanged);
            ExportDocumentCommand = ReactiveCommand.Create(exportDocument, IsExportDocumentCommandAvailable);
            PrintDocumentCommand = ReactiveCommand.Create(printDocument, IsPrintDocumentCommandAvailable);
        }

        /// <summary>
        /// Occurs when requested a view closing.
        /// </summary>
        public event Action? ViewClosingEvent;

        #region Binded properties

        /// <summary>
        /// Gets the collection of pages.
        /// </summary>
        public ReadOnlyObservableCollection<Bitmap> Pages => readOnlyPages;

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        public Bitmap? SelectedPage
        {
            get => selectedPage;
            // RaiseAndSetIfChanged stores the value and raises PropertyChanged only when the new
            // value differs from the old one.
            set => this.RaiseAndSetIfChanged(ref selectedPage, value);
        }

        /// <summary>
        /// Gets or sets the width of an individual page.
        /// </summary>
        public double PageWidth
        {
            get => pageWidth;
            // Public, but ScaledPageWidth overwrites it on the next Scale or format change.
            set => this.RaiseAndSetIfChanged(ref pageWidth, value);
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public int Scale
        {
            get => scale;
            set
            {
                // The value is stored first because ScaledPageWidth reads Scale. ScaledPageWidth
                // then runs on every assignment, even an unchanged one; for example, 150 gives 690
                // × 1.5 = 1035.
                this.RaiseAndSetIfChanged(ref scale, value);

                ScaledPageWidth();
            }
        }

        /// <summary>
        /// Gets or sets the current page index.
        /// </summary>
        public int CurrentPageIndex
        {
            get => currentPageIndex;
            // No range check is done here, so any int is accepted, including zero or negative
            // values.
            set => this.RaiseAndSetIfChanged(ref currentPageIndex, value);
        }

        /// <summary>
        /// Gets or sets the count of copies.
        /// </summary>
        public int CountOfCopies
        {
            get => countOfCopies;
            // Not validated here, so zero or negative copy counts are accepted.
            set => this.RaiseAndSetIfChanged(ref countOfCopies, value);
        }

        /// <summary>
        /// Gets the printers collection.
        /// </summary>
        public ReadOnlyObservableCollection<string> Printers => readOnlyPrintersList;

        /// <summary>
        /// Gets or sets the selected printer.
        /// </summary>
        public string SelectedPrinter 
        { 
            get => selectedPrinter;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPrinter, value);
                // Runs on every assignment, even when the value is unchanged, so the subject may
                // emit the same boolean again.
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets the print modes collection.
        /// </summary>
        public IReadOnlyList<PrintParameterModel<EPrintingModes>> PrintModes => printModes;

        /// <summary>
        /// Gets or sets the selected print mode.
        /// </summary>
        public PrintParameterModel<EPrintingModes> SelectedPrintMode
        {
            get => selectedPrintMode;
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPrintMode, value);
                // Same availability refresh as the other selection setters; the setter itself does
                // not touch IsPagesToPrintEnabled.
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets or sets the string of pages to print.
        /// </summary>
        public string PagesToPrint
        {
            get => pagesToPrint;
            // A plain bindable value that does not feed the print availability check.
            set => this.RaiseAndSetIfChanged(ref pagesToPrint, value);
        }

        /// <summary>
        /// Gets or sets the value indicating whether 
        /// the pages to print selection is enabled.
        /// </summary>
        public bool IsPagesToPrintEnabled
        {
            get => isPagesToPrintEnabled;
            set => this.RaiseAndSetIfChanged(ref isPagesToPrintEnabled, value);
        }

        /// <summary>
        /// Gets the sorting modes collection.
        /// </summary>
        public IReadOnlyList<PrintParameterModel<ESortingPages>> SortingModes => sortingModes;

        /// <summary>
        /// Gets or sets the selected sorting mode.
        /// </summary>
        public PrintParameterModel<ESortingPages> SelectedSortingMode
        {
            get => selectedSortingMode;
            set
            {
                // Refreshes print availability after storing the sorting mode.
                this.RaiseAndSetIfChanged(ref selectedSortingMode, value);
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets the page orientation collection.
        /// </summary>
        public ReadOnlyObservableCollection<PrintParameterModel<EPageOrientations>> PageOrientations => readOnlyOrientations;

        /// <summary>
        /// Gets or sets the selected page orientation.
        /// </summary>
        public PrintParameterModel<EPageOrientations> SelectedPageOrientation
        {
            get => selectedOrientation;
            set
            {
                // Refreshes print availability after storing the orientation.
                this.RaiseAndSetIfChanged(ref selectedOrientation, value);
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets the page format collection.
        /// </summary>
        public ReadOnlyObservableCollection<PrintParameterModel<ESupportedPageFormats>> PageFormats => readOnlyPageFormats;

        /// <summary>
        /// Gets or sets the selected page format.
        /// </summary>
        public PrintParameterModel<ESupportedPageFormats>? SelectedPageFormat
        {
            get => selectedPageFormat;
            set
            {
                // Rescaling happens only when both the old and new formats are non-null, so the
                // first assignment from null and a reset to null leave basePageWidth alone.
                if (selectedPageFormat is not null && value is not null)
                {
                    // Each format's page size is read from the PageSize attribute on its enum
                    // value; only the Width members are used.
                    PageSize previousPageSize = selectedPageFormat.Type.GetAttribute<PageSize>();
                    PageSize currentPageSize = value.Type.GetAttribute<PageSize>();

                    // The width ratio is applied before the new format is stored, while
                    // selectedPageFormat still holds the old one. For example, if the new
                    // PageSize.Width is 1.5 times the old, 690 becomes 1035, and switching back
                    // multiplies by the inverse.
                    basePageWidth *= currentPageSize.Width / previousPageSize.Width;
                    // PageWidth is updated right away, so the preview resizes with the new format
                    // at the current Scale.
                    ScaledPageWidth();
                }

                this.RaiseAndSetIfChanged(ref selectedPageFormat, value);
                // Runs after the field is stored, so CheckMandatoryPrintParameters sees the new
                // format.
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets the document versions collection.
        /// </summary>
        public ReadOnlyObservableCollection<PrintParameterModel<EDocumentVersionsPrinting>> DocumentVersions => readOnlyDocumentVersions;

        /// <summary>
        /// Gets or sets the selected document versions.
        /// </summary>
        public PrintParameterModel<EDocumentVersionsPrinting>? SelectedDocumentVersion
        {
            get => selectedDocumentVersion;
            set
            {
                // Refreshes print availability after storing the chosen version.
                this.RaiseAndSetIfChanged(ref selectedDocumentVersion, value);
                IsPrintDocumentCommandAvailable.OnNext(CheckMandatoryPrintParameters());
            }
        }

        /// <summary>
        /// Gets or sets the document versions table visible status.
        /// </summary>
        public bool IsDocumentVersionsVisible
        {
            get => isDocumentVersionsVisible;
            // Changing this later does not change SelectedDocumentVersion; the visibility only
            // picks the default in the default constructor.
            set => this.RaiseAndSetIfChanged(ref isDocumentVersionsVisible, value);
        }

        #endregion

        #region Binded commands

        /// <summary>
        /// Gets the close view command.
        /// </summary>
        public IReactiveCommand CloseViewCommand { get; protected set; }

        /// <summary>
        /// Gets the selected page changed command.
        /// </summary>
        public ReactiveCommand<Bitmap, System.Reactive.Unit> SelectedPageChangedCommand { get; }

        /// <summary>
        /// Gets the export document command.
        /// </summary>
        public IReactiveCommand ExportDocumentCommand { get; protected set; }

        /// <summary>
        /// Gets the print document command.
        /// </summary>
        public IReactiveCommand PrintDocumentCommand { get; protected set; }

        #endregion

        /// <summary>
        /// Updates the list of pages.
        /// </summary>
        /// <param name="pages">The list of images with document content.</param>
        public void UpdatePages(List<Bitmap> pages)
        {
            // The update is queued on the UI thread and not awaited, so this method returns before
            // the collection changes. The parameter shadows the field, which is why the field is
            // reached through this.pages.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                // The collection is cleared and then filled item by item, so bound views get a
                // reset followed by one add notification per page.
                this.pages.Clear();

                foreach (Bitmap page in pages)
                {
                    this.pages.Add(page);
                }

                // Export is enabled only when at least one page arrived; an empty list disables it
                // again.
                IsExportDocumentCommandAvailable.OnNext(this.pages.Count > 0);
            });
        }

        /// <summary>
        /// Virtual so derived view models can extend closing; with no subscriber the event call is
        /// skipped.
        /// </summary>
        protected virtual void CloseView()
        {
            ViewClosingEvent?.Invoke();
        }

        /// <summary>
        /// Sets the property rather than the field so that PropertyChanged reaches the view.
        /// </summary>
        private void SelectedPageChanged(Bitmap selectedPage)
        {
            SelectedPage = selectedPage;
        }

        /// <summary>
        /// Returns true only when all six selections are non-null; any value, including an empty
        /// printer name, passes.
        /// </summary>
        private bool CheckMandatoryPrintParameters()
        {
            return SelectedPrinter is not null &&
                   SelectedPrintMode is not null &&
                   SelectedSortingMode is not null &&
                   SelectedPageOrientation is not null &&
                   SelectedPageFormat is not null &&
                   SelectedDocumentVersion is not null;
        }

        private void ScaledPageWidth()
        {
            // Dividing by 100.0 keeps the scale fractional: Scale 75 gives 0.75 and a width of 690
            // × 0.75 = 517.5, whereas integer division would give 0.
            PageWidth = basePageWidth * (Scale / 100.0);
        }
    }
}
