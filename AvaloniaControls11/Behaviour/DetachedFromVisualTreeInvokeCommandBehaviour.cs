/*
 * When the behaviour is detached from its control, runs the bound command with the bound parameter
 * if a command is set and CanExecute returns true. Nothing runs on attach.
 */
using System.Windows.Input;

namespace AvaloniaControls11.Behaviour;

public class DetachedFromVisualTreeInvokeCommandBehaviour : Avalonia.Xaml.Interactivity.Behavior<IControl>
{
	/// <summary>
	/// Bound OneTime, so the command is read from the source once and later changes in the source
	/// do not replace it.
	/// </summary>
	public static readonly StyledProperty<ICommand?> CommandProperty = AvaloniaProperty.Register<DetachedFromVisualTreeInvokeCommandBehaviour, ICommand?>(nameof(Command), (ICommand?)null, false, BindingMode.OneTime);

	public static readonly StyledProperty<object?> CommandParameterProperty = AvaloniaProperty.Register<DetachedFromVisualTreeInvokeCommandBehaviour, object?>(nameof(CommandParameter), (object?)null, false, BindingMode.OneWay);

	public ICommand? Command
	{
		private get
		{
			return GetValue(CommandProperty);
		}
		set
		{
			SetValue(CommandProperty, value);
		}
	}

	public object? CommandParameter
	{
		private get
		{
			return GetValue(CommandParameterProperty);
		}
		set
		{
			SetValue(CommandParameterProperty, value);
		}
	}

	protected override void OnDetaching()
	{
		if (Command != null && Command!.CanExecute(CommandParameter))
		{
			Command!.Execute(CommandParameter);
		}
		base.OnDetaching();
	}
}
