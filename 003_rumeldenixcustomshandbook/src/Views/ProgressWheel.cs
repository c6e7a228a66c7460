using Android.Content;
using Android.Util;
using Android.Widget;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// Spinning progress wheel with an optional text in its middle (a percentage, for example),
    /// which the base text view shows.
    /// </summary>
    public class ProgressWheel : TextView
    {
        public ProgressWheel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// How far the wheel turns per frame, in pixels.
        /// </summary>
        public int SpinSpeed { get; set; } = 2;

        public bool IsSpinning { get; private set; }

        public void Spin()
        {
            IsSpinning = true;
            Invalidate();
        }

        public void StopSpinning()
        {
            IsSpinning = false;
            Invalidate();
        }
    }
}
