using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.Extensions
{
    public static class ResourceExtensions
    {
        /// <summary>
        /// The image the application resources hold under key (an image source, or the name of an
        /// image file); without one, the fallback image file.
        /// </summary>
        public static ImageSource GetImageSource(string key, string fallbackFile)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            {
                if (value is ImageSource imageSource)
                {
                    return imageSource;
                }

                if (value is string file && !string.IsNullOrEmpty(file))
                {
                    return ImageSource.FromFile(file);
                }
            }

            return ImageSource.FromFile(fallbackFile);
        }
    }
}
