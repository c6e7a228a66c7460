// Stand-in for AndroidX.Core (ContextCompat, ActivityCompat, NotificationCompat,
// NotificationManagerCompat, ViewCompat, HandlerCompat, TextViewCompat and
// AccessibilityNodeInfoCompat) and for the notification types of Android.App that its builder
// makes. Permissions are asked of the device (ContextCompat.GrantedPermissions); a notification
// posted goes to the device's notification list, unless the device has not granted the
// permission to post notifications (Android 13 and later).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;

namespace AndroidX.Core.Content
{
    [Register("androidx/core/content/ContextCompat", DoNotGenerateAcw = true)]
    public class ContextCompat : Java.Lang.Object
    {
        static readonly HashSet<string> _granted = new HashSet<string>();

        protected ContextCompat() { }

        /// <summary>The runtime permissions the device has granted the app (Manifest.Permission names); the device sets them.</summary>
        public static ISet<string> GrantedPermissions
        {
            get
            {
                lock (_granted)
                    return new HashSet<string>(_granted);
            }
            set
            {
                lock (_granted)
                {
                    _granted.Clear();
                    if (value != null)
                        _granted.UnionWith(value);
                }
            }
        }

        /// <summary>Grants or revokes one permission (the device does it when the user answers a request).</summary>
        public static void SetPermissionGranted(string permission, bool granted)
        {
            lock (_granted)
            {
                if (granted)
                    _granted.Add(permission);
                else
                    _granted.Remove(permission);
            }
        }

        /// <summary>
        /// The context is ignored, and the answer comes only from the stub's shared set. The
        /// AndroidX method asks the platform about the context's own package.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            if (permission == null)
                throw new ArgumentNullException(nameof(permission), "permission must be non-null");
            lock (_granted)
                return _granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>
        /// A null context falls back to the system resources in this stub. The AndroidX method
        /// calls the context and so fails on null; it also applies the context's theme.
        /// </summary>
        public static int GetColor(Context context, int id) => (context?.Resources ?? Resources.System).GetColor(id);

        /// <summary>
        /// The same null fallback applies here, unlike AndroidX, where a null context fails.
        /// </summary>
        public static Drawable GetDrawable(Context context, int id) => Drawable.FromResource(context?.Resources ?? Resources.System, id);

        public static string GetString(Context context, int id) => (context?.Resources ?? Resources.System).GetString(id);
    }
}

namespace AndroidX.Core.App
{
    [Register("androidx/core/app/ActivityCompat", DoNotGenerateAcw = true)]
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        protected ActivityCompat() { }

        /// <summary>Asks the device's user for the permissions; the answer reaches the activity's OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) =>
            activity.RequestPermissions(permissions, requestCode);
    }

    [Register("androidx/core/app/NotificationCompat", DoNotGenerateAcw = true)]
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityDefault = 0;
        public const int PriorityLow = -1;
        public const int PriorityMin = -2;
        public const int PriorityHigh = 1;
        public const int PriorityMax = 2;

        protected NotificationCompat() { }

        [Register("androidx/core/app/NotificationCompat$Style", DoNotGenerateAcw = true)]
        public abstract class Style : Java.Lang.Object
        {
            protected Style() { }

            internal abstract void Apply(Notification notification);
        }

        [Register("androidx/core/app/NotificationCompat$BigTextStyle", DoNotGenerateAcw = true)]
        public class BigTextStyle : Style
        {
            string _bigText;
            string _title;
            string _summary;

            public BigTextStyle() { }

            public BigTextStyle BigText(string cs)
            {
                _bigText = cs;
                return this;
            }

            public BigTextStyle SetBigContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public BigTextStyle SetSummaryText(string cs)
            {
                _summary = cs;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                notification.BigText = _bigText;
                if (_title != null)
                    notification.BigContentTitle = _title;
                if (_summary != null)
                    notification.SummaryText = _summary;
            }
        }

        /// <summary>Collects a notification's content and settings; Build makes the notification.</summary>
        [Register("androidx/core/app/NotificationCompat$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            string _channelId;
            string _title;
            string _text;
            Style _style;
            int _smallIcon;
            int _color;
            bool _autoCancel;
            bool _localOnly;
            bool _showWhen = true;
            bool _ongoing;
            int _priority;
            Android.Net.Uri _sound;
            PendingIntent _contentIntent;

            public Builder(Context context, string channelId)
            {
                _context = context;
                _channelId = channelId;
            }

            public Builder SetChannelId(string channelId)
            {
                _channelId = channelId;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text = text;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                _style = style;
                return this;
            }

            /// <summary>The small icon; a drawable resource of the app, which must exist.</summary>
            public Builder SetSmallIcon(int icon)
            {
                // Checking the resource kind here, and throwing at this call, is the stub's own
                // behaviour. The AndroidX builder stores the id as given.
                var (kind, _) = Resources.System.NameOf(icon);
                if (kind != "Drawable" && kind != "Mipmap")
                    throw new Resources.NotFoundException($"Drawable resource ID #0x{icon:x} is a {kind}");
                _smallIcon = icon;
                return this;
            }

            public Builder SetColor(int argb)
            {
                _color = argb;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _autoCancel = autoCancel;
                return this;
            }

            public Builder SetLocalOnly(bool b)
            {
                _localOnly = b;
                return this;
            }

            public Builder SetShowWhen(bool show)
            {
                _showWhen = show;
                return this;
            }

            public Builder SetOngoing(bool ongoing)
            {
                _ongoing = ongoing;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                _priority = pri;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                _sound = sound;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _contentIntent = intent;
                return this;
            }

            public Notification Build()
            {
                // When is stamped at Build in this stub. The AndroidX builder sets it when the
                // builder is constructed, so two builds from one builder differ here but not
                // there.
                var notification = new Notification
                {
                    ChannelId = _channelId,
                    Title = _title,
                    Text = _text,
                    SmallIcon = _smallIcon,
                    Color = _color,
                    AutoCancel = _autoCancel,
                    LocalOnly = _localOnly,
                    ShowWhen = _showWhen,
                    Ongoing = _ongoing,
                    Priority = _priority,
                    Sound = _sound,
                    ContentIntent = _contentIntent,
                    When = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                };
                _style?.Apply(notification);
                return notification;
            }
        }
    }

    /// <summary>Posts notifications to the device's notification list.</summary>
    [Register("androidx/core/app/NotificationManagerCompat", DoNotGenerateAcw = true)]
    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        const string PostNotificationsPermission = "android.permission.POST_NOTIFICATIONS";

        NotificationManagerCompat(Context context) { Context = context; }

        public Context Context { get; }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat(context);

        /// <summary>False on Android 13 and later while the device has not granted the permission to post notifications.</summary>
        public bool AreNotificationsEnabled() =>
            Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu
            || AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Context, PostNotificationsPermission) == Permission.Granted;

        /// <summary>Shows the notification under its id (replacing one with the same id); dropped, as on Android, when notifications are not allowed.</summary>
        public void Notify(int id, Notification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (!AreNotificationsEnabled())
                return;
            // No check is made that the channel id names a created channel, so the notification is
            // shown anyway. Android 8 and later drops a notification posted to an unknown channel.
            // Only the title and text lines from ToString reach the device's list.
            Device.Phone.Notifications.Show(id, notification.ToString());
        }

        public void Cancel(int id) => Device.Phone.Notifications.Cancel(id);
    }
}

