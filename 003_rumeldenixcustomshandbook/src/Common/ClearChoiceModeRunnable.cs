using Android.Widget;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Turns a list's choice mode off once the action mode that set it has finished; it is posted
    /// because the list must not change its mode inside the action mode's own callback.
    /// </summary>
    public class ClearChoiceModeRunnable : Java.Lang.Object, Java.Lang.IRunnable
    {
        private readonly AbsListView _listView;

        public ClearChoiceModeRunnable(AbsListView listView)
        {
            _listView = listView;
        }

        public void Run()
        {
            _listView.ChoiceMode = ChoiceMode.None;
            if (_listView.Adapter is BaseAdapter adapter)
                adapter.NotifyDataSetChanged();
        }
    }
}
