/*
 * Shows a searchable, date-filtered list of customs modes in a dialog and reports the chosen mode
 * code through SelectedNsiCallBack. AssignData builds a comma-joined exclusion string from
 * CustomsTools rules for the view date: export-side codes when IsImport is set, import-side codes
 * otherwise. It then keeps only those ApplicationCommon.Globals.CustomsModesQualifier entries that
 * are not excluded and are in force on that date. Search swaps the adapter between the full list,
 * a filtered subset and a one-row placeholder. _currentList mirrors whatever the adapter shows, so
 * OnItemClick can map positions back to models.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System;
using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace ru.meldenix.customs.handbook.Fragments
{
    class CustomsModeSelectDialogFragment : ResizesibleDialogFragmentCommon, AdapterView.IOnItemClickListener,
    Toolbar.IOnMenuItemClickListener
    {

        // Коды режимов, которые нужно исключить, в разрезе правил режимов на дату
        private static readonly string[] ExcludeExpModes = {
            CustomsTools.CustomsRuleTypes.SupplyExpModeOld + "," +
            CustomsTools.CustomsRuleTypes.MilitaryExpModeOld + "," +
            CustomsTools.CustomsRuleTypes.ExceedExpModeOld, CustomsTools.CustomsRuleTypes.CustStoreExpMode07,
            "  "
        };
        /// <summary>
        /// AssignData picks one entry by the integer value of GetModeRules(_viewDate). It uses this
        /// array when IsImport is false and ExcludeExpModes when it is true. Each array has three
        /// entries, so a rules value outside 0–2 would throw IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] ExcludeImpModes = {
            CustomsTools.CustomsRuleTypes.SupplyImpModeOld + "," +
            CustomsTools.CustomsRuleTypes.MilitaryImpModeOld + "," +
            CustomsTools.CustomsRuleTypes.ExceedImpModeOld, CustomsTools.CustomsRuleTypes.CustStoreImpMode07,
            "  "
        };
        /// <summary>
        /// Index of the search item in the inflated toolbar menu; its action view is the
        /// SearchView.
        /// </summary>
        const int SearchMenuIndex = 0;

        Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView _modesListView;
        DateTime _viewDate;
        SearchView _searchView;

        public string SelectedMode { private get; set; }
        public bool IsImport { private get; set; }
        public IOnSelectedNsiCallBack SelectedNsiCallBack { private get; set; }
        /// <summary>
        /// Write-only setter that clamps the date: a future date becomes today, and a date before
        /// CommonConstants.CustomsSupportFromDtoS becomes that start date. Anything in between is
        /// stored unchanged, with its time part.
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
        private List<CustomsModesQualifierModel> _modesModelList;
        /// <summary>
        /// Single blank model shown when a search matches nothing. OnItemClick detects it with
        /// IsEmpty and clears the query instead of selecting it.
        /// </summary>
        private readonly List<CustomsModesQualifierModel> _emptySearchlList = new List<CustomsModesQualifierModel>() 
        { new CustomsModesQualifierModel() };
        private List<CustomsModesQualifierModel> _currentList;
        /// <summary>
        /// Set in OnCreateView so that the first empty-text event only clears the flag instead of
        /// rebinding the list.
        /// </summary>
        private bool _firstSearch;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoFrame, Resource.Style.DialogRoundedCornersStyle);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_customs_mode_select_dialog, viewGroup, false);
            Toolbar searchToolbar = view.FindViewById<Toolbar>(Resource.Id.searchToolbar);
            searchToolbar.Title = "Выбор режима";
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
                    // Lower-cased so matching against each model's lower-cased ToString ignores
                    // case.
                    string searched = args.NewText.Trim().ToLower();
                    if (string.IsNullOrEmpty(searched))
                    {
                        // A cleared query restores the full list and scrolls to where the first
                        // filtered row sits in it. Example: if the filter showed two modes and the
                        // first has _id 15 at index 9 of the full list, pos becomes 9. If the
                        // current list is not a non-empty proper subset, pos stays -1 and nothing
                        // scrolls.
                        if (!_firstSearch)
                        {
                            int pos = -1;
                            if (_currentList != null && _currentList.Count < _modesModelList.Count && _currentList.Count > 0)
                            {
                                long itemId = _currentList[0]._id;
                                for (int i = 0; i < _modesModelList.Count; i++)
                                {
                                    if (_modesModelList[i]._id == itemId)
                                    {
                                        pos = i;
                                        break;
                                    }
                                }
                            }
                            _currentList = _modesModelList;
                            _modesListView.Adapter = new CustomsModesAdapter(Activity, _currentList, -1);
                            if (pos >= 0)
                            {
                                _modesListView.SetSelection(pos);
                            }
                        }
                        else
                        {
                            _firstSearch = false;
                        }
                    }
                    else
                    {
                        // An empty result is replaced by the placeholder so one blank row shows.
                        // The search adapter also gets the query text.
                        List<CustomsModesQualifierModel> filteredList = _modesModelList
                            .Where(modeModel => modeModel.ToString().ToLower().Contains(searched)).ToList();
                        if (filteredList.Any())
                            _currentList = filteredList;
                        else
                            _currentList = _emptySearchlList;

                        _modesListView.Adapter = new CustomsModesSearchAdapter(Activity, _currentList, -1, searched);
                    }
                };
            }

            searchToolbar.SetOnMenuItemClickListener(this);

            // Must be assigned before AssignData runs, since AssignData sets this view's adapter.
            _modesListView = view.FindViewById<Com.Nhaarman.Listviewanimations.Itemmanipulation.DynamicListView>(Resource.Id.listView);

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
                // The load runs after the current resume pass and repeats on every resume,
                // rebuilding the list each time.
                new Handler(Looper.MainLooper).Post(AssignData);
            }
        }

        /// <summary>
        /// Rebuilds the mode list for _viewDate and IsImport, binds it with the preselected row and
        /// installs the click listener. It reads ApplicationCommon.Globals.CustomsModesQualifier.
        /// </summary>
        private void AssignData()
        {
            // Коды режимов, которые нужно исключить из списка выбора
            string exclude = CustomsTools.CustomsRuleTypes.NullMode;
            // For import, the export-direction modes are excluded. Several codes depend on
            // _viewDate through CustomsRuleLibrary. TempExpModes returns '|'-separated codes,
            // which are turned into commas so the whole string uses one separator.
            if (IsImport)
            {
                exclude += "," + CustomsTools.CustomsRuleTypes.ExportMode + "," +
                    CustomsTools.CustomsRuleLibrary.ReExportMode(_viewDate) + "," +
                    CustomsTools.CustomsRuleTypes.EmbassyMode + "," +
                    CustomsTools.CustomsRuleTypes.SocialObjMode + "," +
                    CustomsTools.CustomsRuleLibrary.TempExpModes(_viewDate).Replace('|', ',') + "," +
                    CustomsTools.CustomsRuleLibrary.ConvOutMode(_viewDate) + "," +
                    ExcludeExpModes[(int)CustomsTools.CustomsRuleLibrary.GetModeRules(_viewDate)];
            }
            else
            {
                // For export, the import-direction modes are excluded, including the free-import,
                // conversion and destruction modes valid on _viewDate.
                exclude += "," + CustomsTools.CustomsRuleTypes.ImportMode + "," +
                    CustomsTools.CustomsRuleLibrary.ReImportMode(_viewDate) + "," +
                    CustomsTools.CustomsRuleTypes.ReImpFreeMode07 + "," +
                    CustomsTools.CustomsRuleLibrary.TempImpModes(_viewDate).Replace('|', ',') + "," +
                    CustomsTools.CustomsRuleTypes.ImportFreeMode + "," +
                    CustomsTools.CustomsRuleLibrary.ConvCustMode(_viewDate) + "," +
                    CustomsTools.CustomsRuleLibrary.ConvIntMode(_viewDate) + "," +
                    CustomsTools.CustomsRuleLibrary.DestructMode(_viewDate) + "," +
                    ExcludeImpModes[(int)CustomsTools.CustomsRuleLibrary.GetModeRules(_viewDate)];
            }

            // exclude.Contains is a substring test over the whole comma-joined string, not a
            // lookup in a split list. A mode must have started on or before _viewDate and have no
            // end date or one strictly later. A mode whose EndDate equals _viewDate is dropped.
            // The result is sorted by Code.
            _modesModelList = ApplicationCommon.Globals.CustomsModesQualifier
                .Where(x => !exclude.Contains(x.Code) &&
                         x.BeginDate <= _viewDate && 
                        (CommonUtil.Empty(x.EndDate) || x.EndDate > _viewDate))
                .Select(x => x)
                .OrderBy(x => x.Code)
                .ToList();

            // pos is 0 when no mode was given, the index of the matching Code otherwise, or -1
            // when that code was filtered out. The list scrolls only for pos above 0, because row
            // 0 is already at the top.
            int pos = -1;
            if (!string.IsNullOrEmpty(SelectedMode))
            {
                for (int i = 0; i < _modesModelList.Count; i++)
                {
                    if (_modesModelList[i].Code == SelectedMode)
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
            _currentList = _modesModelList;
            _modesListView.Adapter = new CustomsModesAdapter(Activity, _currentList, pos);
            _modesListView.OnItemClickListener = this;
            if (pos > 0)
            {
                _modesListView.SetSelection(pos);
            }
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // The position refers to _currentList, which may be a filtered list.
            if (position >= 0 && position < _currentList.Count())
            {
                CustomsModesQualifierModel modeSelected = _currentList[position];
                if (modeSelected.IsEmpty())
                {
                    // SetQuery raises QueryTextChange with empty text, which takes the branch that
                    // restores the full list.
                    _searchView.SetQuery(string.Empty, true);
                }
                else
                {

                    if (SelectedNsiCallBack != null)
                    {
                        // The caller receives the mode code tagged as ntCustomsModes. The dialog
                        // closes even when no callback is set.
                        SelectedNsiCallBack.OnNsiSelected(SelectedNsiTypes.ntCustomsModes, modeSelected.Code);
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
