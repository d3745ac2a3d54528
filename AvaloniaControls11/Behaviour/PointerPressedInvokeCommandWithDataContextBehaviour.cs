/*
 * Turns a press on an item into a command call. A bubbling PointerPressed handler walks up from
 * the pressed visual to the item container, then passes that container's DataContext to Command if
 * CanExecute allows it.
 */
using System.Windows.Input;
using Avalonia.VisualTree;

namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// When an item of the items control is pressed, runs Command with that item's DataContext.
    /// </summary>
    public class PointerPressedInvokeCommandWithDataContextBehaviour : Avalonia.Xaml.Interactivity.Behavior<ItemsControl>
    {
        public static readonly StyledProperty<ICommand?> CommandProperty =
            AvaloniaProperty.Register<PointerPressedInvokeCommandWithDataContextBehaviour, ICommand?>(nameof(Command));

        public ICommand? Command
        {
            get => GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                // The last argument true lets the handler receive presses that a child, such as a
                // button inside the item, has already handled.
                AssociatedObject.AddHandler(InputElement.PointerPressedEvent, ItemsControl_PointerPressed, RoutingStrategies.Bubble, true);
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject?.RemoveHandler(InputElement.PointerPressedEvent, ItemsControl_PointerPressed);
            base.OnDetaching();
        }

        private void ItemsControl_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // The pressed item is the container (direct child of the items panel) the pointer is over.
            Control? container = (e.Source as Visual)?.GetSelfAndVisualAncestors().OfType<Control>()
                .FirstOrDefault(c => AssociatedObject.IndexFromContainer(c) >= 0);
            // A press on the panel's empty space finds no container, so item is null and no
            // command runs; e.Handled is never set, so the press still reaches other handlers.
            object? item = container?.DataContext;
            if (item != null && Command?.CanExecute(item) == true)
            {
                Command.Execute(item);
            }
        }
    }
}
