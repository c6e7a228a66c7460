/*
 * Looks for a device-specific settings screen that governs background start or battery limits, and
 * walks the user to it through a chain of AlertDialogFragment prompts. Start picks the first entry
 * in PowerManagerIntents that resolves to an activity, remembers it, and shows the first prompt
 * with this object as the listener. Each onYes advances _powerState: the first shows an
 * explanatory notice, the second launches the remembered intent, and a launch failure shows a
 * final notice. onNo and the final acknowledgement clear the shared dialog bundle.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.ApplicationCommon;
using AndroidX.AppCompat.App;
using R = ru.meldenix.customs.handbook.Resource;


namespace ru.meldenix.customs.handbook.Utils
{
    internal class PowerSaverIntent : AlertDialogFragment.AlterDialogYesNoListener
    {
        /// <summary>
        /// Starts at psNeedMoreInfo, the first value of the enum, and the shown methods only move
        /// it forward.
        /// </summary>
        private PowerState _powerState;
        /// <summary>
        /// Set by Start and launched by onYes after the second confirmation.
        /// </summary>
        private Intent _runnableIntent;

        /// <summary>
        /// Candidate component names, tried in order, with the first one that resolves being used.
        /// One entry picks its activity by API level, and the last entries also carry a data URI or
        /// an extra holding this app's package name.
        /// </summary>
        private readonly List<Intent> PowerManagerIntents = new List<Intent>
        {
            new Intent().SetComponent(new ComponentName("com.miui.securitycenter", "com.miui.permcenter.autostart.AutoStartManagementActivity")),
            new Intent().SetComponent(new ComponentName("com.letv.android.letvsafe", "com.letv.android.letvsafe.AutobootManageActivity")),
            new Intent().SetComponent(new ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.optimize.process.ProtectActivity")),
            new Intent().SetComponent(new ComponentName("com.huawei.systemmanager", (int)Build.VERSION.SdkInt >= 28
                    ? "com.huawei.systemmanager.startupmgr.ui.StartupNormalAppListActivity"
                    : "com.huawei.systemmanager.appcontrol.activity.StartupAppControlActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startup.FakeActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startupapp.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startupmanager.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safe", "com.coloros.safe.permission.startup.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startup.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.startupapp.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.oppo.safe", "com.oppo.safe.permission.startup.StartupAppListActivity")),
            new Intent().SetComponent(new ComponentName("com.iqoo.secure", "com.iqoo.secure.ui.phoneoptimize.AddWhiteListActivity")),
            new Intent().SetComponent(new ComponentName("com.iqoo.secure", "com.iqoo.secure.ui.phoneoptimize.BgStartUpManager")),
            new Intent().SetComponent(new ComponentName("com.vivo.permissionmanager", "com.vivo.permissionmanager.activity.BgStartUpManagerActivity")),
            new Intent().SetComponent(new ComponentName("com.samsung.android.lool", "com.samsung.android.sm.ui.battery.BatteryActivity")),
            new Intent().SetComponent(new ComponentName("com.htc.pitroad", "com.htc.pitroad.landingpage.activity.LandingPageActivity")),

            new Intent().SetComponent(new ComponentName("com.asus.mobilemanager", "com.asus.mobilemanager.autostart.AutoStartActivity")),
            new Intent().SetComponent(new ComponentName("com.asus.mobilemanager", "com.asus.mobilemanager.entry.FunctionActivity"))
                .SetData(global::Android.Net.Uri.Parse("mobilemanager://function/entry/AutoStart")),
            new Intent().SetComponent(new ComponentName("com.meizu.safe", "com.meizu.safe.security.SHOW_APPSEC"))
                .AddCategory("android.intent.category.DEFAULT").PutExtra("packageName", global::Android.App.Application.Context.PackageName)
        };

        public void Start()
        {
            foreach (Intent intent in PowerManagerIntents)
            {
                // This test does not depend on the intent, so on a device whose manufacturer and
                // model match both substrings every entry is skipped and no prompt appears.
                if (Build.Manufacturer.Contains("xiaomi", StringComparison.OrdinalIgnoreCase) && Build.Model.Contains("mi a", StringComparison.OrdinalIgnoreCase))
                    continue;

                    if (IsCallable(intent))
                {
                    _runnableIntent = intent;

                    // The message includes the device manufacturer. The buttons are Settings and
                    // Cancel, so Cancel routes to onNo.
                    AlertDialogFragment.AlertDialogBundle.CreateBundle(this, R.String.a_backgroundUpdateTitle, R.String.btnSettings, R.String.Cancel, $"{ Build.Manufacturer } часто блокирует фоновую работу. Чтобы \"Справочник ВЭД\" мог обновлять базу данных в фоновом режиме, рекомендуется вручную установить разрешение (будет выполнен переход в \"Настройки\")");
                    // The fragment manager comes from the globally tracked current activity, cast
                    // to AppCompatActivity.
                    new AlertDialogFragment().Show(((Common.ApplicationCommon.Globals.CurrentActivity as AppCompatActivity))?.SupportFragmentManager, "alertDialog");
                    // Only the first intent that resolves is offered.
                    break;
                }
            }
        }

        private bool IsCallable(Intent intent)
        {
            var packageManager = ((Context)Globals.CurrentActivity).PackageManager;
            // API 33 introduced the overload that takes ResolveInfoFlags, and older releases use
            // the int-flag version. MatchDefaultOnly restricts the results to activities that
            // accept the default category, which are the ones StartActivity would launch.
            var list = (int)Build.VERSION.SdkInt < 33
                ? packageManager?.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly)
                : packageManager?.QueryIntentActivities(intent, PackageManager.ResolveInfoFlags.Of((long)PackageInfoFlags.MatchDefaultOnly));
            
            // A missing package manager, a null result or an empty list all mean the intent cannot
            // be launched.
            return list != null && list.Count > 0;
        }

        public void onYes()
        {
            // First confirmation: replace the bundle with a single-button notice (negative id 0)
            // and wait for its onYes.
            if (_powerState == PowerState.psNeedMoreInfo)
            {
                AlertDialogFragment.AlertDialogBundle.CreateBundle(this, R.String.Attention, R.String.Continue, 0, "Установка разрешения позволяет (хотя и не всегда) \"Справочнику ВЭД\" обновлять данные в фоновом режиме. Отмена ранее установленного разрешения может потребовать перезапуска приложения");
                new AlertDialogFragment().Show(((Common.ApplicationCommon.Globals.CurrentActivity as AppCompatActivity))?.SupportFragmentManager, "alertDialog");

                _powerState = PowerState.psNeedStart;
            }
            else
            {
                AlertDialogFragment.AlertDialogBundle.ClearBundle();

                if (_powerState == PowerState.psNeedStart)
                {
                    // The state is advanced before the launch, so a later onYes, such as one from
                    // the failure notice, only clears the bundle.
                    _powerState = PowerState.psNone;

                    try
                    {
                        ((Context)Globals.CurrentActivity).StartActivity(_runnableIntent);
                    }
                    catch
                    {
                        // Any exception from StartActivity falls back to this notice; its onYes
                        // arrives with psNone and just clears the bundle.
                        AlertDialogFragment.AlertDialogBundle.CreateBundle(this, R.String.NotAvailable, R.String.OK, 0, "Не удалось запустить приложение \"Настройки\"! Но вы можете вручную выполнить настройку автозапуска для \"Справочника ВЭД\"");
                        new AlertDialogFragment().Show(((Common.ApplicationCommon.Globals.CurrentActivity as AppCompatActivity))?.SupportFragmentManager, "alertDialog");
                    }
                }
            }
        }

        public void onNo()
        {
            // Declining at any step ends the flow and leaves _powerState unchanged.
            AlertDialogFragment.AlertDialogBundle.ClearBundle();
        }

        private enum PowerState { psNeedMoreInfo, psNeedStart, psNone }
    }
}
