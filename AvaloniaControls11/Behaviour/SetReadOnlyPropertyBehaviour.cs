/*
 * Copies this behaviour's bindable IsReadOnly onto the attached DataGridColumn. OnAttached applies
 * the value already present when the column attaches, and the static subscription to
 * IsReadOnlyProperty changes applies each later change.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using System;

namespace AvaloniaControls11.Behaviour
{
    public class SetReadOnlyPropertyBehaviour : Behavior<DataGridColumn>
    {
        static SetReadOnlyPropertyBehaviour()
        {
            IsReadOnlyProperty.Changed.Subscribe(e => ((SetReadOnlyPropertyBehaviour)e.Sender).OnBindingValueChanged());
        }

        public static readonly StyledProperty<bool> IsReadOnlyProperty =
            AvaloniaProperty.Register<SetReadOnlyPropertyBehaviour, bool>(nameof(IsReadOnly), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);
        public bool IsReadOnly
        {
            get => GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
                AssociatedObject.IsReadOnly = IsReadOnly;
            base.OnAttached();
        }

        /// <summary>
        /// Changes that arrive before attachment have no column to update; OnAttached picks up the
        /// latest value at that point.
        /// </summary>
        private void OnBindingValueChanged()
        {
            if (AssociatedObject != null)
                AssociatedObject.IsReadOnly = IsReadOnly;
        }
    }
}
