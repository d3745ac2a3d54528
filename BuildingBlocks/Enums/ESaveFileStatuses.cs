namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Result of saving a document to a file.
    /// </summary>
    public enum ESaveFileStatuses
    {
        Ok,
        FileIsLocked,
        NoData
    }
}
