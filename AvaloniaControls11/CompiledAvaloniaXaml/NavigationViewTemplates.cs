/*
 * Builds, in code, the control tree used as the NavigationView template: a two-column Grid whose
 * first column sizes to a menu panel and whose star-sized second column shows the page content.
 * The menu panel stacks a 40-pixel header holding a hamburger ToggleButton, a single-selection
 * ListBox, and a presenter for extra menu content. Template-owned values are set at one shared
 * binding priority. Each interactive part is tied to a NavigationView property through a
 * TemplateBinding, so the state lives on the templated NavigationView and flows into the parts.
 * The hamburger's IsChecked mirrors IsCollapsed both ways, and the button's own template swaps two
 * icon images by that checked state.
 */
using System;
using System.Collections;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using NavigationViewControl = AvaloniaControls11.Controls.NavigationView.NavigationView;

namespace CompiledAvaloniaXaml
{
    internal partial class NavigationViewTemplates
    {
        private partial class NavigationViewBuilder
        {
            /// <summary>
            /// Shared priority for the SetValue calls in this builder and its nested builders; a
            /// local value set on the same element still takes precedence over it, while style
            /// setters do not override it.
            /// </summary>
            private const BindingPriority TemplatePriority = BindingPriority.TemplatedParent;

            /// <summary>
            /// Returns the root Grid of a new tree on each call. When serviceProvider is null or
            /// yields no INameScope, the named parts are still created but are not registered.
            /// </summary>
            public static object Build(IServiceProvider? serviceProvider)
            {
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var root = new Grid { Name = "PART_ContentPresenter" };
                // The root grid is registered under this part name so that name-scope lookups on
                // the applied template can find it.
                nameScope?.Register("PART_ContentPresenter", root);

                var menuColumn = new ColumnDefinition();
                // Auto width makes the menu column follow the menu panel's desired width, and the
                // star column takes whatever remains; for example, a 1000-pixel-wide control with
                // a 245-pixel menu leaves 755 pixels for content.
                menuColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, TemplatePriority);
                root.ColumnDefinitions.Add(menuColumn);
                var contentColumn = new ColumnDefinition();
                contentColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star), TemplatePriority);
                root.ColumnDefinitions.Add(contentColumn);

                var menuPanel = new Grid();
                root.Children.Add(menuPanel);
                menuPanel.SetValue(Grid.ColumnProperty, 0, TemplatePriority);

                var headerRow = new RowDefinition();
                // The header row is fixed at 40 pixels, the ListBox row sizes to its items, and
                // the last row takes the remaining height for MenuContent.
                headerRow.SetValue(RowDefinition.HeightProperty, new GridLength(40, GridUnitType.Pixel), TemplatePriority);
                menuPanel.RowDefinitions.Add(headerRow);
                var menuRow = new RowDefinition();
                menuRow.SetValue(RowDefinition.HeightProperty, GridLength.Auto, TemplatePriority);
                menuPanel.RowDefinitions.Add(menuRow);
                var menuContentRow = new RowDefinition();
                menuContentRow.SetValue(RowDefinition.HeightProperty, new GridLength(1, GridUnitType.Star), TemplatePriority);
                menuPanel.RowDefinitions.Add(menuContentRow);

