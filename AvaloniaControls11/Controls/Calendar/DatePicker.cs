using AvaloniaControls11.Controls.Extensions;

namespace AvaloniaControls11.Controls.Calendar
{
    /// <summary>
    /// A calendar date picker that shows its explanation on focus.
    /// </summary>
    public class DatePicker : CalendarDatePicker
    {
        /// <summary>
        /// Defines the <see cref="ExplanationKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> ExplanationKeyProperty =
            AvaloniaProperty.Register<DatePicker, string?>(nameof(ExplanationKey));

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(CalendarDatePicker);

        /// <summary>
        /// Gets or sets the key of the explanation shown while the picker has focus.
        /// </summary>
        public string? ExplanationKey
        {
            get => GetValue(ExplanationKeyProperty);
            set => SetValue(ExplanationKeyProperty, value);
        }

        /// <inheritdoc />
        protected override void OnGotFocus(GotFocusEventArgs e)
        {
            base.OnGotFocus(e);
            ExplanationHelper.Show(ExplanationKey);
        }
    }
}
