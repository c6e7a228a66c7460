/*
 * Counts app launches in Options.RateLaunchCount and asks the user to rate the app once the count
 * reaches five on a launch with a network connection.
 */
using System;
using Android.App;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using R = ru.meldenix.customs.handbook.Resource;

namespace ru.meldenix.customs.handbook.Utils
{
    internal class AppRater
    {
        private const int LaunchesUntilPrompt = 5;

        public static void AppLaunched(Context context)
        {
            // While the prompt is due, the count is not incremented, so dismissing the dialog
            // without pressing a button brings it back on the next connected launch.
            if (Options.RateLaunchCount >= LaunchesUntilPrompt && new Connectivity(context).IsConnected)
                ShowRateDialog(context);
            else Options.RateLaunchCount++;
        }

        private static void ShowRateDialog(Context context)
        {
            var alert = new AlertDialog.Builder(context, Tools.AlertDialogColorTheme()); 

            alert.SetIcon(R.Drawable.hnd_star);
            alert.SetTitle(R.String.RateApp);
            alert.SetMessage(R.String.RateMsg);

            alert.SetPositiveButton(R.String.RateEnable, delegate
            {
                Tools.OpenAppRating(context, context.PackageName, false);
                Options.RateLaunchCount = -1;
            });
            // Random.Next excludes its upper bound, so the count becomes 2, 3 or 4. Starting from
            // 2, the next three launches raise it to 5 and the fourth launch shows the prompt.
            alert.SetNegativeButton(R.String.RateLaterBtn, delegate { Options.RateLaunchCount = new Random().Next(2, LaunchesUntilPrompt); });

            alert.Create().Show();
        }
    }
}
