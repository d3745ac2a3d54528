using Avalonia.Threading;

namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Focuses the text box each time it becomes visible, with the caret at the end of its text.
    /// </summary>
    public class IsVisibleChangedUpdateFocusBehavior : Avalonia.Xaml.Interactivity.Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged += TextBox_PropertyChanged;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= TextBox_PropertyChanged;
            }
            base.OnDetaching();
        }

        private void TextBox_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.Property == Visual.IsVisibleProperty && AssociatedObject is { IsVisible: true } textBox)
            {
                // Focus can only move once the box has been laid out as visible.
                Dispatcher.UIThread.Post(() =>
                {
                    textBox.Focus();
                    textBox.CaretIndex = textBox.Text?.Length ?? 0;
                }, DispatcherPriority.Loaded);
            }
        }
    }
}
