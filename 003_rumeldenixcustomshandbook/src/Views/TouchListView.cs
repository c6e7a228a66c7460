using Android.Content;
using Android.Util;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// List whose rows the user can drag into another order (the user currencies).
    /// </summary>
    public class TouchListView : DynamicListView
    {
        public TouchListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
