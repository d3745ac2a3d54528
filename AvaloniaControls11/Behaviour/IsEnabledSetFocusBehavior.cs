/*
 * When the associated text box becomes enabled, focuses it, puts the caret after its text, and
 * retries focus once after 100 ms on the UI thread if the box lost focus. If focus is then on an
 * item whose parent is a combo box, focusing waits until that combo box's IsDropDownOpen becomes
 * false.
 */
using Avalonia.Threading;

namespace AvaloniaControls11.Behaviour;

public class IsEnabledSetFocusBehavior : Avalonia.Xaml.Interactivity.Behavior<TextBox>
{
	/// <summary>
	/// Subscription to the combo box's IsDropDownOpen changes, disposed when it first reports
	/// false.
	/// </summary>
	private IDisposable? propertyChangedObserver;

	protected override void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.PropertyChanged += TextBox_PropertyChanged;
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.PropertyChanged -= TextBox_PropertyChanged;
		}
		base.OnDetaching();
	}

	private async void TextBox_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
	{
		if (e.Property.Name == "IsEnabled" && base.AssociatedObject != null && base.AssociatedObject.IsEnabled)
		{
			bool focusNow = true;
			IInputElement? current = TopLevel.GetTopLevel(base.AssociatedObject)?.FocusManager?.GetFocusedElement();
			if (current != null)
			{
				// Any other focused element, or none, lets focus move to the text box at once.
				if (current is ComboBoxItem comboBoxItem)
				{
					if (comboBoxItem.Parent is ComboBox comboBox)
					{
						focusNow = false;
						propertyChangedObserver = comboBox.GetPropertyChangedObservable(ComboBox.IsDropDownOpenProperty).Subscribe(ComboBoxDropDownOpenChanged);
					}
				}
			}
			if (focusNow)
			{
				SetFocus();
			}
		}
	}

	private void ComboBoxDropDownOpenChanged(AvaloniaPropertyChangedEventArgs property)
	{
		if (property.NewValue is false)
		{
			SetFocus();
			if (propertyChangedObserver != null)
			{
				propertyChangedObserver.Dispose();
			}
		}
	}

	private async void SetFocus()
	{
		if (base.AssociatedObject != null)
		{
			base.AssociatedObject.Focus();
			// Null or empty text gives caret 0; otherwise the caret goes to Text.Length, for
			// example 5 for "hello".
			base.AssociatedObject.CaretIndex = string.IsNullOrEmpty(base.AssociatedObject.Text) ? 0 : base.AssociatedObject.Text.Length;
			await Task.Run(async () =>
			{
				await Task.Delay(100);
				await Dispatcher.UIThread.InvokeAsync(delegate
				{
					if (!base.AssociatedObject.IsFocused)
					{
						base.AssociatedObject.Focus();
					}
				});
			});
		}
	}
}
