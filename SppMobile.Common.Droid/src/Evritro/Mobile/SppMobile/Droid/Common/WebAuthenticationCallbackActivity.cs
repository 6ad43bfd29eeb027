/*
 * Receives browser redirects using the sppmobile scheme and hands them to MAUI's WebAuthenticator.
 * NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;

namespace Evritro.Mobile.SppMobile.Droid.Common;

[Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTask, Exported = true)]
[IntentFilter(new[] {Android.Content.Intent.ActionView},
    Categories = new[] {Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable},
    DataScheme = "sppmobile")]
public class WebAuthenticationCallbackActivity : Microsoft.Maui.Authentication.WebAuthenticatorCallbackActivity
{
}
