/*
 * Reports through a OneWayToSource binding which text box holds input focus. On gaining focus it
 * writes the associated text box to ActiveControl, and on losing focus it writes null.
 */
namespace AvaloniaControls11.Behaviour;

public class IsFocusChangedSetInputControlBehavior : Avalonia.Xaml.Interactivity.Behavior<TextBox>
{
	/// <summary>
	/// The behaviour never reads this value back; it only pushes the focused text box or null to
	/// the source.
	/// </summary>
	public static readonly StyledProperty<Control?> ActiveControlProperty = AvaloniaProperty.Register<IsFocusChangedSetInputControlBehavior, Control?>(nameof(ActiveControl), (Control?)null, false, BindingMode.OneWayToSource);

	public Control? ActiveControl
	{
		get
		{
			return GetValue(ActiveControlProperty);
		}
		set
		{
			SetValue(ActiveControlProperty, value);
		}
	}

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.LostFocus += new EventHandler<RoutedEventArgs>(OnLostFocus);
			base.AssociatedObject.GotFocus += new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.LostFocus -= new EventHandler<RoutedEventArgs>(OnLostFocus);
			base.AssociatedObject.GotFocus -= new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnDetaching();
	}

	private void OnLostFocus(object? sender, RoutedEventArgs e)
	{
		if (base.AssociatedObject != null)
		{
			// Because losing focus writes null, the source holds this text box only while the box
			// has focus.
			ActiveControl = null;
		}
	}

	private void OnGotFocus(object? sender, RoutedEventArgs e)
	{
		if (base.AssociatedObject != null)
		{
			ActiveControl = base.AssociatedObject;
		}
	}
}
