/*
 * Makes a TextBox act as if it had been clicked with the left mouse button. It builds a
 * PointerPressedEventArgs through reflection and passes it to the text box's non-public
 * OnPointerPressed handler. Nothing happens unless that handler is found and the text box's visual
 * root is a Window. The click position comes from the window's position and, when available, from
 * the clip rectangle of the text box's transformed bounds, which is also read by reflection.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using System;
using System.Reflection;

namespace AvaloniaControls11.Extensions
{
    /// <summary>
    /// Extension class for <see cref="TextBox"/> objects.
    /// </summary>
    public static class TextBoxExtensions
    {
        /// <summary>
        /// Activates <see cref="TextBox"/>.
        /// </summary>
        public static void Activate(this TextBox textBox)
        {
            // OnPointerPressed is not public, so it is looked up with NonPublic instance binding
            // flags on the text box's runtime type.
            var onPointerPressed = textBox.GetType().GetMethod(
                "OnPointerPressed",
                BindingFlags.NonPublic | BindingFlags.Instance);

            if (onPointerPressed is not null)
            {
                var textBoxRootAsWindow = textBox.GetVisualRoot() as Window;

                if (textBoxRootAsWindow is not null)
                {
                    var clickLeft = 0d;
                    var clickTop = 0d;

                    // The transformed bounds are nullable; while they have no value, the else
                    // branch uses a point just off the window's own position.
                    if (textBox.GetTransformedBounds().HasValue)
                    {
                        // GetType on the boxed nullable yields the underlying bounds type, whose
                        // Clip property is then read by reflection; if Clip is missing or not a
                        // Rect, the click stays at (0, 0).
                        var transformedBoundsType = textBox.GetTransformedBounds().GetType();
                        var clipProperty = transformedBoundsType.GetProperty("Clip");
                        if (clipProperty is not null)
                        {
                            var clipObj = clipProperty.GetValue(textBox.GetTransformedBounds());
                            if (clipObj is not null && clipObj is Rect)
                            {
                                var clipRect = (Rect)clipObj;
                                clickLeft = textBoxRootAsWindow.Position.X + clipRect.Position.X * textBox.Bounds.Left;
                                clickTop = textBoxRootAsWindow.Position.Y + clipRect.Position.Y * textBox.Bounds.Top;
                            }
                        }
                    }
                    else
                    {
                        clickLeft = textBoxRootAsWindow.Position.X + 1;
                        clickTop = textBoxRootAsWindow.Position.Y - 1;
                    }

                    // The constructor (public in Avalonia 11) is matched by this exact eight-parameter signature;
                    // if it is not found, the null-forgiving Invoke below throws.
                    var pointerPressedEventArgsConstructor = typeof(PointerPressedEventArgs).GetConstructor(
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                        null,
                        new Type[]
                        {
                            typeof(object),
                            typeof(IPointer),
                            typeof(Visual),
                            typeof(Point),
                            typeof(ulong),
                            typeof(PointerPointProperties),
                            typeof(KeyModifiers),
                            typeof(int)
                        },
                        null);

                    // The pointer is a primary mouse with id 0, the buttons report a left press,
                    // Control is held, the click count is 1, and the timestamp is taken from the
                    // wall clock's ticks.
                    var pointerPressedEventArgs = (PointerPressedEventArgs)pointerPressedEventArgsConstructor!.Invoke(new object?[]
                    {
                        textBox,
                        new Avalonia.Input.Pointer(0, PointerType.Mouse, true),
                        textBox.GetVisualRoot(),
                        new Avalonia.Point(clickLeft, clickTop),
                        (ulong)DateTime.Now.Ticks,
                        new PointerPointProperties(RawInputModifiers.LeftMouseButton, PointerUpdateKind.LeftButtonPressed),
                        KeyModifiers.Control,
                        1
                    });

                    // The args go straight to the handler; no routed event is raised, and an
                    // exception inside the handler surfaces wrapped in TargetInvocationException.
                    onPointerPressed.Invoke(textBox, new object[] { pointerPressedEventArgs });
                }
            }
        }
    }
}
