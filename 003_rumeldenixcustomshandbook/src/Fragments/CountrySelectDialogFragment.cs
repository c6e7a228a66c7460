/*
 * Shows a dialog listing the world countries valid on a chosen date, lets the user filter them
 * with a toolbar search view, and reports the picked country's alpha code to a callback. The
 * caller sets SelectedCountry, UseEuroUnion, SelectedNsiCallBack and ViewDate before the dialog is
 * shown. AssignData builds _countryModelList from the global qualifier, adds service rows and
 * binds the list, either straight from OnCreateView or, on API 28 and later, posted to the main
 * looper from OnResume. Searching replaces _currentList and the adapter together, and OnItemClick
 * resolves positions against _currentList, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CountrySelectDialogFragment : ResizesibleDialogFragmentCommon, AdapterView.IOnItemClickListener,
        Toolbar.IOnMenuItemClickListener
    {
        /// <summary>
        /// Position of the search item in the inflated toolbar menu; OnCreateView casts that item's
        /// ActionView to a SearchView.
        /// </summary>
        const int SearchMenuIndex = 0;

        /// <summary>
        /// These setter-only inputs are read later, by AssignData and by OnItemClick.
        /// </summary>
        public string SelectedCountry { private get; set; }
        public bool UseEuroUnion { private get; set; }
        public IOnSelectedNsiCallBack SelectedNsiCallBack { private get; set; }

        DynamicListView _countryListView;
        DateTime _viewDate;
        SearchView _searchView;

        /// <summary>
        /// The full list built by AssignData, including the service rows it inserts.
        /// </summary>
        List<WorldCountriesSimplifiedModel> _countryModelList;

        /// <summary>
        /// The rows the adapter currently shows: the full list, a filtered subset, or the one-row
        /// placeholder.
        /// </summary>
        List<WorldCountriesSimplifiedModel> _currentList;

        /// <summary>
        /// The first empty-query event after OnCreateView is skipped, so the list bound by
        /// AssignData is not rebuilt by it.
        /// </summary>
        bool _firstSearch;

        public DateTime ViewDate
        {
            set
            {
                // Clamps the date to the range from the support start date to today. A date
                // tomorrow becomes today, and an earlier date becomes the start date at midnight.
                // A date inside the range keeps its time part.
                if (value.Date > DateTime.Today)
                {
                    _viewDate = DateTime.Today;
                }
                else if (value.Date < CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).Date)
                {
                    _viewDate = CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).Date;
                }
                else
                {
                    _viewDate = value;
                }
            }
        }

        /// <summary>
        /// Holds a single empty model, shown when a search matches nothing; clicking it clears the
        /// query.
        /// </summary>
        readonly List<WorldCountriesSimplifiedModel> _emptySearchlList = new List<WorldCountriesSimplifiedModel> {new WorldCountriesSimplifiedModel()};

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The style must be set before base.OnCreateDialog so that it applies to the dialog
            // being created.
            SetStyle(StyleNoFrame, Resource.Style.DialogFragment_Theme_NoModal);

            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = layoutInflater.Inflate(Resource.Layout.CountrySelectDialog, viewGroup, false);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.ToolBar);

            toolbar.Title = "Выбор страны";
            toolbar.InflateMenu(Resource.Menu.CountrySelectDialogMenu);

            //Assign Searchable info
            SearchManager searchManager = (SearchManager)Activity.GetSystemService(Context.SearchService);

            IMenuItem searchMenuItem = toolbar.Menu.GetItem(SearchMenuIndex);
            _searchView = (SearchView)searchMenuItem.ActionView;
            _firstSearch = true;

            if (_searchView != null)
            {
                _searchView.SetSearchableInfo(searchManager.GetSearchableInfo(Activity.ComponentName));
                _searchView.QueryHint = "Поиск на странице";
                _searchView.SetBackgroundResource(Resource.Drawable.SearchViewBkgrndShape);
                _searchView.QueryTextChange += (sender, args) => {
                    string searched = args.NewText.Trim().ToLower();
                    if (string.IsNullOrEmpty(searched))
                    {
                        if(!_firstSearch)
                        {
                            int viewItemIndex = -1;
                            //запоминаем элемент который был последний подсвечен
                            if(_currentList != null && _currentList.Count < _countryModelList.Count && _currentList.Count > 0)
                            {
                                int lightItemId = _currentList[0]._id;
                                for(int i = 0; i < _countryModelList.Count; i++)
                                {
                                    if(_countryModelList[i]._id == lightItemId)
                                    {
                                        viewItemIndex = i;
                                        break;
                                    }
                                }
                            }
                            _currentList = _countryModelList;
                            // Passing -1 means no row is highlighted after the search is cleared.
                            _countryListView.Adapter = new WorldCountriesSimplifiedAdapter(Activity, _currentList, -1);
                            if(viewItemIndex >= 0)
                            {
                                _countryListView.SetSelection(viewItemIndex);
                            }
                        }
                        else
                        {
                            _firstSearch = false;
                        }
                    }
                    else
                    {
                        // A row matches when its lower-cased short string contains either the
                        // typed text or its renamed form; the renamed form counts only when it is
                        // non-empty.
                        string alterSearched = CommonUtil.QualityRenameCountry(searched).ToLower();
                        var searchedList = _countryModelList
                            .Where(countryModel => {
                            return countryModel.ToShortString().ToLower().Contains(searched) || 
                                (!string.IsNullOrEmpty(alterSearched) && countryModel.ToShortString().ToLower().Contains(alterSearched));
                            }).ToList();
                        if (searchedList.Any())
                        {
                            _currentList = searchedList;
                        }
                        else
                        {
                            _currentList = _emptySearchlList;
                        }

                        // Unlike the plain adapter, the search adapter also receives the query
                        // text.
                        _countryListView.Adapter = new WorldCountriesSimplifiedSearchAdapter(Activity, _currentList, -1, searched);
                    }
                };            
            }

            toolbar.SetOnMenuItemClickListener(this);         

            _countryListView = view.FindViewById<DynamicListView>(Resource.Id.CountryListView);
            // Below API 28 the data is bound immediately. Otherwise OnResume binds it, and it does
            // so again on every resume, which rebuilds the list and drops any filter.
            if ((int)Build.VERSION.SdkInt < 28)
            {
                AssignData();
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if ((int)Build.VERSION.SdkInt >= 28)
            {
                new Handler(Looper.MainLooper).Post(AssignData);
            }
        }

        private void AssignData()
        {
            // Keeps countries whose BeginDate is on or before _viewDate and whose EndDate is empty
            // or on or after it, then sorts them by ShortName.
            _countryModelList = ApplicationCommon.Globals.WorldCountriesQualifier
                .Where(x => x.BeginDate <= _viewDate && (CommonUtil.Empty(x.EndDate) || x.EndDate >= _viewDate))
                .Select(x => x)
                .OrderBy(x => x.ShortName).ToList();

            //дополняем служебными элементами
            if (UseEuroUnion)
            {
                // In this branch an empty-code row goes first. The EU row is inserted before the
                // first row whose name compares ordinally greater than EuroUnionName, or appended
                // if there is none. The unknown-country row then goes in at index 1, shifting
                // every later row, including EU, down by one.
                WorldCountriesSimplifiedModel pModel = new WorldCountriesSimplifiedModel
                {
                    AlphaCode = string.Empty,
                    ShortName = CustomsRuleTypes.EmptyBaseCountryText
                };
                _countryModelList.Insert(0, pModel);

                var iinsertEUBefore = _countryModelList.Select((value, index) => new { value, index })
                    .FirstOrDefault(x => string.CompareOrdinal(x.value.ShortName, CustomsRuleTypes.EuroUnionName) > 0);
                pModel = new WorldCountriesSimplifiedModel
                {
                    AlphaCode = "EU",
                    ShortName = CustomsRuleTypes.EuroUnionName
                };
                if(iinsertEUBefore == null)
                {
                    _countryModelList.Add(pModel);
                }
                else
                {
                    _countryModelList.Insert(iinsertEUBefore.index, pModel);
                }

                pModel = new WorldCountriesSimplifiedModel
                {
                    AlphaCode = CustomsRuleTypes.UnknowCountryCode,
                    ShortName = CustomsRuleTypes.UnknowCountryName
                };
                _countryModelList.Insert(1, pModel);
            }
            else
            {
                var pModel = new WorldCountriesSimplifiedModel
                {
                    AlphaCode = string.Empty,
                    ShortName = CommonConstants.CountryUnselected
                };
                _countryModelList.Insert(0, pModel);
            }
            // The row to highlight is the one whose AlphaCode equals SelectedCountry. It is -1
            // when no row matches, and 0 (the first service row) when nothing is selected.
            int viewItemIndex = -1;
            if (!string.IsNullOrEmpty(SelectedCountry))
            {
                for (int i = 0; i < _countryModelList.Count; i++)
                {
                    if (_countryModelList[i].AlphaCode == SelectedCountry)
                    {
                        viewItemIndex = i;
                        break;
                    }
                }
            }
            else
            {
                viewItemIndex = 0;
            }
            _currentList = _countryModelList;

            _countryListView.Adapter = new WorldCountriesSimplifiedAdapter(Activity, _currentList, viewItemIndex);
            _countryListView.OnItemClickListener = this;

            // Row 0 is already at the top, so scrolling is needed only for later rows.
            if (viewItemIndex > 0)
            {
                _countryListView.SetSelection(viewItemIndex);
            }
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Checked against _currentList because the adapter may be showing a filtered list
            // rather than the full one.
            if (position >= 0 && position < _currentList.Count())
            {
                var pModel = _currentList[position];
                // The placeholder row clears the query, which raises QueryTextChange with empty
                // text and brings back the full list.
                if (pModel.IsEmpty())
                {
                    _searchView.SetQuery(string.Empty, true);
                }
                else
                {
                    // Service rows report their own codes too, for example an empty string for the
                    // first row. With no callback set, the dialog just closes.
                    SelectedNsiCallBack?.OnNsiSelected(SelectedNsiTypes.ntWorldCountries, pModel.AlphaCode);
                    Dismiss();
                }
            }
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.Close)
            {
                Dismiss();
            }

            // Returns true for every item, so each click counts as handled even when it is not
            // Close.
            return true;
        }
    }
}
