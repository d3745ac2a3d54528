namespace AvaloniaControls11.Enums
{
    /// <summary>
    /// Which characters an input field accepts. Flags combine: Number | Letters accepts digits and letters.
    /// </summary>
    [Flags]
    public enum EInputDataCheckers
    {
        /// <summary>Any text.</summary>
        None = 0,
        /// <summary>Digits.</summary>
        Number = 1,
        /// <summary>Digits with one decimal separator ('.' or ',').</summary>
        Decimal = 2,
        /// <summary>Letters.</summary>
        Letters = 4,
        /// <summary>The '-' sign anywhere.</summary>
        Minus = 8,
        /// <summary>The '.' character anywhere.</summary>
        Dot = 16,
        /// <summary>A money amount: digits, one decimal separator and at most two decimals.</summary>
        Amount = 32,
        /// <summary>A whole number: digits with an optional leading '-'.</summary>
        Integer = 64,
        /// <summary>Digits only.</summary>
        OnlyDigits = 128,
        /// <summary>A positive number: digits with one decimal separator.</summary>
        PositiveNumber = 256
    }
}
