/*
 * Exposes the TextBox that a DataGrid creates for editing a cell through InputControl, which binds
 * OneWayToSource so a view model can receive it. PreparingCellForEdit publishes the editor and
 * CellEditEnded sets it back to null, so InputControl is non-null only while such a cell is being
 * edited. Both handlers are subscribed on attach and removed on detach.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AvaloniaControls11.Behaviour
{
    public class SetInputDataGridCellBehaviour : Behavior<DataGrid>
    {
        public static readonly StyledProperty<TextBox?> InputControlProperty =
            AvaloniaProperty.Register<SetInputDataGridCellBehaviour, TextBox?>(nameof(InputControl), defaultBindingMode: Avalonia.Data.BindingMode.OneWayToSource);
        /// <summary>
        /// Текущее поле ввода
        /// </summary>
        public TextBox? InputControl
        {
            get => GetValue(InputControlProperty);
            set => SetValue(InputControlProperty, value);
        }

        public static readonly StyledProperty<IList<int>?> InputColumnIndexesProperty =
            AvaloniaProperty.Register<SetInputDataGridCellBehaviour, IList<int>?>(nameof(InputColumnIndexes), defaultBindingMode: Avalonia.Data.BindingMode.OneTime);
        /// <summary>
        /// Индексы столбцов, в которых необходимо установить InputControl
        /// </summary>
        public IList<int>? InputColumnIndexes
        {
            get => GetValue(InputColumnIndexesProperty);
            set => SetValue(InputColumnIndexesProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PreparingCellForEdit += this.DataGrid_PreparingCellForEdit;
                AssociatedObject.CellEditEnded += this.DataGrid_CellEditEnded;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PreparingCellForEdit -= this.DataGrid_PreparingCellForEdit;
                AssociatedObject.CellEditEnded -= this.DataGrid_CellEditEnded;
            }
            base.OnDetaching();
        }

        private void DataGrid_PreparingCellForEdit(object? sender, DataGridPreparingCellForEditEventArgs e)
        {
            // A null InputColumnIndexes accepts every column. Matching uses DisplayIndex, the
            // column's current visible position. With indexes [1, 3], editing the column shown at
            // position 3 publishes its TextBox, while editing position 2 leaves InputControl
            // unchanged.
            if (InputColumnIndexes == null || InputColumnIndexes.Contains(e.Column.DisplayIndex))
            {
                // Columns whose editing element is not a TextBox are ignored.
                if (e.EditingElement is TextBox textBox)
                    InputControl = textBox;
            }
        }

        private void DataGrid_CellEditEnded(object? sender, DataGridCellEditEndedEventArgs e)
        {
            // Checking first avoids pushing a null when nothing was published.
            if (InputControl != null)
                InputControl = null;
        }
    }
}
