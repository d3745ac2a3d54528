// Part of the stand-in for the printer driver library: fills a receipt template with a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PrinterService.Models.Templates;

namespace PrinterService.BasePrinterServices
{
    /// <summary>
    /// Fills template places from the document, its Items and TotalAmounts, and extra values.
    /// </summary>
    internal static class TemplateRenderer
    {
        private static readonly Regex place = new Regex(@"\{([A-Za-z0-9_.]+)\}");

        internal static string Render(IEnumerable<TemplateSemantic> template, object document, IDictionary<string, object> values)
        {
            var text = new StringBuilder();
            List<TemplateSemantic> lines = template.ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                TemplateSemantic line = lines[i];
                switch (line.Kind)
                {
                    case ETemplateLineKinds.Item:
                        // Item lines that follow one another are one block, printed whole for each item.
                        List<TemplateSemantic> block = lines.Skip(i).TakeWhile(l => l.Kind == ETemplateLineKinds.Item).ToList();
                        foreach (object item in Enumerate(document, "Items"))
                        {
                            block.ForEach(l => text.AppendLine(Fill(l.Text, document, values, item)));
                        }

                        i += block.Count - 1;
                        break;
                    case ETemplateLineKinds.Payment:
                        foreach (object payment in Enumerate(document, "TotalAmounts"))
                        {
                            text.AppendLine(Fill(line.Text, document, values, payment));
                        }

                        break;
                    default:
                        text.AppendLine(Fill(line.Text, document, values, null));
                        break;
                }
            }

            return text.ToString();
        }

        private static IEnumerable<object> Enumerate(object document, string property)
        {
            return document?.GetType().GetProperty(property)?.GetValue(document) is IEnumerable list ? list.Cast<object>() : Enumerable.Empty<object>();
        }

        private static string Fill(string line, object document, IDictionary<string, object> values, object row)
        {
            return place.Replace(line, match =>
            {
                string name = match.Groups[1].Value;
                int dot = name.IndexOf('.');
                if (dot >= 0)
                {
                    return Format(Read(row, name.Substring(dot + 1)));
                }

                return Format(values != null && values.TryGetValue(name, out object value) ? value : Read(document, name));
            });
        }

        private static object Read(object source, string name) => source?.GetType().GetProperty(name)?.GetValue(source);

        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case decimal number:
                    return number.ToString("0.00", CultureInfo.InvariantCulture);
                case DateTime date:
                    return date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
