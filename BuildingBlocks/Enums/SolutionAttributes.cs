using System;

namespace BuildingBlocks.Enums
{
    /// <summary>
    /// Data of an <see cref="ESolutions"/> member; without it the member's name is the application name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SolutionAttributes : Attribute
    {
        /// <param name="applicationName">Name of the application (folders, database file).</param>
        public SolutionAttributes(string applicationName)
        {
            ApplicationName = applicationName;
        }

        /// <summary>
        /// Name of the application (folders, database file).
        /// </summary>
        public string ApplicationName { get; }
    }
}
