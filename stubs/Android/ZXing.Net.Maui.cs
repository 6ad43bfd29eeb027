// Stands in for ZXing.Net.Maui (not served here): the builder call that registers its barcode
// reader views. The app's scanner pages use ZXing.Net.Mobile's view instead, so there is nothing to
// register.
using Microsoft.Maui.Hosting;

namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
