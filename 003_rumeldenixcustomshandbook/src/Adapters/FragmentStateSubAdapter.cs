using AndroidX.Fragment.App;

namespace RU.Meldenix.Replacement
{
    /// <summary>
    /// The base of the app's pager adapters: a fragment state pager adapter whose pages are made
    /// by GetItem and kept by the fragment manager given, the activity's or a fragment's child
    /// manager for pages inside a fragment.
    /// </summary>
    public abstract class FragmentStateSubAdapter : FragmentStatePagerAdapter
    {
        protected FragmentStateSubAdapter(FragmentManager fm, int behavior) : base(fm, behavior)
        {
        }
    }
}
