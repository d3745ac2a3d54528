/*
 * Each time the associated control gains focus, copies the fixed Identifier value into the two-way
 * bound BindIdentifier. The shared source therefore holds the identifier of the most recently
 * focused control when several instances bind to it.
 */
namespace AvaloniaControls11.Behaviour;

public class GotFocusSetIdentifierBehavior : Avalonia.Xaml.Interactivity.Behavior<IControl>
{
	/// <summary>
	/// Bound one time and read only through a private getter, so it serves only as the value copied
	/// on focus.
	/// </summary>
	public static readonly StyledProperty<object?> IdentifierProperty = AvaloniaProperty.Register<GotFocusSetIdentifierBehavior, object?>(nameof(Identifier), (object?)null, false, BindingMode.OneTime);

	public static readonly StyledProperty<object?> BindIdentifierProperty = AvaloniaProperty.Register<GotFocusSetIdentifierBehavior, object?>(nameof(BindIdentifier), (object?)null, false, BindingMode.TwoWay);

	public object? Identifier
	{
		private get
		{
			return GetValue(IdentifierProperty);
		}
		set
		{
			SetValue(IdentifierProperty, value);
		}
	}

	public object? BindIdentifier
	{
		get
		{
			return GetValue(BindIdentifierProperty);
		}
		set
		{
			SetValue(BindIdentifierProperty, value);
		}
	}

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.GotFocus += new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.GotFocus -= new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnDetaching();
	}

	private void OnGotFocus(object? sender, RoutedEventArgs e)
	{
		if (base.AssociatedObject != null)
		{
			// Writing the value even when it is unchanged keeps this step free of any comparison;
			// whether the source sees a change then depends on the binding.
			BindIdentifier = Identifier;
		}
	}
}
