namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Works out how many items of at least <see cref="MinCellWidth"/> x <see cref="MinCellHeight"/> fill the items
    /// control, reports that page size through MaxCountElements, and hands out the item size that fills it through
    /// NewMinWidth and NewMinHeight.
    /// </summary>
    public class AdaptiveContainerBehaviour : Avalonia.Xaml.Interactivity.Behavior<ItemsControl>
    {
        public static readonly StyledProperty<int> MaxCountElementsProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, int>(nameof(MaxCountElements), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>Smallest item footprint: the touch-screen tiles are 150 x 100 with a margin of 3.</summary>
        private const double MinCellWidth = 156, MinCellHeight = 106;

        public static readonly StyledProperty<double> NewMinWidthProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, double>(nameof(NewMinWidth), defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<double> NewMinHeightProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, double>(nameof(NewMinHeight), defaultBindingMode: BindingMode.TwoWay);

        public int MaxCountElements
        {
            get => GetValue(MaxCountElementsProperty);
            set => SetValue(MaxCountElementsProperty, value);
        }

        public double NewMinWidth
        {
            get => GetValue(NewMinWidthProperty);
            set => SetValue(NewMinWidthProperty, value);
        }

        public double NewMinHeight
        {
            get => GetValue(NewMinHeightProperty);
            set => SetValue(NewMinHeightProperty, value);
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged += ItemsControl_PropertyChanged;
                UpdateSize();
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= ItemsControl_PropertyChanged;
            }
            base.OnDetaching();
        }

        private void ItemsControl_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.Property == Visual.BoundsProperty)
            {
                UpdateSize();
            }
        }

        private void UpdateSize()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            double width = AssociatedObject.Bounds.Width;
            double height = AssociatedObject.Bounds.Height;
            if (width <= 0 || height <= 0)
            {
                return;
            }

            // As many cells as fit: 800x600 gives 5 columns and 5 rows, 25 items of 160x120.
            int columns = Math.Max(1, (int)(width / MinCellWidth));
            int rows = Math.Max(1, (int)(height / MinCellHeight));
            MaxCountElements = columns * rows;
            NewMinWidth = Math.Floor(width / columns);
            NewMinHeight = Math.Floor(height / rows);
        }
    }
}
