/*
 * Adds the style class named by StyleSelector to whatever shows SelectedItem and removes it
 * elsewhere. The static constructor subscribes once to SelectedItemProperty changes for every
 * instance, so the update runs only when SelectedItem changes, not on attach or when StyleSelector
 * changes. On an ItemsControl the class moves to the realized containers whose DataContext equals
 * SelectedItem. On any other control it is toggled on the control itself, depending on whether
 * SelectedItem is null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using System;
using System.Collections.Generic;

namespace AvaloniaControls11.Behaviour
{
    public class SelectedItemChangedUpdateStyleSelectorBehaviour : Behavior<IControl>
    {
        static SelectedItemChangedUpdateStyleSelectorBehaviour()
        {
            SelectedItemProperty.Changed.Subscribe(e => ((SelectedItemChangedUpdateStyleSelectorBehaviour)e.Sender).OnBindingValueChanged());
        }

        public static readonly StyledProperty<object?> SelectedItemProperty =
            AvaloniaProperty.Register<SelectedItemChangedUpdateStyleSelectorBehaviour, object?>(nameof(SelectedItem), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);
        public object? SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly StyledProperty<string?> StyleSelectorProperty =
            AvaloniaProperty.Register<SelectedItemChangedUpdateStyleSelectorBehaviour, string?>(nameof(StyleSelector), defaultBindingMode: Avalonia.Data.BindingMode.OneTime);
        public string? StyleSelector
        {
            get => GetValue(StyleSelectorProperty);
            set => SetValue(StyleSelectorProperty, value);
        }

        private void OnBindingValueChanged()
        {
            if (AssociatedObject != null)
            {
                var control = AssociatedObject as ItemsControl;
                if (control != null)
                {
                    // Only containers realized at the moment of the change are visited. Each first
                    // loses the class, so only those whose DataContext equals SelectedItem end up
                    // with it.
                    foreach (var item in control.GetRealizedContainers())
                    {
                        item.Classes.Remove(StyleSelector);
                        if (item.DataContext != null && SelectedItem != null && item.DataContext.Equals(SelectedItem))
                            item.Classes.Add(StyleSelector);

                    }
                }
                else
                {
                    if (SelectedItem != null)
                        AssociatedObject.Classes.Add(StyleSelector);
                    else
                        AssociatedObject.Classes.Remove(StyleSelector);
                }
            }
        }
    }
}
