namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A settings section: what it stands for (a parameter or a list of them) and its content.
    /// </summary>
    /// <typeparam name="TType">Type of the section identifier.</typeparam>
    /// <typeparam name="TSection">Type of the section content.</typeparam>
    public class SettingsSectionModel<TType, TSection>
    {
        public SettingsSectionModel(TType sectionType, TSection section)
        {
            SectionType = sectionType;
            Section = section;
        }

        /// <summary>Gets the section identifier.</summary>
        public TType SectionType { get; }

        /// <summary>Gets the section content.</summary>
        public TSection Section { get; }
    }
}
