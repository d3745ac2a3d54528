/*
 * Hosts the application's main window, wiring the view model from the Splat locator to the
 * window's menu width, hot keys, hover explanations and close confirmation. The constructor
 * resolves services, reads the menu width from the active theme and turns every menu item's hot
 * key into a window KeyBinding. View-model events then keep those bindings and the menu collapse
 * state in step while the app runs. Closing is always cancelled first and confirmed through a
 * yes/no dialog; on Yes the handlers are detached, the view model is disposed and the desktop
 * lifetime is shut down.
 */
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Services.DialogBox;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Themes;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Telbebex.CommonLibrary;
using My100R_Avalonia11.Enums;
using My100R_Avalonia11.ViewModels;
using System.ComponentModel;
using System.Linq;

namespace My100R_Avalonia11.Views
{
    public partial class MainWindow : Window
    {
        #region Private fields

        private readonly ISettingsService settingsService;
        private readonly IThemeService<EThemeStyle, Avalonia.Styling.IStyle, Avalonia.Controls.Window> themeService;
        private readonly ITranslationService translationService;
        private readonly IDialogBoxService dialogBoxService;

        /// <summary>
        /// The same view model instance is both the window's DataContext and the source of the
        /// subscribed events.
        /// </summary>
        private readonly MainWindowViewModel dataContext;

        /// <summary>
        /// Width the menu takes when expanded, resolved once in the constructor and reused by
        /// OnPropertyChanged.
        /// </summary>
        private readonly double mainMenuItemWidth;

        /// <summary>
        /// True while the close dialog is open, so a second close request does not show another
        /// dialog.
        /// </summary>
        private bool isClosingConfirmation = false;

        #endregion

        #region Public dependency properties

        /// <summary>
        /// Registered with default false, not inherited, and OneWay as the default binding mode.
        /// </summary>
        public static readonly StyledProperty<bool> IsMainMenuCollapsedProperty =
            AvaloniaProperty.Register<MainWindow, bool>(nameof(IsMainMenuCollapsed), false, false, BindingMode.OneWay);

        /// <summary>
        /// Starts as NaN and gets a number only after IsMainMenuCollapsed changes.
        /// </summary>
        public static readonly StyledProperty<double> MainMenuWidthProperty =
            AvaloniaProperty.Register<MainWindow, double>(nameof(MainMenuWidth), double.NaN, false, BindingMode.OneWay);

        #endregion

        #region Ctor

