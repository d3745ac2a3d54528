/*
 * Narrows a DataGrid's selection to the rows that match the text typed into the attached TextBox.
 * On each text change it selects every row, then walks Source.ItemsSource and deselects each item
 * where none of the string values of the properties named in DataContextPropertyNames contains the
 * text, ignoring case. Clearing the text clears the selection instead. Source and the property
 * names are bound OneTime, so they are expected to be set when the view is built.
 */
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using System.Reflection;

namespace AvaloniaControls11.Behaviour
{
    public class SelectDataGridRowsBehaviour : Behavior<TextBox>
    {
        /// <summary>
        ///  Свойство, определяющее список свойств <see cref="DataGrid.DataContext"/>, по значениям которых будет произведен поиск
        /// </summary>
        public static readonly StyledProperty<IList<string>?> DataContextPropertyNamesProperty =
            AvaloniaProperty.Register<SelectDataGridRowsBehaviour, IList<string>?>(nameof(DataContextPropertyNames), defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

        /// <summary>
        /// Свойство, определяющее список свойств <see cref="DataGrid.DataContext"/>, по значениям которых будет произведен поиск
        /// </summary>
        public IList<string>? DataContextPropertyNames
        {
            get => GetValue(DataContextPropertyNamesProperty);
            set => SetValue(DataContextPropertyNamesProperty, value);
        }

        /// <summary>
        /// Свойство, определяющее таблицу по значениям которой будет произведен поиск
        /// </summary>
        public static readonly StyledProperty<DataGrid?> SourceProperty =
            AvaloniaProperty.Register<SelectDataGridRowsBehaviour, DataGrid?>(nameof(Source), defaultBindingMode: Avalonia.Data.BindingMode.OneTime);

        /// <summary>
        /// Свойство, определяющее таблицу по значениям которой будет произведен поиск
        /// </summary>
        public DataGrid? Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
                AssociatedObject.TextChanged += TextBox_TextChanged;

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
                AssociatedObject.TextChanged -= TextBox_TextChanged;

            base.OnDetaching();
        }

        private void TextBox_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (Source != null && AssociatedObject != null)
            {
                if (string.IsNullOrEmpty(AssociatedObject.Text))
                {
                    Source.SelectedItems.Clear();
                    return;
                }
                // Starting from a full selection lets the loop below work by removal only, so
                // matching items simply stay selected.
                Source.SelectAll();

                IList<string> values = new List<string>();

                foreach (var item in Source.ItemsSource)
                {
                    // The list is reused for every item and must be emptied so that one item's
                    // values do not count for the next.
                    values.Clear();
                    if (DataContextPropertyNames != null)
                        foreach (var property in DataContextPropertyNames)
                        {
                            // Properties are looked up by name on each item's runtime type, so
                            // items of different types can share one list of names. A missing
                            // property, or a null or non-string value, is skipped.
                            if (item.GetType().GetProperty(property) is PropertyInfo prop)
                            {
                                var val = prop.GetValue(item, null);
                                if (val != null)
                                {
                                    if (val is string)
                                        values.Add((string)val);
                                }
                            }
                        }
                    // An item is deselected when it has no string values or when none of them
                    // contains the text. For example, typing "an" keeps an item whose Name is
                    // "Anna", because "anna" contains "an".
                    if (values.Count == 0 || (values.FirstOrDefault(p => p.ToLower().Contains(AssociatedObject.Text.ToLower()))) == null)
                        Source.SelectedItems.Remove(item);
                }
            }
        }
    }
}
