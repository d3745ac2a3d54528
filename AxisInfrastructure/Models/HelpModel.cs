using System.Collections.Generic;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A help topic: its title key and its lines (the help page binds Title and, per line, HotKey and KeyDescription).
    /// </summary>
    public class HelpModel
    {
        public HelpModel(string titleKey, List<HelpItemModel> items)
        {
            Title = titleKey;
            Items = items;
        }

        /// <summary>Gets the localization key of the title.</summary>
        public string Title { get; }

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
            KeyDescription = descriptionKey;
        }

        /// <summary>Gets the hot key text, e.g. "Ctrl+F2".</summary>
        public string HotKey { get; }

        /// <summary>Gets the localization key of the description.</summary>
        public string KeyDescription { get; }
    }
}
