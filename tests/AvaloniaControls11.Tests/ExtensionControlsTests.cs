/*
 * Headless Avalonia tests of the extension controls. Each test builds a control, shows it through
 * Show and then checks what it displays or raises: AxisTextBox input filtering per
 * InputDataChecker, localized texts following TestApp.Translation.ChangeLanguage, and
 * AxisDataGrid's new-row event and cell editing. The grid tests share CreateGrid, whose rule
 * treats a row with Id 0 as the blank last row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Enums;
using Xunit;

namespace AvaloniaControls11.Tests
{
    public class ExtensionControlsTests
    {
        public class OrderRow
        {
            public OrderRow(int id, string name) { Id = id; Name = name; }

            public int Id { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// Runs the pending dispatcher jobs after showing, so layout and templates are applied
        /// before any assertion. It returns the window so tests can send keyboard input to it.
        /// </summary>
        private static Window Show(Control content)
        {
            var window = new Window { Width = 600, Height = 400, Content = content };
            window.Show();
            Dispatcher.UIThread.RunJobs();
            return window;
        }

        /// <summary>
        /// The expected texts trace the filters. For example, Decimal turns "1.5.2x" into "1.52"
        /// because the second dot and the letter are dropped. Amount stops "12,345" at "12,34", two
        /// digits after the comma. Integer keeps only the leading minus of "-1-2".
        /// </summary>
        [AvaloniaTheory]
        [InlineData(EInputDataCheckers.None, "a1-,.", "a1-,.")]
        [InlineData(EInputDataCheckers.Number, "12a-3", "123")]
        [InlineData(EInputDataCheckers.Decimal, "1.5.2x", "1.52")]
        [InlineData(EInputDataCheckers.Amount, "12,345", "12,34")]
        [InlineData(EInputDataCheckers.Integer, "-1-2", "-12")]
        [InlineData(EInputDataCheckers.Number | EInputDataCheckers.Letters, "ab 12-", "ab12")]
        [InlineData(EInputDataCheckers.Number | EInputDataCheckers.Minus | EInputDataCheckers.Dot, "192.168-1a", "192.168-1")]
        public void AxisTextBox_TypedText_KeepsOnlyWhatTheCheckerAllows(EInputDataCheckers checker, string typed, string expected)
        {
            var textBox = new AxisTextBox { InputDataChecker = checker };
            Window window = Show(textBox);
            // Focus must be set, or KeyTextInput would not reach the text box.
            textBox.Focus();

            foreach (char c in typed)
            {
                // Sends one character at a time, so the checker judges each keystroke against the
                // text already typed.
                window.KeyTextInput(c.ToString());
            }

            Assert.Equal(expected, textBox.Text);
        }

        [AvaloniaFact]
        public void LocalizedTexts_FollowALanguageChange()
        {
            // The dictionary is set before the controls are created, so their first texts come
            // from it.
            TestApp.Translation.ChangeLanguage(new Dictionary<string, string> { ["strPrint"] = "Print", ["strFillField"] = "Fill in" });
            var textBlock = new AxisTextBlock { LocalizeTextKey = "strPrint" };
            var upperCase = new AxisTextBlock { LocalizeTextKey = "strPrint", IsUpperCase = true };
            var textBox = new AxisTextBox { LocalizePlaceholderKey = "strFillField" };
            Show(new StackPanel { Children = { textBlock, upperCase, textBox } });
            Assert.Equal("Print", textBlock.Text);
            Assert.Equal("PRINT", upperCase.Text);
            Assert.Equal("Fill in", textBox.Watermark);

            // No dispatcher run follows, so the texts must change within the ChangeLanguage call
            // itself.
            TestApp.Translation.ChangeLanguage(new Dictionary<string, string> { ["strPrint"] = "Печат", ["strFillField"] = "Попълнете" });

            Assert.Equal("Печат", textBlock.Text);
            Assert.Equal("ПЕЧАТ", upperCase.Text);
            Assert.Equal("Попълнете", textBox.Watermark);
            // TestApp.Translation is static, so it is reset here to keep these keys from leaking
            // into other tests.
            TestApp.Translation.ChangeLanguage(new Dictionary<string, string>());
        }

        private static AxisDataGrid CreateGrid(ObservableCollection<OrderRow> rows, List<OrderRow> newRows)
        {
            // A row with Id 0 counts as the valid last row, and IsRowNumbersEnabled makes the row
            // headers "1", "2" and so on.
            var grid = new AxisDataGrid
            {
                IsRowNumbersEnabled = true,
                ValidLastRowFunc = dataContext => dataContext is OrderRow { Id: 0 },
                ItemsSource = rows,
                Columns =
                {
                    new DataGridTextColumn { Header = "Name", Binding = new Binding(nameof(OrderRow.Name)) },
                    new DataGridTextColumn { Header = "Id", Binding = new Binding(nameof(OrderRow.Id)) },
                },
            };
            // Records the data item of each row that raises NewRowLoaded, so the test can check
            // exactly which rows counted as new.
            grid.NewRowLoaded += (_, e) => newRows.Add((OrderRow)e.Row.DataContext!);
            return grid;
        }

        [AvaloniaFact]
        public void AxisDataGrid_NewRowLoaded_OnlyForAValidLastRow()
        {
            var rows = new ObservableCollection<OrderRow> { new OrderRow(1, "Bread"), new OrderRow(0, string.Empty) };
            var newRows = new List<OrderRow>();
            AxisDataGrid grid = CreateGrid(rows, newRows);
            Show(grid);

            // Only the Id-0 row raises the event at load; the filled "Bread" row does not.
            Assert.Equal(new[] { rows[1] }, newRows);
            Assert.Equal(new[] { "1", "2" }, grid.GetVisualDescendants().OfType<DataGridRow>().OrderBy(r => r.Index).Select(r => r.Header).ToArray());

            // A filled last row is not a new row.
            newRows.Clear();
            rows.Add(new OrderRow(2, "Milk"));
            Dispatcher.UIThread.RunJobs();
            Assert.Empty(newRows);

            // A fresh Id-0 row at the end raises the event again, so it fires per blank last row
            // and not just once.
            rows.Add(new OrderRow(0, string.Empty));
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(new[] { rows[3] }, newRows);
        }

        [AvaloniaFact]
        public void AxisDataGrid_CellBeginEdit_EditsTheCellOfTheLastOrGivenRow()
        {
            var rows = new ObservableCollection<OrderRow> { new OrderRow(1, "Bread"), new OrderRow(2, "Milk"), new OrderRow(0, string.Empty) };
            AxisDataGrid grid = CreateGrid(rows, new List<OrderRow>());
            var edited = new List<(int column, object row)>();
            grid.PreparingCellForEdit += (_, e) => edited.Add((e.Column.DisplayIndex, e.Row.DataContext!));
            Show(grid);

            // With only a column index, the edit goes to that column of the last row, here
            // rows[2].
            grid.CellBeginEdit(0);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal((0, (object)rows[2]), edited.Last());
            Assert.Same(grid.GetCurrentCell(), grid.CurrentCell);
            Assert.IsType<TextBox>(grid.CurrentCell!.Content);

            // The first edit is committed before the cell at column 1 of row 0 is opened.
            grid.CommitEdit();
            grid.CellBeginEdit(1, 0);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal((1, (object)rows[0]), edited.Last());
            Assert.Same(grid.GetCell(1, 0), grid.GetCurrentCell());
        }
    }
}
