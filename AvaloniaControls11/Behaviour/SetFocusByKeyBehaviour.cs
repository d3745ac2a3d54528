/*
 * Moves keyboard focus to the attached control when ActiveKey becomes equal to this instance's
 * ControlKey. The static constructor subscribes to ActiveKeyProperty changes for every instance,
 * so changing ControlKey alone never moves focus.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using System;

namespace AvaloniaControls11.Behaviour
{
    public class SetFocusByKeyBehaviour : Behavior<IControl>
    {
        static SetFocusByKeyBehaviour()
        {
            ActiveKeyProperty.Changed.Subscribe(e => ((SetFocusByKeyBehaviour)e.Sender).OnBindingValueChanged());
        }

        public static readonly StyledProperty<object?> ControlKeyProperty =
            AvaloniaProperty.Register<SetFocusByKeyBehaviour, object?>(nameof(ControlKey), defaultBindingMode: Avalonia.Data.BindingMode.OneTime);
        public object? ControlKey
        {
            // The getters are private, so both keys can only be supplied from outside, by setting
            // or binding them.
            private get => GetValue(ControlKeyProperty);
            set => SetValue(ControlKeyProperty, value);
        }

        public static readonly StyledProperty<object?> ActiveKeyProperty =
            AvaloniaProperty.Register<SetFocusByKeyBehaviour, object?>(nameof(ActiveKey), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);
        public object? ActiveKey
        {
            private get => GetValue(ActiveKeyProperty);
            set => SetValue(ActiveKeyProperty, value);
        }

        private void OnBindingValueChanged()
        {
            // A null ControlKey never matches, even when ActiveKey is also null.
            if (AssociatedObject != null && ControlKey != null && ControlKey.Equals(ActiveKey))
                AssociatedObject.Focus();
        }
    }
}
