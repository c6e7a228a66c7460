/*
 * Shows a spinner while its view model searches, then lists the found rows with their count; a
 * tapped row's intent becomes the activity's result and the activity finishes. Each time the view
 * is created, the fragment makes itself the view model's Owner and starts a search only when none
 * is running; the view model hands over the adapter through OnFindEnd. The search is cancelled
 * when the fragment goes away for good.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using ru.meldenix.customs.handbook.Views;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The result page of a search screen: its view model runs the search of the activity's
    /// SearchContent and hands back the found rows; a tapped row goes back to the screen that
    /// asked for the search with the intent that DefActionExecute makes for it.
    /// </summary>
    public abstract class FoundFragmentCommon : RetainedFragment, AdapterView.IOnItemClickListener
    {
        #region Fields

        private Toolbar _toolbar;
        private TextView _foundCount;
        private ListView _foundList;
        private ProgressWheel _progress;

        #endregion

        #region Abstract members

        /// <summary>
        /// A null result keeps the screen open, because OnItemClick returns without setting a
        /// result.
        /// </summary>
        protected abstract Intent DefActionExecute(int listPosition);

        #endregion

        #region Properties

        /// <summary>
        /// The cast requires the retained view model to be a FoundViewModelCommon.
        /// </summary>
        protected FoundViewModelCommon _viewModel => (FoundViewModelCommon)_commonViewModel;

        /// <summary>
        /// Null when the host is not an ActivitySearchCommon.
        /// </summary>
        public ActivitySearchCommon SearchActivity => Activity as ActivitySearchCommon;

        #endregion

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is not attached here, because the fragment manager adds it to the container
            // itself.
            var view = inflater.Inflate(Resource.Layout.fragment_found, container, false);
            _toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            _toolbar.Title = "Результаты поиска";
            _foundCount = view.FindViewById<TextView>(Resource.Id.foundCount);
            _foundList = view.FindViewById<ListView>(Resource.Id.foundList);
            _foundList.OnItemClickListener = this;
            _progress = view.FindViewById<ProgressWheel>(Resource.Id.foundProgress);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The host must be an AppCompatActivity, or this cast throws.
            var activity = (AppCompatActivity)Activity;
            activity.SetSupportActionBar(_toolbar);
            activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The loading state is shown again on each recreation. A search that had already
            // delivered is no longer receiving, so it runs again to fill the new list.
            _foundCount.Visibility = ViewStates.Gone;
            _foundList.Visibility = ViewStates.Gone;
            _progress.Visibility = ViewStates.Visible;
            _progress.SpinSpeed = 5;
            _progress.Spin();

            // A search still running after recreation delivers to this fragment, its new owner.
            _viewModel.Owner = this;
            if (!_viewModel.IsReceiving)
                _viewModel.ReceiveData();
        }

        public override void OnDestroy()
        {
            // When the state is being saved, the fragment is being recreated and its search must
            // go on for the new instance; otherwise nothing will take the result.
            if (!IsStateSaved)
                _viewModel.Cancel();
            base.OnDestroy();
        }

        #endregion

        #region Actions

        public void OnFindEnd(BaseAdapter adapter)
        {
            // The result can come after the view is gone, and then the view fields refer to dead
            // views.
            if (View == null)
                return;
            _foundList.Adapter = adapter;
            _progress.StopSpinning();
            _progress.Visibility = ViewStates.Gone;
            _foundList.Visibility = ViewStates.Visible;
            _foundCount.Visibility = ViewStates.Visible;
            _foundCount.Text = _viewModel.FoundCount > 0 ? $"Найдено: {_viewModel.FoundCount}" : "Ничего не найдено";
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Rows outside the found count are ignored: with FoundCount 5, position 5 returns
            // here.
            if (position < 0 || position >= _viewModel.FoundCount)
                return;
            var intent = DefActionExecute(position);
            if (intent == null)
                return;
            Activity.SetResult(Result.Ok, intent);
            Activity.Finish();
        }

        #endregion
    }
}
