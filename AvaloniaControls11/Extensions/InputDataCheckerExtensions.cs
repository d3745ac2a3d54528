/*
 * Validates a whole string character by character against a combination of EInputDataCheckers
 * flags. A character class (digit, letter, '-', '.', ',') passes only when some flag in the
 * combination admits it, and the first character that no flag admits rejects the text. After the
 * loop, at most one decimal separator is allowed and, under Amount, at most two digits after it.
 */
using AvaloniaControls11.Enums;

namespace AvaloniaControls11.Extensions
{
    /// <summary>
    /// Checks text against <see cref="EInputDataCheckers"/> rules.
    /// </summary>
    public static class InputDataCheckerExtensions
    {
        /// <summary>
        /// Any of these flags admits digits; Letters, Minus or Dot alone do not.
        /// </summary>
        private const EInputDataCheckers DigitCheckers = EInputDataCheckers.Number | EInputDataCheckers.Decimal | EInputDataCheckers.Amount
            | EInputDataCheckers.Integer | EInputDataCheckers.OnlyDigits | EInputDataCheckers.PositiveNumber;

        /// <summary>
        /// Only these flags treat '.' or ',' as a counted decimal separator.
        /// </summary>
        private const EInputDataCheckers SeparatorCheckers = EInputDataCheckers.Decimal | EInputDataCheckers.Amount | EInputDataCheckers.PositiveNumber;

        /// <summary>
        /// Returns whether the whole text is allowed by the checker (an empty text always is).
        /// </summary>
        public static bool IsValid(this EInputDataCheckers checker, string? text)
        {
            if (checker == EInputDataCheckers.None || string.IsNullOrEmpty(text))
            {
                return true;
            }

            // separators counts decimal separators; decimals counts the digits after the first
            // one.
            int separators = 0;
            int decimals = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsDigit(c))
                {
                    if ((checker & DigitCheckers) == 0)
                    {
                        return false;
                    }
                    if (separators > 0)
                    {
                        decimals++;
                    }
                }
                else if (char.IsLetter(c))
                {
                    if (!checker.HasFlag(EInputDataCheckers.Letters))
                    {
                        return false;
                    }
                }
                else if (c == '-')
                {
                    // Under Minus a '-' may stand anywhere; under Integer it is allowed only as
                    // the first character. For example, "-5" passes Integer and "5-" fails.
                    if (!checker.HasFlag(EInputDataCheckers.Minus) && !(checker.HasFlag(EInputDataCheckers.Integer) && i == 0))
                    {
                        return false;
                    }
                }
                else if (c == '.' && checker.HasFlag(EInputDataCheckers.Dot))
                {
                    // With Dot set, '.' is plain text and is never counted, so under Dot | Decimal
                    // only ',' counts toward the separator limit.
                    continue;
                }
                else if (c is '.' or ',' && (checker & SeparatorCheckers) != 0)
                {
                    separators++;
                }
                else
                {
                    return false;
                }
            }

            // Example: under Amount, "12,34" passes (one separator, two decimals), "12,345" fails
            // with three decimals, and "1,2,3" fails with two separators.
            return separators <= 1 && (!checker.HasFlag(EInputDataCheckers.Amount) || decimals <= 2);
        }
    }
}
