using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using AxisInfrastructure.Interfaces;
using AxisUnoUI.Enums;
using AxisUnoUI.ViewModels;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Themes;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using System.ComponentModel;
using System.Linq;

namespace AxisUnoUI.Views
{
    /// <summary>
    /// Main window: the main menu with the open screens, the shown screen, the explanation line and the footer
    /// (licence, connection, devices, language, clock).
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Private fields

        private readonly ISettingsService settingsService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;
        private readonly IThemeService<EThemeStyle, Avalonia.Styling.IStyle, Window> themeService;
        private readonly MainWindowViewModel dataContext;

        private bool isClosingConfirmation = false;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            dataContext = Splat.Locator.Current.GetRequiredService<MainWindowViewModel>();
            DataContext = dataContext;

            settingsService = Splat.Locator.Current.GetRequiredService<ISettingsService>();
            translationService = Splat.Locator.Current.GetRequiredService<ITranslationService>();
            dialogBoxService = Splat.Locator.Current.GetRequiredService<IDialogBoxService>();
            themeService = Splat.Locator.Current.GetRequiredService<IThemeService<EThemeStyle, Avalonia.Styling.IStyle, Window>>();
            themeService.Window = this;

            // Every menu item gets a window-level key binding; open screens add theirs through the events below.
            foreach (var item in dataContext.MenuItems)
            {
                HotKeyAdded(new KeyGesture(item.HotKey, item.HotKeyModifier));
            }

            dataContext.ActiveOperationHotKeyAdded += HotKeyAdded;
            dataContext.ActiveOperationHotKeyDeleted += HotKeyDeleted;
            dataContext.ActiveOperationHotKeyChanging += HotKeyChanging;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class with the program's arguments as app flags.
        /// </summary>
        public MainWindow(string[] args) : this()
        {
            if (args is not null)
            {
                foreach (var item in args)
                {
                    settingsService.AddAppFlag(item);
                }
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Closing is cancelled up front because the confirmation is awaited; the program then ends through the
        /// lifetime's Shutdown.
        /// </summary>
        protected override async void OnClosing(WindowClosingEventArgs e)
        {
            e.Cancel = true;

            if (!isClosingConfirmation)
            {
                isClosingConfirmation = true;

                if (await dialogBoxService.ShowYesNoDialogAsync(translationService.LocalizeInterface("msgCloseApp_Confirmation"),
                    translationService.LocalizeInterface("strAttention")) == BuildingBlocks.Enums.EDialogBoxResults.Yes)
                {
                    dataContext.ActiveOperationHotKeyAdded -= HotKeyAdded;
                    dataContext.ActiveOperationHotKeyDeleted -= HotKeyDeleted;
                    dataContext.ActiveOperationHotKeyChanging -= HotKeyChanging;
                    dataContext.Dispose();

                    ((IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!).Shutdown();
                }

                isClosingConfirmation = false;
            }

            base.OnClosing(e);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the layout of this window.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Shows the explanation of the menu item under the pointer.
        /// </summary>
        private void MenuItem_PointerEnter(object? sender, PointerEventArgs e)
        {
            if (sender is Control control && control.DataContext is IMainMenuItem item)
            {
                dataContext.Explanation = translationService.GetExplanation(item.MenuExplanation);
            }
        }

        /// <summary>
        /// Clears the explanation when the pointer leaves the menu item.
        /// </summary>
        private void MenuItem_PointerLeave(object? sender, PointerEventArgs e)
        {
            dataContext.Explanation = string.Empty;
        }

        private void HotKeyAdded(KeyGesture newHotKey)
        {
            KeyBindings.Add(new KeyBinding()
            {
                Gesture = newHotKey,
                Command = dataContext.ActivateOperationCommand,
                CommandParameter = newHotKey
            });
        }

        private void HotKeyDeleted(KeyGesture deletedHotKey)
        {
            var hotKey = KeyBindings.FirstOrDefault(k => k.Gesture == deletedHotKey);
            if (hotKey is not null)
            {
                KeyBindings.Remove(hotKey);
            }
        }

        private void HotKeyChanging(KeyGesture oldHotKey, KeyGesture newHotKey)
        {
            HotKeyDeleted(oldHotKey);
            HotKeyAdded(newHotKey);
        }

        #endregion
    }
}
