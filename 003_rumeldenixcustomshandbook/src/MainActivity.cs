/*
 * Home screen with a navigation drawer of five sections. Picking one replaces the fragment in
 * content_frame through a Handler post, and the commit is skipped while the activity is paused. A
 * fresh start opens the drawer, starts the glossary receiver's background run and applies
 * first-run settings. It then shows either version news, a restart-for-update toast, or runs the
 * app rater and ReceiveMaxCount. Back closes the drawer, then asks for a second press to exit,
 * then shows any stored update-failure message. ATitle holds the section title and DrawerTitle the
 * title shown while the drawer is open.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Java.Lang;

using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;

using AlertDialog = Android.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using AndroidX.AppCompat.App;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/ApplicationName", Theme="@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : TitledBaseActivity, AdapterView.IOnItemClickListener
    {
        /// <summary>
        /// These drawer tags are separate from list positions. GetFragmentByDrawerTag switches on
        /// the tags, while the list uses positions.
        /// </summary>
        private const int DrawerItemTagTnved = 10;
        private const int DrawerItemTagPayments = 11;
        private const int DrawerItemTagQualifiers = 12;
        private const int DrawerItemTagOptions = 13;
        private const int DrawerItemTagSupport = 14;

        private List<DrawerItem> _drawerItems;
        private DrawerLayout _drawerLayout;
        private ListView _drawerList;
        private ActionBarDrawerToggle _drawerToggle;

        private string ATitle { get; set; }
        private string DrawerTitle { get; set; }

        /// <summary>
        /// Set by the first back press with the drawer closed. Any section selection clears it, so
        /// the two presses must not have a selection between them.
        /// </summary>
        private bool _shouldFinish;
        /// <summary>
        /// Main-thread handler. CommitFragment posts fragment transactions through it.
        /// </summary>
        private Handler _handler;

        protected override ThemeOptionFlags ThemeOption
        {
            get 
            { 
                return ThemeOptionFlags.toNoActionBar;
            }
        }

        protected override int ContentId
        {
            get { return Resource.Layout.main_activity; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            _drawerToggle = new MainActionBarDrawerToggle(this, _drawerLayout, Toolbar, Resource.String.open_drawer, Resource.String.close_drawer);
            _drawerToggle.DrawerIndicatorEnabled = true;
            // Both start as the activity's label. DrawerTitle never changes; ATitle follows the
            // selected section.
            DrawerTitle = Title;
            ATitle = Title;

            _drawerList = FindViewById<ListView>(Resource.Id.left_drawer);
            _drawerLayout.SetDrawerShadow(Resource.Drawable.drawer_shadow, (int) GravityFlags.Start);

            PrepareNavigationDrawerItems();
            _drawerList.Adapter = new DrawerAdapter(this, _drawerItems, true);
            _drawerList.OnItemClickListener = this;

            // Registering the toggle routes drawer open and close events to
            // MainActionBarDrawerToggle.
            _drawerLayout.AddDrawerListener(_drawerToggle);

            _handler = new Handler(Looper.MainLooper);

            // Runs only on a fresh start. Orientation and screen-size changes are listed in
            // ConfigurationChanges, so they reach OnConfigurationChanged and do not recreate the
            // activity.
            if (bundle == null)
            {
                SelectItem(0, _drawerItems[0].Tag);
                _drawerLayout.OpenDrawer(_drawerList);

                // Posted to the main looper, so the glossary work starts after OnCreate returns
                // rather than inside it.
                new Handler(Looper.MainLooper).Post(SimpleAppCompatActivity.Globals.GlossaryReceiver.RunGlossaryBackground);

                // Version code 26 or higher. Like the three steps below, it runs only while the
                // matching first-run flag is still set.
                if (Options.IsFirstRun && (int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    new PowerSaverIntent().Start();
                }

                if (Options.IsFirstPraxis && !Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giPraxisCode))
                {
                    // XOR toggles the bit, but the !HasFlag guard means it can only turn the bit
                    // on. For example, with giPraxisCode off, XOR sets it; with it already on, the
                    // block is skipped.
                    Options.GoodsInfoParts ^= GoodsInfoPartFlags.giPraxisCode;
                }

                if (Options.IsFirstGreyImport && !Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giGreyImport))
                {
                    Options.GoodsInfoParts ^= GoodsInfoPartFlags.giGreyImport;
                }

                if (Options.IsFirstEcolog && !Options.GoodsInfoParts.HasFlag(GoodsInfoPartFlags.giEcolog))
                {
                    Options.GoodsInfoParts ^= GoodsInfoPartFlags.giEcolog;
                }

                // All four flags are cleared after the checks above, so those one-time steps are
                // skipped on later fresh starts.
                Options.IsFirstRun = false;
                Options.IsFirstPraxis = false;
                Options.IsFirstGreyImport= false;
                Options.IsFirstEcolog = false;

                // Version news takes priority. The update toast or the rater runs only when there
                // is no news to show.
                if (Options.ShowVersionNews)
                {
                    Options.ShowVersionNews = false;
                    new Handler(Looper.MainLooper).Post(() =>
                    {
                        new HtmlVersionNewsFragment().Show(SupportFragmentManager, CommonConstants.VersionNewsDialogTag);
                    });
                }
                else
                {
                    // A pending database update task shows a restart toast. In that case the rater
                    // and ReceiveMaxCount are skipped.
                    if (!Options.DataBaseUpdateTask.IsEmpty)
                    {
                        new Handler(Looper.MainLooper).Post(() =>
                        {
                            Tools.ShowToast(this, string.Format(CommonConstants.NeedUpdateRestart, "приложение"), 3);
                        });
                    }
                    else
                    {
                        AppRater.AppLaunched(this);
                        Options.ReceiveMaxCount(this);
                    }
                }
            }
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main_activity_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration configuration)
        {
            base.OnConfigurationChanged(configuration);
            // The toggle is given the new configuration so its drawer indicator matches the
            // current screen.
            _drawerToggle.OnConfigurationChanged(configuration);
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Selection is keyed by the item's tag, while position is used for the checked row and
            // the title.
            SelectItem(position, _drawerItems[position].Tag);
        }

        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            // Default handling is off unless the last branch hands back the base's answer. Trace:
            // drawer open closes it; drawer closed shows the toast, sets _shouldFinish and reopens
            // the drawer. The next press, with _shouldFinish set, shows the failure dialog if
            // there is a message, and otherwise calls the base.
            defaultBehave = false;
            if (!_shouldFinish && _drawerLayout.IsDrawerOpen(_drawerList))
            {
                _drawerLayout.CloseDrawer(_drawerList);
            }
            else if (!_shouldFinish && !_drawerLayout.IsDrawerOpen(_drawerList))
            {
                Tools.ShowToast(this, "Для выхода нажмите еще раз", 2);
                _shouldFinish = true;
                _drawerLayout.OpenDrawer(_drawerList);
            }
            else if (!string.IsNullOrEmpty(Options.UpdateFailureMessage) && Options.UpdateFailureMessage != "!!!")
            {
                string message;
                if (Options.UpdateFailureMessage == "***")
                {
                    message = $"Изменилась структура базы данных. Программа устарела и не может работать с новой структурой! Обновите ее в Play Маркете{Tools.AppGalleryPostMessage()}";
                }
                else
                {
                    message = Options.UpdateFailureMessage;
                }

                AlertDialog.Builder builder = new AlertDialog.Builder(this, Tools.AlertDialogColorTheme());

                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);

                builder.SetTitle(Resource.String.caption_Error);
                builder.SetMessage(message);
                // The OK button runs the base back handler and finishes the activity only if the
                // base asks for default behaviour. The outer call has already returned
                // defaultBehave as false.
                builder.SetPositiveButton(Resource.String.caption_Ok, (a, b) =>
                {
                    bool db;
                    base.OnBackButtonPressed(out db);
                    if (db) FinishActivity();
                });
                builder.Create().Show();
                // Cleared as soon as the dialog is shown, so the next back press goes to the base.
                Options.UpdateFailureMessage = string.Empty;
            }
            else
            {
                base.OnBackButtonPressed(out defaultBehave);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem menuItem)
        {
            // The toggle gets the item first, so the drawer icon tap opens or closes the drawer
            // and does not reach the base.
            return _drawerToggle.OnOptionsItemSelected(menuItem) || base.OnOptionsItemSelected(menuItem);
        }

        protected override void OnPostCreate(Bundle bundle)
        {
            base.OnPostCreate(bundle);

            // Syncs the drawer indicator after the restored state has been applied.
            _drawerToggle.SyncState();
        }

        private bool IsStopped { get; set; }

        protected override void OnPause()
        {
            // Set in OnPause rather than OnStop, so posted fragment commits are skipped as soon as
            // the activity pauses.
            IsStopped = true;

            base.OnPause();
        }

        protected override void OnResume()
        {
            IsStopped = false;

            base.OnResume();
        }

        private void PrepareNavigationDrawerItems()
        {
            _drawerItems = new List<DrawerItem> 
            {
                new DrawerItem(Resource.String.menu_MainActivity_Tnved, Resource.String.menu_DrawerTag_Tnved, DrawerItemTagTnved),
                new DrawerItem(Resource.String.menu_MainActivity_Payments, Resource.String.menu_DrawerTag_Payments, DrawerItemTagPayments),
                new DrawerItem(Resource.String.menu_MainActivity_Qualifiers, Resource.String.menu_DrawerTag_Qualifiers, DrawerItemTagQualifiers),
                new DrawerItem(Resource.String.menu_MainActivity_Options, Resource.String.menu_DrawerTag_Options, DrawerItemTagOptions),
                new DrawerItem(Resource.String.menu_MainActivity_Support, Resource.String.menu_DrawerTag_Support, DrawerItemTagSupport),
            };
        }

        private void SelectItem(int position, int tag)
        {
            // The fragment commit is posted, while the checked row, title and drawer closing
            // happen at once. A commit posted while paused is dropped by CommitFragmentRunnable.
            CommitFragment(GetFragmentByDrawerTag(tag));
            _drawerList.SetItemChecked(position, true);
            SetTitle(_drawerItems[position].Title);
            _drawerLayout.CloseDrawer(_drawerList);
        }

        public void CommitFragment(Fragment fragment)
        {
            _handler.Post(new CommitFragmentRunnable(this, fragment));
        }

        /// <summary>
        /// The parameter takes a drawer tag, not a position. An unknown tag gets an empty Fragment.
        /// </summary>
        private Fragment GetFragmentByDrawerTag(int position)
        {
            Fragment fragment;
            switch (position)
            {
                case DrawerItemTagTnved:
                    fragment = TnvedSubMenuFragment.NewInstance();
                    break;
                case DrawerItemTagPayments:
                    fragment = PaymentsSubMenuFragment.NewInstance();
                    break;
                case DrawerItemTagQualifiers:
                    fragment = QualifiersSubMenuFragment.NewInstance();
                    break;
                case DrawerItemTagOptions:
                    fragment = OptionsMainFragment.NewInstance();
                    break;
                case DrawerItemTagSupport:
                    fragment = SupportMainFragment.NewInstance();
                    break;
                default:
                    fragment = new Fragment();
                    break;
            }

            // Any selection resets the double-press exit.
            _shouldFinish = false;

            return fragment;
        }

        public override void SetTitle(int titleId)
        {
            // Routed through the string overload so ATitle records the new title for when the
            // drawer closes.
            SetTitle(GetString(titleId));
        }

        private void SetTitle(string title)
        {
            ATitle = title;
            SupportActionBar.Title = ATitle;
        }

        private class MainActionBarDrawerToggle : ActionBarDrawerToggle
        {
            private readonly MainActivity _owner;

            public MainActionBarDrawerToggle(MainActivity owner, DrawerLayout layout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openRes, int closeRes)
                : base(owner, layout, toolbar, openRes, closeRes)
            {
                _owner = owner;
            }

            /// <summary>
            /// Restores the section title that was saved in ATitle.
            /// </summary>
            public override void OnDrawerClosed(View drawerView)
            {
                _owner.SupportActionBar.Title = _owner.ATitle;
                _owner.InvalidateOptionsMenu();
            }

            public override void OnDrawerOpened(View drawerView)
            {
                // Shows DrawerTitle while the drawer is open. If the current content is an
                // OptionsMainFragment, its Completed is called; other fragments are ignored.
                _owner.SupportActionBar.Title = _owner.DrawerTitle;
                _owner.InvalidateOptionsMenu();

                (_owner.SupportFragmentManager.FindFragmentById(Resource.Id.content_frame) as OptionsMainFragment)?.Completed();
            }
        }

        private class CommitFragmentRunnable : Java.Lang.Object, IRunnable
        {
            private readonly MainActivity _owner;
            private readonly Fragment _fragment;

            public CommitFragmentRunnable(MainActivity owner, Fragment fragment)
            {
                _owner = owner;
                _fragment = fragment;
            }

            public void Run()
            {
                // While the activity is paused, the transaction is skipped and not retried, so the
                // selection's fragment never appears.
                if (!_owner.IsStopped)
                {
                    _owner
                        .SupportFragmentManager
                        .BeginTransaction()
                        .Replace(Resource.Id.content_frame, _fragment)
                        .Commit();
                }
            }
        }
    }
}
