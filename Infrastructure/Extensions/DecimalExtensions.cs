/*
 * Rounds decimals half away from zero: at two places, 2.345 gives 2.35 and -2.345 gives -2.35.
 */
using System;

namespace Infrastructure.Extensions;

public static class DecimalExtensions
{
    public static decimal MathRound(this decimal value, int fractional)
    {
        return Math.Round(value, fractional, MidpointRounding.AwayFromZero);
    }
}
