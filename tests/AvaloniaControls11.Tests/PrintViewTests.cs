/*
 * Headless UI tests for the print preview. Each test builds a ReportPrintViewModel, hosts it in a
 * PrintView inside a shown window, finds named template parts, and drives them by setting values,
 * pressing keys or executing button commands. After each change the tests run the dispatcher's
 * queued jobs, so bindings and command states settle before the assertions. The export and print
 * actions append text to Calls, so the assertions can read which action ran and with which
 * parameters. Page size and scale are checked on the view model alone, without a window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using AvaloniaControls11.Controls.PrintForm;
using AvaloniaControls11.Controls.PrintForm.Enums;
using AvaloniaControls11.Controls.PrintForm.Models;
using Telbebex.CommonLibrary.Enums;
using Xunit;

namespace AvaloniaControls11.Tests
{
    public class PrintViewTests
    {
        /// <summary>
        /// The print model of a report: export and print record the parameters chosen at the time of the call.
        /// </summary>
        private sealed class ReportPrintViewModel : BasePrintViewModel
        {
            /// <summary>
            /// Passes a fresh one-slot array to the private constructor, because a base-constructor
            /// argument may not refer to this; the lambdas read the instance from that slot
            /// instead.
            /// </summary>
            public ReportPrintViewModel(bool isDocumentVersionsVisible = true)
                : this(new ReportPrintViewModel[1], isDocumentVersionsVisible)
            {
            }

            // The actions reach the instance through the holder, which the constructor fills.
            private ReportPrintViewModel(ReportPrintViewModel[] self, bool isDocumentVersionsVisible)
                : base(new List<string> { "Printer A", "Printer B" }, isDocumentVersionsVisible,
                       () => self[0].Calls.Add("export"),
                       () => self[0].Calls.Add($"print {self[0].SelectedPrinter} x{self[0].CountOfCopies} {self[0].SelectedPrintMode.Type} {self[0].PagesToPrint} {self[0].SelectedDocumentVersion?.Type}"))
            {
                // Until this line runs the slot is null, so an action invoked while the base
                // constructor is still running would throw NullReferenceException.
                self[0] = this;
            }

            /// <summary>
            /// Both actions append here in call order, and the tests compare the whole list, so an
            /// extra or missing call fails them.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();
        }

        /// <summary>
        /// Builds count blank 21×30 pixel bitmaps at 96 DPI; a count of 0 gives an empty list.
        /// </summary>
        private static List<Bitmap> Pages(int count)
            => Enumerable.Range(0, count).Select(_ => (Bitmap)new WriteableBitmap(new PixelSize(21, 30), new Vector(96, 96), PixelFormat.Bgra8888, AlphaFormat.Premul)).ToList();

        /// <summary>
        /// RunJobs after Show lets the template apply and bindings settle, so the named parts can
        /// be found and hold current values before a test reads them.
        /// </summary>
        private static (Window window, PrintView view) Show(IPrintViewModel viewModel)
        {
            var view = new PrintView(viewModel);
            var window = new Window { Width = 1200, Height = 800, Content = view };
            window.Show();
            Dispatcher.UIThread.RunJobs();
            return (window, view);
        }

        /// <summary>
        /// Single throws if no control of type T, or more than one, carries the name, so a renamed
        /// or duplicated part fails the test.
        /// </summary>
        private static T Part<T>(PrintView view, string name) where T : Control
            => view.GetLogicalDescendants().OfType<T>().Single(c => c.Name == name);

        /// <summary>
        /// Asserts CanExecute first, so pressing a disabled button fails the test instead of
        /// running the command anyway; RunJobs then lets its effects reach the view.
        /// </summary>
        private static void Press(Button button)
        {
            Assert.True(button.Command!.CanExecute(null));
            button.Command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        [AvaloniaFact]
        public void UpdatePages_ShowsEveryPage_AndEnablesExportOnlyWithPages()
        {
            var viewModel = new ReportPrintViewModel();
            var (_, view) = Show(viewModel);
            Button export = Part<Button>(view, "PART_ExportDocumentButton");
            Assert.False(export.Command!.CanExecute(null));

            viewModel.UpdatePages(Pages(3));
            Dispatcher.UIThread.RunJobs();

            Assert.Equal(3, Part<ItemsControl>(view, "PART_PagesList").ItemCount);
            Press(export);
            Assert.Equal(new[] { "export" }, viewModel.Calls);

            // An empty list disables export again, so the command follows the current page count
            // rather than whether pages were ever loaded.
            viewModel.UpdatePages(new List<Bitmap>());
            Dispatcher.UIThread.RunJobs();
            Assert.False(export.Command.CanExecute(null));
        }

        [AvaloniaFact]
        public void Print_RunsWithTheParametersChosenInTheView()
        {
            var viewModel = new ReportPrintViewModel();
            var (_, view) = Show(viewModel);
            Button print = Part<Button>(view, "PART_PrintDocumentButton");
            // Nothing is chosen yet: printing waits for a choice.
            Assert.False(print.Command!.CanExecute(null));

            // Index 1 selects Printer B, the second name given to the base constructor, and that
            // text appears in the expected call below.
            Part<ComboBox>(view, "PART_PrintersList").SelectedIndex = 1;
            Part<NumericUpDown>(view, "PART_CountOfCopiesValue").Value = 3;
            Part<ComboBox>(view, "PART_PrintModeList").SelectedIndex = 2;
            TextBox pagesToPrint = Part<TextBox>(view, "PART_PagesToPrint");
            // The pages box stays disabled until IsPagesToPrintEnabled is set on the view model,
            // and RunJobs is needed before the binding shows the change.
            Assert.False(pagesToPrint.IsEnabled);
            viewModel.IsPagesToPrintEnabled = true;
            Dispatcher.UIThread.RunJobs();
            Assert.True(pagesToPrint.IsEnabled);
            pagesToPrint.Text = "1-2";
            Part<ComboBox>(view, "PART_DocumentVersions").SelectedIndex = 2;
            Dispatcher.UIThread.RunJobs();

            Press(print);

            // The string follows the print lambda's format: printer, x with the copies, mode type,
            // pages text, then version type.
            Assert.Equal(new[] { "print Printer B x3 CustomPrint 1-2 OriginalAndCopy" }, viewModel.Calls);
        }

        [AvaloniaFact]
        public void Copies_StepBetweenOneAndFive()
        {
            var viewModel = new ReportPrintViewModel();
            var (window, view) = Show(viewModel);
            NumericUpDown copies = Part<NumericUpDown>(view, "PART_CountOfCopiesValue");
            copies.Focus();

            // Six steps up is more than the one-to-five range allows, so the value must stop at 5;
            // six steps down likewise stop at 1.
            for (int i = 0; i < 6; i++)
            {
                window.KeyPress(Key.Up, RawInputModifiers.None, PhysicalKey.ArrowUp, null);
            }
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(5, viewModel.CountOfCopies);

            for (int i = 0; i < 6; i++)
            {
                window.KeyPress(Key.Down, RawInputModifiers.None, PhysicalKey.ArrowDown, null);
            }
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(1, viewModel.CountOfCopies);
        }

        [AvaloniaFact]
        public void PageFormatAndScale_ResizeThePreviewPages()
        {
            var viewModel = new ReportPrintViewModel();
            // A fresh view model starts on A4 with a preview page width of 690.
            Assert.Equal(ESupportedPageFormats.A4, viewModel.SelectedPageFormat!.Type);
            Assert.Equal(690, viewModel.PageWidth);

            viewModel.SelectedPageFormat = viewModel.PageFormats.Single(f => f.Type == ESupportedPageFormats.A3);
            // A3 widens by the ratio of its width to A4's width in millimetres, 297/210: 690 × 297
            // / 210 ≈ 975.857, compared to six decimals.
            Assert.Equal(690 * 297 / 210.0, viewModel.PageWidth, 6);

            viewModel.Scale = 50;
            // Scale is a percentage: 50 halves the width to about 487.929.
            Assert.Equal(690 * 297 / 210.0 / 2, viewModel.PageWidth, 6);

            viewModel.SelectedPageFormat = viewModel.PageFormats.Single(f => f.Type == ESupportedPageFormats.A4);
            // Scale survives the format change: A4 at 50 gives 690 / 2 = 345.
            Assert.Equal(345, viewModel.PageWidth, 6);
        }

        [AvaloniaFact]
        public void HiddenDocumentVersions_PrintACopy()
        {
            var viewModel = new ReportPrintViewModel(isDocumentVersionsVisible: false);
            var (_, view) = Show(viewModel);

            // Even with the versions list hidden a version is still selected, Copy, so printing
            // has one to pass.
            Assert.False(Part<ComboBox>(view, "PART_DocumentVersions").IsVisible);
            Assert.Equal(EDocumentVersionsPrinting.Copy, viewModel.SelectedDocumentVersion!.Type);
        }

        [AvaloniaFact]
        public void Close_RaisesViewClosing()
        {
            var viewModel = new ReportPrintViewModel();
            var (_, view) = Show(viewModel);
            int closings = 0;
            viewModel.ViewClosingEvent += () => closings++;

            Press(Part<Button>(view, "PART_CloseView"));

            Assert.Equal(1, closings);
        }

        [AvaloniaFact]
        public void Scrolling_UpdatesTheCurrentPage()
        {
            var viewModel = new ReportPrintViewModel();
            var (window, view) = Show(viewModel);
            viewModel.UpdatePages(Pages(4));
            Dispatcher.UIThread.RunJobs();
            // UpdateLayout measures the four pages so Extent and Viewport hold real heights; the
            // next assertion checks that the list overflows, otherwise the offset could not move.
            window.UpdateLayout();
            ScrollViewer pages = Part<ScrollViewer>(view, "PART_PagesContainer");
            Assert.True(pages.Extent.Height > pages.Viewport.Height);

            pages.Offset = new Vector(0, pages.Extent.Height - pages.Viewport.Height);
            Dispatcher.UIThread.RunJobs();
            // CurrentPageIndex counts from 1: the bottom offset gives page 4 of 4, and the top
            // offset gives page 1.
            Assert.Equal(4, viewModel.CurrentPageIndex);

            pages.Offset = new Vector(0, 0);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(1, viewModel.CurrentPageIndex);
        }
    }
}
