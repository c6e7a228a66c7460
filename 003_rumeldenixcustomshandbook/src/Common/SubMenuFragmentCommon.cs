using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A drawer section that lists its items; a tapped row is handed to CallSubMenuAction by its
    /// position.
    /// </summary>
    public abstract class SubMenuFragmentCommon : Fragment, AdapterView.IOnItemClickListener
    {
        protected abstract void CallSubMenuAction(int position);

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            CallSubMenuAction(position);
        }
    }
}
