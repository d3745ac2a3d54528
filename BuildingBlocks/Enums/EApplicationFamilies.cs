using System.ComponentModel;

namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Family of programs; the description names the family's data folder.
    /// </summary>
    public enum EApplicationFamilies
    {
        [Description("Common")]
        Common,
        [Description("Documents")]
        Axis
    }
}
