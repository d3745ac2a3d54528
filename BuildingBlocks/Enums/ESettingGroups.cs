namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Groups of settings that are saved together.
    /// </summary>
    public enum ESettingGroups
    {
        COMPANY,
        LocalSettings,
        FiscalSettings,
        AdditionalSettings,
        Devices
    }
}
