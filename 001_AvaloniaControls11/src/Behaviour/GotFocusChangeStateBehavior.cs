namespace AvaloniaControls11.Behaviour;

/// <summary>
/// Each time the control gets focus, pushes BaseState to the target bound to State.
/// </summary>
public class GotFocusChangeStateBehavior : Avalonia.Xaml.Interactivity.Behavior<IControl>
{
	public static readonly StyledProperty<bool> BaseStateProperty = AvaloniaProperty.Register<GotFocusChangeStateBehavior, bool>(nameof(BaseState), false, false, BindingMode.OneTime);

	public static readonly StyledProperty<bool> StateProperty = AvaloniaProperty.Register<GotFocusChangeStateBehavior, bool>(nameof(State), false, false, BindingMode.OneWayToSource);

	public bool BaseState
	{
		private get
		{
			return ((AvaloniaObject)this).GetValue<bool>(BaseStateProperty);
		}
		set
		{
			((AvaloniaObject)this).SetValue<bool>(BaseStateProperty, value, (BindingPriority)0);
		}
	}

	public bool State
	{
		get
		{
			return ((AvaloniaObject)this).GetValue<bool>(StateProperty);
		}
		set
		{
			((AvaloniaObject)this).SetValue<bool>(StateProperty, value, (BindingPriority)0);
		}
	}

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			((InputElement)base.AssociatedObject).GotFocus += new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null)
		{
			((InputElement)base.AssociatedObject).GotFocus -= new EventHandler<GotFocusEventArgs>(OnGotFocus);
		}
		base.OnDetaching();
	}

	private void OnGotFocus(object? sender, RoutedEventArgs e)
	{
		if (base.AssociatedObject != null)
		{
			// If State already equals BaseState, setting it again would raise no change. Flipping
			// it first makes the target see a change, so every focus is noticed.
			if (State == BaseState)
			{
				State = !BaseState;
			}
			State = BaseState;
		}
	}
}
