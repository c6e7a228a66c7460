/*
 * Shows the database news text as HTML in a full-screen dialog whose toolbar done action closes
 * it. OnCreateView builds the toolbar, configures the WebView and loads NsiContent.DatabaseNews.
 * The nested WebViewClient intercepts link taps. For numeric links whose URI starts with doc:, it
 * opens them through Tools.OpenLegislationApp, and it lets the WebView handle everything else
 * itself.
 */
using System;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Webkit;

using AndroidX.AppCompat.Widget;

using Android.Content;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class HtmlVersionNewsFragment : ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        private WebView _htmlView;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The style is set before the base creates the dialog, so the frameless full-screen
            // style applies to the dialog it returns.
            SetStyle(StyleNoFrame, Resource.Style.dialogFullScreen);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater layoutInflater, Android.Views.ViewGroup viewGroup, Bundle bundle)
        {
            Android.Views.View view = layoutInflater.Inflate(Resource.Layout.fragment_version_news, viewGroup, false);
            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = GetString(Resource.String.News_caption);
            toolbar.InflateMenu(Resource.Menu.html_note);
            toolbar.SetOnMenuItemClickListener(this);

            _htmlView = view.FindViewById<WebView>(Resource.Id.webViewVersionNews);

            // In night mode the WebView background gets zero alpha, so it is transparent instead
            // of the default white.
            if (Tools.IsNightModeActive(Activity))
                _htmlView.SetBackgroundColor(new Android.Graphics.Color(1, 0, 0, 0));

            _htmlView.VerticalScrollBarEnabled = true;

            _htmlView.SetWebViewClient(new HtmlVersionNewsClient(this));
            _htmlView.Settings.BuiltInZoomControls = true;
            _htmlView.Settings.DisplayZoomControls = false;
            // No base URL is given, so the news HTML is loaded as plain data decoded as UTF-8.
            _htmlView.LoadDataWithBaseURL(null, NsiContent.DatabaseNews, "text/html", "utf-8", null);

            return view;
        }

        public bool OnMenuItemClick(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Resource.Id.actionDone)
                Dismiss();

            // Returns true for every item, so all clicks are consumed even when they are not the
            // done action.
            return true;
        }

        private class HtmlVersionNewsClient : WebViewClient
        {
            private readonly HtmlVersionNewsFragment _owner;

            public HtmlVersionNewsClient(HtmlVersionNewsFragment owner)
            {
                _owner = owner;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                return ParseUri(view, new System.Uri(url));
            }

            [Android.Annotation.TargetApiAttribute(Value = (int)BuildVersionCodes.N)]
            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                return ParseUri(view, new System.Uri(request.Url.ToString()));
            }

            /// <summary>
            /// Returns true only when the link was handled here; false leaves loading to the
            /// WebView. The extracted link must be non-empty and numeric, and the full URI must
            /// start with doc:, compared without regard to case.
            /// </summary>
            protected virtual bool ParseUri(WebView view, System.Uri uri)
            {
                if (string.IsNullOrEmpty(uri.AbsoluteUri))
                    return false;
                string link = CommonUtil.ExtractLinkFromRef(uri.AbsoluteUri);
                if (string.IsNullOrEmpty(link))
                    return false;
                if (CommonUtil.IsNumber(link))
                    if (uri.AbsoluteUri.StartsWith("doc:", StringComparison.OrdinalIgnoreCase))
                    {
                        Tools.OpenLegislationApp(_owner.Context, uri.AbsoluteUri);
                        return true;
                    }
                return false;
            }
        }
    }
}
