using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A text block whose text is the translation of <see cref="LocalizeTextKey"/>; it follows language changes.
    /// </summary>
    public class AxisTextBlock : TextBlock
    {
        /// <summary>
        /// Defines the <see cref="LocalizeTextKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<AxisTextBlock, string?>(nameof(LocalizeTextKey));

        /// <summary>
        /// Defines the <see cref="IsUpperCase"/> property.
        /// </summary>
        public static readonly StyledProperty<bool> IsUpperCaseProperty =
            AvaloniaProperty.Register<AxisTextBlock, bool>(nameof(IsUpperCase));

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(TextBlock);

        /// <summary>
        /// Gets or sets the translation key of the text.
        /// </summary>
        public string? LocalizeTextKey
        {
            get => GetValue(LocalizeTextKeyProperty);
            set => SetValue(LocalizeTextKeyProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the translated text is shown in upper case.
        /// </summary>
        public bool IsUpperCase
        {
            get => GetValue(IsUpperCaseProperty);
            set => SetValue(IsUpperCaseProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            GlobalService.Instance.TranslationService.LanguageChanged += UpdateText;
            UpdateText();
        }

        /// <inheritdoc />
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            GlobalService.Instance.TranslationService.LanguageChanged -= UpdateText;
            base.OnDetachedFromVisualTree(e);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if ((change.Property == LocalizeTextKeyProperty || change.Property == IsUpperCaseProperty) && VisualRoot != null)
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            if (LocalizeTextKey is null)
            {
                return;
            }

            string text = GlobalService.Instance.TranslationService.Localize(LocalizeTextKey);
            Text = IsUpperCase ? text.ToUpper() : text;
        }
    }
}
