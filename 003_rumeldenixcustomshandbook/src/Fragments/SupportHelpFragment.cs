/*
 * Shows the Help page with two video entries. Tapping one tries the YouTube app first and falls
 * back to opening the same video by web address.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.Content;
    using Android.Net;
    using Android.OS;
    using Android.Views;
    
    using Resource = ru.meldenix.customs.handbook.Resource;

    using AndroidX.Fragment.App;

    public class SupportHelpFragment: Fragment
    {
        //---------------------------------------------------------------------------------------------------------
        public static SupportHelpFragment NewInstance() => new SupportHelpFragment();

        //---------------------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.support_help, viewGroup, false);

            view.FindViewById(Resource.Id.video1).Click += (a, b) =>
            {
                WatchYoutubeVideo("yMIhBzefDz0");
            };

            view.FindViewById(Resource.Id.video2).Click += (a, b) =>
            {
                WatchYoutubeVideo("XT5a9No1eyg");
            };

            return view;
        }

        //--------------------------------------------------------------------------------------------
        void WatchYoutubeVideo(string watchId)
        {
            // Both intents carry the same video id: one through the vnd.youtube scheme for the
            // app, one as a web watch address.
            Intent appIntent = new Intent(Intent.ActionView, Uri.Parse("vnd.youtube:" + watchId));
            Intent webIntent = new Intent(Intent.ActionView, Uri.Parse("http://www.youtube.com/watch?v=" + watchId));

            // If no activity handles the app scheme, StartActivity throws
            // ActivityNotFoundException and the web intent is tried. A failure there is not
            // caught.
            try
            {
                StartActivity(appIntent);
            }
            catch (ActivityNotFoundException)
            {
                StartActivity(webIntent);
            }
        }
    }
}
