/*
 * Record viewer activity that only picks the standard theme option for its shared view-form base.
 */
using Android.App;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook
{
    [Activity(Theme = "@style/AppTheme")]
    public class NsiViewFormActivity: ActivityNsiViewFormCommon
    {
        protected override ThemeOptionFlags ThemeOption => ThemeOptionFlags.toStandard;
    }
}
