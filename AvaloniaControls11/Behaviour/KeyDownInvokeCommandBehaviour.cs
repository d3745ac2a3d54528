/*
 * Lets Enter run a bound command from any control: a tunnelling key-down handler checks the key
 * and CanExecute with CommandParameter, then executes the command and marks the event handled;
 * other keys, and Enter with no command or one that cannot run, pass on untouched.
 */
using System.Windows.Input;

namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Runs Command with CommandParameter when Enter is pressed in the control.
    /// </summary>
    public class KeyDownInvokeCommandBehaviour : Avalonia.Xaml.Interactivity.Behavior<Control>
    {
        public static readonly StyledProperty<ICommand?> CommandProperty =
            AvaloniaProperty.Register<KeyDownInvokeCommandBehaviour, ICommand?>(nameof(Command));

        public static readonly StyledProperty<object?> CommandParameterProperty =
            AvaloniaProperty.Register<KeyDownInvokeCommandBehaviour, object?>(nameof(CommandParameter));

        public ICommand? Command
        {
            get => GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object? CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttached()
        {
            // Tunnel routing lets the behaviour see Enter before the focused child, such as a text
            // box, handles it.
            AssociatedObject?.AddHandler(InputElement.KeyDownEvent, Control_KeyDown, RoutingStrategies.Tunnel);
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject?.RemoveHandler(InputElement.KeyDownEvent, Control_KeyDown);
            base.OnDetaching();
        }

        private void Control_KeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
                // Marking it handled stops the Enter from reaching the control underneath once the
                // command has run.
                e.Handled = true;
            }
        }
    }
}
