namespace AvaloniaControls11.Behaviour;

/// <summary>
/// When the bound caret index changes and the text box lacks focus, focuses it and puts an empty
/// selection at that index.
/// </summary>
public class CaretIndexChangedRestoreFocusBehaviour : Avalonia.Xaml.Interactivity.Behavior<TextBox>
{
	public static readonly StyledProperty<int> CaretIndexProperty = AvaloniaProperty.Register<CaretIndexChangedRestoreFocusBehaviour, int>(nameof(CaretIndex), 0, false, BindingMode.OneWay);

	static CaretIndexChangedRestoreFocusBehaviour()
	{
		((AvaloniaProperty<int>)CaretIndexProperty).Changed.Subscribe((Action<AvaloniaPropertyChangedEventArgs<int>>)delegate (AvaloniaPropertyChangedEventArgs<int> e)
		{
			((CaretIndexChangedRestoreFocusBehaviour)((AvaloniaPropertyChangedEventArgs)(object)e).Sender).OnBindingValueChanged();
		});
	}

	public int CaretIndex
	{
		get
		{
			return ((AvaloniaObject)this).GetValue<int>(CaretIndexProperty);
		}
		set
		{
			((AvaloniaObject)this).SetValue<int>(CaretIndexProperty, value, (BindingPriority)0);
		}
	}

	private void OnBindingValueChanged()
	{
		if (base.AssociatedObject != null && !((InputElement)base.AssociatedObject).IsFocused)
		{
			((InputElement)base.AssociatedObject).Focus();
			// Start and end are equal, so no text is selected. For example, index 5 puts the caret
			// after the fifth character.
			base.AssociatedObject.SelectionStart = CaretIndex;
			base.AssociatedObject.SelectionEnd = CaretIndex;
		}
	}
}
