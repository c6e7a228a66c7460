using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fonts
{
    /// <summary>
    /// Text view in one of the Roboto faces of the app's assets, Roboto Regular until another face
    /// is set. Faces are picked by the Roboto index constants and come from the shared FontCache.
    /// </summary>
    public class RobotoTextView : TextView
    {
        public RobotoTextView(Context context) : base(context)
        {
            Init();
        }

        public RobotoTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            Typeface = GetRoboto(Roboto.RobotoRegular);
        }

        /// <summary>
        /// The face of a Roboto index (0 to 15); another number throws.
        /// </summary>
        public Typeface GetRoboto(int fontIndex)
        {
            return FontCache.GetFontCache(Context).GetTypeface(fontIndex);
        }

        public Typeface GetRoboto(CustomRobotoTextView.FontType fontType)
        {
            return GetRoboto((int)fontType);
        }
    }
}
