// Stands in for the Android host: the AndroidX libraries that IXVEVO.Droid and
// SppMobile.Common.Droid use (activity back handling, AppCompat activity, notification compat). A
// posted notification is shown on the device stand-in's screen.
using System;
using Android.App;
using Android.Content;
using Android.Host.Stubs;

namespace AndroidX.Activity
{
    /// <summary>
    /// Routes the back key. With no callbacks registered it runs the activity's default back
    /// handling.
    /// </summary>
    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        private readonly Action _fallback;

        public OnBackPressedDispatcher(Action fallback)
        {
            _fallback = fallback;
        }

        /// <summary>
        /// The stub has no way to add callbacks, so every back press goes straight to the fallback;
        /// AndroidX first gives it to the most recently added enabled callback.
        /// </summary>
        public void OnBackPressed()
        {
            _fallback?.Invoke();
        }
    }

    public class ComponentActivity : Android.App.Activity
    {
        private OnBackPressedDispatcher _onBackPressedDispatcher;

        public OnBackPressedDispatcher OnBackPressedDispatcher =>
            _onBackPressedDispatcher ??= new OnBackPressedDispatcher(() => base.OnBackPressed());
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Activity.ComponentActivity
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int PriorityMax = 2;
        public const int VisibilityPublic = 1;

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            private string _bigText;

            public BigTextStyle BigText(string text)
            {
                _bigText = text;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                notification.Extras.PutString(Notification.ExtraBigText, _bigText);
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();
            private Style _style;

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.Icon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Extras.PutString(Notification.ExtraTitle, title);
                return this;
            }

            public Builder SetStyle(Style style)
            {
                _style = style;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.Flags = autoCancel
                    ? _notification.Flags | NotificationFlags.AutoCancel
                    : _notification.Flags & ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetPriority(int priority)
            {
                _notification.Priority = priority;
                return this;
            }

            public Builder SetDefaults(int defaults)
            {
                _notification.Defaults = (NotificationDefaults)defaults;
                return this;
            }

            public Builder SetVisibility(int visibility)
            {
                _notification.Visibility = visibility;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            /// <summary>
            /// Each call returns the same Notification object in this stub, so later builder calls
            /// change a notification already built; AndroidX builds a new Notification on every
            /// call.
            /// </summary>
            public Notification Build()
            {
                _style?.Apply(_notification);
                return _notification;
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        private NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat();
        }

        /// <summary>
        /// Shows the notification on the device stand-in's screen as "#id title: text".
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            var title = notification.Extras.GetString(Notification.ExtraTitle);
            var text = notification.Extras.GetString(Notification.ExtraBigText);
            DeviceScreen.Show("notification", $"#{id} {title}: {text}", notification);
        }
    }
}
