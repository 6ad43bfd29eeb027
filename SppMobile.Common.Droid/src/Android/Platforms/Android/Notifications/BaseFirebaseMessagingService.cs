/*
 * Handles Firebase Cloud Messaging callbacks. A renewed token is saved and reported with the
 * device's info. A data message becomes one system notification whose tap reopens an activity
 * carrying the message's data. HandleMessageReceived is not an override of OnMessageReceived, so
 * it runs only when something calls it with the intent to launch.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using AndroidX.Core.App;
using Firebase.Messaging;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Storage;

namespace SppMobile.Common.Android.Platforms.Android.Notifications;

public class BaseFirebaseMessagingService : FirebaseMessagingService
{
    public void HandleMessageReceived(RemoteMessage message, Intent intent)
    {
        base.OnMessageReceived(message);
        
        // Only messages with a data payload produce a notification here. Messages that carry only
        // a notification payload are ignored.
        if (message.Data.Count > 0)
        {
            ShowNotification(message, intent);
        }
    }
    
    public override void OnNewToken(string token)
    {
        base.OnNewToken(token);
        // The token is saved before reporting, so GetUserDeviceInfo includes it. If no platform
        // services exist yet, the report is skipped but the token is still stored.
        Preferences.Set("DeviceToken", token);
        // The data service gets the renewed token with the device's info.
        var services = IPlatformApplication.Current?.Services;
        services?.GetRequiredService<IMobileDataService>().UpdateUserDeviceInfoAsync(services.GetRequiredService<IDeviceInfoManager>().GetUserDeviceInfo());
    }

    private void ShowNotification(RemoteMessage message, Intent intent)
    {
        if (message == null)
            return;
        var notification = message.GetNotification();

        // The "body" and "title" data keys win over the notification payload. When both are
        // absent, the value is null.
        var body = message?.Data.ContainsKey("body") == true ? message?.Data["body"] : notification?.Body;
        var title = message?.Data.ContainsKey("title") == true ? message?.Data["title"] : notification?.Title;
        var notificationCode = message?.Data.ContainsKey("NotificationCode") == true
            ? message?.Data["NotificationCode"]
            : string.Empty;
        var jobId = message?.Data.ContainsKey("JobId") == true ? message?.Data["JobId"] : string.Empty;
        
        // The comparison ignores case. Only this code stores the job id; other codes leave any
        // earlier stored id unchanged.
        if (notificationCode != null && notificationCode.Equals("PrintJobAccountLimitExceeded", StringComparison.CurrentCultureIgnoreCase))
        {
            Preferences.Set("PrintJobAccountLimitExceededJobId", jobId);
        }

        // SingleTop with ClearTop brings an existing activity forward and drops those above it,
        // instead of starting another copy.
        intent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
        // The data entries go with the intent, so the activity can read the NotificationId.
        foreach (var entry in message.Data)
        {
            intent.PutExtra(entry.Key, entry.Value);
        }

        // With a fixed request code and UpdateCurrent, the same pending intent is reused and its
        // extras are replaced by the newest message's data.
        const int requestCode = 23;
        var pendingIntent = PendingIntent.GetActivity(this, requestCode, intent,
            PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);

        // BigTextStyle lets a long body expand. AutoCancel removes the notification once it is
        // tapped.
        var notificationBuilder = new NotificationCompat.Builder(this, "print_notification_channel_id")
            .SetSmallIcon(SppMobile.Common.Android.Resource.Drawable.printer)
            .SetContentTitle(title)
            .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
            .SetAutoCancel(true)
            .SetPriority(NotificationCompat.PriorityMax)
            .SetDefaults((int) NotificationDefaults.All)
            .SetVisibility(NotificationCompat.VisibilityPublic)
            .SetContentIntent(pendingIntent);

        var notificationManagerCompat = NotificationManagerCompat.From(this);
        // Because the id is always 23, each new notification replaces the previous one instead of
        // stacking.
        notificationManagerCompat.Notify(23, notificationBuilder.Build());
    }
}
