using Avalonia.Media;
using Avalonia.Media.TextFormatting;
using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A wrapping text block with a translated text (<see cref="LocalizeTextKey"/>) that shows only the
    /// lines fitting its Height; the rest is given in <see cref="OverflowText"/> for a block below it.
    /// </summary>
    public class RichTextBlock : TextBlock
    {
        /// <summary>
        /// Defines the <see cref="LocalizeTextKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<RichTextBlock, string?>(nameof(LocalizeTextKey));

        /// <summary>
        /// Defines the <see cref="OverflowText"/> property.
        /// </summary>
        public static readonly DirectProperty<RichTextBlock, string> OverflowTextProperty =
            AvaloniaProperty.RegisterDirect<RichTextBlock, string>(nameof(OverflowText), o => o.OverflowText);

        private string fullText = string.Empty;
        private string overflowText = string.Empty;
        private double splitWidth = double.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextBlock"/> class.
        /// </summary>
        public RichTextBlock()
        {
            TextWrapping = TextWrapping.Wrap;
        }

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
        /// Gets the part of the text that does not fit the block's Height.
        /// </summary>
        public string OverflowText
        {
            get => overflowText;
            private set => SetAndRaise(OverflowTextProperty, ref overflowText, value);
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
            if (change.Property == LocalizeTextKeyProperty && VisualRoot != null)
            {
                UpdateText();
            }
            else if (change.Property == BoundsProperty && Bounds.Width != splitWidth)
            {
                Split();
            }
        }

        private void UpdateText()
        {
            if (LocalizeTextKey != null)
            {
                fullText = GlobalService.Instance.TranslationService.Localize(LocalizeTextKey);
                splitWidth = double.NaN;
                Text = fullText;
                Split();
            }
        }

        /// <summary>
        /// Lays the whole text out at the current width and keeps in Text the lines that fit Height.
        /// </summary>
        private void Split()
        {
            double width = Bounds.Width;
            if (width <= 0 || double.IsNaN(Height) || string.IsNullOrEmpty(fullText))
            {
                return;
            }

            splitWidth = width;
            var layout = new TextLayout(fullText, new Typeface(FontFamily, FontStyle, FontWeight), FontSize, Foreground,
                                        TextAlignment, TextWrapping.Wrap, maxWidth: width - Padding.Left - Padding.Right);
            double height = Padding.Top + Padding.Bottom;
            int cut = fullText.Length;
            foreach (TextLine line in layout.TextLines)
            {
                height += line.Height;
                if (height > Height)
                {
                    cut = line.FirstTextSourceIndex;
                    break;
                }
            }

            Text = fullText.Substring(0, cut).TrimEnd();
            OverflowText = fullText.Substring(cut).TrimStart();
        }
    }
}
