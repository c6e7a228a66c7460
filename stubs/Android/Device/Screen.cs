// The device: its text screen. After each input it shows the top activity's title and menu
// items and an expanded search field, then every visible view in tree order (texts, edit fields with their text or hint,
// buttons, check boxes and checkable images, spinner choices, each list row drawn through its
// adapter, the text, links and loaded resources of a web view, what a library view says it shows), then the open
// dialogs and popup windows, pickers, prompts, notifications, a copy to the clipboard and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static partial class Phone
    {
        /// <summary>The id name of a view, as the layouts write it, or null.</summary>
        public static string IdName(View view)
        {
            if (view.Id <= 0)
                return null;
            try
            {
                var (kind, name) = Android.Content.Res.Resources.System.NameOf(view.Id);
                return kind == "Id" ? name : null;
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return view.Id == Android.Resource.Id.Content ? "content" : null;
            }
        }

        /// <summary>What the screen shows now.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            var activity = TopActivity;
            if (activity == null)
            {
                text.AppendLine("(no app on the screen)");
            }
            else
            {
                var toolbar = (activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportToolbar;
                text.AppendLine("== " + (toolbar?.Title ?? activity.Title ?? activity.GetType().Name) + " ==");
                // The frame is laid out before it is drawn, so the toolbar shows what the layout told it (a record counter).
                LayOut(activity.ContentRoot);
                var items = MenuItems(activity).ToList();
                if (items.Count > 0)
                    text.AppendLine("menu: " + string.Join(" | ", items.Select(ItemText)));
                // An expanded action view (a search field) shows in the action bar.
                foreach (var expanded in items.Where(i => i.IsActionViewExpanded && i.ActionView != null))
                {
                    text.AppendLine("[" + expanded.TitleFormatted + "]");
                    LayOut(expanded.ActionView);
                    Draw(expanded.ActionView, text, 1);
                }
                if (_actionMode != null)
                    text.AppendLine("action mode: " + _actionMode.Title + " | " + string.Join(" | ", Items(_actionMode.Menu).Select(i => i.TitleFormatted?.ToString())));
                Draw(activity.ContentRoot, text, 0);
            }
            foreach (var dialog in _dialogs)
                DrawDialog(dialog, text);
            foreach (var popup in PopupWindow.Showing)
                DrawPopup(popup, text);
            foreach (var picker in Pickers())
                text.AppendLine("[picker] " + picker.Describe());
            if (PermissionRequest is var request && request != null)
                text.AppendLine("[permission] allow: " + string.Join(", ", request.Value.permissions) + " ? (grant | deny)");
            foreach (var notification in Notifications.Shown)
                text.AppendLine($"[notification {notification.Key}] {notification.Value}");
            // A copy shows its text once, as the system's copy confirmation does.
            if (_clipboard.PrimaryClip is var clip && clip != null && clip != _clipShown)
                text.AppendLine($"[copied] {clip.Description.Label}: {clip.GetItemAt(0).Text}");
            _clipShown = _clipboard.PrimaryClip;
            foreach (var toast in Toast.Shown.Skip(_toastsShown))
                text.AppendLine("[toast] " + toast);
            _toastsShown = Toast.Shown.Count;
            lock (OutsideIntents)
            {
                foreach (var intent in OutsideIntents.Skip(_intentsShown))
                    text.AppendLine("[opened] " + Describe(intent));
                _intentsShown = OutsideIntents.Count;
            }
            return text.ToString();
        }

        /// <summary>The pickers shown now: dialog fragments of the top activity whose Java side is a picker.</summary>
        internal static IEnumerable<IPicker> Pickers()
        {
            var activity = TopActivity as AndroidX.Fragment.App.FragmentActivity;
            var dialogs = _dialogs.OfType<IPicker>();
            if (activity == null)
                return dialogs;
            return Fragments(activity.SupportFragmentManager)
                .Select(f => f.Handle == IntPtr.Zero ? null : Java.Interop.JavaSide.Target(f.Handle) as IPicker)
                .Where(p => p != null)
                .Concat(dialogs);
        }

        static IEnumerable<AndroidX.Fragment.App.Fragment> Fragments(AndroidX.Fragment.App.FragmentManager manager)
        {
            foreach (var fragment in manager.Fragments)
            {
                yield return fragment;
                foreach (var child in Fragments(fragment.ChildFragmentManager))
                    yield return child;
            }
        }

        static int _toastsShown;
        static ClipData _clipShown;
        static int _intentsShown;

        /// <summary>An intent as opened; a chooser shows its title, the intent it was made for and the others it offers.</summary>
        static string Describe(Intent intent)
        {
            if (intent.Target != null)
                return $"chooser \"{intent.GetStringExtra("android.intent.extra.TITLE")}\": " + Describe(intent.Target)
                    + string.Concat((intent.Extras?.Get(Intent.ExtraInitialIntents) as IEnumerable<Android.OS.IParcelable> ?? Enumerable.Empty<Android.OS.IParcelable>())
                        .OfType<Intent>().Select(i => "\n  or " + Describe(i)));
            var target = intent;
            var parts = new List<string> { target.Component != null && target.Action != null ? target.Action + " " + target.Component.PackageName : target.Action ?? target.Component?.ClassName ?? "intent" };
            if (target.Data != null)
                parts.Add(target.Data.ToString());
            if (target.Package != null)
                parts.Add(target.Package);
            var extras = target.Extras;
            if (extras != null)
                foreach (var key in extras.KeySet())
                    parts.Add(key + "=" + (extras.Get(key) is string[] list ? string.Join(",", list) : extras.Get(key)));
            return string.Join(" ", parts);
        }

        /// <summary>An item's title; an item shown as a text view of its own (a record counter) shows that view's text.</summary>
        static string ItemText(IMenuItem item) =>
            item is MenuItemImpl shown && shown.ActionView is TextView view && !(view is EditText) && !string.IsNullOrEmpty(view.Text)
                && !shown.ShowAsAction.HasFlag(ShowAsAction.CollapseActionView) ? view.Text : item.TitleFormatted?.ToString() ?? item.ToString();

        internal static IEnumerable<IMenuItem> MenuItems(Activity activity)
        {
            var menu = activity.OptionsMenu;
            var toolbar = (activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportToolbar;
            return Items(menu).Concat(toolbar == null ? Enumerable.Empty<IMenuItem>() : Items(toolbar.Menu)).Where(i => i.IsVisible);
        }

        static IEnumerable<IMenuItem> Items(IMenu menu)
        {
            if (menu == null)
                yield break;
            for (int i = 0; i < menu.Size(); i++)
                yield return menu.GetItem(i);
        }

        static void DrawDialog(Dialog dialog, StringBuilder text)
        {
            text.AppendLine("[dialog] " + dialog.Title);
            if (dialog is AlertDialog alert)
            {
                if (!string.IsNullOrEmpty(alert.Message))
                    text.AppendLine("  " + alert.Message);
                for (int i = 0; i < alert.Items.Count; i++)
                    text.AppendLine($"  [{(alert.CheckedItems != null && alert.CheckedItems[i] ? "x" : " ")}] {alert.Items[i]}");
                foreach (var button in alert.Buttons.OrderBy(b => b.Key))
                    text.AppendLine("  (" + button.Value + ")");
            }
            if (dialog.ContentView != null)
            {
                LayOut(dialog.ContentView);
                Draw(dialog.ContentView, text, 1);
            }
        }

        static void DrawPopup(PopupWindow popup, StringBuilder text)
        {
            var window = popup.DecorView;
            if (window == null)
                return;
            text.AppendLine("[popup]");
            LayOut(window);
            Draw(window, text, 1);
        }

        static void Draw(View view, StringBuilder text, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var line = Line(view);
            if (line != null)
                text.Append(' ', depth * 2).AppendLine(line);
            if (view is AdapterView adapterView && !(view is Spinner) && adapterView.RawAdapter != null)
            {
                DrawRows(adapterView, text, depth + 1);
                return;
            }
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                {
                    // A closed drawer is off the screen.
                    var child = group.GetChildAt(i);
                    if (!(group is AndroidX.DrawerLayout.Widget.DrawerLayout drawer && !drawer.IsOpen && child == drawer.DrawerView))
                        Draw(child, text, depth + (line == null ? 0 : 1));
                }
        }

        /// <summary>Measures and lays out a view tree on the device's display, as a frame is drawn.</summary>
        static void LayOut(View root)
        {
            var width = View.MeasureSpec.MakeMeasureSpec(DisplayMetrics.WidthPixels, MeasureSpecMode.Exactly);
            var height = View.MeasureSpec.MakeMeasureSpec(DisplayMetrics.HeightPixels, MeasureSpecMode.Exactly);
            root.Measure(width, height);
            root.Layout(0, 0, DisplayMetrics.WidthPixels, DisplayMetrics.HeightPixels);
        }

        static void DrawRows(AdapterView list, StringBuilder text, int depth)
        {
            var adapter = list.RawAdapter;
            var rows = (list as ListView)?.RowViews;
            var first = list.FirstVisiblePosition;
            for (int position = 0; position < adapter.Count; position++)
            {
                // The list's row views begin at its first visible row.
                var row = rows != null && position >= first && position - first < rows.Count ? rows[position - first] : adapter.GetView(position, null, list);
                var rowText = new StringBuilder();
                Draw(row, rowText, 0);
                var flat = string.Join(" ", rowText.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
                text.Append(' ', depth * 2).AppendLine($"{position}: {flat}");
            }
        }

        static string Line(View view)
        {
            var id = IdName(view);
            var tag = id == null ? string.Empty : "#" + id + " ";
            switch (view)
            {
                case IShownView shown:
                    return tag + shown.ScreenText;
                // A toolbar of its own (a dialog's) shows its title and menu; the action bar's is the screen's header.
                case AndroidX.AppCompat.Widget.Toolbar bar when !string.IsNullOrEmpty(bar.Title) && (TopActivity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportToolbar != bar:
                    return tag + "== " + bar.Title + " ==" + (Items(bar.Menu).Any(i => i.IsVisible) ? " menu: " + string.Join(" | ", Items(bar.Menu).Where(i => i.IsVisible).Select(i => i.TitleFormatted?.ToString())) : string.Empty);
                case Android.Webkit.WebView web:
                    return tag + "web: " + web.PageText + string.Concat(web.Links.Select(l => $" [{l.Text} -> {l.Href}]"))
                        + (web.FindQuery == null ? string.Empty : $" (found \"{web.FindQuery}\": {web.ActiveMatch + 1} of {web.MatchCount})")
                        + string.Concat(web.LoadedResources.Select(r => $" {{{r.Url}{(r.Response?.Data is var data && data != null && data.CanSeek ? $": {data.Length} bytes from the app" : string.Empty)}}}"));
                case EditText edit:
                    return $"{tag}[{(string.IsNullOrEmpty(edit.Text) ? "(" + edit.Hint + ")" : edit.Text)}]";
                case CheckBox check:
                    return $"{tag}[{(check.Checked ? "x" : " ")}] {check.Text}";
                case Button button:
                    return $"{tag}({button.Text})";
                case TextView label:
                    return string.IsNullOrEmpty(label.Text) ? null : tag + label.Text;
                case ICheckable checkable:
                    return $"{tag}[{(checkable.Checked ? "x" : " ")}]";
                case Spinner spinner:
                    return spinner.RawAdapter == null || spinner.SelectedItemPosition < 0 ? tag + "<>" : $"{tag}<{spinner.SelectedItem}>";
                case AdapterView list:
                    return tag + "list:";
                default:
                    return id == null || view is ViewGroup ? null : tag.Trim();
            }
        }
    }

    /// <summary>A view of a library that tells the screen what it shows (a plot: its points).</summary>
    public interface IShownView
    {
        string ScreenText { get; }
    }
}
