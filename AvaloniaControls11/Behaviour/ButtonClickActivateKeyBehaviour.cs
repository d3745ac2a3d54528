/*
 * Makes a button one of a group of exclusive flags: a click writes true to its own bound
 * CurrentButtonKey and false to every entry of the bound OtherButtonKeys list. The click handler
 * is added in OnAttached and removed in OnDetaching.
 */
namespace AvaloniaControls11.Behaviour;

public class ButtonClickActivateKeyBehaviour : Avalonia.Xaml.Interactivity.Behavior<Button>
{
	/// <summary>
	/// Bound OneWayToSource, so the behaviour only pushes this flag to the source and never picks
	/// up the source's value.
	/// </summary>
	public static readonly StyledProperty<bool> CurrentButtonKeyProperty = AvaloniaProperty.Register<ButtonClickActivateKeyBehaviour, bool>(nameof(CurrentButtonKey), false, false, BindingMode.OneWayToSource);

	public static readonly StyledProperty<IList<bool>?> OtherButtonKeysProperty = AvaloniaProperty.Register<ButtonClickActivateKeyBehaviour, IList<bool>?>(nameof(OtherButtonKeys), null, false, BindingMode.TwoWay);

	public bool CurrentButtonKey
	{
		get
		{
			return GetValue(CurrentButtonKeyProperty);
		}
		set
		{
			SetValue(CurrentButtonKeyProperty, value);
		}
	}

	public IList<bool>? OtherButtonKeys
	{
		get
		{
			return GetValue(OtherButtonKeysProperty);
		}
		set
		{
			SetValue(OtherButtonKeysProperty, value);
		}
	}

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.Click += Button_Click;
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.Click -= Button_Click;
		}
		base.OnDetaching();
	}

	private void Button_Click(object? sender, RoutedEventArgs e)
	{
		if (base.AssociatedObject != null)
		{
			CurrentButtonKey = true;
			if (OtherButtonKeys != null)
			{
				// Entries are overwritten in place by index, so the bound list must accept indexer
				// writes. A null list leaves the other flags untouched.
				for (int i = 0; i < OtherButtonKeys!.Count; i++)
				{
					OtherButtonKeys![i] = false;
				}
			}
		}
	}
}
