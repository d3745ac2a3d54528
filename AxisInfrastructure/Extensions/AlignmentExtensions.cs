/*
 * Chooses a column text alignment from a value's type code. Signed integers, float, double and
 * decimal align right, DateTime is centered, and everything else aligns left, including unsigned
 * and byte types, bool, and nullable types, which report TypeCode.Object.
 */
using System;

using Avalonia.Layout;

namespace AxisInfrastructure.Extensions;

public static class AlignmentExtensions
{
    public static HorizontalAlignment GetHorizontalAlignment(this Type type)
    {
        return Type.GetTypeCode(type) switch
        {
            TypeCode.Int16 or TypeCode.Int32 or TypeCode.Int64 or
            TypeCode.Single or TypeCode.Double or TypeCode.Decimal => HorizontalAlignment.Right,
            TypeCode.DateTime => HorizontalAlignment.Center,
            _ => HorizontalAlignment.Left,
        };
    }
}
