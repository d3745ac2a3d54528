namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Icon shown in a dialog box.
    /// </summary>
    public enum EDialogBoxIcons
    {
        None,
        OK,
        Yes,
        No,
        NoNo,
        Cancel,
        Information,
        Success,
        Checked,
        Warning,
        Error
    }
}
