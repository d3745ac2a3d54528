using AvaloniaControls11.Services;

namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// A menu item with a check mark that a click toggles; its header is the translation of <see cref="LocalizeTextKey"/>.
    /// </summary>
    public class CheckedMenuItem : MenuItem
    {
        /// <summary>
        /// Defines the <see cref="LocalizeTextKey"/> property.
        /// </summary>
        public static readonly StyledProperty<string?> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<CheckedMenuItem, string?>(nameof(LocalizeTextKey));

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckedMenuItem"/> class.
        /// </summary>
        public CheckedMenuItem()
        {
            ToggleType = MenuItemToggleType.CheckBox;
        }

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(MenuItem);

        /// <summary>
        /// Gets or sets the translation key of the header.
        /// </summary>
        public string? LocalizeTextKey
        {
            get => GetValue(LocalizeTextKeyProperty);
            set => SetValue(LocalizeTextKeyProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedToLogicalTree(Avalonia.LogicalTree.LogicalTreeAttachmentEventArgs e)
        {
            base.OnAttachedToLogicalTree(e);
            GlobalService.Instance.TranslationService.LanguageChanged += UpdateHeader;
            UpdateHeader();
        }

        /// <inheritdoc />
        protected override void OnDetachedFromLogicalTree(Avalonia.LogicalTree.LogicalTreeAttachmentEventArgs e)
        {
            GlobalService.Instance.TranslationService.LanguageChanged -= UpdateHeader;
            base.OnDetachedFromLogicalTree(e);
        }

        private void UpdateHeader()
        {
            if (LocalizeTextKey != null)
            {
                Header = GlobalService.Instance.TranslationService.Localize(LocalizeTextKey);
            }
        }
    }
}
