/*
 * Builds small icon controls on demand. Sixteen of the nested Build methods create an Avalonia
 * Image whose bitmap comes from an asset path, and three create a Path that strokes a short line
 * shape. Each Build takes an IServiceProvider and creates a fresh context bound to the
 * StandartStyle.axaml base URI. It picks up the root Styles object when the provider offers one,
 * then creates the control, sets its properties between BeginInit and EndInit, and returns it as
 * object. Nothing is stored between calls apart from ah.ao.Singleton being handed to every
 * context, so every call returns a distinct control.
 */
namespace CompiledAvaloniaXaml
{
    internal partial class ah
    {
        /// <summary>
        /// Holds only a static Build method and no fields, so one call cannot affect the next; it
        /// produces a 30-unit-high image of the fiscal device asset.
        /// </summary>
        private class XamlClosure_5
        {
            /// <summary>
            /// Returns a newly constructed Image typed as object, so the caller has to cast it. A
            /// null provider is accepted: only the root lookup is skipped and the image is still
            /// built.
            /// </summary>
            public static object Build(global::System.IServiceProvider provider)
            {
                // The context gets the provider, a one-element array holding ah.ao.Singleton, and
                // the StandartStyle.axaml base URI. That URI is what the bitmap conversion further
                // down resolves the relative asset path against.
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                // When provider is null this whole block is skipped and ctx.RootObject keeps
                // whatever the context constructor left in it; the rest of the method runs either
                // way.
                if (provider != null)
                {
                    // GetService returns null when the provider does not offer
                    // IRootObjectProvider, and the following check then leaves RootObject
                    // untouched instead of failing.
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        // This is a direct cast, not an as-cast, so a root object that is not a
                        // Styles instance throws InvalidCastException here rather than being
                        // silently dropped.
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                // The new image is recorded as the intermediate root before any of its properties
                // are set, so anything reading the context during the property conversions sees
                // the object under construction.
                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                // BeginInit is called next through ISupportInitialize, and every assignment below
                // sits between it and the matching EndInit, so the image is not reported as
                // initialized while only partly configured.
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                // A strongly typed alias of the same instance, so the property setters below need
                // no repeated casts.
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                // Pushing the image as current parent lets the converter call below reach the
                // object it converts for. The matching PopParent must run before returning so the
                // parent stack ends where it started.
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Devices/fiscalDevice_transparent.png"));
                // Only Height is fixed. With Uniform stretch and an unconstrained width, the width
                // follows the bitmap's aspect ratio: a 60 by 40 bitmap scales by 30/40 = 0.75 and
                // ends up 45 by 30.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)30;
                // Uniform keeps the whole bitmap visible and never crops it, scaling it until the
                // fixed height is reached.
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                // Popped before EndInit, mirroring the push order, so the stack is balanced when
                // initialization completes.
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                // The returned object is the same instance that went through BeginInit and
                // EndInit, not a copy.
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Same construction sequence as the fiscal device image, but for the scales asset and with
        /// a smaller fixed height of 25.
        /// </summary>
        private class XamlClosure_6
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                // A separate context is created for this call, so no parent stack or root object
                // set by another Build carries over.
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Devices/scales_transparent.png" under the same assembly root
                // as the other device icons, since the base URI is identical.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Devices/scales_transparent.png"));
                // At 25 units this icon is 5 units shorter than its siblings at 30. A square 50 by
                // 50 bitmap would scale by 0.5 to 25 by 25 under the Uniform stretch set next.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)25;
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the axis cloud device image with the same 30-unit height and Uniform stretch as
        /// the fiscal device image.
        /// </summary>
        private class XamlClosure_7
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    // Null here means the provider exists but has no root object service; the
                    // image is still created with RootObject unset.
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Devices/axiscloud_transparent.png"));
                // Height 30 with width left free, so the width comes from the bitmap's
                // proportions, as in the fiscal device image.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)30;
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the backup application image; it differs from the device images only in its asset
        /// folder, /Assets/Apps.
        /// </summary>
        private class XamlClosure_8
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // The asset lives under /Assets/Apps rather than /Assets/Devices, but resolution
                // works the same way through the context's base URI.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Apps/backup_transparent.png"));
                // Height 30 and Uniform stretch match the device icons, so these images line up at
                // one height when placed side by side.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)30;
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the update icon image at the same 30-unit height as the device and backup images.
        /// </summary>
        private class XamlClosure_9
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/update.png", the first closure in this class drawing
                // from the /Assets/Icons folder.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/update.png"));
                // Height 30 with Uniform stretch: a 64 by 64 bitmap would scale by 30/64 and come
                // out 30 by 30.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)30;
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 12 by 12 close icon; unlike the earlier images it fixes both dimensions and
        /// leaves Stretch at the Image default.
        /// </summary>
        private class XamlClosure_10
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Converts "/Assets/Icons/close.png" through the same context-aware converter, so
                // the relative path is resolved in this assembly.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/close.png"));
                // Both Width and Height are fixed at 12 and Stretch is not set, so the Image
                // default of Uniform applies: a 24 by 12 bitmap would scale by 0.5 and draw 12 by
                // 6 inside the 12 by 12 box.
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)12;
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)12;
                // No Stretch assignment precedes this pop; only Source, Width and Height were set
                // on this image.
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 20 by 20 add icon with the default stretch, the first of three same-sized icons
        /// for add, edit and remove.
        /// </summary>
        private class XamlClosure_11
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/add.png" against the base URI held by ctx.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/add.png"));
                // Height is set before Width here. Both are plain local values, so the order does
                // not change the final 20 by 20 size.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)20;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the edit icon with the same 20 by 20 box and default stretch as the add icon.
        /// </summary>
        private class XamlClosure_12
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/edit.png"; the conversion happens while this image is
                // the pushed parent.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/edit.png"));
                // Same 20 by 20 sizing as the add icon, so the add, edit and remove images occupy
                // identical boxes.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)20;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the remove icon, the third of the 20 by 20 icons sharing add's sizing.
        /// </summary>
        private class XamlClosure_13
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/remove.png" through the context-aware bitmap converter.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/remove.png"));
                // A square 40 by 40 bitmap would scale by 0.5 to fill the 20 by 20 box exactly
                // under the default Uniform stretch.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)20;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 14 by 14 red close icon, slightly larger than the plain 12 by 12 close icon.
        /// </summary>
        private class XamlClosure_14
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/red_close.png"; InvariantCulture is passed as the
                // culture for this conversion.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/red_close.png"));
                // Width and height of 14 with default stretch: a 28 by 14 bitmap scales by 0.5 and
                // draws 14 by 7 inside the box.
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)14;
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)14;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 14 by 14 search icon that fills its box completely and is centered in whatever
        /// space its container gives it.
        /// </summary>
        private class XamlClosure_15
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/search.png" via the context's base URI.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/search.png"));
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)14;
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)14;
                // UniformToFill scales by the larger ratio and crops the excess instead of leaving
                // empty bands. A 32 by 16 bitmap scales by max(14/32, 14/16) = 0.875 to 28 by 14,
                // which is then clipped to 14 by 14. Uniform would instead scale by 0.4375 to 14
                // by 7.
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                // Centering matters only when the container offers more than 14 units. The image
                // then sits in the middle of that space instead of being stretched, because its
                // size is fixed.
                __avaloniaxaml_xaml_pre0.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                __avaloniaxaml_xaml_pre0.HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the enabled refresh icon: 20 by 20 with a 2-unit margin on every side, centered
        /// in its slot.
        /// </summary>
        private class XamlClosure_16
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/refreshIcon.png"; the disabled variant in the next
                // closure uses a sibling file name.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/refreshIcon.png"));
                // Uniform here keeps the whole bitmap visible inside the 20 by 20 box,
                // letterboxing a non-square source.
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.Uniform;
                // The uniform margin of 2 adds to the fixed size, so the layout slot this image
                // requests is 2 + 20 + 2 = 24 units in each direction.
                __avaloniaxaml_xaml_pre0.Margin = new global::Avalonia.Thickness((global::System.Double)2, (global::System.Double)2, (global::System.Double)2, (global::System.Double)2);
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)20;
                // Centered within the space left after the margin, so extra room from the
                // container is split evenly above and below and left and right.
                __avaloniaxaml_xaml_pre0.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                __avaloniaxaml_xaml_pre0.HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds the disabled refresh icon with the same margin, size and centering as the enabled
        /// one, so both request a 24 by 24 slot.
        /// </summary>
        private class XamlClosure_17
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/refreshIcon_disabled.png" through the same converter and
                // base URI as the enabled icon.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/refreshIcon_disabled.png"));
                // UniformToFill, unlike the enabled icon's Uniform: with a 40 by 30 source, this
                // variant scales by 20/30 and crops the sides, while the enabled one scales by
                // 20/40 and leaves bands. For square bitmaps both stretch modes give the same
                // result.
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                // Same 2-unit margin as the enabled icon, so exchanging one image for the other
                // does not move surrounding content.
                __avaloniaxaml_xaml_pre0.Margin = new global::Avalonia.Thickness((global::System.Double)2, (global::System.Double)2, (global::System.Double)2, (global::System.Double)2);
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)20;
                __avaloniaxaml_xaml_pre0.VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                __avaloniaxaml_xaml_pre0.HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 26 by 26 info image from an .ico asset, the largest fixed square among these
        /// icons.
        /// </summary>
        private class XamlClosure_18
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // The source here is an .ico file under /Assets/Icons/MessageBox; it goes through
                // the same bitmap converter as the PNG assets.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/MessageBox/info.ico"));
                // Both dimensions fixed at 26 with the default Uniform stretch, so a square source
                // fills the box and a non-square one is letterboxed.
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)26;
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)26;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a 14 by 14 refresh image, a smaller icon separate from the 20 by 20 refreshIcon
        /// pair.
        /// </summary>
        private class XamlClosure_19
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/refresh.png", a different file from refreshIcon.png used
                // by the larger refresh closures.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/refresh.png"));
                // Matches the 14 by 14 size of the search and red close icons, with the default
                // stretch rather than search's UniformToFill.
                __avaloniaxaml_xaml_pre0.Width = (global::System.Double)(double)14;
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)14;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a stroked horizontal bar shape instead of a bitmap, so it needs no asset lookup.
        /// </summary>
        private class XamlClosure_20
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                // The context is still created and given the root object, even though no setter
                // below is handed ctx.
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                if (provider != null)
                {
                    // Here the temporary is declared inside the null check, so it exists only for
                    // the root lookup.
                    object __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                // A Path control is the intermediate root here; nothing is pushed as parent
                // because none of its properties goes through a context-aware converter.
                ctx.IntermediateRoot = new global::Avalonia.Controls.Shapes.Path();
                // Sets Width 17 with no Height, UniformToFill stretch, a single segment from (0,0)
                // to (20,0), stroke thickness 5, and centering on both axes. The brush value
                // 4294967295 is 0xFFFFFFFF as a packed ARGB color, all four channels at maximum,
                // which is opaque white. The geometry itself has zero height, so the visible
                // thickness comes from the 5-unit stroke.
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Width = (global::System.Double)(double)17;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Data = global::Avalonia.Media.Geometry.Parse("M0,0 L20,0");
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stroke = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4294967295);
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).StrokeThickness = (global::System.Double)(double)5;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                // Returns the Path, also typed as object, after EndInit has closed the
                // initialization begun above.
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a plus-shaped stroked Path in a fixed 17 by 17 box, sharing the bar shape's white
        /// brush and stroke width.
        /// </summary>
        private class XamlClosure_21
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                // Root lookup identical to the other closures; a missing provider or service
                // leaves RootObject unset without stopping the build.
                if (provider != null)
                {
                    object __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                // Again a Path built without PushParent, since its geometry is parsed from a
                // literal by Geometry.Parse rather than converted through ctx.
                ctx.IntermediateRoot = new global::Avalonia.Controls.Shapes.Path();
                // The geometry "M0,10 L20,10 M10,0 L10,20" draws two segments in a 20 by 20 square
                // that cross at (10,10), forming a plus. The 17 by 17 box is square like the
                // geometry, so UniformToFill keeps the aspect ratio without cropping either arm.
                // The stroke is white at thickness 5 and the shape is centered both ways.
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Width = (global::System.Double)(double)17;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Height = (global::System.Double)(double)17;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Data = global::Avalonia.Media.Geometry.Parse("M0,10 L20,10 M10,0 L10,20");
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stroke = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4294967295);
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).StrokeThickness = (global::System.Double)(double)5;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                // The returned Path has Width and Height both 17, unlike the bar shape, which
                // fixes only its width.
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds an X-shaped stroked Path in a 12 by 12 box, using the same brush and stroke
        /// thickness as the bar and plus shapes.
        /// </summary>
        private class XamlClosure_22
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                // The provider may be null here as well; only the root object assignment depends
                // on it.
                if (provider != null)
                {
                    object __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                // Third Path closure; like the other two it sets all properties through casts of
                // the object reference instead of a typed alias.
                ctx.IntermediateRoot = new global::Avalonia.Controls.Shapes.Path();
                // "M0,0 L20,20 M20,0 L0,20" draws the two diagonals of a 20 by 20 square, crossing
                // at (10,10) to form an X. Scaled into the square 12 by 12 box, the aspect ratio
                // is kept, so neither diagonal is clipped by UniformToFill. The stroke is white at
                // thickness 5, centered on both axes.
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Width = (global::System.Double)(double)12;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Height = (global::System.Double)(double)12;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Data = global::Avalonia.Media.Geometry.Parse("M0,0 L20,20 M20,0 L0,20");
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).Stroke = (global::Avalonia.Media.IBrush)new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(4294967295);
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).StrokeThickness = (global::System.Double)(double)5;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Center;
                ((global::Avalonia.Controls.Shapes.Path)(__avaloniaxaml_xaml_using_1)).VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                // Returns the X shape; each call yields a new Path, so separate consumers never
                // share one instance.
                return (__avaloniaxaml_xaml_using_1);
            }
        }

        /// <summary>
        /// Builds a keyboard icon image 15 units high that fills its area with cropping allowed.
        /// </summary>
        private class XamlClosure_23
        {
            public static object Build(global::System.IServiceProvider provider)
            {
                XamlIlContext.Context<global::Avalonia.Styling.Styles> ctx = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provider
                , new object[]{ah.ao.Singleton
                }
                , "avares://My100R_Avalonia11/Styles/StandartStyle.axaml")
                ;
                object __avaloniaxaml_xaml_temp;
                if (provider != null)
                {
                    __avaloniaxaml_xaml_temp = provider.GetService(typeof(global::Avalonia.Markup.Xaml.IRootObjectProvider));
                    if (__avaloniaxaml_xaml_temp != null)
                    {
                        __avaloniaxaml_xaml_temp = ((global::Avalonia.Markup.Xaml.IRootObjectProvider)(__avaloniaxaml_xaml_temp)).RootObject;
                        ctx.RootObject = (global::Avalonia.Styling.Styles)(__avaloniaxaml_xaml_temp);
                    }
                }

                ctx.IntermediateRoot = new global::Avalonia.Controls.Image();
                object __avaloniaxaml_xaml_using_1 = ctx.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).BeginInit();
                global::Avalonia.Controls.Image __avaloniaxaml_xaml_pre0;
                __avaloniaxaml_xaml_pre0 = (global::Avalonia.Controls.Image)(__avaloniaxaml_xaml_using_1);
                ctx.PushParent(__avaloniaxaml_xaml_pre0);
                // Resolves "/Assets/Icons/keyboard.png" against the StandartStyle.axaml base URI
                // while this image is the pushed parent.
                __avaloniaxaml_xaml_pre0.Source = (global::Avalonia.Media.IImage)new global::Avalonia.Markup.Xaml.Converters.BitmapTypeConverter().ConvertFrom(
                (global::System.ComponentModel.ITypeDescriptorContext)(ctx)
                , (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture, (global::System.Object)("/Assets/Icons/keyboard.png"));
                // Only Height is fixed at 15, so the final width depends on the bitmap's
                // proportions and the space the container offers.
                __avaloniaxaml_xaml_pre0.Height = (global::System.Double)(double)15;
                // UniformToFill crops rather than letterboxes when the offered area's proportions
                // differ from the bitmap's, unlike the Uniform stretch used by the device icons.
                __avaloniaxaml_xaml_pre0.Stretch = global::Avalonia.Media.Stretch.UniformToFill;
                ctx.PopParent();
                ((global::System.ComponentModel.ISupportInitialize)(__avaloniaxaml_xaml_using_1)).EndInit();
                // Returns the keyboard image after PopParent and EndInit, leaving the context's
                // parent stack balanced.
                return (__avaloniaxaml_xaml_using_1);
            }
        }
    }
}
