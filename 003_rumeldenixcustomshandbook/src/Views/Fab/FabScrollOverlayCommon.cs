using Android.Views;

namespace ru.meldenix.customs.handbook.Views.Fab
{
    /// <summary>
    /// Hides a floating action button while the content under it scrolls up (the reader moves on
    /// down the page) and shows it again when the content scrolls down. Subclasses watch the
    /// scrolling view and call OnScrollUp and OnScrollDown.
    /// </summary>
    abstract class FabScrollOverlayCommon : Java.Lang.Object
    {
        protected readonly View _scrollView;
        protected readonly View _fab;
        /// <summary>
        /// The smallest move, in the subclass's units, that counts as a scroll within one row or
        /// offset.
        /// </summary>
        protected readonly int _scrollThreshold;

        protected FabScrollOverlayCommon(View scrollView, View fab, int scrollThreshold)
        {
            _scrollView = scrollView;
            _fab = fab;
            _scrollThreshold = scrollThreshold;
        }

        protected void OnScrollUp()
        {
            _fab.Visibility = ViewStates.Invisible;
        }

        protected void OnScrollDown()
        {
            _fab.Visibility = ViewStates.Visible;
        }
    }
}
