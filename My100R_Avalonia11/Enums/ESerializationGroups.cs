namespace My100R_Avalonia11.Enums
{
	/// <summary>
	/// Groups of the serialized view data (column widths, filters, panel modes) kept per screen.
	/// </summary>
	public enum ESerializationGroups
	{
		ItemsNomenclature,
		PartnersNomenclature,
		Invoice,
		Report,
		POSScreen,
		Print,
		Sale,
		Purchase,
		Refund,
		Revision
	}
}
