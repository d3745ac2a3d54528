/*
 * Defines a ContentControl with a collapsible navigation menu whose styled properties hold all the
 * state that the code-built template in NavigationViewTemplates binds to. The static constructor
 * installs that template as the default. A pointer-press handler collapses the menu when it is
 * expanded, while the template's hamburger button toggles IsCollapsed both ways.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using System.Collections.Generic;
using Avalonia.Markup.Xaml;
using Avalonia.Data;


namespace AvaloniaControls11.Controls.NavigationView
{
    public class NavigationView : ContentControl
    {
        /// <summary>
        /// Matches the fixed ListBoxItem height in the template's menu style, but that style uses
        /// its own literal 50, so changing one value does not change the other.
        /// </summary>
        public const double MenuItemDefaultHeight = 50;

        public static readonly StyledProperty<bool> IsMenuVisibleProperty =
            AvaloniaProperty.Register<NavigationView, bool>(nameof(IsMenuVisible), true);

        public static readonly StyledProperty<bool> MenuIsEnabledProperty =
            AvaloniaProperty.Register<NavigationView, bool>(nameof(MenuIsEnabled), true);

        /// <summary>
        /// Defaults to true, so the menu starts collapsed and the hamburger button starts checked.
        /// </summary>
        public static readonly StyledProperty<bool> IsCollapsedProperty =
            AvaloniaProperty.Register<NavigationView, bool>(nameof(IsCollapsed), true);

        public static readonly StyledProperty<IEnumerable<object>> MenuItemsProperty =
            AvaloniaProperty.Register<NavigationView, IEnumerable<object>>(nameof(MenuItems));

        public static readonly StyledProperty<object> MenuContentProperty =
            AvaloniaProperty.Register<NavigationView, object>(nameof(MenuContent));

        public static readonly StyledProperty<object> SelectedItemProperty = AvaloniaProperty.Register<NavigationView, object>(nameof(SelectedItem));

        /// <summary>
        /// Defaults to false, is not inherited and binds one-way by default; the template uses it
        /// to enable the MenuContent area below the menu list.
        /// </summary>
        public static readonly StyledProperty<bool> ContentIsEnabledProperty =
            AvaloniaProperty.Register<NavigationView, bool>(nameof(ContentIsEnabled), default, false, BindingMode.OneWay);

        static NavigationView()
        {
            // The template is the C# rebuild in CompiledAvaloniaXaml (there is no NavigationView XAML).
            TemplateProperty.OverrideDefaultValue<NavigationView>(CompiledAvaloniaXaml.NavigationViewTemplates.NavigationViewTemplate);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public NavigationView()
        {
            // Stays subscribed for the control's lifetime; the handler can only collapse the menu,
            // never expand it.
            PointerPressed += NavigationView_Click;
        }

        /// <summary>
        /// Runs for presses on the NavigationView and for presses bubbling up from children that
        /// were not marked handled. A press while expanded (IsCollapsed false) sets IsCollapsed to
        /// true; a press while collapsed changes nothing, so expanding is left to the hamburger
        /// button.
        /// </summary>
        private void NavigationView_Click(object? sender, Avalonia.Input.PointerPressedEventArgs e)
        {
            switch (IsCollapsed)
            {
                case false:
                    IsCollapsed = true;
                    break;
            }
        }

        public bool IsMenuVisible
        {
            get => GetValue(IsMenuVisibleProperty);
            set => SetValue(IsMenuVisibleProperty, value);
        }

        public bool MenuIsEnabled
        {
            get => GetValue(MenuIsEnabledProperty);
            set => SetValue(MenuIsEnabledProperty, value);
        }

        public bool IsCollapsed
        {
            get => GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        public IEnumerable<object> MenuItems
        {
            get => GetValue(MenuItemsProperty);
            set => SetValue(MenuItemsProperty, value);
        }

        public object MenuContent
        {
            get => GetValue(MenuContentProperty);
            set => SetValue(MenuContentProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool ContentIsEnabled
        {
            get => GetValue(ContentIsEnabledProperty);
            set => SetValue(ContentIsEnabledProperty, value);
        }
    }
}
