using Android.Content;

namespace ru.meldenix.customs.handbook.Fonts
{
    /// <summary>
    /// Roboto text view for the long values of a view form.
    /// </summary>
    public class RobotoEllipsizingTextView : RobotoTextView
    {
        public RobotoEllipsizingTextView(Context context) : base(context)
        {
        }
    }
}
