namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Answer of a dialog box (OK and Ok are the same answer).
    /// </summary>
    public enum EDialogBoxResults
    {
        None,
        Ok,
        OK = Ok,
        Yes,
        No,
        Cancel,
        Continue,
        GoBack,
        Abort,
        Retry,
        Ignore,
        Error
    }
}
