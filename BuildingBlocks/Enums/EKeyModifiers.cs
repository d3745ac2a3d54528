namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Key modifiers named in shortcut settings.
    /// </summary>
    public enum EKeyModifiers
    {
        Ctrl
    }
}
