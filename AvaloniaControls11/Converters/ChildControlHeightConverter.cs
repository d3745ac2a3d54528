/*
 * Offsets an integer height by the current height of a named control, so a bound size can leave
 * room for that control. The parameter must be a Binding whose Path holds the control's name and
 * whose NameScope is still alive. Convert subtracts that control's height and ConvertBack adds it,
 * so each undoes the other. If the control can't be found, the parsed height passes through
 * unchanged.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace AvaloniaControls11.Converters
{
    /// <summary>
    /// Provides converting int value to height value of the specified child control.
    /// If <paramref name="parameter"/> doesn't correspond <see cref="Binding"/> instanse we get full height.
    /// </summary>
    public class ChildControlHeightConverter : IValueConverter
    {
        #region Converter implementation
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The value is parsed from its text form, so 300 or "300" work, while 300.5 fails and
            // throws ArgumentException.
            if (value is not null && int.TryParse(value.ToString(), out var height))
            {
                if (parameter is not null && parameter is Binding bindingParameter)
                {
                    // NameScope is held weakly; once its target is collected, no lookup happens
                    // and the height is returned as is.
                    if (bindingParameter.NameScope is not null && bindingParameter.NameScope.TryGetTarget(out var nameScope))
                    {
                        // Path is used as a control name, not as a property path.
                        var bindingPath = bindingParameter.Path;
                        var parentValue = nameScope.Find(bindingPath);
                        if (parentValue is not null)
                        {
                            if (parentValue is IControl parentControl)
                            {
                                // Returns a double, unlike the int on the fallback path: with
                                // value 300 and a control 40 high, the result is 260.0.
                                return height - parentControl.Bounds.Height;
                            }
                        }
                    }
                }

                return height;
            }

            throw new ArgumentException();
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not null && int.TryParse(value.ToString(), out var height))
            {
                if (parameter is not null && parameter is Binding bindingParameter)
                {
                    if (bindingParameter.NameScope is not null && bindingParameter.NameScope.TryGetTarget(out var nameScope))
                    {
                        var bindingPath = bindingParameter.Path;
                        var parentValue = nameScope.Find(bindingPath);
                        if (parentValue is not null)
                        {
                            if (parentValue is IControl parentControl)
                            {
                                // Reverses Convert: 260 with the same 40-high control gives back
                                // 300.0.
                                return height + parentControl.Bounds.Height;
                            }
                        }
                    }
                }

                return height;
            }

            throw new ArgumentException();
        }
        #endregion
    }
}
