/*
 * Gives touch feedback on items. The press handler finds the item container under the pointer,
 * adds the StyleSelector string to its Classes and keeps the container in pressedContainer. The
 * release handler, also wired to capture loss, removes that class and clears the field. Nothing is
 * added while StyleSelector is null or empty.
 */
using Avalonia.VisualTree;

namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Puts the StyleSelector class on the item container under the pointer while it is pressed
    /// (a "pressed" look for touch screens) and removes it on release.
    /// </summary>
    public class PointerPressedUpdateStyleSelectorBehaviour : Avalonia.Xaml.Interactivity.Behavior<ItemsControl>
    {
        /// <summary>
        /// The container marked by the last press; set only in the press handler and cleared to
        /// null on release or capture loss.
        /// </summary>
        private Control? pressedContainer;

        public static readonly StyledProperty<string?> StyleSelectorProperty =
            AvaloniaProperty.Register<PointerPressedUpdateStyleSelectorBehaviour, string?>(nameof(StyleSelector));

        public string? StyleSelector
        {
            get => GetValue(StyleSelectorProperty);
            set => SetValue(StyleSelectorProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.AddHandler(InputElement.PointerPressedEvent, ItemsControl_PointerPressed, RoutingStrategies.Bubble, true);
                AssociatedObject.AddHandler(InputElement.PointerReleasedEvent, ItemsControl_PointerReleased, RoutingStrategies.Bubble, true);
                // Capture loss can end a press with no release event, so it is routed to the same
                // handler to keep the class from staying on the container.
                AssociatedObject.AddHandler(InputElement.PointerCaptureLostEvent, ItemsControl_PointerReleased, RoutingStrategies.Bubble, true);
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.RemoveHandler(InputElement.PointerPressedEvent, ItemsControl_PointerPressed);
                AssociatedObject.RemoveHandler(InputElement.PointerReleasedEvent, ItemsControl_PointerReleased);
                AssociatedObject.RemoveHandler(InputElement.PointerCaptureLostEvent, ItemsControl_PointerReleased);
            }
            base.OnDetaching();
        }

        private void ItemsControl_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(StyleSelector))
            {
                return;
            }

            // The first of the pressed visual and its ancestors that the items control maps to an
            // index is the item container; outside any item this is null and no class is added.
            pressedContainer = (e.Source as Visual)?.GetSelfAndVisualAncestors().OfType<Control>()
                .FirstOrDefault(c => AssociatedObject.IndexFromContainer(c) >= 0);
            pressedContainer?.Classes.Add(StyleSelector);
        }

        private void ItemsControl_PointerReleased(object? sender, RoutedEventArgs e)
        {
            if (pressedContainer != null && !string.IsNullOrEmpty(StyleSelector))
            {
                pressedContainer.Classes.Remove(StyleSelector);
            }
            pressedContainer = null;
        }
    }
}
