namespace BuildingBlocks.Enums
{
    /// <summary>
    /// The programs built on these libraries; <see cref="SolutionAttributes"/> may give a member another application name.
    /// </summary>
    public enum ESolutions
    {
        My100R,
        Axis
    }
}
