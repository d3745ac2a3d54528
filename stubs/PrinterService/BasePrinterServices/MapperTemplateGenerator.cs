// Stands in for the receipt-template engine of the printer driver library: parses template text.
using System.Collections.Generic;
using PrinterService.Models.Templates;

namespace PrinterService.BasePrinterServices
{
    /// <summary>
    /// Turns template text into template lines.
    /// </summary>
    public static class MapperTemplateGenerator
    {
        /// <summary>
        /// Parses template lines. A place is {Name}, {Item.Name} or {Payment.Name} (letters, digits,
        /// "_"); a line holds places of one repeat kind only. Lines starting with "#" are comments.
        /// Any malformed line makes the whole template invalid: the result is then empty.
        /// </summary>
        public static List<TemplateSemantic> GetTemplateParcer(List<string> template)
        {
            var result = new List<TemplateSemantic>();
            if (template == null)
            {
                return result;
            }

            foreach (string line in template)
            {
                if (line == null || line.StartsWith("#"))
                {
                    continue;
                }

                if (!TryParseLine(line, out ETemplateLineKinds kind))
                {
                    return new List<TemplateSemantic>();
                }

                result.Add(new TemplateSemantic(kind, line));
            }

            return result;
        }

        private static bool TryParseLine(string line, out ETemplateLineKinds kind)
        {
            kind = ETemplateLineKinds.Text;
            int position = 0;
            while (position < line.Length)
            {
                char current = line[position];
                if (current == '}')
                {
                    return false;
                }

                if (current != '{')
                {
                    position++;
                    continue;
                }

                int end = line.IndexOf('}', position);
                if (end < 0)
                {
                    return false;
                }

                string name = line.Substring(position + 1, end - position - 1);
                ETemplateLineKinds placeKind = ETemplateLineKinds.Text;
                if (name.StartsWith("Item."))
                {
                    placeKind = ETemplateLineKinds.Item;
                    name = name.Substring(5);
                }
                else if (name.StartsWith("Payment."))
                {
                    placeKind = ETemplateLineKinds.Payment;
                    name = name.Substring(8);
                }

                if (!IsName(name) || (placeKind != ETemplateLineKinds.Text && kind != ETemplateLineKinds.Text && kind != placeKind))
                {
                    return false;
                }

                if (placeKind != ETemplateLineKinds.Text)
                {
                    kind = placeKind;
                }

                position = end + 1;
            }

            return true;
        }

        private static bool IsName(string name)
        {
            if (name.Length == 0)
            {
                return false;
            }

            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }

            return true;
        }
    }
}
