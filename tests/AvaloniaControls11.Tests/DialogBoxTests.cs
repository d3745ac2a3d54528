/*
 * Headless tests of DialogBox. Each dialog is shown over a real window opened by
 * ShownWindowProvider, and the UI dispatcher is pumped with RunJobs so that queued showing work
 * runs. The tests then find buttons in the logical tree and press them through their commands.
 * They check which buttons each EButtons set shows and in what order, that the returned task ends
 * with the pressed result and the dialog hides, that closing early completes the task, and when
 * the header line is shown.
 */
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using AvaloniaControls11.Controls.MessageBox;
using AvaloniaControls11.Controls.MessageBox.Enums;
using AvaloniaControls11.Services.MainWindow;
using Xunit;

namespace AvaloniaControls11.Tests
{
    public class DialogBoxTests
    {
        /// <summary>
        /// Shows its window in the constructor, so every dialog gets an owner that is already
        /// visible.
        /// </summary>
        private sealed class ShownWindowProvider : IMainWindowProvider
        {
            private readonly Window window = new Window { Width = 800, Height = 600 };

            public ShownWindowProvider() => window.Show();

            public Window GetMainWindow() => window;
        }

        /// <summary>
        /// Filtering on IsVisible compares only the buttons shown for the chosen set, in logical
        /// tree order.
        /// </summary>
        private static Button[] VisibleButtons(DialogBox dialog)
            => dialog.GetLogicalDescendants().OfType<Button>().Where(b => b.IsVisible).ToArray();

        [AvaloniaTheory]
        [InlineData(EButtons.Ok, new[] { EButtonResults.Ok })]
        [InlineData(EButtons.YesNo, new[] { EButtonResults.Yes, EButtonResults.No })]
        [InlineData(EButtons.YesNoCancel, new[] { EButtonResults.Yes, EButtonResults.No, EButtonResults.Cancel })]
        [InlineData(EButtons.CancelRetry, new[] { EButtonResults.Retry, EButtonResults.Cancel })]
        [InlineData(EButtons.AbortRetryIgnore, new[] { EButtonResults.Abort, EButtonResults.Retry, EButtonResults.Ignore })]
        public async Task ShowDialog_ShowsTheSetsButtons_AndReturnsThePressedOne(EButtons buttons, EButtonResults[] expected)
        {
            // A fresh dialog for each pressed value, because pressing a button closes the dialog.
            foreach (EButtonResults pressed in expected)
            {
                var dialog = new DialogBox(EMessageBoxStyles.BasicWindow, new ShownWindowProvider());
                Task<EButtonResults> result = dialog.ShowDialog("message", "header", EButtonIcons.Question, buttons);
                // Pumping the dispatcher lets the dialog finish showing before its buttons are
                // read.
                Dispatcher.UIThread.RunJobs();

                Button[] visible = VisibleButtons(dialog);
                // The comparison is ordered: for YesNoCancel the visible buttons must carry Yes,
                // No, Cancel in exactly that order.
                Assert.Equal(expected, visible.Select(b => (EButtonResults)b.CommandParameter!).ToArray());

                Button button = visible.Single(b => (EButtonResults)b.CommandParameter! == pressed);
                button.Command!.Execute(button.CommandParameter);
                // A second pump lets the command's close and task completion run before the result
                // is checked.
                Dispatcher.UIThread.RunJobs();

                Assert.True(result.IsCompleted);
                Assert.Equal(pressed, await result);
                Assert.False(dialog.IsVisible);
            }
        }

        [AvaloniaFact]
        public void ShowDialog_ClosedBeforeItsButtonIsFocused_LeavesTheUIThreadFree()
        {
            var dialog = new DialogBox(EMessageBoxStyles.BasicWindow, new ShownWindowProvider());
            Task<EButtonResults> result = dialog.ShowDialog("message");
            // Closed before any queued jobs run, that is, before the dialog's deferred focus work.
            dialog.Close();
            Dispatcher.UIThread.RunJobs();

            // The task must already be complete after one pump, with no button pressed.
            Assert.True(result.IsCompleted);
        }

        [AvaloniaFact]
        public void ShowDialog_WithoutHeader_HidesTheHeaderLine()
        {
            var provider = new ShownWindowProvider();
            var withHeader = new DialogBox(EMessageBoxStyles.BasicWindow, provider);
            // Both dialogs share one owner window and stay open; their tasks are discarded.
            _ = withHeader.ShowDialog("message", "header");
            var withoutHeader = new DialogBox(EMessageBoxStyles.BasicWindow, provider);
            _ = withoutHeader.ShowDialog("message");
            Dispatcher.UIThread.RunJobs();

            // The header TextBlock is located by its "header" style class; Single fails if there
            // is not exactly one.
            TextBlock Header(DialogBox dialog) => dialog.GetLogicalDescendants().OfType<TextBlock>().Single(t => t.Classes.Contains("header"));
            Assert.True(Header(withHeader).IsVisible);
            Assert.Equal("header", Header(withHeader).Text);
            Assert.False(Header(withoutHeader).IsVisible);
        }
    }
}
