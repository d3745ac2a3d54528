namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Gives a grid column the bound ColumnWidth when attached, and writes the width back when the
    /// user resizes the column, so a stored column width survives reopening the screen.
    /// </summary>
    public class AttachedToVisualTreeSetDataGridColumnWidthBehaviour : Avalonia.Xaml.Interactivity.Behavior<DataGridColumn>
    {
        public static readonly StyledProperty<double> ColumnWidthProperty =
            AvaloniaProperty.Register<AttachedToVisualTreeSetDataGridColumnWidthBehaviour, double>(nameof(ColumnWidth), defaultBindingMode: BindingMode.TwoWay);

        public double ColumnWidth
        {
            get => GetValue(ColumnWidthProperty);
            set => SetValue(ColumnWidthProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                // A width of 0 or less means no width is stored yet: the column keeps its own.
                if (ColumnWidth > 0)
                {
                    AssociatedObject.Width = new DataGridLength(ColumnWidth);
                }
                AssociatedObject.PropertyChanged += Column_PropertyChanged;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= Column_PropertyChanged;
            }
            base.OnDetaching();
        }

        private void Column_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (AssociatedObject != null && e.Property == DataGridColumn.WidthProperty && AssociatedObject.ActualWidth > 0)
            {
                ColumnWidth = AssociatedObject.ActualWidth;
            }
        }
    }
}
