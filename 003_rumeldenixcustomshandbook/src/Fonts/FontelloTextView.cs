using Android.Content;
using Android.Util;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Fonts
{
    /// <summary>
    /// Text view for the icon-font logo of the splash screen. The app ships no icon font, so the
    /// view keeps the default face.
    /// </summary>
    public class FontelloTextView : TextView
    {
        public FontelloTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
