// Stands in for the Android host: Android.App of Mono.Android (manifest attributes, application,
// activities and services with their lifecycle callbacks, the instrumentation through which the host
// calls an activity's callbacks, notifications, dialogs and their buttons).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Host.Stubs;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public bool Exported { get; set; }
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Value { get; set; }
    }

    public class Application : Context
    {
        public Application()
        {
        }

        protected Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// The application context of the process.
        /// </summary>
        public static Context Context => PackageContext ?? new Application();

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>
    /// An activity in the app's one task. The task holds the activities made and not yet finished or
    /// destroyed, oldest first; the oldest is the task root.
    /// </summary>
    public class Activity : Context
    {
        private static readonly List<Activity> _task = new List<Activity>();

        public Activity()
        {
            lock (_task)
            {
                _task.Add(this);
            }
        }

        /// <summary>
        /// The activity last created or resumed and not yet destroyed.
        /// </summary>
        internal static Activity Current { get; private set; }

        public bool IsTaskRoot
        {
            get
            {
                lock (_task)
                {
                    return _task.Count > 0 && _task[0] == this;
                }
            }
        }

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// The intent that started the activity.
        /// </summary>
        public Intent Intent { get; set; }

        public virtual void Finish()
        {
            IsFinishing = true;
            LeaveTask();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Current = this;
        }

        protected virtual void OnResume()
        {
            Current = this;
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnPause()
        {
        }

        /// <summary>
        /// By default the back key finishes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnDestroy()
        {
            LeaveTask();
            if (Current == this)
            {
                Current = null;
            }
        }

        private void LeaveTask()
        {
            lock (_task)
            {
                _task.Remove(this);
            }
        }

        /// <summary>
        /// The newest activity of the type in the task that is not finishing, or null.
        /// </summary>
        internal static Activity Running(Type type)
        {
            lock (_task)
            {
                return _task.FindLast(a => a.GetType() == type && !a.IsFinishing);
            }
        }

        internal void PerformCreate(Bundle icicle) => OnCreate(icicle);

        internal void PerformResume() => OnResume();

        internal void PerformPause() => OnPause();

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformDestroy() => OnDestroy();
    }

    /// <summary>
    /// How the host (the launcher that plays Android) calls an activity's lifecycle callbacks, as
    /// Android's instrumentation does.
    /// </summary>
    public static class Instrumentation
    {
        public static void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.PerformCreate(icicle);
        }

        public static void CallActivityOnResume(Activity activity)
        {
            activity.PerformResume();
        }

        public static void CallActivityOnPause(Activity activity)
        {
            activity.PerformPause();
        }

        /// <summary>
        /// Hands a new intent to a running activity, e.g. the content intent of a tapped
        /// notification to a SingleTop activity.
        /// </summary>
        public static void CallActivityOnNewIntent(Activity activity, Intent intent)
        {
            activity.PerformNewIntent(intent);
        }

        public static void CallActivityOnDestroy(Activity activity)
        {
            activity.PerformDestroy();
        }
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x02000000,
        UpdateCurrent = 0x08000000,
    }

    /// <summary>
    /// An intent that the system starts later on the app's behalf, e.g. when a notification is tapped.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent, PendingIntentFlags flags)
        {
            Intent = intent;
            Flags = flags;
        }

        internal Intent Intent { get; }

        internal PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, flags);
        }

        /// <summary>
        /// Starts the intent as the system does when the user opens a notification: a SingleTop
        /// intent goes to the running activity of its type through OnNewIntent; otherwise a new
        /// activity is created with the intent.
        /// </summary>
        public void Send()
        {
            var running = Activity.Running(Intent.ComponentType);
            if (running != null && Intent.Flags.HasFlag(ActivityFlags.SingleTop))
            {
                Instrumentation.CallActivityOnNewIntent(running, Intent);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(Intent.ComponentType);
            activity.Intent = Intent;
            Instrumentation.CallActivityOnCreate(activity, null);
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        All = -1,
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }

    public enum NotificationImportance
    {
        High = 4,
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                _channels[channel.Id] = channel;
            }
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (_channels)
            {
                return _channels.TryGetValue(channelId, out var channel) ? channel : null;
            }
        }
    }

    /// <summary>
    /// A built notification. Its title and text are in Extras under ExtraTitle and ExtraBigText.
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraBigText = "android.bigText";

        public string ChannelId { get; internal set; }
        public Bundle Extras { get; } = new Bundle();
        public PendingIntent ContentIntent { get; internal set; }
        public int Icon { get; internal set; }
        public int Priority { get; internal set; }
        public int Visibility { get; internal set; }
        public NotificationDefaults Defaults { get; internal set; }
        public NotificationFlags Flags { get; internal set; }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        /// <summary>
        /// Shows the dialog on the device stand-in's screen.
        /// </summary>
        public void Show()
        {
            IsShowing = true;
            DeviceScreen.Show("dialog", Describe(), this);
        }

        public void Dismiss()
        {
            IsShowing = false;
        }

        internal virtual string Describe()
        {
            return GetType().Name;
        }
    }

    public class AlertDialog : Dialog
    {
        private AlertDialog(Builder builder) : base(builder.Context)
        {
            Title = builder.Title;
            Message = builder.Message;
            View = builder.View;
            PositiveButtonText = builder.PositiveButtonText;
            PositiveButtonHandler = builder.PositiveButtonHandler;
        }

        internal string Title { get; }
        internal string Message { get; }
        internal View View { get; }
        internal string PositiveButtonText { get; }
        internal EventHandler<DialogClickEventArgs> PositiveButtonHandler { get; }

        /// <summary>
        /// The dialog's button: a click runs its handler and dismisses the dialog. Null when the
        /// dialog has no such button.
        /// </summary>
        public Android.Widget.Button GetButton(int whichButton)
        {
            if (whichButton != (int)DialogButtonType.Positive || PositiveButtonText == null)
            {
                return null;
            }

            var button = new Android.Widget.Button(Context) { Text = PositiveButtonText };
            button.Click += (sender, args) =>
            {
                PositiveButtonHandler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            };
            return button;
        }

        internal override string Describe()
        {
            var parts = new List<string>();
            foreach (var part in new[] { Title, Message, View?.Describe(), PositiveButtonText == null ? null : $"[{PositiveButtonText}]" })
            {
                if (!string.IsNullOrEmpty(part))
                {
                    parts.Add(part);
                }
            }

            return string.Join(" | ", parts);
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
                Context = context;
            }

            internal Context Context { get; }
            internal string Title { get; private set; }
            internal string Message { get; private set; }
            internal View View { get; private set; }
            internal string PositiveButtonText { get; private set; }
            internal EventHandler<DialogClickEventArgs> PositiveButtonHandler { get; private set; }

            public Builder SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                Message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                View = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                PositiveButtonText = text;
                PositiveButtonHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                return new AlertDialog(this);
            }
        }
    }
}