namespace AndroidX.Core.View
{
    [Register("androidx/core/view/ViewCompat", DoNotGenerateAcw = true)]
    public class ViewCompat : Java.Lang.Object
    {
        protected ViewCompat() { }

        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;

        public static float GetElevation(Android.Views.View view) => view.Elevation;

        public static int GenerateViewId() => Android.Views.View.GenerateViewId();
    }
}

namespace AndroidX.Core.OS
{
    [Register("androidx/core/os/HandlerCompat", DoNotGenerateAcw = true)]
    public sealed class HandlerCompat : Java.Lang.Object
    {
        HandlerCompat() { }

        /// <summary>A handler on the looper; posts to it are not held back by layout, which the device does not do anyway.</summary>
        public static Handler CreateAsync(Looper looper) => new Handler(looper ?? throw new ArgumentNullException(nameof(looper)));
    }
}

namespace AndroidX.Core.Widget
{
    [Register("androidx/core/widget/TextViewCompat", DoNotGenerateAcw = true)]
    public sealed class TextViewCompat : Java.Lang.Object
    {
        TextViewCompat() { }

        public static void SetTextAppearance(Android.Widget.TextView textView, int resId) => textView.SetTextAppearance(resId);

        public static int GetMaxLines(Android.Widget.TextView textView) => textView.MaxLines;
    }
}

namespace AndroidX.Core.View.Accessibility
{
    [Register("androidx/core/view/accessibility/AccessibilityNodeInfoCompat", DoNotGenerateAcw = true)]
    public class AccessibilityNodeInfoCompat : Java.Lang.Object
    {
        protected AccessibilityNodeInfoCompat(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Android.App
{
    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    /// <summary>A notification channel: its id, name, importance and description.</summary>
    [Register("android/app/NotificationChannel", DoNotGenerateAcw = true)]
    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; set; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public bool ShowBadge { get; set; } = true;

        public override string ToString() => $"NotificationChannel {{ id={Id}, name={Name}, importance={Importance} }}";
    }

    /// <summary>A notification as the builder made it: its channel, title, texts and settings.</summary>
    [Register("android/app/Notification", DoNotGenerateAcw = true)]
    public class Notification : Java.Lang.Object
    {
        internal Notification() { }

        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string BigText { get; internal set; }
        public string BigContentTitle { get; internal set; }
        public string SummaryText { get; internal set; }
        public int SmallIcon { get; internal set; }
        public int Color { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public bool LocalOnly { get; internal set; }
        public bool ShowWhen { get; internal set; }
        public bool Ongoing { get; internal set; }
        public int Priority { get; internal set; }
        public Android.Net.Uri Sound { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public long When { get; internal set; }

        /// <summary>The title and the text (the big text when there is one), a line each.</summary>
        public override string ToString() =>
            string.Join("\n", new[] { BigContentTitle ?? Title, BigText ?? Text }.Where(s => !string.IsNullOrEmpty(s)));
    }
}
