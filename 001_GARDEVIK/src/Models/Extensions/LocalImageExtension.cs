/*
 * Turns an image name into a Xamarin.Forms ImageSource, choosing the loading method by platform.
 * On Windows the path is used as given; on Android dashes become underscores, the path is cut to
 * its file name and the image is read through the IStreamable dependency service; elsewhere only
 * the file name is used. ProvideValue serves XAML markup, while the static GetSource serves code
 * and can keep a full path.
 */
using System;
using System.Linq;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Models.Extensions
{
    [ContentProperty("Source")]
    public class LocalImageExtension : IMarkupExtension
    {
        public string Source { get; set; }

        /// <summary>
        /// Called by the XAML loader with the Source text; returns null when Windows has no Source
        /// or when the Android stream probe throws.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {            
            if (Device.OS == TargetPlatform.Windows || Device.OS == TargetPlatform.WinPhone)
            {
                if (Source == null)
                {
                    return null;
                }

                return ImageSource.FromFile(Source);
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                // For example, "icons/map-pin.png" becomes "icons/map_pin.png" here and
                // "map_pin.png" after the split.
                string path = Source.Replace('-', '_');

                path = path.Split('/').Last();

                try
                {
                    // The stream is opened here once to find the asset; the ImageSource factory
                    // opens a new stream for each load.
                    DependencyService.Get<IStreamable>().GetStream(path).Dispose();

                    return ImageSource.FromStream(() => DependencyService.Get<IStreamable>().GetStream(path));
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                var pathParts = Source.Split('/');

                var name = pathParts[pathParts.Length - 1];

                // Any Source containing the placeholder marker loads the placeholder file instead
                // of its own name.
                if (Source.Contains(PlaceholderHelpers.PLACEHOLDER))
                {
                    return ImageSource.FromFile(PlaceholderHelpers.PLACEHOLDER);
                }

                if (name != null)
                {
                    return ImageSource.FromFile(name);
                }
                else
                {
                    return (ImageSource)PlaceholderHelpers.PLACEHOLDER;
                }
            }
        }

        /// <summary>
        /// Static variant for code: fullPath false prefixes "Assets/Icons/" on Windows, while
        /// fullPath true leaves the Windows path as it is; Android and other platforms reduce the
        /// path to its file name in both modes. Unlike ProvideValue, a failed Android probe does
        /// not return null but falls through to ImageSource.FromFile with the trimmed name.
        /// </summary>
        public static ImageSource GetSource(string name, bool fullPath=false)
        {
            // Dashes become underscores on every platform and in both modes, Windows paths
            // included.
            string path = name.Replace('-', '_');

            if (!fullPath)
            {
                if (Device.OS == TargetPlatform.Windows || Device.OS == TargetPlatform.WinPhone)
                {
                    // Example: "icons/map-pin.png" gives "Assets/Icons/icons/map_pin.png", loaded
                    // by the FromFile call after this block.
                    path = $"Assets/Icons/{path}";
                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    // An empty name skips the stream probe and goes straight to FromFile with an
                    // empty path.
                    if (path != "")
                    {
                        path = path.Replace('-', '_');
                        path = path.Split('/').Last();
                        // If the asset stream cannot be opened, the exception is swallowed and the
                        // trimmed name is tried as a file.
                        try
                        {
                            DependencyService.Get<IStreamable>().GetStream(path).Dispose();
                            return ImageSource.FromStream(() => DependencyService.Get<IStreamable>().GetStream(path));
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                else
                {
                    path = path.Replace('-', '_');
                    path = path.Split('/').Last();
                    if (path != null)
                    {
                        return ImageSource.FromFile(path);
                    }
                    else
                    {
                        return null;
                    }
                }

                if (path != null)
                {
                    return ImageSource.FromFile(path);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // With fullPath on Windows, the dash-replaced path goes unchanged to the final
                // FromFile.
                if (Device.OS == TargetPlatform.Windows || Device.OS == TargetPlatform.WinPhone)
                {
                    // Windows keeps the path as it is.
                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    if (path != "")
                    {
                        path = path.Replace('-', '_');
                        path = path.Split('/').Last();
                        try
                        {
                            DependencyService.Get<IStreamable>().GetStream(path).Dispose();
                            return ImageSource.FromStream(() => DependencyService.Get<IStreamable>().GetStream(path));
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                else
                {
                    path = path.Replace('-', '_');
                    path = path.Split('/').Last();
                    if (path != null)
                    {
                        return ImageSource.FromFile(path);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
                    

            // Reached by Windows in both modes and by Android when the name is empty or the stream
            // probe failed.
            if (path != null)
            {
                return ImageSource.FromFile(path);
            }
            else
            {
                return null;
            }
        }
    }
}
