/*
 * Builds fresh control trees from the Styles/StandartStyle.axaml resource on each call, one tree
 * per nested class, inside a context whose root object is a Styles. Every Build follows the same
 * path. It creates a context holding the service provider and the resource URI, and adopts the
 * provider's root object when one is offered. It then creates the top element as IntermediateRoot
 * and fills in properties and children between matching BeginInit and EndInit calls, closing inner
 * elements before outer ones. XamlClosure_29 lays out a scroll bar with two arrow buttons around a
 * track, XamlClosure_30 and XamlClosure_31 each yield a single Border, and XamlClosure_32 yields a
 * thin rectangle filled from a dynamic resource.
 */
using Avalonia.Collections;
using System;
using System.ComponentModel;
using Avalonia.Markup.Xaml.PortableXaml;
using Avalonia.Media;
using Avalonia;
using Avalonia.Layout;
using Avalonia.Media.Imaging;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Styling;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Data;
namespace CompiledAvaloniaXaml
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal partial class ah
    {
        /// <summary>
        /// Template for a scroll bar: a borderless Border around a three-row Grid holding a line-up
        /// arrow, a Track with page buttons and a thumb, and a line-down arrow. The Track's values
        /// are tied to the control the template is applied to.
        /// </summary>
        private class XamlClosure_29
        {
            /// <summary>
            /// Returns a brand-new Border tree on every call, so no element or brush is shared
            /// between two controls using this template. The provider may be null, in which case
            /// the context simply has no root object.
            /// </summary>
            public static object Build(IServiceProvider prov)
            {
                // The context carries the provider, a one-item array holding ao.Singleton, and the
                // resource URI used as the base for anything resolved relative to this file.
                var context = new XamlIlContext.Context<Avalonia.Styling.Styles>(prov, new object[]
                {
                    (object) (ao.Singleton)
                }, "avares://My100R_Avalonia11/Styles/StandartStyle.axaml");
                
                // When the provider exposes a root object, it is cast to Styles and stored; a root
                // of any other type would make this cast throw InvalidCastException.
                if (prov != null)
                {    var _rootObjectProvider = prov.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (_rootObjectProvider != null)
                    { var _rootObject = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)_rootObjectProvider).RootObject;context.RootObject = (global::Avalonia.Styling.Styles)_rootObject;}}
                // The top element is created and stored on the context before any of its
                // properties are set, and the code below works on it through the context.
                context.IntermediateRoot = new global::Avalonia.Controls.Border();
                // StandartStyle.axaml
                {
                    // BeginInit here is paired with the EndInit just before the return, so the
                    // Border only finishes initialization after its whole subtree has been built
                    // and closed.
                    var __inst = (global::Avalonia.Controls.Border)context.IntermediateRoot;
                    ((global::System.ComponentModel.ISupportInitialize)__inst).BeginInit();
                    // Values set at TemplatedParent priority outrank plain style setters but lose
                    // to a local value set directly on the element. A zero thickness means the
                    // black brush on the next line draws nothing until a thickness is given.
                    __inst.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(0, 0, 0, 0), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    __inst.SetValue(global::Avalonia.Controls.Border.BorderBrushProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    // Turns off snapping of this Border's layout to device pixels.
                    __inst.SetValue(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, false, global::Avalonia.Data.BindingPriority.TemplatedParent);
                    {
                        // The Grid is attached as the Border's only child before its own rows and
                        // children are set up.
                        var __inst_grid = new global::Avalonia.Controls.Grid();
                        ((global::System.ComponentModel.ISupportInitialize)__inst_grid).BeginInit();
                        __inst.Child = __inst_grid;
                        // Auto, Star and Auto rows: the arrow buttons take their desired height
                        // and the track gets the rest. For example, with a 200-pixel bar and
                        // arrows wanting 16 each, the track receives 168.
                        __inst_grid.RowDefinitions = new global::Avalonia.Controls.RowDefinitions
                        {
                            new global::Avalonia.Controls.RowDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto)),
                            new global::Avalonia.Controls.RowDefinition(new global::Avalonia.Controls.GridLength(1, global::Avalonia.Controls.GridUnitType.Star)),
                            new global::Avalonia.Controls.RowDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto))
                        };
                        // Alpha 0x00 makes this brush fully transparent. Unlike a null background,
                        // it still lets the empty parts of the grid receive pointer input.
                        __inst_grid.SetValue(global::Avalonia.Controls.Panel.BackgroundProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0x00FFFFFFu), global::Avalonia.Data.BindingPriority.TemplatedParent);
                        {
                            // Line-up arrow: a RepeatButton in row 0 whose content is an upward
                            // triangle.
                            var __inst_lineUp = new global::Avalonia.Controls.RepeatButton();
                            ((global::System.ComponentModel.ISupportInitialize)__inst_lineUp).BeginInit();
                            __inst_grid.Children.Add(__inst_lineUp);
                            // Setting Name lets style selectors match the element by name, and
                            // registering it in the name scope lets the templated control find it.
                            // Both use the same string, so a rename must change both.
                            __inst_lineUp.Name = "PART_LineUpButton";
                            context.AvaloniaNameScope.Register("PART_LineUpButton", __inst_lineUp);
                            // uint.MaxValue is 0xFFFFFFFF, opaque white in ARGB; 0xFF000000 on the
                            // next line is opaque black. Together with the 1-pixel thickness and
                            // square corners, this gives the arrow a plain white box with a black
                            // outline.
                            __inst_lineUp.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(uint.MaxValue), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineUp.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineUp.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty, new global::Avalonia.CornerRadius(0, 0, 0, 0), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineUp.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty, new global::Avalonia.Thickness(1, 1, 1, 1), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            // Row 0 is the first Auto row, above the track.
                            __inst_lineUp.SetValue(global::Avalonia.Controls.Grid.RowProperty, 0, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            // Zero minimums at template priority let the arrow button shrink to
                            // its content rather than keep a larger minimum size from elsewhere.
                            __inst_lineUp.SetValue(global::Avalonia.Layout.Layoutable.MinHeightProperty, 0d, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineUp.SetValue(global::Avalonia.Layout.Layoutable.MinWidthProperty, 0d, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            // Centered rather than stretched, so the button takes its desired
                            // width instead of spanning the whole bar.
                            __inst_lineUp.SetValue(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, global::Avalonia.Layout.HorizontalAlignment.Center, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            {
                                ((global::Avalonia.StyledElement)__inst_lineUp).Classes = new global::Avalonia.Controls.Classes()
                                {
                                    "repeat"
                                }
                                ;
                            }
                            // Not focusable, so clicking the arrow leaves keyboard focus where it
                            // was.
                            __inst_lineUp.SetValue(global::Avalonia.Input.InputElement.FocusableProperty, false, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            {
                                var __inst_upArrow = new global::Avalonia.Controls.Shapes.Path();
                                ((global::System.ComponentModel.ISupportInitialize)__inst_upArrow).BeginInit();
                                // The Path is assigned as the button's content first, then its
                                // geometry and brush are set.
                                __inst_lineUp.Content = __inst_upArrow;
                                // Triangle with its base along y=4 from x=0 to x=8 and its apex at
                                // (4,0), so it points up.
                                __inst_upArrow.SetValue(global::Avalonia.Controls.Shapes.Path.DataProperty, global::Avalonia.Media.Geometry.Parse("M 0 4 L 8 4 L 4 0 Z"), global::Avalonia.Data.BindingPriority.TemplatedParent);
                                __inst_upArrow.SetValue(global::Avalonia.Controls.Shapes.Shape.FillProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                                // Stretch.Fill scales the 8 by 4 geometry to whatever size the
                                // path is given, without keeping its proportions.
                                __inst_upArrow.SetValue(global::Avalonia.Controls.Shapes.Shape.StretchProperty, global::Avalonia.Media.Stretch.Fill, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                ((global::System.ComponentModel.ISupportInitialize)__inst_upArrow).EndInit();
                            }
                            ((global::System.ComponentModel.ISupportInitialize)__inst_lineUp).EndInit();
                        }
                        {
                            // The Track sits in the Star row and handles the thumb and page
                            // regions between the two arrows.
                            var __inst_track = new global::Avalonia.Controls.Primitives.Track();
                            ((global::System.ComponentModel.ISupportInitialize)__inst_track).BeginInit();
                            __inst_grid.Children.Add(__inst_track);
                            __inst_track.SetValue(global::Avalonia.Controls.Grid.RowProperty, 1, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_track.SetValue(global::Avalonia.Controls.Grid.ColumnProperty, 1, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            // Reverses the direction in which Value grows along the track.
                            __inst_track.SetValue(global::Avalonia.Controls.Primitives.Track.IsDirectionReversedProperty, true, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            // Maximum, Minimum, Orientation and ViewportSize flow one way from the
                            // templated control, so the Track always mirrors its range, direction
                            // and visible fraction.
                            __inst_track.Bind(global::Avalonia.Controls.Primitives.Track.MaximumProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.RangeBase.MaximumProperty).ProvideValue(), null);
                            __inst_track.Bind(global::Avalonia.Controls.Primitives.Track.MinimumProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.RangeBase.MinimumProperty).ProvideValue(), null);
                            __inst_track.Bind(global::Avalonia.Controls.Primitives.Track.OrientationProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.ScrollBar.OrientationProperty).ProvideValue(), null);
                            __inst_track.Bind(global::Avalonia.Controls.Primitives.Track.ViewportSizeProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.ScrollBar.ViewportSizeProperty).ProvideValue(), null);
                            // Value alone is TwoWay: moving the thumb writes the new position back
                            // into the templated control's Value, and changes made there move the
                            // thumb.
                            __inst_track.Bind(global::Avalonia.Controls.Primitives.Track.ValueProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.RangeBase.ValueProperty) {Mode = global::Avalonia.Data.BindingMode.TwoWay}.ProvideValue(), null);
                            {
                                // Page button on the decrease side of the thumb; clicking it
                                // repeats while held.
                                var __inst_multi_0 = new global::Avalonia.Controls.RepeatButton();
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_0).BeginInit();
                                // The button becomes the Track's DecreaseButton here rather than a
                                // Grid child; the Track places it between the minimum end and the
                                // thumb.
                                __inst_track.SetValue(global::Avalonia.Controls.Primitives.Track.DecreaseButtonProperty, (global::Avalonia.Controls.Button)__inst_multi_0, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                __inst_multi_0.Name = "PART_PageUpButton";
                                context.AvaloniaNameScope.Register("PART_PageUpButton", __inst_multi_0);
                                {
                                    ((global::Avalonia.StyledElement)__inst_multi_0).Classes = new global::Avalonia.Controls.Classes()
                                    {
                                        "repeattrack"
                                    }
                                    ;
                                }
                                __inst_multi_0.SetValue(global::Avalonia.Input.InputElement.FocusableProperty, false, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_0).EndInit();
                            }
                            {
                                // Page button on the increase side of the thumb, set up the same
                                // way as the one above but on the opposite side.
                                var __inst_multi_1 = new global::Avalonia.Controls.RepeatButton();
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_1).BeginInit();
                                // Placed by the Track between the thumb and the maximum end.
                                __inst_track.SetValue(global::Avalonia.Controls.Primitives.Track.IncreaseButtonProperty, (global::Avalonia.Controls.Button)__inst_multi_1, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                __inst_multi_1.Name = "PART_PageDownButton";
                                context.AvaloniaNameScope.Register("PART_PageDownButton", __inst_multi_1);
                                {
                                    ((global::Avalonia.StyledElement)__inst_multi_1).Classes = new global::Avalonia.Controls.Classes()
                                    {
                                        "repeattrack"
                                    }
                                    ;
                                }
                                __inst_multi_1.SetValue(global::Avalonia.Input.InputElement.FocusableProperty, false, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_1).EndInit();
                            }
                            {
                                // The draggable thumb; its size along the track comes from the
                                // Track's layout using the bound viewport size and range.
                                var __inst_multi_2 = new global::Avalonia.Controls.Primitives.Thumb();
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_2).BeginInit();
                                // Assigned through the Thumb property and registered as "thumb",
                                // so both the Track and the name scope can reach it.
                                __inst_track.Thumb = __inst_multi_2;
                                __inst_multi_2.Name = "thumb";
                                context.AvaloniaNameScope.Register("thumb", __inst_multi_2);
                                ((global::System.ComponentModel.ISupportInitialize)__inst_multi_2).EndInit();
                            }
                            ((global::System.ComponentModel.ISupportInitialize)__inst_track).EndInit();
                        }
                        {
                            // Line-down arrow: mirrors the line-up button with the same white box,
                            // black outline, zero minimums, centering and focus rule, placed in
                            // the last Auto row.
                            var __inst_lineDown = new global::Avalonia.Controls.RepeatButton();
                            ((global::System.ComponentModel.ISupportInitialize)__inst_lineDown).BeginInit();
                            __inst_grid.Children.Add(__inst_lineDown);
                            __inst_lineDown.Name = "PART_LineDownButton";
                            context.AvaloniaNameScope.Register("PART_LineDownButton", __inst_lineDown);
                            // Row 2 is the bottom Auto row, below the track.
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Grid.RowProperty, 2, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Grid.ColumnProperty, 2, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Layout.Layoutable.MinHeightProperty, 0d, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Layout.Layoutable.MinWidthProperty, 0d, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(uint.MaxValue), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty, new global::Avalonia.Thickness(1, 1, 1, 1), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty, new global::Avalonia.CornerRadius(0, 0, 0, 0), global::Avalonia.Data.BindingPriority.TemplatedParent);
                            __inst_lineDown.SetValue(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, global::Avalonia.Layout.HorizontalAlignment.Center, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            {
                                ((global::Avalonia.StyledElement)__inst_lineDown).Classes = new global::Avalonia.Controls.Classes()
                                {
                                    "repeat"
                                }
                                ;
                            }
                            __inst_lineDown.SetValue(global::Avalonia.Input.InputElement.FocusableProperty, false, global::Avalonia.Data.BindingPriority.TemplatedParent);
                            {
                                var __inst_downArrow = new global::Avalonia.Controls.Shapes.Path();
                                ((global::System.ComponentModel.ISupportInitialize)__inst_downArrow).BeginInit();
                                __inst_lineDown.Content = __inst_downArrow;
                                // Triangle from (0,0) to (8,0) with its apex at (4,4), so it
                                // points down.
                                __inst_downArrow.SetValue(global::Avalonia.Controls.Shapes.Path.DataProperty, global::Avalonia.Media.Geometry.Parse("M 0 0 L 4 4 L 8 0 Z"), global::Avalonia.Data.BindingPriority.TemplatedParent);
                                __inst_downArrow.SetValue(global::Avalonia.Controls.Shapes.Shape.FillProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                                __inst_downArrow.SetValue(global::Avalonia.Controls.Shapes.Shape.StretchProperty, global::Avalonia.Media.Stretch.Fill, global::Avalonia.Data.BindingPriority.TemplatedParent);
                                ((global::System.ComponentModel.ISupportInitialize)__inst_downArrow).EndInit();
                            }
                            ((global::System.ComponentModel.ISupportInitialize)__inst_lineDown).EndInit();
                        }
                        ((global::System.ComponentModel.ISupportInitialize)__inst_grid).EndInit();
                    }
                    ((global::System.ComponentModel.ISupportInitialize)__inst).EndInit();
                    return __inst;
                }
            }
        }
        /// <summary>
        /// Template for a plain box: a childless Border with a white background, square corners and
        /// a 1-pixel black outline.
        /// </summary>
        private class XamlClosure_30
        {
            /// <summary>
            /// Follows the same context and root-object steps as XamlClosure_29.Build, but builds
            /// only the single Border.
            /// </summary>
            public static object Build(IServiceProvider prov)
            {
                var context = new XamlIlContext.Context<Avalonia.Styling.Styles>(prov, new object[]
                {
                    (object) (ao.Singleton)
                }, "avares://My100R_Avalonia11/Styles/StandartStyle.axaml");
                
                if (prov != null)
                {    var _rootObjectProvider = prov.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (_rootObjectProvider != null)
                    { var _rootObject = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)_rootObjectProvider).RootObject;context.RootObject = (global::Avalonia.Styling.Styles)_rootObject;}}
                context.IntermediateRoot = new global::Avalonia.Controls.Border();
                // StandartStyle.axaml
                {
                    var __inst = (global::Avalonia.Controls.Border)context.IntermediateRoot;
                    ((global::System.ComponentModel.ISupportInitialize)__inst).BeginInit();
                    // uint.MaxValue gives opaque white. As above, these values are at
                    // TemplatedParent priority, so a local value on the Border overrides them.
                    __inst.SetValue(global::Avalonia.Controls.Border.BackgroundProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(uint.MaxValue), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    __inst.SetValue(global::Avalonia.Controls.Border.CornerRadiusProperty, new global::Avalonia.CornerRadius(0, 0, 0, 0), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    __inst.SetValue(global::Avalonia.Controls.Border.BorderBrushProperty, (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFF000000u), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    __inst.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(1, 1, 1, 1), global::Avalonia.Data.BindingPriority.TemplatedParent);
                    ((global::System.ComponentModel.ISupportInitialize)__inst).EndInit();
                    return __inst;
                }
            }
        }
        /// <summary>
        /// Template for a childless Border whose background follows the templated control's
        /// Background.
        /// </summary>
        private class XamlClosure_31
        {
            public static object Build(IServiceProvider prov)
            {
                var context = new XamlIlContext.Context<Avalonia.Styling.Styles>(prov, new object[]
                {
                    (object) (ao.Singleton)
                }, "avares://My100R_Avalonia11/Styles/StandartStyle.axaml");
                
                if (prov != null)
                {    var _rootObjectProvider = prov.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (_rootObjectProvider != null)
                    { var _rootObject = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)_rootObjectProvider).RootObject;context.RootObject = (global::Avalonia.Styling.Styles)_rootObject;}}
                context.IntermediateRoot = new global::Avalonia.Controls.Border();
                // StandartStyle.axaml
                {
                    var __inst = (global::Avalonia.Controls.Border)context.IntermediateRoot;
                    ((global::System.ComponentModel.ISupportInitialize)__inst).BeginInit();
                    {   var __inst_multi = (global::Avalonia.Controls.Border)__inst;
                        // Binding the Border's Background to the templated control's Background
                        // keeps the two in step, so changing the control's Background at run time
                        // repaints this Border.
                        __inst_multi.Bind(global::Avalonia.Controls.Border.BackgroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue(), null);
                    }
                    ((global::System.ComponentModel.ISupportInitialize)__inst).EndInit();
                    return __inst;
                }
            }
        }
        /// <summary>
        /// Template for a 2-pixel-wide rectangle filled from the resource keyed
        /// "DataGridDropLocationIndicatorBackground".
        /// </summary>
        private class XamlClosure_32
        {
            public static object Build(IServiceProvider prov)
            {
                var context = new XamlIlContext.Context<Avalonia.Styling.Styles>(prov, new object[]
                {
                    (object) (ao.Singleton)
                }, "avares://My100R_Avalonia11/Styles/StandartStyle.axaml");
                
                if (prov != null)
                {    var _rootObjectProvider = prov.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (_rootObjectProvider != null)
                    { var _rootObject = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)_rootObjectProvider).RootObject;context.RootObject = (global::Avalonia.Styling.Styles)_rootObject;}}
                // The root here is a Rectangle rather than a Border; everything after works on it
                // through the context.
                context.IntermediateRoot = new global::Avalonia.Controls.Shapes.Rectangle();
                // StandartStyle.axaml
                {
                    var __inst = (global::Avalonia.Controls.Shapes.Rectangle)context.IntermediateRoot;
                    ((global::System.ComponentModel.ISupportInitialize)__inst).BeginInit();context.PushParent((global::Avalonia.Controls.Shapes.Rectangle)__inst);
                    {   var __inst_multi = (global::Avalonia.Controls.Shapes.Rectangle)__inst;
                        // Both variables refer to the same Rectangle.
                        var __inst_multi_multi = (global::Avalonia.Controls.Shapes.Rectangle)__inst;
                        // A dynamic resource is looked up by key from the element's position in
                        // the tree and updated when the resource changes, unlike a value fixed at
                        // build time.
                        var __resource = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("DataGridDropLocationIndicatorBackground");
                        // The target property is set only while ProvideValue runs, so the
                        // extension knows it is producing a brush for Shape.Fill.
                        context.ProvideTargetProperty = global::Avalonia.Controls.Shapes.Shape.FillProperty;
                        // The Rectangle was pushed as the current parent just before this, which
                        // gives the extension its starting point for resolving the key.
                        var __binding = __resource.ProvideValue(context);
                        // Cleared right away so that no later value provider on this context sees
                        // a stale target property.
                        context.ProvideTargetProperty = null;
                        // Attaches the resource binding to Fill. If the key cannot be resolved
                        // from where the Rectangle sits, Fill stays unset.
                        __inst_multi.Bind(global::Avalonia.Controls.Shapes.Shape.FillProperty, __binding, null);
                        // Width is set through its CLR setter, which uses local-value priority,
                        // unlike the TemplatedParent-priority values set elsewhere in this file.
                        __inst_multi_multi.Width = 2;
                    }
                    // Pops the parent pushed before the resource lookup, keeping the context's
                    // parent stack balanced before EndInit and the return.
                    context.PopParent();
                    ((global::System.ComponentModel.ISupportInitialize)__inst).EndInit();
                    // Returns the finished Rectangle as object, with its Fill bound and its Width
                    // fixed at 2.
                    return __inst;
                }
            }
        }
    }
}
