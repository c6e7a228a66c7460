/*
 * Builds the search form, sends a search to the host activity and keeps the list of searches made
 * before. OnCreateView wires up the controls, and OnViewCreated fills the form from the activity's
 * last SearchContent and shows the history. Go reads the form into a QualifierSearchContent and
 * moves it to the front of History without duplicates, keeping at most twenty. It then hides the
 * keyboard, stores the search on the activity and calls OnGo. Tapping a history row refills the
 * form and runs Go, so a repeated search moves to the top. The spinner's positions double as
 * search-mode numbers, in both Go and ShowSearchContent.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Utils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The form of a search screen: the words, whether all or any of them must be found, the case,
    /// and the searches made before. Going hands the search to the activity, which shows the found
    /// fragment; each search is put first in the History of the concrete fragment.
    /// </summary>
    public abstract class SearchFragmentCommon : Fragment, AdapterView.IOnItemClickListener
    {
        #region Nested types

        /// <summary>
        /// Implemented by the host activity: it keeps the current search and runs it when OnGo is
        /// called.
        /// </summary>
        public interface IOnStartSearchCallBack
        {
            Options.QualifierSearchContent SearchContent { get; set; }
            void OnGo();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Go keeps only this many newest searches in History.
        /// </summary>
        private const int HistoryMaxCount = 20;
        private Toolbar _toolbar;
        private EditText _searchText;
        private Spinner _searchMode;
        private CheckBox _caseSensitive;
        private ListView _historyView;

        #endregion

        #region Abstract members

        /// <summary>
        /// Go reads this list and assigns a new one rather than changing it in place, so the
        /// concrete fragment's setter decides where the history is kept.
        /// </summary>
        protected abstract List<Options.QualifierSearchContent> History { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Null when the activity does not implement the interface. OnViewCreated allows for that,
        /// but Go needs the activity to implement it.
        /// </summary>
        private IOnStartSearchCallBack StartSearchCallBack => Activity as IOnStartSearchCallBack;

        #endregion

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_search, container, false);
            _toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            _searchText = view.FindViewById<EditText>(Resource.Id.searchText);
            _searchMode = view.FindViewById<Spinner>(Resource.Id.searchMode);
            // The entries come from the search_mode array. Their order must match the
            // QualifierSearchMode numbers, because a position is used as the mode itself.
            _searchMode.Adapter = ArrayAdapter.CreateFromResource(Activity, Resource.Array.search_mode, Resource.Layout.support_simple_spinner_dropdown_item);
            _caseSensitive = view.FindViewById<CheckBox>(Resource.Id.searchCaseSensitive);
            view.FindViewById<Button>(Resource.Id.searchGo).Click += (sender, e) => Go();
            _historyView = view.FindViewById<ListView>(Resource.Id.searchHistory);
            // History taps come back to this fragment's OnItemClick.
            _historyView.OnItemClickListener = this;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The activity restores the last search after recreation; a new form starts empty.
            var searchContent = StartSearchCallBack?.SearchContent;
            if (searchContent != null)
                ShowSearchContent(searchContent);
            ShowHistory();
            SetActionBar();
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            // When shown again, the form rebuilds its history rows from History and sets its
            // toolbar as the activity's action bar again.
            if (!hidden)
            {
                ShowHistory();
                SetActionBar();
            }
        }

        #endregion

        #region Actions

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            var history = History;
            // Protects against a row position that does not match a History entry.
            if (position < 0 || position >= history.Count)
                return;
            ShowSearchContent(history[position]);
            // Going through Go, rather than showing results directly, moves the chosen search to
            // the front of the history.
            Go();
        }

        private void Go()
        {
            // Empty or blank input stops here with a toast, so nothing is sent and History is
            // unchanged.
            var searchValue = CommonUtil.CharOne(' ', _searchText.Text.Trim());
            if (string.IsNullOrEmpty(searchValue))
            {
                Tools.ShowToast(Activity, "Введите текст для поиска", 2);
                return;
            }
            // With nothing selected the spinner reports -1, and the search falls back to AllWords.
            var searchContent = new Options.QualifierSearchContent(searchValue,
                _searchMode.SelectedItemPosition < 0 ? QualifierSearchMode.AllWords : _searchMode.SelectedItemPosition,
                _caseSensitive.Checked);
            // An entry counts as the same only if text, mode and case all match. The same words
            // with another mode stay as a separate entry. If a search already sits at position 5,
            // it is removed and put back at position 0, so the count stays the same; a new one
            // added to a full list of 20 pushes out the oldest.
            var history = History.Where(x => x.SearchValue != searchContent.SearchValue
                || x.SearchMode != searchContent.SearchMode || x.CaseSensitive != searchContent.CaseSensitive).ToList();
            history.Insert(0, searchContent);
            History = history.Take(HistoryMaxCount).ToList();
            ((InputMethodManager)Activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(_searchText.WindowToken, 0);
            // SearchContent is set before OnGo, so the activity reads this search.
            StartSearchCallBack.SearchContent = searchContent;
            StartSearchCallBack.OnGo();
        }

        private void ShowSearchContent(Options.QualifierSearchContent searchContent)
        {
            _searchText.Text = searchContent.SearchValue;
            // The search mode is used directly as the spinner position, which matches how Go
            // builds it.
            _searchMode.SetSelection(searchContent.SearchMode);
            _caseSensitive.Checked = searchContent.CaseSensitive;
        }

        private void ShowHistory()
        {
            // Rows show only the search text, in History order, so a tapped row's position indexes
            // History in OnItemClick.
            _historyView.Adapter = new SearchHistoryAdapter(Activity, History.Select(x => x.SearchValue).ToList());
        }

        /// <summary>
        /// The cast means the host must be an AppCompatActivity.
        /// </summary>
        private void SetActionBar()
        {
            ((AppCompatActivity)Activity).SetSupportActionBar(_toolbar);
        }

        #endregion
    }
}
