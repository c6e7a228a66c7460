using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Dialogs
{
    /// <summary>
    /// Popup window with the helpers its subclasses use to place themselves: the window view of a
    /// shown popup, the status bar height and a background's padding.
    /// </summary>
    public abstract class CompatPopupWindow : PopupWindow
    {
        protected CompatPopupWindow(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The view held by a private field of the platform's PopupWindow, given by its Java name
        /// and its type below "android/" ("view/View"); null when this platform has no such field.
        /// The window view of a shown popup is "mDecorView" of type
        /// "widget/PopupWindow$PopupDecorView" (before Android 6 it was "mPopupView").
        /// </summary>
        protected View GetPopupView(string fieldName, string fieldType)
        {
            switch (fieldName + " " + fieldType)
            {
                case "mDecorView widget/PopupWindow$PopupDecorView":
                    return DecorView;
                case "mContentView view/View":
                    return ContentView;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The height of the system's status bar in pixels, 0 when the system declares none.
        /// </summary>
        protected int GetStatusBarHeight()
        {
            var resources = (Context ?? Android.App.Application.Context).Resources;
            int resourceId = resources.GetIdentifier("status_bar_height", "dimen", "android");
            return resourceId > 0 ? resources.GetDimensionPixelSize(resourceId) : 0;
        }

        /// <summary>
        /// The padding of a background drawable; all zero when there is no background.
        /// </summary>
        protected static Rect GetDrawablePadding(Drawable drawable)
        {
            var padding = new Rect();
            drawable?.GetPadding(padding);
            return padding;
        }
    }
}
