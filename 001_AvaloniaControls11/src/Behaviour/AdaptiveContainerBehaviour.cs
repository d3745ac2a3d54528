namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Computes the item size at which MaxCountElements items fill the items control in a grid of
    /// nearly square cells, and hands it out through NewMinWidth and NewMinHeight.
    /// </summary>
    public class AdaptiveContainerBehaviour : Avalonia.Xaml.Interactivity.Behavior<ItemsControl>
    {
        public static readonly StyledProperty<int> MaxCountElementsProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, int>(nameof(MaxCountElements));

        public static readonly StyledProperty<double> NewMinWidthProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, double>(nameof(NewMinWidth), defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<double> NewMinHeightProperty =
            AvaloniaProperty.Register<AdaptiveContainerBehaviour, double>(nameof(NewMinHeight), defaultBindingMode: BindingMode.TwoWay);

        static AdaptiveContainerBehaviour()
        {
            MaxCountElementsProperty.Changed.Subscribe(e => ((AdaptiveContainerBehaviour)e.Sender).UpdateSize());
        }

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
            if (AssociatedObject == null || MaxCountElements <= 0)
            {
                return;
            }

            double width = AssociatedObject.Bounds.Width;
            double height = AssociatedObject.Bounds.Height;
            if (width <= 0 || height <= 0)
            {
                return;
            }

            // Columns follow the aspect ratio: 12 items in 800x600 give 4 columns and 3 rows of 200x200.
            int columns = Math.Clamp((int)Math.Round(Math.Sqrt(MaxCountElements * width / height)), 1, MaxCountElements);
            int rows = (int)Math.Ceiling(MaxCountElements / (double)columns);
            NewMinWidth = Math.Floor(width / columns);
            NewMinHeight = Math.Floor(height / rows);
        }
    }
}
