using Evritro.Mobile.Forms.Core.Services;

namespace SppMobile.Common.Android.Platforms.Android;

/// <summary>
/// All behaviour comes from BaseMobileSecureStorage.
/// </summary>
public class MobileSecureStorage : BaseMobileSecureStorage
{
}