                var headerBorder = new Border();
                menuPanel.Children.Add(headerBorder);
                headerBorder.SetValue(Grid.RowProperty, 0, TemplatePriority);
                headerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0), TemplatePriority);
                // With zero thickness, this border brush draws nothing visible.
                headerBorder.SetValue(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF0E1434), TemplatePriority);

                var hamburgerButton = new ToggleButton();
                headerBorder.Child = hamburgerButton;
                hamburgerButton.SetValue(Layoutable.MarginProperty, new Thickness(20, 0, 0, 0), TemplatePriority);
                hamburgerButton.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF), TemplatePriority);
                // Clicking the button toggles IsChecked and writes IsCollapsed back to the
                // NavigationView, and setting IsCollapsed from code, including from the
                // NavigationView's own pointer handler, updates the button.
                hamburgerButton.Bind(ToggleButton.IsCheckedProperty, (IBinding)new TemplateBinding(NavigationViewControl.IsCollapsedProperty) { Mode = BindingMode.TwoWay });
                // Replaces the button's whole template with the two-image icon panel, so the
                // button shows only those icons. The lambda runs each time the template is applied
                // and loads fresh bitmaps every time.
                hamburgerButton.SetValue(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<ToggleButton>((button, scope) => HamburgerIconBuilder.Build()),
                    TemplatePriority);

                var menu = new ListBox();
                menuPanel.Children.Add(menu);
                menu.SetValue(Grid.RowProperty, 1, TemplatePriority);
                menu.Name = "PART_Menu";
                nameScope?.Register("PART_Menu", menu);
                menu.SetValue(Layoutable.MarginProperty, new Thickness(0), TemplatePriority);
                menu.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF), TemplatePriority);
                menu.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, TemplatePriority);
                menu.Bind(TemplatedControl.ForegroundProperty, (IBinding)new TemplateBinding(NavigationViewControl.ForegroundProperty) { Mode = BindingMode.OneWay });
                // Width is bound two-way to the NavigationView's own Width and is then clamped by
                // MinWidth 81 and MaxWidth 245; a NavigationView Width of 300 leaves the list 245
                // pixels wide.
                menu.Bind(Layoutable.WidthProperty, (IBinding)new TemplateBinding(NavigationViewControl.WidthProperty) { Mode = BindingMode.TwoWay });
                menu.SetValue(Layoutable.MinWidthProperty, 81d, TemplatePriority);
                menu.SetValue(Layoutable.MaxWidthProperty, 245d, TemplatePriority);
                // When MenuIsEnabled is false, the whole list is disabled, so input cannot change
                // the selection.
                menu.Bind(InputElement.IsEnabledProperty, (IBinding)new TemplateBinding(NavigationViewControl.MenuIsEnabledProperty) { Mode = BindingMode.TwoWay });
                // The list's contents come from MenuItems through ItemsSource rather than from the
                // Items collection.
                BindingSetters.SetItemsBinding(menu, new TemplateBinding(NavigationViewControl.MenuItemsProperty) { Mode = BindingMode.TwoWay });
                menu.SetValue(ListBox.SelectionModeProperty, SelectionMode.Single, TemplatePriority);
                // In Single mode the list holds at most one selected item, and choosing one writes
                // it back to NavigationView.SelectedItem.
                BindingSetters.SetSelectedItemBinding(menu, new TemplateBinding(NavigationViewControl.SelectedItemProperty) { Mode = BindingMode.TwoWay });

                // This style is scoped to this ListBox. It gives each ListBoxItem zero padding and
                // margin and a fixed 50-pixel height, the same figure as
                // NavigationView.MenuItemDefaultHeight.
                var menuItemStyle = new Style(x => x.OfType<ListBoxItem>());
                menuItemStyle.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
                menuItemStyle.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(0)));
                menuItemStyle.Setters.Add(new Setter(Layoutable.HeightProperty, 50d));
                menu.Styles.Add(menuItemStyle);

                var menuContent = new ContentPresenter();
                menuPanel.Children.Add(menuContent);
                menuContent.SetValue(Grid.RowProperty, 2, TemplatePriority);
                menuContent.SetValue(ContentPresenter.VerticalContentAlignmentProperty, VerticalAlignment.Top, TemplatePriority);
                menuContent.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, TemplatePriority);
                menuContent.Bind(ContentPresenter.ContentProperty, (IBinding)new TemplateBinding(NavigationViewControl.MenuContentProperty) { Mode = BindingMode.TwoWay });
                // The lower menu area's enabled state follows ContentIsEnabled, not MenuIsEnabled;
                // because that property defaults to false, this area starts disabled.
                menuContent.Bind(InputElement.IsEnabledProperty, (IBinding)new TemplateBinding(NavigationViewControl.ContentIsEnabledProperty) { Mode = BindingMode.TwoWay });

                var content = new ContentPresenter();
                root.Children.Add(content);
                content.SetValue(Grid.ColumnProperty, 1, TemplatePriority);
                // The page content fills the star column to the right of the menu.
                content.Bind(ContentPresenter.ContentProperty, (IBinding)new TemplateBinding(NavigationViewControl.ContentProperty) { Mode = BindingMode.TwoWay });

                return root;
            }

            /// <summary>
            /// Builds the hamburger button's visual: a 24×24 panel with 6 pixels of margin holding
            /// two overlapping images, whose visibility is bound to the button's checked state.
            /// </summary>
            private class HamburgerIconBuilder
            {
                public static Control Build()
                {
                    var panel = new Panel();
                    panel.SetValue(Layoutable.MarginProperty, new Thickness(6), TemplatePriority);
                    panel.SetValue(Layoutable.WidthProperty, 24d, TemplatePriority);
                    panel.SetValue(Layoutable.HeightProperty, 24d, TemplatePriority);

                    // For a checked or unchecked button exactly one image is visible: the expand
                    // icon while unchecked and the collapsed icon while checked. Because
                    // IsCollapsed starts true, the collapsed icon shows first.
                    panel.Children.Add(CreateIcon("/Assets/hamburgerButton_Expand.png", "!IsChecked"));
                    panel.Children.Add(CreateIcon("/Assets/hamburgerButton_Collapsed.png", "IsChecked"));

                    return panel;
                }

                private static Image CreateIcon(string assetPath, string visibilityPath)
                {
                    var image = new Image();
                    image.SetValue(Layoutable.WidthProperty, 24d, TemplatePriority);
                    image.SetValue(Layoutable.HeightProperty, 24d, TemplatePriority);
                    image.SetValue(Image.SourceProperty, LoadBitmap(assetPath), TemplatePriority);
                    // TemplatedParent here is the ToggleButton, because the image lives inside the
                    // button's own template; a leading '!' in the path negates the bool.
                    image.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath)
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                    });
                    return image;
                }

                private static IImage LoadBitmap(string assetPath)
                {
                    return new Bitmap(AssetLoader.Open(new Uri("avares://AvaloniaControls11" + assetPath)));
                }
            }

            private partial class BindingSetters
            {
                /// <summary>
                /// Binds ItemsSource when a binding is given; every call in this builder passes a
                /// newly created TemplateBinding, so this branch is the one taken.
                /// </summary>
                public static void SetItemsBinding(ItemsControl control, IBinding binding)
                {
                    if (binding != null)
                    {
                        control.Bind(ItemsControl.ItemsSourceProperty, binding);
                        return;
                    }

                    ((IList)control.Items).Add(binding);
                }

                /// <summary>
                /// Binds SelectedItem when a binding is given; the single caller passes a newly
                /// created TemplateBinding, so the binding branch runs.
                /// </summary>
                public static void SetSelectedItemBinding(SelectingItemsControl control, IBinding binding)
                {
                    if (binding != null)
                    {
                        control.Bind(SelectingItemsControl.SelectedItemProperty, binding);
                        return;
                    }

                    control.SelectedItem = binding;
                }
            }
        }
    }
}
