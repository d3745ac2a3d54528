/*
 * Buffers a text box's edits. The two-way Text property is copied into the box on attach and
 * whenever its source changes. The box's text is copied back into Text only in the LostFocus
 * handler, so the source sees one update per edit instead of one per keystroke.
 */
namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Shows the bound Text in the text box and writes the typed text back to the source only when
    /// the box loses focus (not on every keystroke).
    /// </summary>
    public class LostFocusUpdateTextBindingBehavior : Avalonia.Xaml.Interactivity.Behavior<TextBox>
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<LostFocusUpdateTextBindingBehavior, string?>(nameof(Text), defaultBindingMode: BindingMode.TwoWay);

        static LostFocusUpdateTextBindingBehavior()
        {
            // One subscription serves the whole class: Changed fires for every instance, and the
            // sender is cast back so the new value reaches that instance's box.
            TextProperty.Changed.Subscribe(e => ((LostFocusUpdateTextBindingBehavior)e.Sender).OnBindingValueChanged());
        }

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus += TextBox_LostFocus;
                AssociatedObject.Text = Text;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.LostFocus -= TextBox_LostFocus;
            }
            base.OnDetaching();
        }

        private void TextBox_LostFocus(object? sender, RoutedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                // Setting Text here also fires Changed, so OnBindingValueChanged writes the same
                // text back into the box.
                Text = AssociatedObject.Text;
            }
        }

        private void OnBindingValueChanged()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.Text = Text;
            }
        }
    }
}
