using Avalonia.Controls;
using Avalonia.Input;
using AxisInfrastructure.Extensions;
using AxisInfrastructure.Interfaces;
using Infrastructure.Models.BaseModels;
using ReactiveUI;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// An entry of the main menu: the screen it opens (by its view model's full type name), its hot key
    /// and icon, and, once opened, the view it shows.
    /// </summary>
    public class MainMenuItemModel : BaseModel, IMainMenuItem
    {
        private bool isSelected;
        private string title;
        private Control? content;
        private Key hotKey;
        private KeyModifiers hotKeyModifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainMenuItemModel"/> class.
        /// </summary>
        /// <param name="titleKey">Localization key of the title.</param>
        /// <param name="menuExplanation">Explanation key shown in the footer when the pointer is over the entry.</param>
        /// <param name="viewModelPath">Full type name of the view model to open.</param>
        /// <param name="hotKey">Hot key.</param>
        /// <param name="hotKeyModifier">Hot key modifier.</param>
        /// <param name="iconPath">Path of the icon asset.</param>
        /// <param name="isSingleton">Whether only one view of this entry may be open.</param>
        /// <param name="isFullScreenMode">Whether the view is shown full screen (main menu collapsed).</param>
        public MainMenuItemModel(string titleKey, string menuExplanation, string viewModelPath, Key hotKey, KeyModifiers hotKeyModifier,
            string iconPath, bool isSingleton, bool isFullScreenMode)
        {
            title = titleKey;
            MenuExplanation = menuExplanation;
            ViewModelPath = viewModelPath;
            this.hotKey = hotKey;
            this.hotKeyModifier = hotKeyModifier;
            IconPath = iconPath;
            IsSingleton = isSingleton;
            IsFullScreenMode = isFullScreenMode;
        }

        /// <inheritdoc/>
        public bool IsSelected { get => isSelected; private set => this.RaiseAndSetIfChanged(ref isSelected, value); }

        /// <inheritdoc/>
        public string Title { get => title; private set => this.RaiseAndSetIfChanged(ref title, value); }

        /// <inheritdoc/>
        public string MenuExplanation { get; }

        /// <inheritdoc/>
        public string ViewModelPath { get; }

        /// <inheritdoc/>
        public Control? Content { get => content; private set => this.RaiseAndSetIfChanged(ref content, value); }

        /// <inheritdoc/>
        public Key HotKey { get => hotKey; private set { this.RaiseAndSetIfChanged(ref hotKey, value); this.RaisePropertyChanged(nameof(ToolTip)); } }

        /// <inheritdoc/>
        public KeyModifiers HotKeyModifier { get => hotKeyModifier; private set { this.RaiseAndSetIfChanged(ref hotKeyModifier, value); this.RaisePropertyChanged(nameof(ToolTip)); } }

        /// <summary>Gets the hot key text, e.g. "Ctrl+F2".</summary>
        public string ToolTip => hotKeyModifier == KeyModifiers.None ? hotKey.ToString() : $"{hotKeyModifier.GetString()}+{hotKey}";

        /// <inheritdoc/>
        public string IconPath { get; }

        /// <inheritdoc/>
        public bool IsSingleton { get; }

        /// <inheritdoc/>
        public bool IsFullScreenMode { get; }

        /// <inheritdoc/>
        public void UpdateSelection(bool selected) => IsSelected = selected;

        /// <inheritdoc/>
        public void UpdateTitle(string title) => Title = title;

        /// <inheritdoc/>
        public void UpdateHotKey(Key hotKey) => HotKey = hotKey;

        /// <inheritdoc/>
        public void UpdateHotKeyModifier(KeyModifiers modifier) => HotKeyModifier = modifier;

        /// <inheritdoc/>
        public void UpdateContent(Control content) => Content = content;
    }
}
