using AvaloniaControls11.Controls.Extensions;
using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Buttons
{
    /// <summary>
    /// A command button whose caption is the translation of <see cref="LocalizeTextKey"/> and which
    /// shows its explanation on focus or when the pointer is over it.
    /// </summary>
    public class ExecutionButton : Button
    {
        /// <summary>
        /// Defines the <see cref="LocalizeTextKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<ExecutionButton, string?>(nameof(LocalizeTextKey));

        /// <summary>
        /// Defines the <see cref="ExplanationKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> ExplanationKeyProperty =
            AvaloniaProperty.Register<ExecutionButton, string?>(nameof(ExplanationKey));

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(Button);

        /// <summary>
        /// Gets or sets the translation key of the caption.
        /// </summary>
        public string? LocalizeTextKey
        {
            get => GetValue(LocalizeTextKeyProperty);
            set => SetValue(LocalizeTextKeyProperty, value);
        }

        /// <summary>
        /// Gets or sets the key of the button's explanation.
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
            GlobalService.Instance.TranslationService.LanguageChanged += UpdateCaption;
            UpdateCaption();
        }

        /// <inheritdoc />
        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            GlobalService.Instance.TranslationService.LanguageChanged -= UpdateCaption;
            base.OnDetachedFromVisualTree(e);
        }

        /// <inheritdoc />
        protected override void OnGotFocus(GotFocusEventArgs e)
        {
            base.OnGotFocus(e);
            ExplanationHelper.Show(ExplanationKey);
        }

        /// <inheritdoc />
        protected override void OnPointerEntered(PointerEventArgs e)
        {
            base.OnPointerEntered(e);
            ExplanationHelper.Show(ExplanationKey);
        }

        private void UpdateCaption()
        {
            if (LocalizeTextKey != null)
            {
                Content = GlobalService.Instance.TranslationService.Localize(LocalizeTextKey);
            }
        }
    }
}
