using Avalonia.Threading;
using AvaloniaControls11.Enums;
using AvaloniaControls11.Extensions;
using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A text box with a translated placeholder, an explanation shown on focus and an input filter.
    /// </summary>
    public class AxisTextBox : TextBox
    {
        /// <summary>
        /// Defines the <see cref="LocalizePlaceholderKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizePlaceholderKeyProperty =
            AvaloniaProperty.Register<AxisTextBox, string?>(nameof(LocalizePlaceholderKey));

        /// <summary>
        /// Defines the <see cref="ExplanationKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> ExplanationKeyProperty =
            AvaloniaProperty.Register<AxisTextBox, string?>(nameof(ExplanationKey));

        /// <summary>
        /// Defines the <see cref="InputDataChecker"/> property.
        /// </summary>
        public static readonly StyledProperty<EInputDataCheckers> InputDataCheckerProperty =
            AvaloniaProperty.Register<AxisTextBox, EInputDataCheckers>(nameof(InputDataChecker));

        /// <summary>
        /// Defines the <see cref="IsFirstControlInContainer"/> property.
        /// </summary>
        public static readonly StyledProperty<bool> IsFirstControlInContainerProperty =
            AvaloniaProperty.Register<AxisTextBox, bool>(nameof(IsFirstControlInContainer));

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(TextBox);

        /// <summary>
        /// Gets or sets the translation key of the placeholder (watermark).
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

        /// <summary>
        /// Gets or sets which characters may be typed.
        /// </summary>
        public EInputDataCheckers InputDataChecker
        {
            get => GetValue(InputDataCheckerProperty);
            set => SetValue(InputDataCheckerProperty, value);
        }

        /// <summary>
        /// Gets or sets whether the box takes focus when it is shown (the first input of its container).
        /// </summary>
        public bool IsFirstControlInContainer
        {
            get => GetValue(IsFirstControlInContainerProperty);
            set => SetValue(IsFirstControlInContainerProperty, value);
        }

        /// <summary>
        /// Raises KeyDown for the given key as if it was pressed in the box.
        /// </summary>
        public void InvokeKeyDown(Key key)
            => RaiseEvent(new KeyEventArgs { RoutedEvent = KeyDownEvent, Key = key, Source = this });

        /// <inheritdoc />
        protected override void OnTextInput(TextInputEventArgs e)
        {
            // The text the input would give (typed text replaces the selection) must pass the checker.
            string text = Text ?? string.Empty;
            int start = Math.Min(SelectionStart, SelectionEnd), end = Math.Max(SelectionStart, SelectionEnd);
            start = Math.Clamp(start, 0, text.Length);
            end = Math.Clamp(end, start, text.Length);
            if (!InputDataChecker.IsValid(text.Substring(0, start) + e.Text + text.Substring(end)))
            {
                e.Handled = true;
                return;
            }
            base.OnTextInput(e);
        }

        /// <inheritdoc />
        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            GlobalService.Instance.TranslationService.LanguageChanged += UpdatePlaceholder;
            UpdatePlaceholder();
            if (IsFirstControlInContainer)
            {
                Dispatcher.UIThread.Post(() => Focus(), DispatcherPriority.Loaded);
            }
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

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == LocalizePlaceholderKeyProperty && VisualRoot != null)
            {
                UpdatePlaceholder();
            }
        }

        private void UpdatePlaceholder()
        {
            if (LocalizePlaceholderKey != null)
            {
                Watermark = GlobalService.Instance.TranslationService.Localize(LocalizePlaceholderKey);
            }
        }
    }
}
