/*
 * Applies the ListView approach to an ObservableWebView, using the vertical position as a fraction
 * of content height instead of a row index. A change in that fraction picks the direction
 * directly. An unchanged fraction falls back to comparing GetScrollY results against the
 * threshold. LastScrollY and PreviousPercentScrollY hold the last seen values between callbacks.
 */
using System;
using Android.OS;
using Android.Views;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Views.Fab
{
    class FabScrollOverlayWebView : FabScrollOverlayCommon, ObservableWebView.IOnScrollChangeListener
    {
        public const double InitialSign = 100.0;

        public double LastScrollY { get; set; }
        public double PreviousPercentScrollY { get; set; }

        public FabScrollOverlayWebView(View scrollView, View fab, int scrollThreshold)
            : base(scrollView, fab, scrollThreshold)
        {
            ((ObservableWebView)_scrollView).SetOnScrollChangeListener(this);
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            var webView = (ObservableWebView) _scrollView;
            // Gives the fraction of content scrolled: scrollY 500, Top 0 and ContentHeight 2000
            // give 0.25. The cast makes this a floating-point division, so a zero ContentHeight
            // yields infinity or NaN instead of throwing.
            double percentScrollY = (double) (scrollY - webView.Top) / webView.ContentHeight;

            // Skips the event when the Empty extension holds for the new fraction while the
            // previous fraction equals InitialSign.
            if (percentScrollY.Empty() && PreviousPercentScrollY.Equal(InitialSign))
                return;

            if (IsSameOffset(percentScrollY))
            {
                double newScrollY = GetScrollY();
                bool isSignificantDelta = Math.Abs(LastScrollY - newScrollY) > _scrollThreshold;
                if (isSignificantDelta)
                {
                    if (LastScrollY > newScrollY)
                        OnScrollUp();
                    else
                        OnScrollDown();
                }
                LastScrollY = newScrollY;
                return;
            }

            if (percentScrollY > PreviousPercentScrollY)
                OnScrollUp();
            else
                OnScrollDown();

            LastScrollY = GetScrollY();
            PreviousPercentScrollY = percentScrollY;
        }

        bool IsSameOffset(double percentScrollY)
        {
            return percentScrollY.Equal(PreviousPercentScrollY);
        }

        double GetScrollY()
        {
            if (_scrollView == null)
                return 0;
            var webView = (ObservableWebView)_scrollView;
            return (double)(webView.ScrollY - webView.Top) / webView.ContentHeight;
        }
    }
}
