using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Infrastructure.Models.BaseModels;

namespace Infrastructure.Extensions;

public static class AssetLoaderExtensions
{
    /// <summary>
    /// A null loader yields null rather than an empty sequence, so callers must check the result.
    /// </summary>
    public static IEnumerable<Uri> GetAssetsImagesUries(this IAssetLoader assetLoader, string assetsSubdirectories)
    {
        if (assetLoader != null)
        {
            //1. Check executing assembly
            Assembly? assembly = Assembly.GetExecutingAssembly();
            if(!CheckAssembly(out Uri uri, assembly, assetLoader, assetsSubdirectories))
            {
                //2. Check entry assembly
                assembly = Assembly.GetEntryAssembly();
                if(!CheckAssembly(out uri, assembly, assetLoader, assetsSubdirectories))
                {
                    if (assembly != null)
                    {
                        AssemblyName[]? assemblies = assembly.GetReferencedAssemblies();
                        if (assemblies != null)
                        {
                            foreach (AssemblyName assemblyName in assemblies)
                            {
                                if(!string.IsNullOrEmpty(assemblyName.Name) && 
                                    !assemblyName.Name.StartsWith("System.") &&
                                    !assemblyName.Name.StartsWith("Avalonia.")) 
                                {
                                    if (CheckAssembly(out uri, assemblyName.Name, assetLoader, assetsSubdirectories))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // uri holds whatever the last CheckAssembly call assigned, so it is non-null whenever
            // an assembly name was probed, even if that probe returned false.
            if(uri != null)
            {
                return assetLoader.GetAssets(uri, null);   
            }
        }
        return null;
    }

    public static Uri GetAssetsImageUri(this IAssetLoader assetLoader, string assetsSubdirectories, string fullImageName)
    {
        if (assetLoader != null)
        {
            IEnumerable<Uri> uries = assetLoader.GetAssetsImagesUries(assetsSubdirectories);
            // Matching is by suffix of the local path, so "logo.png" also matches
            // "/Assets/applogo.png"; the first hit in enumeration order wins.
            return uries?.FirstOrDefault(uri => uri.LocalPath.EndsWith(fullImageName));
        }
        return null;
    }

    public static  IList<string> GetAssetsImagesPaths(this IAssetLoader assetLoader, string assetsSubdirectories)
    {
        // Never returns null: with no loader or no assets, the list is simply empty.
        IList<string> imagesPathsList = new AvaloniaList<string>();
        IEnumerable<Uri> uries = assetLoader.GetAssetsImagesUries(assetsSubdirectories);
        if(uries != null)
        {
            foreach (Uri uri in uries)
            {
                imagesPathsList.Add(uri.AbsolutePath);
            }
        }
        return imagesPathsList;
    }

    public static IList<ImageCompressionModel> GetAssetsImages(this IAssetLoader assetLoader, string assetsSubdirectories, int maxImageWidth)
    {
        IList<ImageCompressionModel> imagesList = new AvaloniaList<ImageCompressionModel>();
        IEnumerable<Uri> uries = assetLoader.GetAssetsImagesUries(assetsSubdirectories);
        if (uries != null)
        {
            foreach (Uri uri in uries)
            {
                Bitmap bitmapImage = new(assetLoader.Open(uri));
                // Keeps the aspect ratio with integer math that truncates: a 1200x800 image with
                // maxImageWidth 300 gives 800*300/1200 = 200. Images narrower than maxImageWidth
                // are enlarged to that width as well.
                int bitmapImageHeight = bitmapImage.PixelSize.Height * maxImageWidth / bitmapImage.PixelSize.Width;
                imagesList.Add(new ImageCompressionModel(uri.AbsolutePath, bitmapImage.CreateScaledBitmap(new PixelSize(maxImageWidth, bitmapImageHeight), BitmapInterpolationMode.LowQuality)));
            }
        }
        return imagesList;
    }

    private static bool CheckAssembly(out Uri uri, Assembly assembly, IAssetLoader assetLoader, string assetsSubdirectories)
    {
        if (assembly != null)
        {
            string assemblyName = assembly.GetName().Name;
            return CheckAssembly(out uri, assemblyName, assetLoader, assetsSubdirectories);
        }
        uri = null;
        return false;
    }

    private static bool CheckAssembly(out Uri uri, string assemblyName, IAssetLoader assetLoader, string assetsSubdirectories)
    {
        uri = null;
        if (!string.IsNullOrEmpty(assemblyName))
        {
            if (string.IsNullOrEmpty(assetsSubdirectories))
            {
                uri = new Uri($"avares://{assemblyName}");
            }
            else
            {
                uri = new Uri($"avares://{assemblyName}/{assetsSubdirectories}");
            }
            IEnumerable<Uri> uries = assetLoader.GetAssets(uri, null);
            foreach (Uri containsUri in uries)
            {
                if (containsUri.LocalPath.StartsWith("/Assets"))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
