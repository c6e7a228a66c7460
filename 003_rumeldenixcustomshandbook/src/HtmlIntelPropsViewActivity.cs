/*
 * Shows one intellectual-property record as HTML by giving the shared ActivityHtmlInfoCommon base
 * its layout, fragment tag, title menu, web view client and fragment.
 * IntelPropsActivity.ViewRecord stores the chosen record in the static
 * HtmlIntelPropsViewModel.IntelPropsModel before starting this activity. When the base calls
 * OnGetReady, the fragment is asked to select with a null argument.
 */
using Android.App;
using Android.OS;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/HtmlIntelPropsViewActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class HtmlIntelPropsViewActivity : ActivityHtmlInfoCommon
    {
        private const string HtmlFragmentTag = "CreateHtmlIntelProps";

        protected override int ContentId
        {
            get { return Resource.Layout.html_view_activity; }
        }

        protected override string HtmlInfoFragmentTag
        {
            get { return HtmlFragmentTag; }
        }

        protected override int HtmlInfoTitleMenuID
        {
            get { return Resource.Menu.menu_MainActivity_IntelPropsTitle; }
        }

        protected override HtmlViewClientCommon CreateHtmlViewClient()
        {
            return new HtmlViewClient(this);
        }

        protected override HtmlInfoFragmentCommon CreateHtmlInfoFragment()
        {
            return new HtmlIntelPropsViewFragment();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The cast holds because CreateHtmlInfoFragment always returns an
        /// HtmlIntelPropsViewFragment. Select gets null here, while the TNVED note activity passes
        /// a note name.
        /// </summary>
        public override void OnGetReady()
        {
            ((HtmlIntelPropsViewFragment) _htmlFragment).Select(null);
        }

        /// <summary>
        /// Adds nothing to the base client. Unlike the TNVED note client, it does not override
        /// ParseUri, so link taps get only the base handling.
        /// </summary>
        private class HtmlViewClient : HtmlViewClientCommon
        {
            public HtmlViewClient(ActivityHtmlInfoCommon owner) : base(owner) { }
        }
    }
}
