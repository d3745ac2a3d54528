namespace BuildingBlocks.Repositories.Models
{
    /// <summary>
    /// State of a stored nomenclature record (item, partner): a deleted record stays in the
    /// database for the operations that name it, but lookups by name or key no longer find it.
    /// </summary>
    public enum ENomenclatureStatuses
    {
        Active = 0,
        Deleted = 1
    }
}
