/*
 * Forwards each scroll of the web view's page to the one listener given to
 * SetOnScrollChangeListener. A new listener replaces the old one, and null stops the calls.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Webkit;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// Web view that tells a listener of each scroll of its page.
    /// </summary>
    public class ObservableWebView : WebView
    {
        public interface IOnScrollChangeListener
        {
            void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        private IOnScrollChangeListener _onScrollChangeListener;

        public ObservableWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetOnScrollChangeListener(IOnScrollChangeListener listener)
        {
            _onScrollChangeListener = listener;
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            // The base handler runs first. The listener then gets the view, the new left and top
            // offsets, and then the old ones.
            _onScrollChangeListener?.OnScrollChange(this, l, t, oldl, oldt);
        }
    }
}
