namespace AxisUnoUI.Enums
{
    /// <summary>
    /// Groups of the serialized view data (column widths, sort columns, print template) kept per screen.
    /// </summary>
    public enum ESerializationGroups
    {
        Sale,
        Invoice,
        Proform,
        DebitNote,
        CreditNote,
        Report,
        ItemsNomenclature,
        PartnersNomenclature,
        Print
    }
}
