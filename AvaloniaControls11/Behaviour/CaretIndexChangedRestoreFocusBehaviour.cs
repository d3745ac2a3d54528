/*
 * Each time the bound CaretIndex changes, focuses the associated text box if it lacks focus and
 * collapses its selection to that index. When the box already has focus nothing happens, and the
 * caret stays where it is.
 */
namespace AvaloniaControls11.Behaviour;

public class CaretIndexChangedRestoreFocusBehaviour : Avalonia.Xaml.Interactivity.Behavior<TextBox>
{
	public static readonly StyledProperty<int> CaretIndexProperty = AvaloniaProperty.Register<CaretIndexChangedRestoreFocusBehaviour, int>(nameof(CaretIndex), 0, false, BindingMode.OneWay);

	static CaretIndexChangedRestoreFocusBehaviour()
	{
		CaretIndexProperty.Changed.Subscribe(e => ((CaretIndexChangedRestoreFocusBehaviour)e.Sender).OnBindingValueChanged());
	}

	public int CaretIndex
	{
		get
		{
			return GetValue(CaretIndexProperty);
		}
		set
		{
			SetValue(CaretIndexProperty, value);
		}
	}

	private void OnBindingValueChanged()
	{
		if (base.AssociatedObject != null && !base.AssociatedObject.IsFocused)
		{
			base.AssociatedObject.Focus();
			// Setting start and end to the same value places the caret there with no text
			// selected.
			base.AssociatedObject.SelectionStart = CaretIndex;
			base.AssociatedObject.SelectionEnd = CaretIndex;
		}
	}
}
