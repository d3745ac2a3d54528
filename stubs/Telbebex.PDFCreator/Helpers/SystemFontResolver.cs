// Stands in for the fonts the PDF library ships: the documents are drawn with a TrueType font found
// in the system's font folders (DejaVu Sans Condensed where present, which also covers Cyrillic).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace Telbebex.PDFCreator.Helpers
{
    /// <summary>
    /// Gives PDFsharp (and the page images) the TrueType files of the system for the document font.
    /// </summary>
    public class SystemFontResolver : IFontResolver
    {
        /// <summary>The family name the documents ask for.</summary>
        internal const string FamilyName = "DocumentFont";

        private static readonly object sync = new();
        private static string[] fontFiles;

        /// <summary>Sets this resolver as PDFsharp's font resolver once per process.</summary>
        internal static void Register()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver is not SystemFontResolver)
                    GlobalFontSettings.FontResolver = new SystemFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo($"{(isBold ? "B" : "R")}{(isItalic ? "I" : "N")}");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(GetFontFile(faceName[0] == 'B', faceName[1] == 'I'));
        }

        /// <summary>
        /// Path of the TrueType file for the style: DejaVu Sans Condensed, else DejaVu Sans, Liberation
        /// Sans or Arial, else the first TrueType file found.
        /// </summary>
        internal static string GetFontFile(bool bold, bool italic)
        {
            string[] files = FontFiles;
            string style = bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : string.Empty);
            string[] candidates =
            {
                $"DejaVuSansCondensed{style}.ttf", $"DejaVuSans{style}.ttf",
                $"LiberationSans-{(bold ? (italic ? "BoldItalic" : "Bold") : (italic ? "Italic" : "Regular"))}.ttf",
                bold ? (italic ? "arialbi.ttf" : "arialbd.ttf") : (italic ? "ariali.ttf" : "arial.ttf"),
                "DejaVuSansCondensed.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "arial.ttf"
            };
            foreach (string candidate in candidates)
            {
                string found = files.FirstOrDefault(f => Path.GetFileName(f).Equals(candidate, StringComparison.OrdinalIgnoreCase));
                if (found is not null)
                    return found;
            }
            return files.FirstOrDefault() ?? throw new FileNotFoundException("No TrueType font was found in the system font folders!");
        }

        private static string[] FontFiles
        {
            get
            {
                if (fontFiles is null)
                {
                    var folders = new List<string>
                    {
                        "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts", "/System/Library/Fonts",
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts"),
                        Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
                    };
                    fontFiles = folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f))
                                       .SelectMany(f => Directory.EnumerateFiles(f, "*.ttf", SearchOption.AllDirectories))
                                       .OrderBy(f => f, StringComparer.Ordinal)
                                       .ToArray();
                }
                return fontFiles;
            }
        }
    }
}
