// The device: its input. One command a line, as a user acts on the phone: tap a view by id name or
// visible text, long-tap, type into a field, tap or long-tap a list row, drag a row, follow a link
// in a web view, choose a menu item, back, open the drawer, answer a date or time picker, grant or
// deny a permission, set the location or the network, wait for posted work and background threads,
// rotate, run due jobs, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static partial class Phone
    {
        public const string Help =
            "tap <id|text> | longtap <id|text> | type <id> <text> | row <list id> <n> | longrow <list id> <n> | drag <list id> <n> | link <text> | " +
            "menu <item title|id> | back | drawer | " +
            "date <yyyy-MM-dd> | time <HH:mm> | grant | deny | location <lat> <lon> | network <off|wifi|mobile> | wait [seconds] | " +
            "rotate | jobs | screen | quit";

        /// <summary>
        /// Runs the main looper until no work is due and none comes in for the quiet time, at most
        /// for the given time; background threads post their results here.
        /// </summary>
        public static void RunLooper(double maxSeconds = 2, double quietSeconds = 0.3)
        {
            var end = DateTime.UtcNow.AddSeconds(maxSeconds);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (Looper.MainLooper.RunPending() > 0)
                    quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalSeconds >= quietSeconds && Looper.MainLooper.PendingCount == 0)
                    return;
                Thread.Sleep(20);
            }
        }

        /// <summary>Carries out one command line; returns false for quit.</summary>
        public static bool Execute(string line)
        {
            var parts = (line ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            // A drag lasts while the finger holds the row; any other input lifts it first.
            if (parts[0].ToLowerInvariant() != "drag")
                foreach (var root in _dialogs.Select(d => d.ContentView).Append(TopActivity?.ContentRoot))
                    foreach (var list in FindAll<View>(root).OfType<IDragList>())
                        list.Lift();
            switch (parts[0].ToLowerInvariant())
            {
                case "tap": Tap(argument, false); break;
                case "longtap": Tap(argument, true); break;
                case "type": Type(argument); break;
                case "row": Row(argument); break;
                case "longrow": LongRow(argument); break;
                case "drag": Drag(argument); break;
                case "link": Link(argument); break;
                case "menu": Menu(argument); break;
                case "back": Back(); break;
                case "drawer": Drawer(); break;
                case "date": AnswerPicker(argument); break;
                case "time": AnswerPicker(argument); break;
                case "grant": AnswerPermissions(true); break;
                case "deny": AnswerPermissions(false); break;
                case "location": SetLocation(argument); break;
                case "network": SetNetwork(argument); break;
                case "wait": var seconds = argument.Length > 0 ? double.Parse(argument, CultureInfo.InvariantCulture) : 5; RunLooper(seconds, seconds); return true;
                case "rotate": RecreateActivity(TopActivity ?? throw new InvalidOperationException("No activity")); break;
                case "jobs": Jobs?.Invoke(); break;
                case "screen": break;
                case "quit": return false;
                default: throw new ArgumentException("Unknown command; commands: " + Help);
            }
            RunLooper();
            return true;
        }

        /// <summary>Runs the due jobs of the job scheduler; set by its Java side when it is created.</summary>
        public static Action Jobs { get; set; }

        #region Finding views

        static View Root => _dialogs.LastOrDefault()?.ContentView ?? TopActivity?.ContentRoot;

        /// <summary>The visible view with this id name or this text, searched in the open dialog first, then in the popups shown (the newest first).</summary>
        public static View FindView(string key)
        {
            var popups = PopupWindow.Showing.Reverse().Select(p => (View)p.DecorView);
            foreach (var root in new[] { _dialogs.LastOrDefault()?.ContentView }.Concat(popups).Concat(new[] { TopActivity?.ContentRoot }))
            {
                var found = root == null ? null : Find(root, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        static View Find(View view, string key)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return null;
            if (IdName(view) == key || (view is TextView text && text.Text == key))
                return view;
            if (view is ViewGroup group && !(view is AdapterView))
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var found = Find(group.GetChildAt(i), key);
                    if (found != null)
                        return found;
                }
            return null;
        }

        #endregion

        #region Commands

        static void Tap(string key, bool longTap)
        {
            if (_dialogs.LastOrDefault() is AlertDialog alert)
            {
                var button = alert.Buttons.FirstOrDefault(b => b.Value == key);
                if (button.Value != null)
                {
                    alert.PerformButtonClick(button.Key);
                    return;
                }
                var item = alert.Items.ToList().IndexOf(key);
                if (item >= 0)
                {
                    alert.PerformItemClick(item);
                    return;
                }
            }
            var view = FindView(key) ?? throw new ArgumentException($"No view '{key}' on the screen");
            // As a touch does, the tap goes to the view, or up to the first of its parents that takes it.
            var target = view;
            while (target != null && !(longTap ? target.LongClickable : target.Clickable))
                target = target.Parent as View;
            // As on Android, a disabled view takes the tap and does nothing with it.
            if (!(target ?? view).Enabled)
                return;
            if (longTap)
                (target ?? view).PerformLongClick();
            else
                (target ?? view).PerformClick();
        }

        static void Type(string argument)
        {
            var parts = argument.Split(' ', 2);
            // The query field of an expanded search item is named by the item.
            var searchItem = TopActivity == null ? null : MenuItems(TopActivity).FirstOrDefault(i => i.IsActionViewExpanded && Matches(i, parts[0]));
            var view = FindView(parts[0]) as EditText ?? (searchItem?.ActionView as SearchView)?.QueryTextView
                ?? throw new ArgumentException($"No edit field '{parts[0]}' on the screen");
            view.Text = parts.Length > 1 ? parts[1] : string.Empty;
        }

        static void Row(string argument)
        {
            var parts = argument.Split(' ', 2);
            var list = FindView(parts[0]) as AdapterView ?? throw new ArgumentException($"No list '{parts[0]}' on the screen");
            list.PerformItemClick(int.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        static void LongRow(string argument)
        {
            var parts = argument.Split(' ', 2);
            var list = FindView(parts[0]) as AdapterView ?? throw new ArgumentException($"No list '{parts[0]}' on the screen");
            list.PerformItemLongClick(int.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>Moves the row that the app started dragging (after a long tap) to the row given, and lifts the finger.</summary>
        static void Drag(string argument)
        {
            var parts = argument.Split(' ', 2);
            var list = FindView(parts[0]) as IDragList ?? throw new ArgumentException($"No list with draggable rows '{parts[0]}' on the screen");
            list.DragTo(int.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>Taps the link with this text (or address) in a web view on the screen.</summary>
        static void Link(string key)
        {
            var roots = new[] { _dialogs.LastOrDefault()?.ContentView, TopActivity?.ContentRoot };
            var web = roots.SelectMany(FindAll<Android.Webkit.WebView>).FirstOrDefault(w => w.Visibility == ViewStates.Visible && w.Links.Any(l => l.Text == key || l.Href == key))
                ?? throw new ArgumentException($"No link '{key}' on the screen");
            web.FollowLink(web.Links.First(l => l.Text == key || l.Href == key).Href);
        }

        static void Menu(string key)
        {
            if (_actionMode != null)
            {
                var modeItem = Items(_actionMode.Menu).FirstOrDefault(i => Matches(i, key));
                if (modeItem != null)
                {
                    _actionMode.PerformItemClick(modeItem);
                    return;
                }
            }
            // The toolbar of the open dialog first.
            foreach (var bar in FindAll<AndroidX.AppCompat.Widget.Toolbar>(_dialogs.LastOrDefault()?.ContentView))
            {
                var barItem = Items(bar.Menu).FirstOrDefault(i => i.IsVisible && Matches(i, key));
                if (barItem != null)
                {
                    if (!bar.PerformMenuItemClick(barItem))
                        (barItem as MenuItemImpl)?.PerformClick();
                    return;
                }
            }
            var activity = TopActivity ?? throw new InvalidOperationException("No activity");
            var toolbar = (activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportToolbar;
            var item = Items(activity.OptionsMenu).FirstOrDefault(i => Matches(i, key));
            // An item shown as a view of its own (not a collapsed search field) is that view: a tap clicks it.
            if (item is MenuItemImpl shown && shown.ActionView != null && !shown.ShowAsAction.HasFlag(ShowAsAction.CollapseActionView))
            {
                shown.ActionView.PerformClick();
                return;
            }
            if (item != null)
            {
                if (!activity.OnOptionsItemSelected(item))
                    (item as MenuItemImpl)?.PerformClick();
                ExpandCollapsible(item);
                return;
            }
            item = toolbar == null ? null : Items(toolbar.Menu).FirstOrDefault(i => Matches(i, key));
            if (item == null)
                throw new ArgumentException($"No menu item '{key}'");
            if (!toolbar.PerformMenuItemClick(item))
                (item as MenuItemImpl)?.PerformClick();
            ExpandCollapsible(item);
        }

        /// <summary>As Android's menu does, an item with a collapsible action view expands it, whoever handled the tap.</summary>
        static void ExpandCollapsible(IMenuItem item)
        {
            if (item is MenuItemImpl impl && impl.ShowAsAction.HasFlag(ShowAsAction.CollapseActionView))
                impl.ExpandActionView();
        }

        static bool Matches(IMenuItem item, string key)
        {
            if (item.TitleFormatted?.ToString() == key)
                return true;
            try
            {
                return Android.Content.Res.Resources.System.NameOf(item.ItemId).name == key;
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return false;
            }
        }

        /// <summary>Back: the open dialog, then the action mode, then the activity.</summary>
        public static void Back()
        {
            if (_dialogs.LastOrDefault() is Dialog dialog)
            {
                dialog.PerformBack();
                return;
            }
            if (_actionMode != null)
            {
                _actionMode.Finish();
                return;
            }
            (TopActivity ?? throw new InvalidOperationException("No activity")).OnBackPressed();
        }

        static void Drawer()
        {
            var drawer = FindAll<AndroidX.DrawerLayout.Widget.DrawerLayout>(TopActivity?.ContentRoot).FirstOrDefault()
                ?? throw new ArgumentException("No drawer on the screen");
            drawer.OpenDrawer(drawer.DrawerView);
        }

        static System.Collections.Generic.IEnumerable<T> FindAll<T>(View view) where T : View
        {
            if (view is T match)
                yield return match;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var found in FindAll<T>(group.GetChildAt(i)))
                        yield return found;
        }

        /// <summary>Answers the picker shown now (a dialog fragment whose Java side is a picker).</summary>
        static void AnswerPicker(string value)
        {
            var picker = Pickers().LastOrDefault() ?? throw new InvalidOperationException("No picker on the screen");
            picker.Answer(value);
        }

        static void SetLocation(string argument)
        {
            var parts = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Location = (double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture),
                DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }

        static void SetNetwork(string state)
        {
            NetworkConnected = state != "off";
            NetworkWifi = state == "wifi";
        }

        #endregion
    }

    /// <summary>A list of a library whose rows can be dragged to another place.</summary>
    public interface IDragList
    {
        /// <summary>Moves the row being dragged to position and ends the drag.</summary>
        void DragTo(int position);

        /// <summary>The finger lifts without moving the row: the drag ends.</summary>
        void Lift();
    }

    /// <summary>What the device needs of a picker shown on its screen: a description and an answer.</summary>
    public interface IPicker
    {
        string Describe();
        void Answer(string value);
    }
}
