using Android.Content.Res;
using Android.Views;
using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A dialog fragment that sizes its window to the screen: as wide as the screen up to
    /// GetMaxWidth of the screen's width (both in dp), and as high as the screen or, with
    /// WrapContextHeight, as its content.
    /// </summary>
    public abstract class ResizesibleDialogFragmentCommon : DialogFragment
    {
        #region Fields

        private const int DefaultMaxWidth = 600;

        #endregion

        #region Properties

        protected virtual bool WrapContextHeight => false;

        #endregion

        #region Methods

        protected virtual int GetMaxWidth(float dpi) => DefaultMaxWidth;

        public override void OnResume()
        {
            base.OnResume();
            Resize();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            Resize();
        }

        private void Resize()
        {
            var window = Dialog?.Window;
            if (window == null)
                return;
            var metrics = Resources.DisplayMetrics;
            var screenWidth = metrics.WidthPixels / metrics.Density;
            var maxWidth = GetMaxWidth(screenWidth);
            window.SetLayout(screenWidth > maxWidth ? (int)(maxWidth * metrics.Density) : ViewGroup.LayoutParams.MatchParent,
                WrapContextHeight ? ViewGroup.LayoutParams.WrapContent : ViewGroup.LayoutParams.MatchParent);
        }

        #endregion
    }
}
