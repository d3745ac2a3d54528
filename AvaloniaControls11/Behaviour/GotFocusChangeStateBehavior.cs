/*
 * On each focus gain, writes BaseState to the bound State, first writing the opposite value when
 * State already equals BaseState. This toggle means the source sees a change on every focus, so
 * change handlers fire even when the value was already set.
 */
namespace AvaloniaControls11.Behaviour;

public class GotFocusChangeStateBehavior : Avalonia.Xaml.Interactivity.Behavior<IControl>
{
	/// <summary>
	/// Example: with BaseState true and State already true, a focus writes false and then true.
	/// </summary>
	public static readonly StyledProperty<bool> BaseStateProperty = AvaloniaProperty.Register<GotFocusChangeStateBehavior, bool>(nameof(BaseState), false, false, BindingMode.OneTime);

	public static readonly StyledProperty<bool> StateProperty = AvaloniaProperty.Register<GotFocusChangeStateBehavior, bool>(nameof(State), false, false, BindingMode.OneWayToSource);

	public bool BaseState
	{
		private get
		{
			return GetValue(BaseStateProperty);
		}
		set
		{
			SetValue(BaseStateProperty, value);
		}
	}

	public bool State
	{
		get
		{
			return GetValue(StateProperty);
		}
		set
		{
			SetValue(StateProperty, value);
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
			// Without this step, a second focus would write the same value and the source would
			// see no change.
			if (State == BaseState)
			{
				State = !BaseState;
			}
			State = BaseState;
		}
	}
}
