namespace BuildingBlocks.Enums
{
    /// <summary>
    /// When the database is backed up (stored as its number).
    /// </summary>
    public enum EBackUpOptions
    {
        NotActive,
        EveryStart
    }
}
