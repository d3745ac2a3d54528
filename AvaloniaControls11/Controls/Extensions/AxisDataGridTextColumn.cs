namespace AvaloniaControls11.Controls.Extensions
{
    /// <summary>
    /// The text column the application's report grids are built from.
    /// </summary>
    public class AxisDataGridTextColumn : DataGridTextColumn
    {
    }
}
