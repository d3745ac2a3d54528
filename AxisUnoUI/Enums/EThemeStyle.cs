namespace AxisUnoUI.Enums
{
    /// <summary>
    /// Themes of the program.
    /// </summary>
    public enum EThemeStyle
    {
        Standart
    }
}
