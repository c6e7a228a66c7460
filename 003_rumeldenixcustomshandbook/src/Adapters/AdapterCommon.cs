using Android.Widget;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// The base of the app's plain list adapters, those of the choice lists of the calculators.
    /// </summary>
    public abstract class AdapterCommon : BaseAdapter
    {
    }
}
