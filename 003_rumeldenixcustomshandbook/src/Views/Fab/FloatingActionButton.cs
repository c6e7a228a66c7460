using Android.Content;
using Android.Util;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Views.Fab
{
    /// <summary>
    /// Round floating action button; its Title is the label a floating actions menu shows beside
    /// it.
    /// </summary>
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }
    }
}
