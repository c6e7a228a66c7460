/*
 * Shows a searchable list of currencies in a dialog and reports the chosen alphabetic code through
 * SelectedNsiCallBack. The caller sets SelectedCurrency, ExcludeCodes, ViewDate and the callback
 * before showing it. AssignData then loads the list from NsiContent for the clamped view date and
 * binds it to the list view. Typing in the toolbar SearchView swaps the adapter between the full
 * list, a filtered subset and a one-row placeholder. _currentList always holds what is on screen,
 * so OnItemClick can map a position back to a model. ExcludeCodes and the view date survive
 * recreation through the saved-instance bundle.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System.Collections.Generic;
using System.Linq;
using System;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CurrencySelectDialogFragment : ResizesibleDialogFragmentCommon, AdapterView.IOnItemClickListener,
        Toolbar.IOnMenuItemClickListener
    {
        const string ExcludeCodesKey = "excludeCodesKey";
        const string ViewDateKey = "viewDateKey";

        /// <summary>
        /// Index of the search item in the inflated toolbar menu; its action view is the
        /// SearchView.
        /// </summary>
        const int SearchMenuIndex = 0;

        Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView _currenciesListView;
        DateTime _viewDate;
        SearchView _searchView;

        public string SelectedCurrency { private get; set; }
        public string ExcludeCodes { private get; set; }
        public IOnSelectedNsiCallBack SelectedNsiCallBack { private get; set; }
        /// <summary>
        /// Write-only setter that clamps the date into the supported range. A future date becomes
        /// today, and a date before CommonConstants.CustomsSupportFromDtoS becomes that start date.
        /// Anything in between is stored as given, including its time part.
        /// </summary>
        public DateTime ViewDate
        {
            set
            {
                if (value.Date > DateTime.Today)
                    _viewDate = DateTime.Today;
                else if (value.Date < CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).Date)
                    _viewDate = CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).Date;
                else
                    _viewDate = value;
            }
        }
        private List<CurrencySimplifiedModel> _currenciesModelList;
        /// <summary>
        /// Single blank model shown when a search matches nothing. OnItemClick recognises it
        /// through IsEmpty and clears the query instead of selecting it.
        /// </summary>
        private readonly List<CurrencySimplifiedModel> _emptySearchlList = new List<CurrencySimplifiedModel>() { new CurrencySimplifiedModel() };
        /// <summary>
        /// The list the adapter currently shows: the full list, a filtered subset or the
        /// placeholder. OnItemClick indexes into it, so it must be replaced every time the adapter
        /// is.
        /// </summary>
        private List<CurrencySimplifiedModel> _currentList;
        /// <summary>
        /// Set in OnCreateView so that the first empty-text event only clears the flag and leaves
        /// the list as bound.
        /// </summary>
        private bool _firstSearch;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoFrame, Resource.Style.DialogRoundedCornersStyle);
            // Reads back the two values written by OnSaveInstanceState, each falling back to the
            // current value when its key is missing. This runs before OnCreateView, so AssignData
            // sees the restored values.
            if (savedInstanceState != null)
            {
                ExcludeCodes = savedInstanceState.GetString(ExcludeCodesKey, ExcludeCodes);
                _viewDate = CommonUtil.StoD(savedInstanceState.GetString(ViewDateKey, CommonUtil.DtoS(_viewDate)));
            }

            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_currency_select_dialog, viewGroup, false);
            Toolbar searchToolbar = view.FindViewById<Toolbar>(Resource.Id.searchToolbar);
            searchToolbar.Title = "Выбор валюты";
            // блок для иконки поиска и панели поиска
            searchToolbar.InflateMenu(Resource.Menu.main);
            SearchManager searchManager =
                (SearchManager)Activity.GetSystemService(Context.SearchService);
            IMenuItem searchItem = searchToolbar.Menu.GetItem(SearchMenuIndex);
            _searchView = (SearchView)searchItem.ActionView;
            _firstSearch = true;
            if (_searchView != null)
            {
                _searchView.SetSearchableInfo(searchManager.GetSearchableInfo(Activity.ComponentName));
                _searchView.QueryHint = "Поиск на странице";
                _searchView.SetBackgroundResource(Resource.Drawable.round_rect_shape_darkorange_3dp_3dp);
                _searchView.QueryTextChange += (sender, args) =>
                {
                    // Trimmed and lower-cased, so the match below is case-insensitive against each
                    // model's lower-cased ToString.
                    string searched = args.NewText.Trim().ToLower();
                    if (string.IsNullOrEmpty(searched))
                    {
                        // A cleared query restores the full list and scrolls to where the first
                        // filtered row sits in it. Example: if the filter showed three rows and
                        // the first has _id 42 at index 7 of the full list, pos becomes 7 and the
                        // list scrolls there. If the current list is not a non-empty proper
                        // subset, pos stays -1 and nothing scrolls.
                        if (!_firstSearch)
                        {
                            int pos = -1;
                            if (_currentList != null && _currentList.Count < _currenciesModelList.Count && _currentList.Count > 0)
                            {
                                long itemId = _currentList[0]._id;
                                for (int i = 0; i < _currenciesModelList.Count; i++)
                                {
                                    if (_currenciesModelList[i]._id == itemId)
                                    {
                                        pos = i;
                                        break;
                                    }
                                }
                            }
                            _currentList = _currenciesModelList;
                            _currenciesListView.Adapter = new CurrenciesSimplifiedAdapter(Activity, _currentList, -1);
                            if (pos >= 0)
                            {
                                _currenciesListView.SetSelection(pos);
                            }
                        }
                        else
                        {
                            _firstSearch = false;
                        }
                    }
                    else
                    {
                        // An empty match result is replaced by the placeholder list, so one blank
                        // row shows instead of nothing. The search adapter also receives the query
                        // text.
                        List<CurrencySimplifiedModel> filteredList = _currenciesModelList
                            .Where(currencyModel => currencyModel.ToString().ToLower().Contains(searched)).ToList();
                        if (filteredList.Any())
                            _currentList = filteredList;
                        else
                            _currentList = _emptySearchlList;

                        _currenciesListView.Adapter = new CurrenciesSimplifiedSearchAdapter(Activity, _currentList, -1, searched);
                    }
                };
            }

            searchToolbar.SetOnMenuItemClickListener(this);

            _currenciesListView = view.FindViewById<Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView>(Resource.Id.listView);

            // Инициализировала только для системы ниже 9 
            // потому что на устройствах на Android 9 размеры диалога устанавливаются некорректно
            if ((int)Build.VERSION.SdkInt < 28) 
            {
                AssignData();
            }
            return view;
        }

        // Фича Android 9
        // Размеры диалога/фрагмента устанавливаются некорректно в методе OnCreateView
        // и вложенный в него ListView не имеет высоты при первом показе окна
        public override void OnResume()
        {
            base.OnResume();
            if ((int)Build.VERSION.SdkInt >= 28)
            {
                // The load runs after the current resume pass. It repeats on every resume,
                // rebuilding the list and the adapter each time.
                new Handler(Looper.MainLooper).Post(AssignData);
            }
        }

        private void AssignData()
        {
            // With no exclusions, the user's currency selection is loaded; otherwise the exclusion
            // string goes to NsiContent.CurrencySelect unchanged.
            if (string.IsNullOrEmpty(ExcludeCodes))
            {
                _currenciesModelList = NsiContent.UserCurrencySelect(_viewDate);
            }
            else
            {
                _currenciesModelList = NsiContent.CurrencySelect(_viewDate, ExcludeCodes);
            }

            // pos is the row to preselect: 0 when no currency was given, the index of the matching
            // AlphaCode otherwise, or -1 when that code is absent. The list scrolls only for pos
            // above 0, because row 0 is already at the top.
            int pos = -1;
            if (!string.IsNullOrEmpty(SelectedCurrency))
            {
                for (int i = 0; i < _currenciesModelList.Count; i++)
                {
                    if (_currenciesModelList[i].AlphaCode == SelectedCurrency)
                    {
                        pos = i;
                        break;
                    }
                }
            }
            else
            {
                pos = 0;
            }
            _currentList = _currenciesModelList;
            _currenciesListView.Adapter = new CurrenciesSimplifiedAdapter(Activity, _currentList, pos);
            _currenciesListView.OnItemClickListener = this;
            if (pos > 0)
            {
                _currenciesListView.SetSelection(pos);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(ExcludeCodesKey, ExcludeCodes);
            outState.PutString(ViewDateKey, CommonUtil.DtoS(_viewDate));
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // The position refers to _currentList, which may be a filtered list, not the full one.
            if (position >= 0 && position < _currentList.Count())
            {
                CurrencySimplifiedModel currencySelected = _currentList[position];
                if (currencySelected.IsEmpty())
                {
                    // Clicking the placeholder clears the query. SetQuery raises QueryTextChange
                    // with empty text, which restores the full list.
                    _searchView.SetQuery(string.Empty, true);
                }
                else
                {

                    if (SelectedNsiCallBack != null)
                    {
                        // The dialog closes whether or not a callback is set.
                        SelectedNsiCallBack.OnNsiSelected(SelectedNsiTypes.ntCurrencies, currencySelected.AlphaCode);
                    }
                    Dismiss();
                }
            }
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Only the close item dismisses, but every menu click is reported as handled.
            if (item.ItemId == Resource.Id.close_search_bar)
            {
                Dismiss();
            }
            return true;
        }
    }
}
