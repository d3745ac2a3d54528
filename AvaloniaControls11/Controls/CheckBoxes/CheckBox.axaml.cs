/*
 * A user control, built from its XAML markup, that flips a bindable boolean on each pointer press
 * and holds a string key property. Construction loads the markup and then stores three named child
 * elements in fields.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace AvaloniaControls11.Controls.CheckBoxes
{
    public class CheckBox : UserControl
    {
        internal Border PART_Rectangle;
        internal Avalonia.Controls.Shapes.Path CheckGlyph;
        internal Extensions.AxisTextBlock PART_Label;

        public static readonly StyledProperty<string> LocalizeTextKeyProperty =
            AvaloniaProperty.Register<CheckBox, string>(nameof(LocalizeTextKey));

        public static readonly StyledProperty<bool> IsCheckedProperty =
            AvaloniaProperty.Register<CheckBox, bool>(nameof(IsChecked));

        public CheckBox()
        {
            InitializeComponent();
        }

        public string LocalizeTextKey
        {
            get => GetValue(LocalizeTextKeyProperty);
            set => SetValue(LocalizeTextKeyProperty, value);
        }

        public bool IsChecked
        {
            get => GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        protected override void OnPointerPressed(Avalonia.Input.PointerPressedEventArgs e)
        {
            // Toggles on every press before the base handler runs, so press handling in the base
            // class sees the new state.
            IsChecked = !IsChecked;
            base.OnPointerPressed(e);
        }

        /// <summary>
        /// With loadXaml false, the markup load is skipped but the name lookups still run. Any
        /// element that is not found leaves its field null despite the ! operator.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }

            PART_Rectangle = this.FindControl<Border>("PART_Rectangle")!;
            CheckGlyph     = this.FindControl<Avalonia.Controls.Shapes.Path>("CheckGlyph")!;
            PART_Label     = this.FindControl<Extensions.AxisTextBlock>("PART_Label")!;
        }
    }
}
