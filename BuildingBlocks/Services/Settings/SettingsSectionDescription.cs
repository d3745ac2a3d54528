using System;

namespace BuildingBlocks.Services.Settings
{
    /// <summary>
    /// Outcome of validating or saving a settings section.
    /// </summary>
    public class SettingsSectionDescription
    {
        /// <param name="isValid">Whether the section is valid (was saved).</param>
        /// <param name="section">Type of the section.</param>
        /// <param name="description">Message for the user.</param>
        public SettingsSectionDescription(bool isValid, Type section, string description)
        {
            IsValid = isValid;
            Section = section;
            Description = description;
        }

        /// <summary>
        /// Whether the section is valid (was saved).
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Type of the section.
        /// </summary>
        public Type Section { get; }

        /// <summary>
        /// Message for the user.
        /// </summary>
        public string Description { get; }
    }
}
