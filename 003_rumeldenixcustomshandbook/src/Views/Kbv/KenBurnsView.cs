using Android.Content;
using Android.Util;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Views.Kbv
{
    /// <summary>
    /// Image that slowly pans and zooms over its picture (the Ken Burns effect), one transition
    /// after another. The device paints no picture, so it is a plain image view here.
    /// </summary>
    public class KenBurnsView : ImageView
    {
        public KenBurnsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
