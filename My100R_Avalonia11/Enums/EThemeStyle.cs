namespace My100R_Avalonia11.Enums
{
	/// <summary>
	/// Themes of the program.
	/// </summary>
	public enum EThemeStyle
	{
		Standart
	}
}
