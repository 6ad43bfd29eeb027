/*
 * Collects the identifying details of the running Android device into one UserDeviceInfo. Model,
 * version and name come from MAUI's DeviceInfo, and the application id is the package name. Three
 * static helpers read the Android ID, the form factor and the physical/virtual type, and each
 * returns an empty string instead of throwing.
 */
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Model;

namespace SppMobile.Common.Android.Platforms.Android;

class DeviceInfoManager : IDeviceInfoManager
{
    public UserDeviceInfo GetUserDeviceInfo()
    {
        // Token is the value that BaseFirebaseMessagingService.OnNewToken saves under
        // "DeviceToken". Until a token has arrived, it is an empty string.
        var info = new UserDeviceInfo
        {
            Uuid = DeviceId,
            Platform = DeviceInfo.Platform.ToString(),
            Model = DeviceInfo.Model,
            Version = DeviceInfo.VersionString,
            ApplicationId = global::Android.App.Application.Context.PackageName,
            Name = DeviceInfo.Name,
            FormFactor = FormFactor,
            Type = DeviceType,
            Token = Preferences.Get("DeviceToken", "")
        };

        return info;
    }

    /// <summary>
    /// Reads Settings.Secure.AndroidId through the app's content resolver. A null result or any
    /// exception becomes an empty string, so Uuid is never null.
    /// </summary>
    internal static string DeviceId
    {
        get
        {
            try
            {
                return global::Android.Provider.Settings.Secure.GetString(
                    global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId) ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Only the Desktop, Phone and Tablet idioms get names. Any other idiom, such as TV or Watch,
    /// or a failure reading it, yields "".
    /// </summary>
    internal static string FormFactor
    {
        get
        {
            try
            {
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop) return "Desktop";
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone) return "Phone";
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet) return "Tablet";
                return "";
            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Maps MAUI's DeviceType to "Physical" or "Virtual". Unknown values and exceptions give "".
    /// </summary>
    internal static string DeviceType
    {
        get
        {
            try
            {
                return DeviceInfo.Current.DeviceType switch
                {
                    Microsoft.Maui.Devices.DeviceType.Physical => "Physical",
                    Microsoft.Maui.Devices.DeviceType.Virtual => "Virtual",
                    _ => ""
                };
            }
            catch
            {
                return "";
            }
        }
    }
}
