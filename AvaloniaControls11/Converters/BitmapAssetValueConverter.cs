using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace AvaloniaControls11.Converters
{
    /// <summary>
    /// Provides converting between string path value to <see cref="Bitmap"/>.
    /// </summary>
    public class BitmapAssetValueConverter : IValueConverter
    {
        #region Static fields
        /// <summary>
        /// Name of the entry assembly, tried second.
        /// </summary>
        private static readonly string currentAssemblyName;
        /// <summary>
        /// Name of the assembly holding this converter, tried first.
        /// </summary>
        private static readonly string executingAssemblyName;
        /// <summary>
        /// Entry-assembly references that survive the filter, tried last in their listed order.
        /// </summary>
        private static readonly List<string> referencedAssemblyNames;
        #endregion

        #region Class constructors
        /// <summary>
        /// Runs once; collects the assembly names searched for avares:// assets. Before the
        /// application is set up, only file-system paths can be converted.
        /// </summary>
        static BitmapAssetValueConverter()
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (assembly is not null)
            {
                var assemblyName = assembly.GetName();
                // A null name is replaced by an empty string, which is also written back into the
                // AssemblyName object.
                executingAssemblyName = assemblyName.Name ?? (assemblyName.Name = string.Empty);
            }

            assembly = Assembly.GetEntryAssembly();
            referencedAssemblyNames = new();
            if (assembly is not null)
            {
                var assemblyName = assembly.GetName();
                currentAssemblyName = assemblyName.Name ?? (assemblyName.Name = string.Empty);

                var referencedAssemblies = assembly.GetReferencedAssemblies();
                if (referencedAssemblies is not null)
                {
                    foreach (var referencedAssembly in referencedAssemblies)
                    {
                        // Only names starting with "System." or "Avalonia." (dot included) are
                        // dropped: "Avalonia.Controls" is skipped, but "Avalonia", "System" or
                        // "netstandard" stay in the list.
                        if (!string.IsNullOrEmpty(referencedAssembly.Name) && !referencedAssembly.Name.StartsWith("System.") && !referencedAssembly.Name.StartsWith("Avalonia."))
                        {
                            referencedAssemblyNames.Add(referencedAssembly.Name);
                        }
                    }
                }
            }
        }
        #endregion

        #region Converter implementation
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return null;
            }

            if (value is string path)
            {
                // True for Bitmap and for any base type or interface it has, such as object; other
                // targets fall through to the exception.
                if (targetType.IsAssignableFrom(typeof(Bitmap)))
                {
                    var fileInfo = new FileInfo(path);
                    // A real file wins over an asset with the same path; a relative path resolves
                    // against the process's current directory.
                    if (fileInfo.Exists)
                    {
                        return new Bitmap(path);
                    }

                    // Without a current application the asset search is skipped and the call ends
                    // in NotSupportedException.
                    if (Application.Current is not null)
                    {
                        var uri = new Uri($"avares://{executingAssemblyName}{path}");
                        if (AssetLoader.Exists(uri))
                        {
                            return new Bitmap(AssetLoader.Open(uri));
                        }

                        uri = new Uri($"avares://{currentAssemblyName}{path}");
                        if (AssetLoader.Exists(uri))
                        {
                            return new Bitmap(AssetLoader.Open(uri));
                        }

                        foreach (var refAssemblyName in referencedAssemblyNames)
                        {
                            uri = new Uri($"avares://{refAssemblyName}{path}");
                            if (AssetLoader.Exists(uri))
                            {
                                return new Bitmap(AssetLoader.Open(uri));
                            }
                        }
                    }
                }
            }

            // Reached for non-string values, unsuitable target types, and paths found neither on
            // disk nor in any searched assembly.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
