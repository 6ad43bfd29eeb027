// Stands in for the Android host: Android.Views and Android.Widget of Mono.Android (views and their
// clicks, layouts, check boxes and toasts). A toast is shown on the device stand-in's screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Host.Stubs;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public ColorStateList BackgroundTintList { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// Clicks the view as a touch would: raises Click. Returns whether a handler was called.
        /// </summary>
        public virtual bool PerformClick()
        {
            var click = Click;
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// The view as text on the device stand-in's screen.
        /// </summary>
        internal virtual string Describe()
        {
            return string.Empty;
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public void AddView(View child)
        {
            _children.Add(child);
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        internal override string Describe()
        {
            return string.Join(" ", _children.Select(x => x.Describe()).Where(x => x.Length > 0));
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        internal override string Describe()
        {
            return Text ?? string.Empty;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        protected CompoundButton(Context context) : base(context)
        {
        }

        /// <summary>
        /// Setting Checked raises no checked-change event in this stub, unlike Android, where a
        /// change of the checked state calls the check box's checked-change listener.
        /// </summary>
        public bool Checked { get; set; }

        /// <summary>
        /// A click toggles the check mark before the Click handlers run.
        /// </summary>
        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        internal override string Describe()
        {
            return $"[{(Checked ? "x" : " ")}] {Text}";
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        private Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text, duration);
        }

        /// <summary>
        /// Shows the text on the device stand-in's screen.
        /// </summary>
        public void Show()
        {
            // Duration has no effect here, unlike Android, which keeps a toast on screen for a
            // short or a long time.
            DeviceScreen.Show("toast", Text, this);
        }
    }
}
