using Android.Content;
using Android.Graphics;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fonts
{
    /// <summary>
    /// Roboto faces by name, for views that are not Roboto text views (a check box, for example).
    /// </summary>
    public static class CustomRobotoTextView
    {
        /// <summary>
        /// Each value is the Roboto index of its face.
        /// </summary>
        public enum FontType
        {
            Condensed = Roboto.RobotoCondensed,
            MediumItalic = Roboto.RobotoMediumItalic
        }

        public static Typeface GetRoboto(Context context, FontType fontType)
        {
            return FontCache.GetFontCache(context).GetTypeface((int)fontType);
        }
    }
}
