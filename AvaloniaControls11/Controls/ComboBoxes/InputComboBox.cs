namespace AvaloniaControls11.Controls.ComboBoxes
{
    /// <summary>
    /// An editable combo box: a value can be picked from the list or typed.
    /// </summary>
    public class InputComboBox : ComboBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputComboBox"/> class.
        /// </summary>
        public InputComboBox()
        {
            IsEditable = true;
        }

        /// <inheritdoc />
        protected override Type StyleKeyOverride => typeof(ComboBox);
    }
}
