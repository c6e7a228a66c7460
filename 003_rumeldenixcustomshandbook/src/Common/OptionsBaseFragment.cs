using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A page of the options: it edits a working copy of its settings and stores them only when the
    /// user confirms, through Completed.
    /// </summary>
    public abstract class OptionsBaseFragment : Fragment
    {
        private const float DisabledAlpha = 0.4f;

        public abstract void Completed();

        /// <summary>
        /// Enables or disables a settings row with everything in it, and dims a disabled one.
        /// </summary>
        protected void CheckView(LinearLayout layout, bool enabled)
        {
            SetEnabled(layout, enabled);
            layout.Alpha = enabled ? 1f : DisabledAlpha;
        }

        private static void SetEnabled(View view, bool enabled)
        {
            view.Enabled = enabled;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                    SetEnabled(group.GetChildAt(i), enabled);
            }
        }
    }
}
