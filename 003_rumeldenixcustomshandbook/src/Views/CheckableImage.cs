using Android.Content;
using Android.Util;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// Image with a checked state. A tap does not change it: the owner sets Checked in its click
    /// handler.
    /// </summary>
    public class CheckableImage : ImageView, ICheckable
    {
        private bool _checked;

        public CheckableImage(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                Invalidate();
            }
        }

        public void Toggle()
        {
            Checked = !Checked;
        }
    }
}
