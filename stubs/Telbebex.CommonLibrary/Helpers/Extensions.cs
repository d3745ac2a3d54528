// Replaces the general extension helpers of the maker's common library (enum descriptions, text).
using System;
using System.ComponentModel;

namespace Telbebex.CommonLibrary.Helpers
{
    /// <summary>
    /// Extension helpers for enums and text.
    /// </summary>
    public static class Extensions
    {
        /// <summary>The text of the value's [Description] attribute; the value's name when it has none.</summary>
        public static string GetAttributeDescription(this Enum value)
        {
            return value.GetAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>The text with its first letter in upper case (e.g. "двадесет лева" → "Двадесет лева").</summary>
        public static string CapitalizeFirstLetter(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
