// Stands in for the Android host: the device's screen outside the app's own pages (toasts,
// notifications, dialogs, print spooler messages). Each item is written (to the console, or where the host says) with a
// "[device <kind>]" prefix, kept in Items and raised through Shown for the launcher to read.
using System;
using System.Collections.Generic;

namespace Android.Host.Stubs
{
    /// <summary>
    /// One thing the device showed: its kind ("toast", "notification", "dialog", "print"), its text,
    /// and the object that showed it.
    /// </summary>
    public sealed record DeviceScreenItem(string Kind, string Text, object Source);

    public static class DeviceScreen
    {
        private static readonly List<DeviceScreenItem> _items = new List<DeviceScreenItem>();

        /// <summary>
        /// Where the items are written; the host may point it at its own output.
        /// </summary>
        public static Action<string> Print { get; set; } = Console.WriteLine;

        /// <summary>
        /// Raised after an item is shown.
        /// </summary>
        public static event Action<DeviceScreenItem> Shown;

        /// <summary>
        /// Everything shown so far, oldest first.
        /// </summary>
        public static IReadOnlyList<DeviceScreenItem> Items
        {
            get
            {
                lock (_items)
                {
                    return _items.ToArray();
                }
            }
        }

        public static void Show(string kind, string text, object source = null)
        {
            var item = new DeviceScreenItem(kind, text, source);
            lock (_items)
            {
                _items.Add(item);
            }

            Print($"[device {kind}] {text}");
            Shown?.Invoke(item);
        }
    }
}
