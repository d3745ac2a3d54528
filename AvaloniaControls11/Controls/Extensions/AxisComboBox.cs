using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A combo box with a translated placeholder and an explanation shown on focus.
    /// </summary>
    public class AxisComboBox : ComboBox
    {
        /// <summary>
        /// Defines the <see cref="LocalizePlaceholderKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizePlaceholderKeyProperty =
            AvaloniaProperty.Register<AxisComboBox, string?>(nameof(LocalizePlaceholderKey));

        /// <summary>
        /// Defines the <see cref="ExplanationKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> ExplanationKeyProperty =
            AvaloniaProperty.Register<AxisComboBox, string?>(nameof(ExplanationKey));

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(ComboBox);

        /// <summary>
        /// Gets or sets the translation key of the text shown while nothing is selected.
        /// </summary>
        public string? LocalizePlaceholderKey
        {
            get => GetValue(LocalizePlaceholderKeyProperty);
            set => SetValue(LocalizePlaceholderKeyProperty, value);
        }

        /// <summary>
        /// Gets or sets the key of the explanation shown while the box has focus.
        /// </summary>
        public string? ExplanationKey
        {
            get => GetValue(ExplanationKeyProperty);
            set => SetValue(ExplanationKeyProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            GlobalService.Instance.TranslationService.LanguageChanged += UpdatePlaceholder;
            UpdatePlaceholder();
        }

        /// <inheritdoc />
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            GlobalService.Instance.TranslationService.LanguageChanged -= UpdatePlaceholder;
            base.OnDetachedFromVisualTree(e);
        }

        /// <inheritdoc />
        protected override void OnGotFocus(GotFocusEventArgs e)
        {
            base.OnGotFocus(e);
            ExplanationHelper.Show(ExplanationKey);
        }

        private void UpdatePlaceholder()
        {
            if (LocalizePlaceholderKey != null)
            {
                PlaceholderText = GlobalService.Instance.TranslationService.Localize(LocalizePlaceholderKey);
            }
        }
    }
}
