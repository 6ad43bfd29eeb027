// Stands in for the Android host: Firebase Cloud Messaging (Xamarin.Firebase.Messaging) and the
// Google Play services task type it returns, which no registry serves here. The push token is made
// on the device; messages are handed to the app's messaging service by the host.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;

namespace Android.Gms.Tasks
{
    /// <summary>
    /// A Play services task: a pending result that can be awaited.
    /// </summary>
    public class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> task)
        {
            AsTask = task;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> AsTask { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task)
        {
            return task.AsTask.GetAwaiter();
        }
    }
}

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp _default;

        private FirebaseApp()
        {
        }

        /// <summary>
        /// Initializes the default app once and returns it.
        /// </summary>
        public static FirebaseApp InitializeApp(Context context)
        {
            return _default ??= new FirebaseApp();
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// This device's messaging client. Its token names the device to the push service: made once on
    /// first request and kept for the process.
    /// </summary>
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        private readonly Lazy<string> _token = new Lazy<string>(() => Guid.NewGuid().ToString("N"));

        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Android.Gms.Tasks.Task GetToken()
        {
            return new Android.Gms.Tasks.Task(
                System.Threading.Tasks.Task.FromResult<Java.Lang.Object>(new Java.Lang.String(_token.Value)));
        }
    }

    /// <summary>
    /// A push message: its data entries and, when sent with one, its notification part.
    /// </summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification _notification;

        /// <summary>
        /// The host side (the push stand-in) delivers a message this way.
        /// </summary>
        public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            _notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification()
        {
            return _notification;
        }

        public sealed class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
