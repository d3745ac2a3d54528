// Replaces the "sum in words" of the maker's common library's language enum (the amount printed in
// words on invoices): Bulgarian and English words; the other languages use the English words.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Writes an amount of money in words in a language.
    /// </summary>
    public static class MoneyInWords
    {
        private static readonly string[] bgUnits = { "нула", "един", "два", "три", "четири", "пет", "шест", "седем", "осем", "девет" };
        private static readonly string[] bgTeens = { "десет", "единадесет", "дванадесет", "тринадесет", "четиринадесет", "петнадесет", "шестнадесет", "седемнадесет", "осемнадесет", "деветнадесет" };
        private static readonly string[] bgTens = { "", "", "двадесет", "тридесет", "четиридесет", "петдесет", "шестдесет", "седемдесет", "осемдесет", "деветдесет" };
        private static readonly string[] bgHundreds = { "", "сто", "двеста", "триста", "четиристотин", "петстотин", "шестстотин", "седемстотин", "осемстотин", "деветстотин" };
        private static readonly string[] enUnits = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
        private static readonly string[] enTens = { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };

        /// <summary>
        /// The amount in words with its currency, the subunits in figures, e.g. Bulgarian 24.50 BGN →
        /// "двадесет и четири лева и 50 ст.", English → "twenty-four leva and 50 stotinki".
        /// </summary>
        public static string MoneyByWords(this ELanguages language, decimal amount, ECurrencies currency)
        {
            amount = Math.Round(Math.Abs(amount), 2);
            long whole = (long)Math.Truncate(amount);
            int cents = (int)((amount - whole) * 100);
            bool bulgarian = language == ELanguages.Bulgarian;
            (string one, string many, string cent) = CurrencyWords(bulgarian, currency);
            string words = bulgarian ? Bulgarian(whole) : English(whole);
            string unit = whole == 1 ? one : many;
            return bulgarian
                ? $"{words} {unit} и {cents.ToString("00", CultureInfo.InvariantCulture)} {cent}"
                : $"{words} {unit} and {cents.ToString("00", CultureInfo.InvariantCulture)} {cent}";
        }

        private static (string one, string many, string cent) CurrencyWords(bool bulgarian, ECurrencies currency)
        {
            if (currency == ECurrencies.BGN) return bulgarian ? ("лев", "лева", "ст.") : ("lev", "leva", "stotinki");
            if (currency == ECurrencies.EUR) return bulgarian ? ("евро", "евро", "евроцента") : ("euro", "euro", "cents");
            if (currency == ECurrencies.USD) return bulgarian ? ("долар", "долара", "цента") : ("dollar", "dollars", "cents");
            string code = currency?.Alpha3Code ?? string.Empty;
            return (code, code, bulgarian ? "/100" : "/100");
        }

        /// <summary>Bulgarian words of a whole number (masculine, as for лев), e.g. 1125 → "хиляда сто двадесет и пет".</summary>
        private static string Bulgarian(long number)
        {
            if (number == 0)
                return bgUnits[0];
            var parts = new List<string>();
            long millions = number / 1_000_000, thousands = number / 1000 % 1000, rest = number % 1000;
            if (millions > 0)
                parts.Add(millions == 1 ? "един милион" : $"{BulgarianGroup(millions, false)} милиона");
            if (thousands > 0)
                parts.Add(thousands == 1 ? "хиляда" : $"{BulgarianGroup(thousands, true)} хиляди");
            if (rest > 0)
            {
                string group = BulgarianGroup(rest, false);
                // A last group of one word joins the higher groups with "и": "хиляда и пет", "две хиляди и сто".
                parts.Add(parts.Count > 0 && !group.Contains(' ') ? "и " + group : group);
            }
            return string.Join(" ", parts);
        }

        /// <summary>Words of 1..999; "и" stands before the last word when there are several.</summary>
        private static string BulgarianGroup(long number, bool feminine)
        {
            var words = new List<string>();
            int hundreds = (int)(number / 100), tensUnits = (int)(number % 100);
            if (hundreds > 0)
                words.Add(bgHundreds[hundreds]);
            if (tensUnits >= 10 && tensUnits < 20)
                words.Add(bgTeens[tensUnits - 10]);
            else
            {
                if (tensUnits >= 20)
                    words.Add(bgTens[tensUnits / 10]);
                int units = tensUnits % 10;
                if (units > 0)
                    words.Add(feminine && units == 1 ? "една" : feminine && units == 2 ? "две" : bgUnits[units]);
            }
            if (words.Count > 1)
                words[^1] = "и " + words[^1];
            return string.Join(" ", words);
        }

        /// <summary>English words of a whole number, e.g. 1125 → "one thousand one hundred twenty-five".</summary>
        private static string English(long number)
        {
            if (number == 0)
                return enUnits[0];
            var parts = new List<string>();
            foreach ((long size, string name) in new[] { (1_000_000_000L, "billion"), (1_000_000L, "million"), (1000L, "thousand"), (1L, "") })
            {
                long group = number / size % 1000;
                if (group == 0)
                    continue;
                string words = EnglishGroup((int)group);
                parts.Add(name.Length > 0 ? $"{words} {name}" : words);
            }
            return string.Join(" ", parts);
        }

        private static string EnglishGroup(int number)
        {
            var words = new List<string>();
            if (number >= 100)
                words.Add($"{enUnits[number / 100]} hundred");
            int rest = number % 100;
            if (rest >= 20)
                words.Add(rest % 10 > 0 ? $"{enTens[rest / 10]}-{enUnits[rest % 10]}" : enTens[rest / 10]);
            else if (rest > 0)
                words.Add(enUnits[rest]);
            return string.Join(" ", words);
        }
    }
}
