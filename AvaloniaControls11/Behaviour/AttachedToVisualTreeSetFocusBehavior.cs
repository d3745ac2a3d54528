/*
 * Focuses the associated control when it is attached and each time the bound IsActiveControl
 * changes, but only if that flag is true and the control is enabled. If the first Focus call
 * leaves the control unfocused, a background task waits one second and then retries focus once on
 * the UI thread.
 */
using Avalonia.Threading;

namespace AvaloniaControls11.Behaviour;

public class AttachedToVisualTreeSetFocusBehavior : Avalonia.Xaml.Interactivity.Behavior<IControl>
{
	public static readonly StyledProperty<bool> IsActiveControlProperty = AvaloniaProperty.Register<AttachedToVisualTreeSetFocusBehavior, bool>(nameof(IsActiveControl), false, false, BindingMode.OneWay);
	static AttachedToVisualTreeSetFocusBehavior()
	{
		// One static handler serves every instance: a change on any instance routes to that
		// instance's OnBindingValueChanged, so setting the flag to true again focuses the control
		// again.
		IsActiveControlProperty.Changed.Subscribe(e => ((AttachedToVisualTreeSetFocusBehavior)e.Sender).OnBindingValueChanged());
	}

	public bool IsActiveControl
	{
		private get
		{
			return GetValue(IsActiveControlProperty);
		}
		set
		{
			SetValue(IsActiveControlProperty, value);
		}
	}

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			OnBindingValueChanged();
		}
		base.OnAttached();
	}

	private void OnBindingValueChanged()
	{
		if (base.AssociatedObject != null && IsActiveControl && base.AssociatedObject.IsEnabled)
		{
			base.AssociatedObject.Focus();
			if (!base.AssociatedObject.IsFocused)
			{
				Task.Run(async delegate
				{
					await Task.Delay(1000);
					// The retry does not check IsActiveControl or IsEnabled again, so it focuses
					// even if either changed during the delay.
					Dispatcher.UIThread.InvokeAsync(delegate
					{
						base.AssociatedObject.Focus();
					});
				});
			}
		}
	}
}
