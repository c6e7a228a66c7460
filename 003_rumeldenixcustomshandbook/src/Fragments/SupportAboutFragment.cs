/*
 * Shows the About page: the application version, the database version and its date, a button that
 * opens the version news dialog and a mail link. The link opens an email chooser filled in from
 * string resources.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.Content;
    using Android.Net;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using System;

    using Resource = ru.meldenix.customs.handbook.Resource;

    using ru.meldenix.customs.handbook.Common;
    using ru.meldenix.customs.handbook.DataBase;
    using AndroidX.Fragment.App;

    public class SupportAboutFragment: Fragment
    {
        //---------------------------------------------------------------------------------------------------------
        public static SupportAboutFragment NewInstance() => new SupportAboutFragment();

        //---------------------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.support_version, viewGroup, false);

            view.FindViewById<TextView>(Resource.Id.versionName).Text = ApplicationCommon.Globals.VersionName;

            // DatabaseVersion must hold at least one '|': the part before it is shown as the
            // version and the part after as the date.
            string[] dbv = NsiContent.DatabaseVersion.Split('|');
            view.FindViewById<TextView>(Resource.Id.databaseVersion).Text = dbv[0];
            view.FindViewById<TextView>(Resource.Id.databaseDate).Text = dbv[1];

            view.FindViewById<TextView>(Resource.Id.btn_version_info).Click += (a, b) =>
            {
                // Shown through the parent fragment manager under the version news tag.
                new HtmlVersionNewsFragment().Show(ParentFragmentManager, CommonConstants.VersionNewsDialogTag);
            };

            view.FindViewById<TextView>(Resource.Id.txbMail).Click += (a, b) =>
            {
                SendHomeMessage();
            };

            return view;
        }


        //--------------------------------------------------------------------------------------------
        void SendHomeMessage()
        {
            // The recipient, subject and body all come from string resources; NewTask starts the
            // mail app as a separate task.
            Intent intent = new Intent(Intent.ActionSend)
                .SetFlags(ActivityFlags.NewTask)
                .SetType("vnd.android.cursor.item/email")
                .PutExtra(Intent.ExtraEmail, new String[] { GetString(Resource.String.homeEmail) })
                .PutExtra(Intent.ExtraSubject, GetString(Resource.String.homeEmailSubject))
                .PutExtra(Intent.ExtraText, GetString(Resource.String.homeEmailMsg));

            // The chooser lets the user pick which mail app handles the message.
            StartActivity(Intent.CreateChooser(intent, GetString(Resource.String.chooseMail)));
        }
    }
}
