/*
 * An expandable panel with a header that holds a left content slot, a title key and an expand
 * button, and a hidden body shown according to IsExpanded. All four direct properties are backed
 * by private fields and raise change notifications through SetAndRaise, so XAML bindings can
 * follow them. The pointer, click and key handlers change state only by setting IsExpanded. The
 * public InitializeComponent overload resolves the named controls from the loaded XAML into the
 * internal fields.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;

namespace AvaloniaControls11.Controls.Expanders
{
    public class Expander : UserControl
    {
        /// <summary>
        /// Direct properties keep their values in plain fields; the getter and setter lambdas here
        /// go through the CLR properties below, so SetAndRaise runs on every set.
        /// </summary>
        public static readonly DirectProperty<Expander, Control> LeftContentProperty =
             AvaloniaProperty.RegisterDirect<Expander, Control>(
                 nameof(LeftContent),
                 o => o.LeftContent,
                 (o, v) => o.LeftContent = v);

        public static readonly DirectProperty<Expander, string> TitleKeyProperty =
            AvaloniaProperty.RegisterDirect<Expander, string>(
                nameof(TitleKey),
                o => o.TitleKey,
                (o, v) => o.TitleKey = v);
        public static readonly DirectProperty<Expander, Control?> HiddenContentProperty =
            AvaloniaProperty.RegisterDirect<Expander, Control?>(
                nameof(HiddenContent),
                o => o.HiddenContent,
                (o, v) => o.HiddenContent = v);
        public static readonly DirectProperty<Expander, bool> IsExpandedProperty =
             AvaloniaProperty.RegisterDirect<Expander, bool>(
                 nameof(IsExpanded),
                 o => o.IsExpanded,
                 (o, v) => o.IsExpanded = v);

        private Control? _leftContent;
        private string _TitleKey;
        private Control _hiddenContent;
        private bool _isExpand;

        internal UserControl UC;
        internal Grid PART_ContentContainer;
        internal Grid PART_HeaderContainer;
        internal ContentPresenter PART_LeftTitleContent;
        internal AxisTextBlock PART_Title;
        internal Button PART_ExpandDirection;
        internal Grid PART_BodyContainer;
        internal ContentPresenter PART_MainContent;


        /// <summary>
        /// The defaults are written straight to the fields after the XAML load and bypass
        /// SetAndRaise, so no change notification is raised for them. The private
        /// InitializeComponent only loads XAML and leaves the PART_ fields unassigned.
        /// </summary>
        public Expander()
        {
            InitializeComponent();
            _leftContent = new Border { Width = 0, Height = 0 };
            _TitleKey = "UnknownKey";
            _hiddenContent = new Border { Width = 100, Height = 110 };
        }


        public Control? LeftContent
        {
            get => _leftContent;
            set => SetAndRaise(LeftContentProperty, ref _leftContent, value);
        }
        public string TitleKey
        {
            get => _TitleKey;
            set => SetAndRaise(TitleKeyProperty, ref _TitleKey, value);
        }

        public Control HiddenContent
        {
            get => _hiddenContent;
            set => SetAndRaise(HiddenContentProperty, ref _hiddenContent, value);
        }

        public bool IsExpanded
        {
            get => _isExpand;
            set => SetAndRaise(IsExpandedProperty, ref _isExpand, value);
        }

        /// <summary>
        /// Each press toggles the state, so two presses bring it back to where it started.
        /// </summary>
        private void Gr_PointerPressed(object sender, PointerPressedEventArgs e)
        {
            IsExpanded = !IsExpanded;
        }

        private void Exp_Click(object sender, RoutedEventArgs e)
        {
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// Enter only expands and Escape only collapses, so repeating either key changes nothing
        /// more. Up and Down move focus only while collapsed. They go to the next or previous
        /// element in keyboard navigation order and do nothing while expanded.
        /// </summary>
        private void Expander_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    if (IsExpanded == false) IsExpanded = true;
                    break;
                case Key.Escape:
                    if (IsExpanded == true) IsExpanded = false;
                    break;
                case Key.Down:
                    if (IsExpanded == false)
                    {
                        var next = KeyboardNavigationHandler.GetNext(this, NavigationDirection.Next);
                        // GetNext can return null, for example at the end of the navigation order,
                        // and then focus stays where it is.
                        if (next != null)
                            next.Focus(NavigationMethod.Directional);
                    }
                    break;
                case Key.Up:
                    if (IsExpanded == false)
                    {
                        var prev = KeyboardNavigationHandler.GetNext(this, NavigationDirection.Previous);
                        if (prev != null)
                            prev.Focus(NavigationMethod.Directional);
                    }
                    break;
                default:
                    break;
            }
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
        /// <summary>
        /// Passing false skips the load and only looks up the named controls, which fits a caller
        /// that has already loaded the XAML.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);

            UC = this.FindControl<UserControl>("UC");
            PART_ContentContainer = this.FindControl<Grid>("PART_ContentContainer");
            PART_HeaderContainer = this.FindControl<Grid>("PART_HeaderContainer");
            PART_LeftTitleContent = this.FindControl<ContentPresenter>("PART_LeftTitleContent");
            PART_Title = this.FindControl<AxisTextBlock>("PART_Title");
            PART_ExpandDirection = this.FindControl<Button>("PART_ExpandDirection");
            PART_BodyContainer = this.FindControl<Grid>("PART_BodyContainer");
            PART_MainContent = this.FindControl<ContentPresenter>("PART_MainContent");
        }
    }
}
