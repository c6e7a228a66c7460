/*
 * Shows the options help as a frameless dialog with its own toolbar, whose menu closes it.
 * OnCreateDialog sets the style before the base class builds the dialog, OnCreateView sets up the
 * toolbar's title and menu, and OnMenuItemClick handles taps on that menu.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Views;

using AndroidX.AppCompat.Widget;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    internal class OptionsHelpDialogFragment : ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Must come before base.OnCreateDialog, because the style is read when the dialog is
            // created.
            SetStyle((int)Android.App.DialogFragmentStyle.NoFrame, Resource.Style.AppTheme_OptionsHelpDialog);

            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View rootView = layoutInflater.Inflate(Resource.Layout.DialogFragmentOptionsHelp, viewGroup, false);

            var toolbar = rootView.FindViewById<Toolbar>(Resource.Id.opHelpToolbar);
            toolbar.Title = GetString(Resource.String.options_help_title);
            toolbar.InflateMenu(Resource.Menu.OptionsHelpMenu);
            toolbar.SetOnMenuItemClickListener(this);

            return rootView;
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Only the dismiss item closes the dialog, yet returning true marks every menu click
            // as handled.
            if (item.ItemId == Resource.Id.toolbarDismiss)
                Dismiss();
            return true;
        }
    }
}
