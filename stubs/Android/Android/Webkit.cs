// Stand-in for Android.Webkit of Mono.Android. A web view keeps the HTML and URL it loads; the
// load finishes on the main looper as on a phone: the client hears the page start, is asked for
// each image, style sheet and script the page names (ShouldInterceptRequest), and hears the page
// finish. Nothing is rendered: the device's screen shows the page's text and links. The device
// follows a link with FollowLink, which asks the client's ShouldOverrideUrlLoading first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [Register("android/webkit/WebResourceRequest", "", "Android.Webkit.IWebResourceRequestInvoker")]
    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
        bool IsRedirect { get; }
        bool HasGesture { get; }
        string Method { get; }
        IDictionary<string, string> RequestHeaders { get; }
    }

    sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(string url, bool isForMainFrame, bool hasGesture)
        {
            Url = Android.Net.Uri.Parse(url);
            IsForMainFrame = isForMainFrame;
            HasGesture = hasGesture;
        }

        public Android.Net.Uri Url { get; }
        public bool IsForMainFrame { get; }
        public bool IsRedirect => false;
        public bool HasGesture { get; }
        public string Method => "GET";
        public IDictionary<string, string> RequestHeaders { get; } = new Dictionary<string, string>();
    }

    [Register("android/webkit/WebResourceResponse", DoNotGenerateAcw = true)]
    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, Stream data)
        {
            MimeType = mimeType;
            Encoding = encoding;
            Data = data;
        }

        public WebResourceResponse(string mimeType, string encoding, int statusCode, string reasonPhrase, IDictionary<string, string> responseHeaders, Stream data)
            : this(mimeType, encoding, data)
        {
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            ResponseHeaders = responseHeaders;
        }

        public string MimeType { get; set; }
        public string Encoding { get; set; }
        public Stream Data { get; set; }
        public int StatusCode { get; private set; } = 200;
        public string ReasonPhrase { get; private set; } = "OK";
        public IDictionary<string, string> ResponseHeaders { get; set; }
    }

    public enum CacheModes
    {
        Default = -1,
        Normal = 0,
        CacheElseNetwork = 1,
        NoCache = 2,
        CacheOnly = 3,
    }

    /// <summary>The settings of a web view; they keep what was set.</summary>
    [Register("android/webkit/WebSettings", DoNotGenerateAcw = true)]
    public abstract class WebSettings : Java.Lang.Object
    {
        protected WebSettings() { }

        public virtual bool JavaScriptEnabled { get; set; }
        public virtual bool BuiltInZoomControls { get; set; }
        public virtual bool DisplayZoomControls { get; set; } = true;
        public virtual bool LoadWithOverviewMode { get; set; }
        public virtual bool UseWideViewPort { get; set; }
        public virtual bool DomStorageEnabled { get; set; }
        public virtual bool AllowFileAccess { get; set; } = true;
        public virtual bool AllowContentAccess { get; set; } = true;
        public virtual bool LoadsImagesAutomatically { get; set; } = true;
        public virtual string DefaultTextEncodingName { get; set; } = "UTF-8";
        public virtual int TextZoom { get; set; } = 100;
        public virtual int DefaultFontSize { get; set; } = 16;
        public virtual CacheModes CacheMode { get; set; } = CacheModes.Default;
        public virtual bool SupportZoom { get; private set; } = true;

        public virtual void SetSupportZoom(bool support) => SupportZoom = support;
    }

    sealed class WebViewSettings : WebSettings
    {
    }

    /// <summary>The app's hooks into a web view's loading; the defaults let the web view do the work.</summary>
    [Register("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
        protected WebViewClient(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());

        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, string url) => null;

        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => ShouldInterceptRequest(view, request.Url.ToString());

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }

        public virtual void OnLoadResource(WebView view, string url) { }
    }

    [Register("android/webkit/WebView", DoNotGenerateAcw = true)]
    public class WebView : ViewGroup
    {
        [Register("android/webkit/WebView$FindListener", "", "Android.Webkit.WebView/IFindListenerInvoker")]
        public interface IFindListener : IJavaObject
        {
            void OnFindResultReceived(int activeMatchOrdinal, int numberOfMatches, bool isDoneCounting);
        }

        // An attribute's value is quoted or, as browsers also read it, runs unquoted to a space or '>'.
        static readonly Regex _resource = new Regex(@"<(img|script|link|source|iframe)\b[^>]*?\b(src|href)\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly Regex _link = new Regex(@"<a\b[^>]*?\bhref\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))[^>]*>(.*?)</a\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
        static readonly Regex _title = new Regex(@"<title[^>]*>(.*?)</title\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);

        readonly WebSettings _settings = new WebViewSettings();
        readonly List<string> _history = new List<string>();
        readonly List<(string url, WebResourceResponse response)> _resources = new List<(string, WebResourceResponse)>();
        IFindListener _findListener;
        int _load;

        public WebView(Context context) : base(context) { Init(); }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        protected WebView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        void Init()
        {
            FocusableInTouchMode = true;
            VerticalScrollBarEnabled = true;
        }

        public WebSettings Settings => _settings;

        public WebViewClient WebViewClient { get; private set; }

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        /// <summary>The URL of the page shown ("about:blank" for HTML loaded without a base URL).</summary>
        public string Url { get; private set; }

        public string OriginalUrl => Url;

        /// <summary>The HTML of the page shown.</summary>
        public string Html { get; private set; }

        /// <summary>The base URL that relative links of the page resolve against.</summary>
        public string BaseUrl { get; private set; }

        public string Title => Html == null ? null : WebUtility.HtmlDecode(_title.Match(Html).Groups[1].Value.Trim());

        /// <summary>True while a load has started and not finished.</summary>
        public bool IsLoading { get; private set; }

        /// <summary>The page's text, as the device's screen shows it.</summary>
        public string PageText => Html == null ? string.Empty : Android.Text.Html.FromHtml(BodyOf(Html)).ToString();

        /// <summary>The page's links: their text and their address as written.</summary>
        public IReadOnlyList<(string Text, string Href)> Links =>
            Html == null
                ? new List<(string, string)>()
                : _link.Matches(Html).Cast<Match>()
                    .Select(m => (Android.Text.Html.FromHtml(m.Groups[5].Value).ToString().Trim(), WebUtility.HtmlDecode(AttributeValue(m.Groups[2], m.Groups[3], m.Groups[4]))))
                    .ToList();

        /// <summary>The resources the page asked for on its last load, with what the client answered (null: the web view loaded it).</summary>
        public IReadOnlyList<(string Url, WebResourceResponse Response)> LoadedResources => _resources.ToList();

        /// <summary>The height of the laid-out page: 0, as the device renders no page.</summary>
        public int ContentHeight => 0;

        public float Scale => 1f;

        static string AttributeValue(params Group[] quotedOrNot) => quotedOrNot.First(g => g.Success).Value;

        static string BodyOf(string html)
        {
            var withoutHead = Regex.Replace(html, @"<head\b.*?</head\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Replace(withoutHead, @"<(script|style)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        #region Loading

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            BaseUrl = baseUrl;
            StartLoad(baseUrl ?? "about:blank", data ?? string.Empty, historyUrl ?? baseUrl ?? "about:blank");
        }

        public void LoadData(string data, string mimeType, string encoding) =>
            StartLoad("data:" + (mimeType ?? "text/html") + "," + data, WebUtility.UrlDecode(data ?? string.Empty), null);

        /// <summary>Loads about:blank, an asset (file:///android_asset/...), a file, or an http(s) page fetched in the background.</summary>
        public void LoadUrl(string url)
        {
            if (url == null)
                throw new ArgumentNullException(nameof(url));
            if (url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("WebView.LoadUrl(javascript:)");
            BaseUrl = url;
            if (url == "about:blank")
            {
                StartLoad(url, string.Empty, url);
                return;
            }
            const string asset = "file:///android_asset/";
            if (url.StartsWith(asset, StringComparison.Ordinal))
            {
                using var reader = new StreamReader(AssetManager.Instance.Open(Uri.UnescapeDataString(url.Substring(asset.Length).Split('#', '?')[0])));
                StartLoad(url, reader.ReadToEnd(), url);
                return;
            }
            if (url.StartsWith("file://", StringComparison.Ordinal))
            {
                StartLoad(url, File.ReadAllText(new System.Uri(url).LocalPath), url);
                return;
            }
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                int load = ++_load;
                IsLoading = true;
                Url = url;
                WebViewClient?.OnPageStarted(this, url, null);
                System.Threading.Tasks.Task.Run(async () =>
                {
                    string html;
                    try
                    {
                        using var client = new HttpClient();
                        html = await client.GetStringAsync(url);
                    }
                    catch (HttpRequestException e)
                    {
                        html = "<html><body>" + WebUtility.HtmlEncode(e.Message) + "</body></html>";
                    }
                    new Handler(Looper.MainLooper).Post(() =>
                    {
                        if (load == _load)
                            FinishLoad(load, url, html, url);
                    });
                });
                return;
            }
            throw new NotSupportedException("WebView.LoadUrl(" + url + ")");
        }

        void StartLoad(string url, string html, string historyUrl)
        {
            int load = ++_load;
            IsLoading = true;
            Url = url;
            Html = html;
            _resources.Clear();
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (load != _load)
                    return;
                WebViewClient?.OnPageStarted(this, url, null);
                FinishLoad(load, url, html, historyUrl);
            });
        }

        void FinishLoad(int load, string url, string html, string historyUrl)
        {
            Url = url;
            Html = html;
            _resources.Clear();
            foreach (Match match in _resource.Matches(html))
            {
                if (load != _load)
                    return;
                var src = WebUtility.HtmlDecode(AttributeValue(match.Groups[4], match.Groups[5], match.Groups[6]));
                var resolved = Resolve(src);
                if (resolved == null)
                    continue;
                var response = WebViewClient?.ShouldInterceptRequest(this, new WebResourceRequest(resolved, false, false));
                WebViewClient?.OnLoadResource(this, resolved);
                _resources.Add((resolved, response));
            }
            if (load != _load)
                return;
            if (historyUrl != null && (_history.Count == 0 || _history[_history.Count - 1] != historyUrl))
                _history.Add(historyUrl);
            IsLoading = false;
            RequestLayout();
            WebViewClient?.OnPageFinished(this, url);
        }

        /// <summary>
        /// A link or resource address made absolute against the page's base URL, or null when it
        /// cannot be (a relative address in a page loaded without a base URL), as in a browser.
        /// </summary>
        public string Resolve(string href)
        {
            if (href == null)
                return null;
            if (System.Uri.TryCreate(href, UriKind.Absolute, out var absolute))
                return absolute.AbsoluteUri;
            var baseUrl = BaseUrl ?? Url;
            if (baseUrl != null && System.Uri.TryCreate(baseUrl, UriKind.Absolute, out var baseUri) && baseUri.Scheme != "about" && baseUri.Scheme != "data"
                && System.Uri.TryCreate(baseUri, href, out var combined))
                return combined.AbsoluteUri;
            return null;
        }

        /// <summary>
        /// Input: the user taps a link. A jump within the page needs no load; otherwise the client's
        /// ShouldOverrideUrlLoading decides, and when it does not take the link the web view loads it.
        /// Returns whether the client took it.
        /// </summary>
        public bool FollowLink(string href)
        {
            if (href != null && href.StartsWith("#"))
                return false;
            var url = Resolve(href);
            if (url == null)
                return false;
            if (WebViewClient != null && WebViewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest(url, true, true)))
                return true;
            LoadUrl(url);
            return false;
        }

        public void StopLoading()
        {
            _load++;
            IsLoading = false;
        }

        public void Reload()
        {
            if (Html != null)
                StartLoad(Url, Html, null);
        }

        public bool CanGoBack() => _history.Count > 1;

        public void GoBack()
        {
            if (!CanGoBack())
                return;
            _history.RemoveAt(_history.Count - 1);
            var previous = _history[_history.Count - 1];
            _history.RemoveAt(_history.Count - 1);
            LoadUrl(previous);
        }

        public void ClearHistory()
        {
            var current = _history.LastOrDefault();
            _history.Clear();
            if (current != null)
                _history.Add(current);
        }

        /// <summary>The device's web view keeps no cache or form data, so there is nothing to clear.</summary>
        public void ClearCache(bool includeDiskFiles) { }

        public void ClearFormData() { }

        public void EvaluateJavascript(string script, Android.Webkit.IValueCallback resultCallback) =>
            throw new NotSupportedException("WebView.EvaluateJavascript");

        public void AddJavascriptInterface(Java.Lang.Object @object, string name) =>
            throw new NotSupportedException("WebView.AddJavascriptInterface");

        #endregion

        #region Find in page

        /// <summary>The text searched for, or null.</summary>
        public string FindQuery { get; private set; }

        /// <summary>How many times the text searched for occurs in the page's text.</summary>
        public int MatchCount { get; private set; }

        /// <summary>The match that is highlighted (0-based), or -1.</summary>
        public int ActiveMatch { get; private set; } = -1;

        public void SetFindListener(IFindListener listener) => _findListener = listener;

        int Count(string find)
        {
            FindQuery = find;
            MatchCount = 0;
            if (!string.IsNullOrEmpty(find))
            {
                var text = PageText;
                for (int i = text.IndexOf(find, StringComparison.CurrentCultureIgnoreCase); i >= 0; i = text.IndexOf(find, i + find.Length, StringComparison.CurrentCultureIgnoreCase))
                    MatchCount++;
            }
            ActiveMatch = MatchCount > 0 ? 0 : -1;
            return MatchCount;
        }

        public int FindAll(string find)
        {
            int count = Count(find);
            _findListener?.OnFindResultReceived(ActiveMatch < 0 ? 0 : ActiveMatch, count, true);
            return count;
        }

        /// <summary>Counts the matches and tells the find listener on the main looper.</summary>
        public void FindAllAsync(string find)
        {
            Count(find);
            int active = ActiveMatch < 0 ? 0 : ActiveMatch, count = MatchCount;
            Post(() => _findListener?.OnFindResultReceived(active, count, true));
        }

        public void FindNext(bool forward)
        {
            if (MatchCount == 0)
                return;
            ActiveMatch = (ActiveMatch + (forward ? 1 : MatchCount - 1)) % MatchCount;
            _findListener?.OnFindResultReceived(ActiveMatch, MatchCount, true);
        }

        public void ClearMatches()
        {
            FindQuery = null;
            MatchCount = 0;
            ActiveMatch = -1;
        }

        #endregion
    }

    [Register("android/webkit/ValueCallback", "", "Android.Webkit.IValueCallbackInvoker")]
    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }
}
