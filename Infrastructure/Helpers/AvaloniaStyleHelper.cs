using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
using BuildingBlocks.Services.Themes;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Finds setters of the current theme's styles, so a view can read or change a size the theme defines.
    /// </summary>
    public static class AvaloniaStyleHelper
    {
        /// <summary>
        /// Gets the setter of <paramref name="propertyName"/> in the style <c>ControlType.styleClass</c>
        /// (or <c>ControlType.styleClass /template/ PartType</c>) of the current theme; null when there is none.
        /// </summary>
        /// <param name="themeService">Theme service whose current style is searched.</param>
        /// <param name="controlType">Type of the styled control.</param>
        /// <param name="propertyName">Name of the property the setter sets.</param>
        /// <param name="styleClass">Style class of the control.</param>
        /// <param name="partType">Type of the template part the style selects, if any.</param>
        public static SetterBase GetStyleSetter<T>(IThemeService<T, IStyle, Window> themeService, Type controlType, string propertyName,
            string styleClass, Type partType = null)
        {
            string selector = controlType.Name + "." + styleClass + (partType is null ? string.Empty : " /template/ " + partType.Name);
            return Find(themeService?.CurrentStyle, selector, propertyName);
        }

        private static SetterBase Find(IStyle style, string selector, string propertyName)
        {
            switch (style)
            {
                case StyleInclude include:
                    return Find(include.Loaded, selector, propertyName);
                case Style s when s.Selector?.ToString() == selector:
                    foreach (SetterBase setter in s.Setters)
                    {
                        if (setter is Setter { Property: not null } valueSetter && valueSetter.Property.Name == propertyName)
                        {
                            return setter;
                        }
                    }
                    break;
            }

            if (style is not null)
            {
                foreach (IStyle child in style.Children)
                {
                    SetterBase found = Find(child, selector, propertyName);
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }
}
