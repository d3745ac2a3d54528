using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Threading;
using AvaloniaControls11.Controls.MessageBox.Enums;
using AvaloniaControls11.Controls.MessageBox.Models;
using AvaloniaControls11.Converters;
using AvaloniaControls11.Extensions;
using AvaloniaControls11.Services.MainWindow;

namespace AvaloniaControls11.Controls.MessageBox
{
    /// <summary>
    /// Merkez noktasının oluşturulduğu dialog box
    /// Verilen parametrelere göre oluşur.
    /// </summary>
    public class DialogBox : Window, ICloseable
    {
        #region DependencyProperties

        /// <summary>
        /// Sonucu veren bağımlılık özelliği
        /// </summary>
        public static readonly StyledProperty<EButtonResults> ResultProperty =
            AvaloniaProperty.Register<DialogBox, EButtonResults>(nameof(Result), EButtonResults.None);

        /// <summary>
        /// Bu dialogbox kapatma ve tam ekran butonu var mı diye kontrol eden bağımlılık özelliği
        /// </summary>
        public static readonly StyledProperty<bool> ControlBoxProperty =
            AvaloniaProperty.Register<DialogBox, bool>(nameof(ControlBox), true);

        #endregion

        #region PrivateFields

        private readonly IMainWindowProvider mainWindowProvider;
        private readonly DialogBoxModel dataContext;
        private readonly DialogBoxParams boxParams;

        #endregion

        #region PublicProperties

        /// <summary>
        /// Result Property
        /// </summary>
        public EButtonResults Result
        {
            get => GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }



        /// <summary>
        /// Bu dialogboxun kapatma ve tam ekran butonu var mı diye kontrol eden property
        /// </summary>
        public bool ControlBox
        {
            get => GetValue(ControlBoxProperty);
            set => SetValue(ControlBoxProperty, value);
        }

        #endregion

        /// <summary>
        /// Yapıcı Method
        /// </summary>
        public DialogBox()
        {
            InitializeComponent();
            boxParams = new DialogBoxParams()
            {
                Window = this
            };
            dataContext = new DialogBoxModel(boxParams);
            DataContext = dataContext;
        }

        /// <summary>
        /// Yapıcı Method
        /// </summary>
        public DialogBox(EMessageBoxStyles style, IMainWindowProvider mainWindowProvider) : this()
        {
            this.mainWindowProvider = mainWindowProvider;
            this.SetStyle(style);
        }

        /// <summary>
        /// Bu metot dialogbox dönüşünü Async olarak bekler
        /// </summary>
        public async Task<EButtonResults> ShowDialog(string message, string header = "", EButtonIcons icon = EButtonIcons.None,
            EButtons buttons = EButtons.Ok)
        {
            var taskSource = new TaskCompletionSource<EButtonResults>();
            Closing += (_, _) => { taskSource.TrySetResult(Result); };
            boxParams.ContentHeader = header;
            boxParams.ContentMessage = message;
            boxParams.Icon = icon;
            boxParams.ButtonDefinitions = buttons;
            dataContext.UpdateParams(boxParams);
            var parent = mainWindowProvider.GetMainWindow();
            if (parent != null)
            {
                Position = new PixelPoint(parent.Position.X + (int)(parent.Width - MinWidth) / 2,
                    parent.Position.Y + (int)(parent.Height - MinHeight) / 2);
            }

            if (parent != null)
            {
                ShowDialog(parent);
            }
            else
            {
                Show();
            }

            return await taskSource.Task;
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            switch (change.Property.Name)
            {
                case nameof(ControlBox):
                    if (!ControlBox)
                    {
                        ExtendClientAreaToDecorationsHint = true;
                        ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome;
                        ExtendClientAreaTitleBarHeightHint = 0;
                        TransparencyLevelHint = new[] { WindowTransparencyLevel.Transparent };
                        SystemDecorations = SystemDecorations.None;
                    }

                    break;
                case nameof(IsVisible):
                    if (IsVisible)
                    {
                        DispatcherTimer.RunOnce(() =>
                            {
                                if (!IsEffectivelyVisible)
                                {
                                    return;
                                }

                                if (LogicalChildren.Count > 0 && LogicalChildren[0] is Border
                                    {
                                        Child: Grid grid
                                    })
                                {
                                    foreach (var control in grid.Children)
                                    {
                                        if (control is StackPanel stackPanel)
                                        {
                                            foreach (var childControl in stackPanel.Children)
                                            {
                                                if (childControl is Button button && button.IsVisible)
                                                {
                                                    childControl.Focus();
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }, TimeSpan.FromSeconds(0));
                    }

                    break;
            }

            base.OnPropertyChanged(change);
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    if (FocusManager?.GetFocusedElement() != null)
                    {
                        var nextControl =
                            KeyboardNavigationHandler.GetNext(FocusManager.GetFocusedElement()!,
                                NavigationDirection.Previous);
                        if (nextControl is { })
                        {
                            nextControl.Focus(NavigationMethod.Directional);
                        }
                    }

                    break;
                case Key.Right:
                    // Right moves on like Tab (KeyEventArgs.Key can no longer be replaced).
                    if (FocusManager?.GetFocusedElement() is { } current && KeyboardNavigationHandler.GetNext(current, NavigationDirection.Next) is { } next)
                        next.Focus(NavigationMethod.Tab);
                    break;
            }

            base.OnKeyDown(e);
        }


        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
