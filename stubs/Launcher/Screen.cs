// Stands in for the Android device's screen and touch: it prints what the top page shows (title,
// labels, buttons, entries, switches, list rows, and any alert or action sheet with its choices)
// and finds what a typed command taps or types into.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Launcher
{
    public sealed class Screen
    {
        private readonly List<Dialog> _dialogs = new List<Dialog>();
        private readonly List<(string Text, Action Act)> _taps = new List<(string, Action)>();
        private readonly List<(string Text, InputView Input)> _inputs = new List<(string, InputView)>();
        private readonly List<(string Text, Picker Picker)> _pickers = new List<(string, Picker)>();
        private readonly List<(string Text, SwipeView Row)> _swipes = new List<(string, SwipeView)>();
        private readonly List<RefreshView> _refreshes = new List<RefreshView>();

        // The Android dialogs shown before this screen was made belong to an earlier run.
        private readonly int _firstDeviceItem = Android.Host.Stubs.DeviceScreen.Items.Count;

        public Window Window { get; set; }

        public Page TopPage
        {
            get
            {
                var page = Window?.Navigation.ModalStack.LastOrDefault() ?? Window?.Page;
                while (page is NavigationPage navigation && navigation.CurrentPage != null) page = navigation.CurrentPage;
                return page;
            }
        }

        /// <summary>
        /// Gives the top page the screen's size when it has none yet, as the platform does when it
        /// shows a page; true when it did.
        /// </summary>
        public bool LayOut()
        {
            var page = Window?.Navigation.ModalStack.LastOrDefault() ?? Window?.Page;
            if (page == null || page.Width > 0) return false;
            // The page gets a fixed 393 by 851 frame, whatever the screen and only once, when its
            // width is still zero; a real device lays the page out in its actual window size and
            // again whenever that size changes.
            page.Layout(new Rect(0, 0, 393, 851));
            if (TopPage is Page top && top != page && top.Width <= 0) top.Layout(new Rect(0, 0, 393, 851));
            return true;
        }

        public Task<bool> ShowAlert(Page page, AlertArguments alert)
        {
            var dialog = new Dialog(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToArray());
            _dialogs.Add(dialog);
            return dialog.Answer.Task.ContinueWith(t => t.Result == alert.Accept && alert.Accept != null);
        }

        public Task<string> ShowActionSheet(Page page, ActionSheetArguments sheet)
        {
            var choices = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToArray();
            var dialog = new Dialog(sheet.Title, null, choices);
            _dialogs.Add(dialog);
            return dialog.Answer.Task;
        }

        public Task<string> ShowPrompt(Page page, PromptArguments prompt)
        {
            var dialog = new Dialog(prompt.Title, prompt.Message, new[] { prompt.Accept, prompt.Cancel }) { Prompt = true };
            _dialogs.Add(dialog);
            return dialog.Answer.Task.ContinueWith(t => t.Result == prompt.Cancel ? null : dialog.Typed);
        }

        /// <summary>
        /// Prints the top page, or the dialog on top of it.
        /// </summary>
        public string Render()
        {
            _taps.Clear();
            _inputs.Clear();
            _pickers.Clear();
            _swipes.Clear();
            _refreshes.Clear();
            var text = new StringBuilder();
            var page = TopPage;
            text.AppendLine("==== " + (page?.Title is { Length: > 0 } title ? title : page?.GetType().Name ?? "(no page)") + " ====");
            if (page != null)
            {
                Walk(page, text, "  ");
                foreach (var item in page.ToolbarItems) Tappable(text, "  ", item.Text ?? item.IconImageSource?.ToString(), () => ((IMenuItemController)item).Activate());
            }

            var dialog = _dialogs.FirstOrDefault();
            if (dialog != null)
            {
                text.AppendLine("  ---- " + dialog.Title + " ----");
                if (dialog.Message != null) text.AppendLine("  " + dialog.Message);
                if (dialog.Prompt) text.AppendLine("  <answer: " + dialog.Typed + ">");
                text.AppendLine("  " + string.Join("  ", dialog.Choices.Select(c => "[" + c + "]")));
            }

            if (AndroidDialog() is Android.App.AlertDialog alert)
            {
                // The app's Android dialog covers the page: only its check boxes and buttons take taps.
                _taps.Clear();
                text.AppendLine("  ---- " + alert.Title + " ----");
                if (alert.Message != null) text.AppendLine("  " + alert.Message);
                foreach (var check in Views(alert.View).OfType<Android.Widget.CompoundButton>()) Tappable(text, "  ", (check.Checked ? "(x) " : "( ) ") + check.Text, () => check.PerformClick());
                var ok = alert.GetButton((int)Android.Content.DialogButtonType.Positive);
                if (ok != null) Tappable(text, "  ", ok.Text, () => ok.PerformClick());
            }

            return text.ToString();
        }

        private void Walk(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement { IsVisible: false })
            {
                return;
            }

            switch (element)
            {
                case Label label:
                    var labelText = label.Text;
                    if (label.FormattedText != null)
                    {
                        // A span with its own tap recognizer is a link: it is shown and tapped on its own.
                        labelText = string.Concat(label.FormattedText.Spans.Select(span => TapOf(label, span.GestureRecognizers) is Action tapSpan
                            ? Tappable(null, "", span.Text, tapSpan)
                            : span.Text + Signal(span.TextColor)));
                    }

                    if (string.IsNullOrWhiteSpace(labelText)) return;
                    labelText = string.Join("\n" + indent, labelText.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                    if (TapOf(label) is Action tapLabel) Tappable(text, indent, labelText, tapLabel);
                    else text.AppendLine(indent + labelText);
                    return;
                case Button button:
                    Tappable(text, indent, button.Text ?? button.ImageSource?.ToString() ?? button.AutomationId, () => button.SendClicked());
                    return;
                case ImageButton imageButton:
                    Tappable(text, indent, imageButton.AutomationId ?? imageButton.Source?.ToString(), () => ((IButtonController)imageButton).SendClicked());
                    return;
                case InputView input:
                    var name = input.Placeholder ?? input.AutomationId ?? "entry";
                    _inputs.Add((name, input));
                    text.AppendLine(indent + "<" + name + ": " + input.Text + ">");
                    return;
                case Picker picker:
                    var pickerName = picker.Title ?? picker.AutomationId ?? "picker";
                    _pickers.Add((pickerName, picker));
                    // The chosen item is shown as the list shows it (its display binding).
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : picker.SelectedItem;
                    text.AppendLine(indent + "{" + pickerName + ": " + chosen + " | " + string.Join(", ", picker.Items) + "}");
                    return;
                case Switch toggle:
                    Tappable(text, indent, (toggle.IsToggled ? "(on) " : "(off) ") + (toggle.AutomationId ?? "switch"), () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Tappable(text, indent, (check.IsChecked ? "(x) " : "( ) ") + (check.AutomationId ?? "check"), () => check.IsChecked = !check.IsChecked);
                    return;
                case ActivityIndicator { IsRunning: true }:
                    text.AppendLine(indent + "(busy)");
                    return;
                case ListView list:
                    Rows(list, list.ItemsSource, list.ItemTemplate, text, indent, (item, index) => list.NotifyRowTapped(index, null));
                    return;
                case ItemsView items:
                    Rows(items, items.ItemsSource, items.ItemTemplate, text, indent, (item, index) => Select(items as SelectableItemsView, item));
                    return;
            }

            if (element is RefreshView { IsEnabled: true } refresh) _refreshes.Add(refresh);
            var tap = element is View view ? TapOf(view) : null;
            if (tap != null)
            {
                var inner = new StringBuilder();
                foreach (var child in Children(element)) Walk(child, inner, "");
                var lines = inner.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                if (lines.Length > 0 || element.AutomationId != null)
                {
                    // A tappable view without text (an icon) is known by its AutomationId.
                    Tappable(text, indent, lines.Length > 0 ? string.Join(" ", lines) : element.AutomationId, tap);
                    return;
                }
            }

            foreach (var child in Children(element)) Walk(child, text, indent);
        }

        /// <summary>
        /// Text in a traffic-light colour (a balance against its limit) says its colour.
        /// </summary>
        private static string Signal(Color color) =>
            color == null ? "" : color.Equals(Colors.Green) ? " (green)" : color.Equals(Colors.Orange) ? " (orange)" : color.Equals(Colors.Red) ? " (red)" : "";

        private static IEnumerable<Element> Children(Element element) =>
            ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>();

        private void Rows(Element owner, IEnumerable source, DataTemplate template, StringBuilder text, string indent, Action<object, int> tap)
        {
            var index = 0;
            foreach (var item in source ?? Array.Empty<object>())
            {
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
                var content = chosen?.CreateContent();
                var row = content is ViewCell cell ? cell.View : content as View;
                var line = new StringBuilder();
                if (row != null)
                {
                    row.BindingContext = item;
                    row.Parent = owner;
                    Walk(row, line, "");
                }

                var rowText = string.Join(" | ", line.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                var at = index;
                Tappable(text, indent + "- ", rowText.Length > 0 ? rowText : item?.ToString(), () => tap(item, at));
                if (row is SwipeView swipe) _swipes.Add((rowText, swipe));
                index++;
            }
        }

        private static void Select(SelectableItemsView items, object item)
        {
            if (items == null) return;
            if (items.SelectionMode == SelectionMode.Multiple)
            {
                var selected = items.SelectedItems.ToList();
                if (!selected.Remove(item)) selected.Add(item);
                items.UpdateSelectedItems(selected);
            }
            else
            {
                // A row tap sets SelectedItem even when SelectionMode is None, where a tap on a
                // phone selects nothing in such a list.
                items.SelectedItem = item;
            }
        }

        private static Action TapOf(View view) => TapOf(view, view.GestureRecognizers);

        private static Action TapOf(View view, IEnumerable<IGestureRecognizer> recognizers)
        {
            var taps = recognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps.Count == 0) return null;
            return () =>
            {
                // A phone sends a tap through the recognizer, which runs its command and Tapped event.
                var send = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
                // Each tap recognizer on the view fires once for one tap, whatever its
                // NumberOfTapsRequired or Buttons; a phone fires a recognizer only when the touch
                // matches them.
                foreach (var tap in taps) send!.Invoke(tap, new object[] { view, null });
            };
        }

        private string Tappable(StringBuilder text, string indent, string label, Action act)
        {
            if (string.IsNullOrWhiteSpace(label)) return null;
            _taps.Add((label.Trim(), act));
            text?.AppendLine(indent + "[" + label.Trim() + "]");
            return "[" + label.Trim() + "]";
        }

        /// <summary>
        /// Taps the dialog choice, button, tappable text or list row whose text matches.
        /// </summary>
        public bool Tap(string what)
        {
            var dialog = _dialogs.FirstOrDefault();
            if (dialog != null)
            {
                var choice = Match(dialog.Choices.Select(c => (c, c)), what);
                if (choice == null) return false;
                _dialogs.Remove(dialog);
                dialog.Answer.TrySetResult(choice);
                return true;
            }

            var act = Match(_taps.Select(t => (t.Text, t.Act)), what);
            act?.Invoke();
            return act != null;
        }

        /// <summary>
        /// Types into the dialog's answer, or into the entry whose placeholder matches.
        /// </summary>
        public bool Type(string what, string value)
        {
            var dialog = _dialogs.FirstOrDefault();
            if (dialog != null && dialog.Prompt)
            {
                dialog.Typed = value;
                return true;
            }

            var input = Match(_inputs.Select(i => (i.Text, i.Input)), what);
            if (input == null) return false;
            input.Text = value;
            (input as Entry)?.SendCompleted();
            return true;
        }

        public bool Pick(string what, string value)
        {
            var picker = Match(_pickers.Select(p => (p.Text, p.Picker)), what);
            if (picker == null) return false;
            var index = picker.Items.IndexOf(Match(picker.Items.Select(i => (i, i)), value));
            if (index < 0) return false;
            picker.SelectedIndex = index;
            return true;
        }

        /// <summary>
        /// Swipes the list row whose text matches and takes the action it reveals (a row's swipe
        /// item), as a user does.
        /// </summary>
        public bool Swipe(string what)
        {
            var row = Match(_swipes.Select(s => (s.Text, s.Row)), what);
            var item = row?.RightItems.Concat(row.LeftItems).FirstOrDefault(i => i.IsVisible);
            item?.OnInvoked();
            return item != null;
        }

        /// <summary>
        /// Pulls down the list on top to refresh it; false when no list there refreshes.
        /// </summary>
        public bool Pull()
        {
            var refresh = _refreshes.LastOrDefault();
            if (refresh == null) return false;
            // As the platform does: the pull keeps the bindings of IsRefreshing.
            ((IRefreshView)refresh).IsRefreshing = true;
            return true;
        }

        /// <summary>
        /// The Android dialog the app shows on top, if one is still open.
        /// </summary>
        private Android.App.AlertDialog AndroidDialog() =>
            Android.Host.Stubs.DeviceScreen.Items.Skip(_firstDeviceItem).Select(i => i.Source).OfType<Android.App.AlertDialog>().LastOrDefault(d => d.IsShowing);

        private static IEnumerable<Android.Views.View> Views(Android.Views.View view) =>
            view is Android.Views.ViewGroup group
                ? Enumerable.Range(0, group.ChildCount).SelectMany(i => Views(group.GetChildAt(i)))
                : view == null ? Enumerable.Empty<Android.Views.View>() : new[] { view };

        /// <summary>
        /// Back closes an open dialog with its cancel choice; false when there is none.
        /// </summary>
        public bool CloseDialog()
        {
            if (AndroidDialog() is Android.App.AlertDialog alert)
            {
                // Back cancels the Android dialog without pressing its buttons.
                alert.Dismiss();
                return true;
            }

            var dialog = _dialogs.FirstOrDefault();
            if (dialog == null) return false;
            _dialogs.Remove(dialog);
            // Back answers with the dialog's last choice, which is Cancel when the dialog has one;
            // for an action sheet without Cancel it is the destruction button or the last button,
            // where Android's back key picks none of the sheet's buttons.
            dialog.Answer.TrySetResult(dialog.Choices.LastOrDefault());
            return true;
        }

        private static T Match<T>(IEnumerable<(string Text, T Value)> candidates, string what)
        {
            var list = candidates.ToList();
            var exact = list.Where(c => string.Equals(c.Text, what, StringComparison.OrdinalIgnoreCase)).ToList();
            var found = exact.Count > 0 ? exact : list.Where(c => c.Text != null && c.Text.Contains(what, StringComparison.OrdinalIgnoreCase)).ToList();
            return found.Count > 0 ? found[0].Value : default;
        }

        private sealed class Dialog
        {
            public Dialog(string title, string message, string[] choices)
            {
                Title = title;
                Message = message;
                Choices = choices;
            }

            public string Title { get; }

            public string Message { get; }

            public string[] Choices { get; }

            public bool Prompt { get; init; }

            public string Typed { get; set; }

            public TaskCompletionSource<string> Answer { get; } = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }
}