        public MainWindow()
        {
            InitializeComponent();

            dataContext = Splat.Locator.Current.GetRequiredService<MainWindowViewModel>();
            DataContext = dataContext;

            settingsService = Splat.Locator.Current.GetRequiredService<ISettingsService>();
            translationService = Splat.Locator.Current.GetRequiredService<ITranslationService>();
            dialogBoxService = Splat.Locator.Current.GetRequiredService<IDialogBoxService>();
            themeService = Splat.Locator.Current.GetRequiredService<IThemeService<EThemeStyle, Avalonia.Styling.IStyle, Avalonia.Controls.Window>>();
            themeService.Window = this;

            // Looks up the MinWidth setter of the ItemsControl style with class mainMenu in the
            // theme.
            var mainMenuWidthSetter = AvaloniaStyleHelper.GetStyleSetter<EThemeStyle>(themeService, typeof(ItemsControl), "MinWidth", "mainMenu");

            if (mainMenuWidthSetter is not null)
            {
                // The setter value is used only if it is a double, so a setter holding 250.0 gives
                // 250, while any other type falls back to 200.
                mainMenuItemWidth = (mainMenuWidthSetter as Avalonia.Styling.Setter)?.Value is double val ? val : 200;
            }
            else
            {
                mainMenuItemWidth = 200;
            }

            foreach (var item in dataContext.MenuItems)
            {
                // Each KeyBinding's command parameter is its own gesture, so
                // ActivateOperationCommand can tell which operation was pressed.
                HotKeyAdded(new KeyGesture(item.HotKey, item.HotKeyModifier));
            }

            dataContext.FullScreenViewAdded += CollapsedMainMenu;
            dataContext.ActiveOperationHotKeyAdded += HotKeyAdded;
            dataContext.ActiveOperationHotKeyDeleted += HotKeyDeleted;
            dataContext.ActiveOperationHotKeyChanging += HotKeyChanging;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so settingsService is set before the flags are
        /// added; a null array adds none.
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

        #region Public properties

        public bool IsMainMenuCollapsed
        {
            get => GetValue<bool>(IsMainMenuCollapsedProperty);
            set => SetValue(IsMainMenuCollapsedProperty, value);
        }

        public double MainMenuWidth
        {
            get => GetValue<double>(MainMenuWidthProperty);
            set => SetValue(MainMenuWidthProperty, value);
        }

        #endregion

        #region Protected methods

        protected override async void OnClosing(WindowClosingEventArgs e)
        {
            // Set before the await because the method returns to its caller there, which keeps the
            // window open while the dialog is shown.
            e.Cancel = true;

            if (!isClosingConfirmation)
            {
                isClosingConfirmation = true;
                
                if (await dialogBoxService.ShowYesNoDialogAsync(translationService.LocalizeInterface("msgCloseApp_Confirmation"),
                    translationService.LocalizeInterface("strAttention")) ==
                    BuildingBlocks.Enums.EDialogBoxResults.Yes)
                {
                    e.Cancel = false;

                    // Handlers are detached before Dispose so the disposed view model no longer
                    // calls into this window.
                    dataContext.FullScreenViewAdded -= CollapsedMainMenu;
                    dataContext.ActiveOperationHotKeyAdded -= HotKeyAdded;
                    dataContext.ActiveOperationHotKeyDeleted -= HotKeyDeleted;
                    dataContext.ActiveOperationHotKeyChanging -= HotKeyChanging;
                    dataContext.Dispose();

                    ((IClassicDesktopStyleApplicationLifetime)Application.Current.ApplicationLifetime).Shutdown();

                    isClosingConfirmation = false;
                }
                else
                {
                    isClosingConfirmation = false;
                }
            }

            base.OnClosing(e);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            // Matches by property name, so changes to any other property pass straight to the base
            // class.
            if (change.Property.Name == nameof(IsMainMenuCollapsed))
            {
                // For example, with a theme MinWidth of 250, collapsing gives 0 and expanding
                // restores 250.
                MainMenuWidth = IsMainMenuCollapsed ? 0 : mainMenuItemWidth;
            }

            base.OnPropertyChanged(change);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Задает значение свойста Explanation у datacontext при наведении курсора на MenuItem
        /// </summary>
        private void MenuItem_PointerEnter(object? sender, PointerEventArgs e)
        {
            // The local dataContext below shadows the field, which is why the explanation is
            // written through this.dataContext.
            if (e.Source is not null
                && e.Source is Avalonia.Controls.Control control
                && control.DataContext is not null
                && control.DataContext is IMainMenuItem dataContext)
            {
                // The translation service turns the item's MenuExplanation into the text shown for
                // the hovered item.
                this.dataContext.Explanation = translationService.GetExplanation(dataContext.MenuExplanation);
            }
        }

        /// <summary>
        /// Очищает значение свойста Explanation у datacontext, когда курсор уходит с MenuItem
        /// </summary>
        private void MenuItem_PointerLeave(object? sender, PointerEventArgs e)
        {
            // Cleared on leave so the explanation of the last item does not stay visible.
            dataContext.Explanation = string.Empty;
        }

        /// <summary>
        /// Свернуть главное меню
        /// </summary>
        private void CollapsedMainMenu() => IsMainMenuCollapsed = true;
        private void HotKeyAdded(KeyGesture newHotKey)
        {
            KeyBindings.Add(
                new KeyBinding()
                {
                    Gesture = newHotKey,
                    Command = dataContext.ActivateOperationCommand,
                    CommandParameter = newHotKey
                });
        }
        private void HotKeyDeleted(KeyGesture deletedHotKey)
        {
            // Removes only the first binding whose gesture compares equal with ==; if none
            // matches, nothing changes.
            var hotKey = KeyBindings.FirstOrDefault(k => k.Gesture == deletedHotKey);

            if (hotKey is not null)
            {
                KeyBindings.Remove(hotKey);
            }
        }
        private void HotKeyChanging(KeyGesture oldHotKey, KeyGesture newHotKey)
        {
            // Removal runs first, so the new gesture is added even when the old one had no
            // binding.
            HotKeyDeleted(oldHotKey);
            HotKeyAdded(newHotKey);
        }

        /// <summary>
        /// Closes the language popup as soon as the pointer leaves the list.
        /// </summary>
        private void ListBox_PointerExited(object? sender, PointerEventArgs e) => PART_LanguagesPopup.IsOpen = false;
        #endregion

        /// <summary>
        /// Filled in InitializeComponent from the loaded XAML by its name.
        /// </summary>
        private Popup PART_LanguagesPopup;

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            PART_LanguagesPopup = this.FindControl<Popup>("PART_LanguagesPopup");
        }
    }
}
