/*
 * Firebase messaging service that passes each incoming message, with an intent aimed at
 * MainActivity, to the shared base handler.
 */
using Android.App;
using Android.Content;

using Firebase.Messaging;

using SppMobile.Common.Android.Platforms.Android.Notifications;
using SppMobile.Common.Platforms.Droid;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Extensions;

namespace IXVEVO.Droid.Platforms.Android
{
    /// <summary>
    /// Not exported, so other apps cannot start it directly; the meta-data names the channel
    /// Firebase uses for notifications that set none.
    /// </summary>
    [Service(Exported = false, Name = "com.hp.ondemand.secureprint.services.FirebaseMessagingService", Permission = "android.permission.BIND_PRINT_SERVICE")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [MetaData("com.google.firebase.messaging.default_notification_channel_id",
     Value = "print_notification_channel_id")]
    public class NotificationService : BaseFirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            // A fresh explicit intent is built for every message.
            var mainActivityClass = new Intent(this, typeof(MainActivity));
            HandleMessageReceived(message, mainActivityClass);
        }
    }
}
