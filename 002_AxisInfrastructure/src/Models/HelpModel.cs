using System.Collections.Generic;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A help topic: its title key and its lines.
    /// </summary>
    public class HelpModel
    {
        public HelpModel(string titleKey, List<HelpItemModel> items)
        {
            TitleKey = titleKey;
            Items = items;
        }

        /// <summary>Gets the localization key of the title.</summary>
        public string TitleKey { get; }

        /// <summary>Gets the lines of the topic.</summary>
        public IReadOnlyList<HelpItemModel> Items { get; }
    }

    /// <summary>
    /// A help line: a hot key and the localization key of what it does.
    /// </summary>
    public class HelpItemModel
    {
        public HelpItemModel(string hotKey, string descriptionKey)
        {
            HotKey = hotKey;
            DescriptionKey = descriptionKey;
        }

        /// <summary>Gets the hot key text, e.g. "Ctrl+F2".</summary>
        public string HotKey { get; }

        /// <summary>Gets the localization key of the description.</summary>
        public string DescriptionKey { get; }
    }
}
