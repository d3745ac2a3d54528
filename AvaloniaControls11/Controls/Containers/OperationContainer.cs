using System.Windows.Input;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace AvaloniaControls11.Controls.Containers
{
    /// <summary>
    /// The frame of an operation screen: a title bar with a close button over the work area, and an
    /// additional panel (with its own title) on the right.
    /// </summary>
    public class OperationContainer : TemplatedControl
    {
        /// <summary>
        /// Defines the <see cref="TitleContent"/> property.
        /// </summary>
        public static readonly StyledProperty<object?> TitleContentProperty =
            AvaloniaProperty.Register<OperationContainer, object?>(nameof(TitleContent));

        /// <summary>
        /// Defines the <see cref="WorkContent"/> property.
        /// </summary>
        public static readonly StyledProperty<object?> WorkContentProperty =
            AvaloniaProperty.Register<OperationContainer, object?>(nameof(WorkContent));

        /// <summary>
        /// Defines the <see cref="AdditionalTitleContent"/> property.
        /// </summary>
        public static readonly StyledProperty<object?> AdditionalTitleContentProperty =
            AvaloniaProperty.Register<OperationContainer, object?>(nameof(AdditionalTitleContent));

        /// <summary>
        /// Defines the <see cref="AdditionalContent"/> property.
        /// </summary>
        public static readonly StyledProperty<object?> AdditionalContentProperty =
            AvaloniaProperty.Register<OperationContainer, object?>(nameof(AdditionalContent));

        /// <summary>
        /// Defines the <see cref="ViewCloseCommand"/> property.
        /// </summary>
        public static readonly StyledProperty<ICommand?> ViewCloseCommandProperty =
            AvaloniaProperty.Register<OperationContainer, ICommand?>(nameof(ViewCloseCommand));

        /// <summary>
        /// Raised (bubbling) when the close button is pressed, before <see cref="ViewCloseCommand"/> runs.
        /// </summary>
        public static readonly RoutedEvent<RoutedEventArgs> ClosingViewEvent =
            RoutedEvent.Register<OperationContainer, RoutedEventArgs>(nameof(ClosingView), RoutingStrategies.Bubble);

        static OperationContainer()
        {
            TemplateProperty.OverrideDefaultValue<OperationContainer>(new FuncControlTemplate<OperationContainer>(BuildTemplate));
        }

        /// <summary>
        /// Occurs when the close button is pressed.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ClosingView
        {
            add => AddHandler(ClosingViewEvent, value);
            remove => RemoveHandler(ClosingViewEvent, value);
        }

        public object? TitleContent { get => GetValue(TitleContentProperty); set => SetValue(TitleContentProperty, value); }
        public object? WorkContent { get => GetValue(WorkContentProperty); set => SetValue(WorkContentProperty, value); }
        public object? AdditionalTitleContent { get => GetValue(AdditionalTitleContentProperty); set => SetValue(AdditionalTitleContentProperty, value); }
        public object? AdditionalContent { get => GetValue(AdditionalContentProperty); set => SetValue(AdditionalContentProperty, value); }

        /// <summary>
        /// Gets or sets the command that closes the screen.
        /// </summary>
        public ICommand? ViewCloseCommand { get => GetValue(ViewCloseCommandProperty); set => SetValue(ViewCloseCommandProperty, value); }

        /// <summary>
        /// Gets the view model of the screen (its DataContext).
        /// </summary>
        public object? ViewModel => DataContext;

        /// <summary>
        /// Raises <see cref="ClosingViewEvent"/> and runs <see cref="ViewCloseCommand"/>.
        /// </summary>
        public void CloseView()
        {
            RaiseEvent(new RoutedEventArgs(ClosingViewEvent, this));
            if (ViewCloseCommand?.CanExecute(null) == true)
            {
                ViewCloseCommand.Execute(null);
            }
        }

        private static Control BuildTemplate(OperationContainer container, INameScope scope)
        {
            ContentPresenter Presenter(string name, AvaloniaProperty property, int row, int column)
            {
                var presenter = new ContentPresenter { Name = name, [!ContentPresenter.ContentProperty] = new TemplateBinding(property) }.RegisterInNameScope(scope);
                Grid.SetRow(presenter, row);
                Grid.SetColumn(presenter, column);
                return presenter;
            }

            var closeButton = new Button
            {
                Name = "PART_CloseView",
                HorizontalAlignment = HorizontalAlignment.Right,
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Content = new Image { Width = 20, Height = 20, Source = new Bitmap(AssetLoader.Open(new Uri("avares://AvaloniaControls11/Assets/close.png"))) },
            }.RegisterInNameScope(scope);
            closeButton.HotKey = KeyGesture.Parse("Ctrl+Back");
            closeButton.Click += (_, _) => container.CloseView();
            Grid.SetColumn(closeButton, 1);

            var titleBar = new Grid { Name = "PART_TitleContainer", ColumnDefinitions = new ColumnDefinitions("*,Auto"), Children = { Presenter("PART_TitleContent", TitleContentProperty, 0, 0), closeButton } }.RegisterInNameScope(scope);
            var workArea = Presenter("PART_WorkContent", WorkContentProperty, 1, 0);
            var additionalTitle = Presenter("PART_AdditionalTitleContent", AdditionalTitleContentProperty, 0, 1);
            var additional = Presenter("PART_AdditionalContent", AdditionalContentProperty, 1, 1);

            return new Grid
            {
                Name = "PART_OperationContainer",
                RowDefinitions = new RowDefinitions("Auto,*"),
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                [!Panel.BackgroundProperty] = new TemplateBinding(BackgroundProperty),
                Children = { titleBar, workArea, additionalTitle, additional },
            }.RegisterInNameScope(scope);
        }
    }
}
