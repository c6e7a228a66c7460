/*
 * Shows TNVED notes as HTML and follows links between them, keeping the name of the shown note in
 * _noteContext. On create, that name comes from saved state, then from the TnvedNoteContext intent
 * extra, then from CommonConstants.TnvedNoteRoot. OnGetReady passes it to the fragment's Select. A
 * link tap is parsed by the nested client: it takes the name from between parentheses in the URL,
 * pushes the old name, HTML and scroll position onto History, switches _noteContext and reloads.
 * Back restores the name from the last history item before the base runs. A floating button, shown
 * once content is formed, closes the activity.
 */
using System;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;
using ru.meldenix.customs.handbook.Views.Fab;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/HtmlTnvedNoteActivityName", Theme = "@style/AppTheme.NoActionBar")]
    public class HtmlTnvedNoteActivity : ActivityHtmlInfoCommon, View.IOnClickListener
    {
        private const string HtmlFragmentTag = "SelectTnvedNote";
        public const string TnvedNoteContextOption = "TnvedNoteContext";
        private const string HRefNameKey = "hRefName";
        /// <summary>
        /// Name of the note on screen. It is saved under HRefNameKey, and a link jump replaces it
        /// with an upper-cased name.
        /// </summary>
        private string _noteContext;

        protected override int ContentId
        {
            get { return Resource.Layout.html_view_tnved_activity; }
        }

        protected override string HtmlInfoFragmentTag
        {
            get { return HtmlFragmentTag; }
        }

        protected override int HtmlInfoTitleMenuID
        {
            get { return Resource.Menu.menu_MainActivity_TnvedNoteTitle; }
        }

        private View _floatingActionView;
        private FabScrollOverlayWebView _floatingActionsScrollOverlay;

        protected override HtmlViewClientCommon CreateHtmlViewClient()
        {
            return new HtmlViewClient(this);
        }

        protected override HtmlInfoFragmentCommon CreateHtmlInfoFragment()
        {
            return new HtmlTnvedNoteFragment();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Saved state is checked before the intent, so a recreated activity reopens the note
            // the user navigated to, not the one it was launched with.
            if (savedInstanceState != null)
            {
                _noteContext = savedInstanceState.GetString(HRefNameKey);
            }
            if (String.IsNullOrEmpty(_noteContext))
            {
                if (Intent.Extras != null)
                {
                    // The default covers a bundle that lacks the key. An extra that is present but
                    // empty still leaves _noteContext empty.
                    _noteContext = Intent.Extras.GetString(TnvedNoteContextOption, CommonConstants.TnvedNoteRoot);
                }
                else
                {
                    _noteContext = CommonConstants.TnvedNoteRoot;
                }
            }

            base.OnCreate(savedInstanceState);

            _floatingActionView = FindViewById(Resource.Id.floatingView);
            _floatingActionView.SetOnClickListener(this);
        }

        protected override void OnBackButtonPressed(out bool defaultBehave)
        {
            // ParseUri pushes the name that was shown before each jump, so the last item holds the
            // note to return to. With an empty History, _noteContext is left as it is.
            if (History.Any())
            {
                _noteContext = ((HtmlTnvedNoteViewModel.HistoryItem) History[History.Count() - 1]).HRefName;
            }

            base.OnBackButtonPressed(out defaultBehave);
        }

        public override void OnGetReady()
        {
            ((HtmlTnvedNoteFragment) _htmlFragment).Select(_noteContext);
        }

        public override void OnFormed()
        {
            _floatingActionView.Visibility = ViewStates.Visible;

            // The overlay is built only on the first OnFormed, so later reloads reuse the same
            // instance. The threshold is a pixel offset read from the fab_scroll_threshold
            // dimension.
            if (_floatingActionsScrollOverlay == null)
            {
                int scrollThreshold = Resources.GetDimensionPixelOffset(Resource.Dimension.fab_scroll_threshold);
                _floatingActionsScrollOverlay = new FabScrollOverlayWebView(_htmlView, _floatingActionView, scrollThreshold);
            }

            base.OnFormed();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Written after the base call, under this activity's own key, so OnCreate can read it
            // back first.
            outState.PutString(HRefNameKey, _noteContext);
        }

        private class HtmlViewClient : HtmlViewClientCommon
        {
            public HtmlViewClient(ActivityHtmlInfoCommon owner) : base(owner) { }

            /// <summary>
            /// The link is acted on only when the base accepts the URI and a name can be taken from
            /// it; otherwise false is returned. The history item is built before _noteContext is
            /// overwritten, so it records the page being left. OnGetReady then selects the new
            /// note.
            /// </summary>
            protected override bool ParseUri(WebView view, Uri uri)
            {
                if (base.ParseUri(view, uri))
                {
                    string hRefName = ExtractHRefName(uri.AbsoluteUri);
                    if (String.IsNullOrEmpty(hRefName))
                    {
                        return false;
                    }

                    _owner.History.Add(new HtmlTnvedNoteViewModel.HistoryItem
                    {
                        HRefName = ((HtmlTnvedNoteActivity) _owner)._noteContext,
                        Content = _owner._htmlFragment.HtmlString,
                        PercentScrollY = _owner.GetProgression()
                    });
                    ((HtmlTnvedNoteActivity) _owner)._noteContext = hRefName.ToUpper();
                    _owner.OnGetReady();

                    return true;
                }

                return false;
            }

            private string ExtractHRefName(string url)
            {
                // Takes the text between the first '(' and the last ')'. For "x(g01)" the result
                // is "g01", which the caller upper-cases to "G01". With no ')', as in "x(g01", the
                // result runs to the end, giving "g01". With no '(', the result is null.
                int iStart = url.IndexOf('(');
                int iStop = url.LastIndexOf(')');
                if (iStart >= 0)
                {
                    if (iStop < 0)
                    {
                        iStop = url.Length;
                    }

                    return url.Substring(iStart + 1, iStop - iStart - 1);
                }

                return null;
            }
        }

        /// <summary>
        /// The floating button finishes the activity outright. It does not step back through
        /// History.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.floatingView)
            {
                Finish();
            }
        }

        protected override void SetProgression(double value)
        {
            base.SetProgression(value);
            // The overlay's stored scroll percent is set to 100 only when the overlay already
            // exists and value is not Empty(). Before the first OnFormed, only the base records
            // the value.
            if (_floatingActionsScrollOverlay != null && !value.Empty())
            {
                _floatingActionsScrollOverlay.PreviousPercentScrollY = 100;
            }
        }
    }
}
