/*
 * Static helpers shared across the app. They cover display unit conversion and window size,
 * storage checks, the device country, toasts and notifications, theme-dependent colors and dialog
 * styles, and two-step bitmap decoding. They also launch companion apps or their store pages and
 * check whether currency rates are up to date. Many helpers branch on Build.VERSION.SdkInt and use
 * the process-wide Application.Context rather than a caller's context. Theme choices follow
 * Options.UserTheme. The rate check can start an update job as a side effect.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Dialogs;
using ru.meldenix.customs.handbook.Update;

using System;
using System.Threading.Tasks;

using Dialog = Android.App.Dialog;

namespace ru.meldenix.customs.handbook.Utils
{
    public static class Tools
    {
        /// <summary>
        /// Set when the class is first used, from the app_name string resource; it names the
        /// notification channel and serves as its description.
        /// </summary>
        public static readonly string Tag = Tools.GetApplicationName(Application.Context);

        private static Context AppCommon
        {
            get => global::Android.App.Application.Context;
        }

        public static float DpToPx(float value)
        {
            // ApplyDimension multiplies by the display density, so 15 dp gives 30 px at density 2.
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, value, AppCommon.Resources?.DisplayMetrics);
        }

        public static float PxToDp(float value)
        {
            // Divides by the display density. For example, 30 gives 15 on a screen of density 2.
            return value / (AppCommon.Resources?.DisplayMetrics?.Density ?? 1f);
        }

        public static string GetApplicationName(Context context)
        {
            // Reads the localized app_name resource, so the result follows the current locale.
            return context.GetString(Resource.String.app_name);
        }

        public static bool IsSDCardAccessible()
        {
            try
            {
                // Only a fully mounted, writable state counts; a read-only mount or any exception
                // gives false.
                return global::Android.OS.Environment.ExternalStorageState.Equals(global::Android.OS.Environment.MediaMounted);
            }
            catch
            {
                return false;
            }
        }

        public static bool IsEnoughSpace(string path, int minFreeSpace)
        {
            StatFs statFs;
            try
            {
                // StatFs throws for a path it cannot query, and that case is reported as not
                // enough space.
                statFs = new StatFs(path);
            }
            catch
            {
                return false; // Если невозможно вычислить объем, считаем, что свободного места нет
            }

            long free;
            // Below API 18 only the int getters exist; their product is computed in long after
            // widening, so large volumes do not overflow.
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.JellyBeanMr2)
            {
                long availableBlocks = statFs.AvailableBlocks;
                long blockSize = statFs.BlockSize;
                free = availableBlocks * blockSize;
            }
            else
            {
                free = statFs.AvailableBlocksLong * statFs.BlockSizeLong;
            }

            // minFreeSpace is in whole MiB and the test is strict: exactly 100 MiB free with a
            // minimum of 100 returns false.
            return (free / 1048576) > minFreeSpace;
        }

        public static Point GetWindowSize()
        {
            // Uses the application context's window manager, so the size belongs to the default
            // display and not to any particular activity window.
            IWindowManager windowManager = AppCommon.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            Point result = new Point();
            // Up to API 29 the deprecated Display.GetSize is used; later versions work from
            // WindowMetrics.
            if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.Q)
            {
                windowManager.DefaultDisplay.GetSize(result);
            }
            else
            {
                WindowMetrics metrics = windowManager.CurrentWindowMetrics;
                // https://developer.android.com/reference/android/view/WindowMetrics
                // https://developer.android.com/reference/android/view/WindowInsets
                Insets insets = metrics.WindowInsets.GetInsetsIgnoringVisibility(WindowInsets.Type.NavigationBars() | WindowInsets.Type.DisplayCutout());
                // Insets are taken ignoring visibility, so the navigation bar and cutout are
                // subtracted even while hidden. For example, bounds 1080x2400 with a 126 px bottom
                // bar give 1080x2274.
                int horizontalInsets = insets.Right + insets.Left;
                int verticalInsets = insets.Top + insets.Bottom;
                result.X = metrics.Bounds.Width() - horizontalInsets;
                result.Y = metrics.Bounds.Height() - verticalInsets;
            }
            return result;
        }

        public static DisplayMetrics GetDisplayMetrics(FragmentActivity activity)
        {
            DisplayMetrics displayMetrics = new DisplayMetrics();
            if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.Q)
            {
                activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            }
            else
            {
                // On API 30 and up only Density, WidthPixels and HeightPixels are filled; the
                // other metrics fields stay at their defaults.
                displayMetrics.Density = Android.App.Application.Context.Resources.DisplayMetrics.Density;
                // https://developer.android.com/reference/android/view/WindowMetrics
                // https://developer.android.com/reference/android/view/WindowInsets
                WindowMetrics metrics = activity.WindowManager.CurrentWindowMetrics;
                // Unlike GetWindowSize, this subtracts all system bars, the status bar included,
                // and does not subtract the cutout.
                Insets insets = metrics.WindowInsets.GetInsetsIgnoringVisibility(WindowInsets.Type.SystemBars());
                displayMetrics.WidthPixels = metrics.Bounds.Width() - insets.Left - insets.Right;
                displayMetrics.HeightPixels = metrics.Bounds.Height() - insets.Top - insets.Bottom;
            }
            return displayMetrics;
        }

        public static string GetDeviceCountryCode(Context context)
        {
            string countryCode;

            // Sources are tried in order: SIM, then network, then device locale. Only a two-letter
            // code is accepted, and it is returned upper-cased, so "ru" becomes "RU".
            TelephonyManager telephonyManager = TelephonyManager.FromContext(context);
            if (telephonyManager != null)
            {
                // SIM country code
                countryCode = telephonyManager.SimCountryIso;
                if (countryCode != null && countryCode.Length == 2)
                {
                    return countryCode.ToUpper();
                }

                // Network country code
                countryCode = telephonyManager.NetworkCountryIso;
                if (countryCode != null && countryCode.Length == 2)
                {
                    return countryCode.ToUpper();
                }
            }

            // Device country code
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
            {
                // From API 24 the first locale in the user's list is used; earlier versions read
                // the single configured locale.
                countryCode = context.Resources.Configuration.Locales.Get(0).Country;
            }
            else
            {
                countryCode = context.Resources.Configuration.Locale.Country;
            }

            if (countryCode.Length == 2)
            {
                return countryCode.ToUpper();
            }

            // Reached when no source gave two letters, for example a locale with an empty country.
            return null;
        }

        public static void KillCurrentProcess(int status)
        {
            // The process is killed by its own PID first, and JavaSystem.Exit with the given
            // status follows.
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            global::Java.Lang.JavaSystem.Exit(status);
        }

        public static void ShowToast(Context context, string message, int durationSec) // durationSec означает длительность показа в секундах
        {
            // Short durations and devices below API 27 use a repeated system toast; longer
            // durations on API 27 and up use CustomToastPopup instead.
            if (durationSec <= 3 || (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.OMr1)
            {
                // Below API 27 the toast is short and re-shown every 1000 ms; otherwise it is long
                // and re-shown every 3500 ms. In both cases it is cancelled when the countdown of
                // durationSec * 1000 ms ends.
                Toast toast = Toast.MakeText(context, message, (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.OMr1 ? ToastLength.Short : ToastLength.Long);
                CountDown toastTimer = new CountDown(durationSec * 1000, (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.OMr1 ? 1000 : 3500);
                toastTimer.Tick += delegate (long millisUntilFinished)
                {
                    toast.Show();
                };
                toastTimer.Finish += delegate ()
                {
                    toast.Cancel();
                };
                toastTimer.Start();
                return;
            }
            CustomToastPopup toastPopup = new CustomToastPopup(context, message, durationSec);
            toastPopup.Show();
        }

        public static void ShowNotify(int notifyId, string title, string message)
        {
            // On API 33 and up, without the notification permission the call returns quietly and
            // nothing is shown.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu && ContextCompat.CheckSelfPermission(AppCommon, Android.Manifest.Permission.PostNotifications) != Permission.Granted)
            {
                return;
            }
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O)
            {
                // On API 26 and up the fixed "Legislation" channel is created on every call, with
                // low importance so it makes no sound. It must exist before the builder below uses
                // that channel id.
                NotificationChannel notificationChannel = new NotificationChannel("Legislation", Tag, NotificationImportance.Low)
                {
                    Description = Tag
                };
                NotificationManager notificationManager = (NotificationManager)AppCommon.GetSystemService(Java.Lang.Class.FromType(typeof(NotificationManager)));
                notificationManager?.CreateNotificationChannel(notificationChannel);
            }
            // BigTextStyle lets long messages expand, auto-cancel removes the notification when
            // tapped, and the accent color follows the user theme.
            Notification notification = new NotificationCompat.Builder(AppCommon, "Legislation")
                .SetContentTitle(title)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(message))
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetChannelId("Legislation")
                .SetSound(null)
                .SetSmallIcon(Resource.Drawable.notify_icon_white)
                .SetShowWhen(true)
                .SetColor(new Android.Graphics.Color(ThemeBackgroundColor(AppCommon)))
                .SetLocalOnly(true)
                .Build();

            NotificationManagerCompat notifyManagerCompat = NotificationManagerCompat.From(AppCommon);
            // Posting again with the same notifyId replaces the earlier notification instead of
            // adding a new one.
            notifyManagerCompat.Notify(notifyId, notification);
        }

        public static int ThemeBackgroundColor(Context context)
        {
            int resId;
            // Each user theme maps to its own color resource; any value other than the two named
            // ones falls to the default color.
            switch (Options.UserTheme)
            {
                case UserThemeFlags.utBlue:
                    resId = Resource.Color.NotifyBlueTeal_700;
                    break;
                case UserThemeFlags.utTeal:
                    resId = Resource.Color.NotifyRedTeal_700;
                    break;
                default:
                    resId = Resource.Color.NotifyRedWhite_700;
                    break;
            }
            return ContextCompat.GetColor(context, resId);
        }

        public static int DatePickerColor(Context context)
        {
            TypedValue typedValue = new TypedValue();
            // If the theme is null or the attribute does not resolve, typedValue.Data stays 0, and
            // 0 is returned.
            context.Theme?.ResolveAttribute(Resource.Attribute.datePickerItemColor, typedValue, true);
            return typedValue.Data;
        }

        public static int AlertDialogColorTheme()
        {
            // Returns a dialog style matching the user theme on API 21 and up; the fallback 0
            // makes AlertDialog.Builder use its default theme.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                switch (Options.UserTheme)
                {
                    case UserThemeFlags.utBlue:
                        return Resource.Style.FontDark_DialogBlueTeal;
                    case UserThemeFlags.utTeal:
                        return Resource.Style.FontDark_DialogRedTeal;
                    default:
                        return Resource.Style.FontDark_DialogRedWhite;
                }
            }
            return 0;
        }

        public static int DateDialogColorTheme()
        {
            // Same mapping as AlertDialogColorTheme, but with the date-dialog styles; it returns 0
            // below API 21.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                switch (Options.UserTheme)
                {
                    case UserThemeFlags.utBlue:
                        return Resource.Style.PrimaryBlueTeal_Dialog;
                    case UserThemeFlags.utTeal:
                        return Resource.Style.PrimaryRedTeal_Dialog;
                    default:
                        return Resource.Style.PrimaryRedWhite_Dialog;
                }
            }
            return 0;
        }

        public static Android.Text.ISpanned FromHtml(string html)
        {
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
            {
                // Legacy mode on API 24 and up keeps the parsing used by the older overload below,
                // so both paths render the same HTML the same way.
                return global::Android.Text.Html.FromHtml(html, FromHtmlOptions.ModeLegacy);
            }
            return global::Android.Text.Html.FromHtml(html);
        }

        /// <summary>
        /// First step of the two-step load: only the image bounds are decoded, and the options
        /// returned must be passed into LoadScaledDownBitmapForDisplayAsync.
        /// </summary>
        public static async Task<global::Android.Graphics.BitmapFactory.Options> GetBitmapOptionsOfImageAsync(Context context, int resourceId)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            // No pixels are allocated here; the decoder only fills OutWidth and OutHeight on the
            // options object.
            await global::Android.Graphics.BitmapFactory.DecodeResourceAsync(context.Resources, resourceId, options);
            return options;
        }

        /// <summary>
        /// The options object from the bounds step is changed in place and then used to decode the
        /// real pixels at the reduced sample size.
        /// </summary>
        public static async Task<global::Android.Graphics.Bitmap?> LoadScaledDownBitmapForDisplayAsync(Context context, global::Android.Graphics.BitmapFactory.Options options, int reqWidth, int reqHeight, int resourceId)
        {
            // Calculate inSampleSize
            options.InSampleSize = Tools.CalculateInSampleSize(options, reqWidth, reqHeight);
            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false; // !!! Обязательно к выполнению !!!
            // If set to true, the decoder will return null (no bitmap), but the out... fields will still be set, allowing the caller to query the bitmap without having to allocate the memory for its pixels.
            return await global::Android.Graphics.BitmapFactory.DecodeResourceAsync(context.Resources, resourceId, options);
        }

        /// <summary>
        /// Synchronous twin of GetBitmapOptionsOfImageAsync, with the same bounds-only decode.
        /// </summary>
        public static global::Android.Graphics.BitmapFactory.Options GetBitmapOptionsOfImage(Context context, int resourceId)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            global::Android.Graphics.BitmapFactory.DecodeResource(context.Resources, resourceId, options);
            return options;
        }

        /// <summary>
        /// Synchronous twin of LoadScaledDownBitmapForDisplayAsync; it changes the passed options
        /// in place the same way.
        /// </summary>
        public static global::Android.Graphics.Bitmap? LoadScaledDownBitmapForDisplay(Context context, global::Android.Graphics.BitmapFactory.Options options, int reqWidth, int reqHeight, int resourceId)
        {
            // Calculate inSampleSize
            options.InSampleSize = Tools.CalculateInSampleSize(options, reqWidth, reqHeight);
            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false; // !!! Обязательно к выполнению !!!
            // If set to true, the decoder will return null (no bitmap), but the out... fields will still be set, allowing the caller to query the bitmap without having to allocate the memory for its pixels.
            return global::Android.Graphics.BitmapFactory.DecodeResource(context.Resources, resourceId, options);
        }

        public static bool IsNightModeActive(Context context)
        {
            // Для Android SDK < 29 темная тема не поддерживается
            return ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q) && Options.SupportDarkTheme && context.Resources != null && context.Resources.Configuration != null && ((int)context.Resources.Configuration.UiMode & (int)UiMode.NightMask) == (int)UiMode.NightYes;
        }

        /// <summary>
        /// Picks the largest power of two that keeps both halved sides above the requested size.
        /// For example, a 2000x1000 image with a request of 500x250 starts from halves 1000 and
        /// 500; 1 passes, so the size becomes 2, and then 500/2 is not above 250, so the result is
        /// 2 and the image decodes at 1000x500.
        /// </summary>
        public static int CalculateInSampleSize(global::Android.Graphics.BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1;
            // An image already within the requested size in both dimensions keeps a sample size of
            // 1.
            if (height > reqHeight || width > reqWidth)
            {
                // Calculate ratios of height and width to requested height and width
                int halfHeight = (int)(height / 2f);
                int halfWidth = (int)(width / 2f);
                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while (halfHeight / inSampleSize > reqHeight && halfWidth / inSampleSize > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return (int)inSampleSize;
        }

        /// <summary>
        /// Opens the companion app with the link, or offers to download it when it is not
        /// installed; every exception is swallowed, so a failure has no visible effect.
        /// </summary>
        public static void OpenLegislationApp(Context context, string link)
        {
            PackageManager packageManager = context.PackageManager;
            try
            {
                // The launch intent is null when the package is not installed, or has no launcher
                // activity, and that leads to the download prompt.
                Intent? canIntent = packageManager.GetLaunchIntentForPackage(CommonConstants.LegislationAppId);
                if (canIntent == null)
                {
                    // The dialog needs a context that can show windows, such as an activity; with
                    // another context Show throws, and the catch below hides that.
                    AlertDialog.Builder builder = new AlertDialog.Builder(context, Tools.AlertDialogColorTheme());
                    builder.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
                    builder.SetTitle(Resource.String.attention);
                    builder.SetMessage(Resource.String.legislationDoesNotInstalled);
                    builder.SetPositiveButton(Resource.String.actionDownload, delegate (object? sender, DialogClickEventArgs e)
                    {
                        Tools.OpenAppRating(context, CommonConstants.LegislationAppId);
                    });
                    // The cancel button only closes the dialog.
                    builder.SetNegativeButton(Resource.String.actionCancel, delegate (object? sender, DialogClickEventArgs e)
                    {

                    });
                    Dialog legislationInstallDialog = builder.Create();
                    legislationInstallDialog.Show();
                    return;
                }
                // NewTask lets the app start from a context that is not an activity, and ClearTop
                // reuses a running instance of the activity.
                canIntent.AddFlags(ActivityFlags.NewTask);
                canIntent.AddFlags(ActivityFlags.ClearTop);
                // The link travels in ExtraText for the companion app to read.
                canIntent.PutExtra(Intent.ExtraText, link);
                context.StartActivity(canIntent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as OpenLegislationApp, using the other companion package and its own "not
        /// installed" message.
        /// </summary>
        public static void OpenPraxisApp(Context context, string link)
        {
            PackageManager packageManager = context.PackageManager;
            try
            {
                Intent? canIntent = packageManager.GetLaunchIntentForPackage(CommonConstants.PraxisAppId);
                if (canIntent == null)
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(context, Tools.AlertDialogColorTheme());
                    builder.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
                    builder.SetTitle(Resource.String.attention);
                    builder.SetMessage(Resource.String.praxisDoesNotInstalled);
                    builder.SetPositiveButton(Resource.String.actionDownload, delegate (object? sender, DialogClickEventArgs e)
                    {
                        Tools.OpenAppRating(context, CommonConstants.PraxisAppId);
                    });
                    builder.SetNegativeButton(Resource.String.actionCancel, delegate (object? sender, DialogClickEventArgs e)
                    {

                    });
                    Dialog praxisInstallDialog = builder.Create();
                    praxisInstallDialog.Show();
                    return;
                }
                canIntent.AddFlags(ActivityFlags.NewTask);
                canIntent.AddFlags(ActivityFlags.ClearTop);
                canIntent.PutExtra(Intent.ExtraText, link);
                context.StartActivity(canIntent);
            }
            catch
            {
            }
        }

        public static void OpenAppRating(Context context, string appId, bool skipRuStore = false)
        {
#pragma warning disable CA1416, CA1422 // Проверка совместимости платформы
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + appId));
            bool success = false;
            // API 33 and up needs the ResolveInfoFlags overload of QueryIntentActivities; older
            // versions take the int flags.
            foreach (ResolveInfo info in (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Tiramisu ? context.PackageManager.QueryIntentActivities(intent, (PackageInfoFlags)0) : context.PackageManager.QueryIntentActivities(intent, PackageManager.ResolveInfoFlags.Of(0)))
            {
                // Only an activity from the com.android.vending package is taken, and it is
                // targeted directly so no chooser appears.
                if (info.ActivityInfo.ApplicationInfo.PackageName.Equals("com.android.vending"))
                {
                    ActivityInfo activity = info.ActivityInfo;
                    ComponentName componentName = new ComponentName(activity.ApplicationInfo.PackageName, activity.Name);
                    // The added flags start the store in its own task, so this works from a
                    // context that is not an activity.
                    intent.AddFlags(ActivityFlags.NewTask);
                    intent.AddFlags(ActivityFlags.ResetTaskIfNeeded);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.SetComponent(componentName);
                    context.StartActivity(intent);
                    success = true;
                    break;
                }
            }
            // Второй вариант существует для Huawei устройств
            if (!success && Tools.AppGalleryIsPossible())
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("appmarket://details?id=" + appId));
                foreach (ResolveInfo info in (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Tiramisu ? context.PackageManager.QueryIntentActivities(intent, (PackageInfoFlags)0) : context.PackageManager.QueryIntentActivities(intent, PackageManager.ResolveInfoFlags.Of(0)))
                {
                    if (info.ActivityInfo.ApplicationInfo.PackageName.Equals("com.huawei.appmarket"))
                    {
                        ActivityInfo activity = info.ActivityInfo;
                        ComponentName componentName = new ComponentName(activity.ApplicationInfo.PackageName, activity.Name);
                        intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ResetTaskIfNeeded);
                        intent.SetComponent(componentName);
                        context.StartActivity(intent);
                        success = true;
                        break;
                    }
                }
                if (!success)
                {
                    // The gallery web link needs its own id, picked by comparing appId with the
                    // two companion ids; any other appId takes the handbook entry.
                    string huaweiAppId = appId == CommonConstants.LegislationAppId ? "APPGALLERY_LEGISLATION_APP_ID" : (appId == CommonConstants.PraxisAppId ? "APPGALLERY_PRAXIS_APP_ID" : "APPGALLERY_HANDBOOK_APP_ID");
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://appgallery.cloud.huawei.com/marketshare/app/C" + huaweiAppId));
                    context.StartActivity(intent);
                    // Setting success here means the Play Store web fallback below is skipped once
                    // the gallery page has been opened.
                    success = true;
                }
            }
            if (!success)
            {
                // Last resort: the Play Store web page, opened by whatever handles https links.
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + appId));
                context.StartActivity(intent);
            }
#pragma warning restore CA1416, CA1422 // Проверка совместимости платформы
        }

        /// <summary>
        /// Returns true with an empty message when the rates are current. When they are stale it
        /// returns false with a Russian prompt for the user, and in automatic update mode it also
        /// starts an update job.
        /// </summary>
        public static bool CheckActualRate(bool useEuro, out string message)
        {
            DateTime actualDate;
            if (useEuro)
            {
                // In euro mode, the date of the euro rate found for today is used; otherwise the
                // date of the latest stored rate is used.
                actualDate = NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, DateTime.Today).Date;
            }
            else
            {
                actualDate = NsiContent.CurrencyRateLastDate();
            }
            // Only the date matters: a rate dated today counts as current, and any earlier date
            // counts as stale.
            if (actualDate < DateTime.Today)
            {
                message = string.Format("Курсы валют не актуальны на текущую дату! Последнее обновление курса {0}выполнялось {1}", useEuro ? "евро " : string.Empty, actualDate.ToString(CommonConstants.DateFormat));
                // Update mode 0 means automatic updates are off, so the prompt asks the user to
                // turn the setting on and no job is started.
                if ((int)Options.DataBaseUpdateMode == 0)
                {
                    message += string.Format(". Необходимо либо обновить курсы вручную, либо {0}дождаться завершения автоматического обновления. Отменить расчет?", string.Format("включить настройку и "));
                }
                else
                {
                    UpdateCommon.ValidConnectivity connectivity = UpdateCommon.CheckConnection();
                    // The connectivity check only chooses the wording, asking to turn on Wi-Fi, or
                    // Wi-Fi or the internet, or nothing extra.
                    if (connectivity == UpdateCommon.ValidConnectivity.vcNeedWiFi)
                    {
                        message += string.Format(". Необходимо либо обновить курсы вручную, либо {0}дождаться завершения автоматического обновления. Отменить расчет?", string.Format("включить Wi-Fi и "));
                    }
                    else if (connectivity == UpdateCommon.ValidConnectivity.vcNone)
                    {
                        message += string.Format(". Необходимо либо обновить курсы вручную, либо {0}дождаться завершения автоматического обновления. Отменить расчет?", string.Format("включить Wi-Fi или интернет и "));
                    }
                    else
                    {
                        message += string.Format(". Необходимо либо обновить курсы вручную, либо {0}дождаться завершения автоматического обновления. Отменить расчет?", string.Empty);
                    }
                    // The update job is started whatever the connectivity result, and the method
                    // returns before that job finishes.
                    UpdateCommon.RunUpdateJob(false);
                }
                return false;
            }
            message = string.Empty;
            return true;
        }

        public static bool AppGalleryIsPossible()
        {
            // True only when the manufacturer name matches "huawei" in any letter case and the
            // device runs API 28 or later.
            return Build.Manufacturer != null && Build.Manufacturer.Equals("huawei", StringComparison.OrdinalIgnoreCase) && (int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.P;
        }

        public static string AppGalleryPostMessage()
        {
            // Used to add the gallery to text that names a store; it returns an empty string where
            // the gallery is not offered.
            if (!Tools.AppGalleryIsPossible())
            {
                return string.Empty;
            }
            return " или AppGallery";
        }

    }
}
