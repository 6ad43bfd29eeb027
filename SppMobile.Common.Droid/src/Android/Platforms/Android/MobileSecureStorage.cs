using Evritro.Mobile.Forms.Core.Services;

namespace SppMobile.Common.Android.Platforms.Android;

/// <summary>
/// All behaviour comes from SecureStorage.
/// </summary>
public class MobileSecureStorage : Evritro.Mobile.Forms.Core.Services.SecureStorage
{
}
