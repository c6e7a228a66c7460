/*
 * Dialog for picking a TNVED code from the tree. It gives the shared tree-selection base class the
 * TNVED keys, adapters, level mapping and save states. On narrow screens it moves two toolbar
 * items into the overflow menu. Search runs in a separate activity, and the user can jump to a
 * bookmarked position. A pick is completed in DefActionExecute, which reports the code through
 * SelectedNsiCallBack and closes the dialog. The nested data fragment sends its select callback to
 * its owning dialog, and UpdateSelectDataFragmentOwner re-attaches that owner.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TnvedSelectDialogFragment : TreeViewSelectDialogFragmentCommon, ViewBookmarksDialogFragment.IOnSelectCallBack
    { 
        private const string SelectTag = "SelectTnved";   // Тег фрагмента для выбора кодов
        private const string TnvedIndexKey = "tnvedIndexKey";  // Индекс кода ТНВЭД
        private const string TnvedDateKey = "tnvedDateKey";  // Дата поиска кода ТНВЭД
        private const string BookmarksDialogTag = "ViewBookmarksDialog";  // Тег фрагмента - закладки ТНВЭД

        /// <summary>
        /// When true, action mode accepts only tlCode rows. When false, it also accepts rows whose
        /// level value is above 2 and that have a non-empty title.
        /// </summary>
        public bool OnlyFullCode { private get; set; } = false;
        //       Свойства, методы или события
        protected override string TreeViewIndexKey => TnvedIndexKey;

        protected override string TreeViewDateKey => TnvedDateKey;

        protected override string SelectFragmentTag => SelectTag;

        protected override string ToolbarTitle => "Выбор кода ТНВЭД";

        /// <summary>
        /// Each access returns a new list holding one empty TNVED model.
        /// </summary>
        protected override List<CommonTreeViewQualifierModel> _emptySearchlList => new List<CommonTreeViewQualifierModel> { new TnvedTreeViewQualifierModel() };

        // Координаты загружаемой позиции
        protected override string DefParentIndex => TnvedContent.TnvedRootIndex;
        protected override Enum DefParentLevel => TnvedLevel.tlNone;
        /// <summary>
        /// Casts the stored integer straight to TnvedLevel by its numeric value.
        /// </summary>
        protected override Enum IntLevelToEnum(int level) => (TnvedLevel)level;
        /// <summary>
        /// Recomputed on every access from the current _parentIndex and TreeViewDate.
        /// </summary>
        protected override CommonTreeViewQualifierModel TreeViewPrevLevel => TnvedContent.GetTnvedQualifierPrevLevel(_parentIndex, TreeViewDate);
        /// <summary>
        /// This overload builds the adapter over _currentDataList at a list position; the bool
        /// overload below builds it over the whole _treeDataList.
        /// </summary>
        protected override BaseAdapter TreeViewAdapter(int listPosition) => new TnvedTreeViewAdapter(Activity, _currentDataList, listPosition);
        protected override BaseAdapter TreeViewAdapter(bool nextAll) => new TnvedTreeViewAdapter(Activity, _treeDataList, nextAll);
        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, QualifierSearchContent searchContent) => new TnvedTreeViewSearchAdapter(Activity, dataList, nextAll, searchContent);
        protected override Dictionary<string, ListViewScrollPosition> ListViewPositions => Options.TnvedListViewPositions;
        // Проверка на доступность выделения у позиции
        protected override bool ValidForActionMode(int position) => (TnvedLevel)_currentDataList[position].Level == TnvedLevel.tlCode || (!OnlyFullCode && (int)(TnvedLevel)_currentDataList[position].Level > 2 && !string.IsNullOrEmpty(_currentDataList[position].Title));

        /// <summary>
        /// The TNVED save state lets a non-empty code override the index.
        /// </summary>
        protected override SaveTreeViewState CreateSaveState(string code, string index) => new TnvedSaveTreeViewState(code, index, TreeViewDate);
        /// <summary>
        /// The new data fragment gets this dialog as owner and uses the same date as the tree.
        /// </summary>
        protected override SelectFragmentCommon CreateSelectFragment(string parentIndex) => new TnvedSelectDataFragment(parentIndex) { Owner = this, DataSelectedDate = TreeViewDate };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // If a bookmarks dialog with this tag is already in the fragment manager, it is
            // dismissed. After 200 ms a new one is opened through ViewBookmarks, which sets this
            // instance as its callback.
            if (!(ParentFragmentManager.FindFragmentByTag(BookmarksDialogTag) is ViewBookmarksDialogFragment frg))
                return;

            // закрываем окно ТН 
            frg.Dismiss();
            new Handler(Looper.MainLooper).PostDelayed(ViewBookmarks, 200);
        }

        /// <summary>
        /// Converts the display width from pixels to dp. For example, 1080 px at density 3.0 is 360
        /// dp, which is below 380, so the menu collapses.
        /// </summary>
        bool IsCollapseMenu()
        {
            var metrics = Tools.GetDisplayMetrics(Activity);
            return Convert.ToInt32(metrics.WidthPixels / metrics.Density) < 380;
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (IsCollapseMenu())
            {
                // Relies on index 3 being baskets and index 2 being auto in both menu resources.
                // On narrow screens both move to the overflow menu with menu-style icons, and
                // SetShowIcon makes those icons visible there.
                IMenuItem baskets = _toolbar.Menu.GetItem(3);
                baskets.SetIcon(Resource.Drawable.ic_basket_menu);
                baskets.SetShowAsAction(ShowAsAction.Never);
                IMenuItem auto = _toolbar.Menu.GetItem(2);
                auto.SetIcon(Resource.Drawable.ic_action_auto_menu);
                auto.SetShowAsAction(ShowAsAction.Never);
                _toolbar.Menu.SetShowIcon();
            }
            else
            {
                IMenuItem baskets = _toolbar.Menu.GetItem(3);
                baskets.SetIcon(Resource.Drawable.ic_baskets);
                baskets.SetShowAsAction(ShowAsAction.Always);
                IMenuItem auto = _toolbar.Menu.GetItem(2);
                auto.SetIcon(Resource.Drawable.ic_action_auto);
                auto.SetShowAsAction(ShowAsAction.Always);
            }
        }

        protected override void PrepareOptionsPanel()
        {
            if (IsCollapseMenu())
            {
                // Narrow screens use a separate menu resource whose items start in the overflow
                // menu.
                _toolbar.InflateMenu(Resource.Menu.tnvedsearchoffmenu);
                _toolbar.Menu.SetShowIcon();
            }
            else
                _toolbar.InflateMenu(Resource.Menu.tnvedsearchmenu);
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.action_bookmark:
                    ViewBookmarks();
                    break;

                case Resource.Id.action_simplesearch:
                    // On a narrow screen, simple search closes the dialog after 200 ms instead of
                    // using the base handling.
                    if (IsCollapseMenu())
                        _toolbar.PostDelayed(() => Dismiss(), 200);
                    else
                        base.ToolbarMenuClicked(menuItemID);
                    break;

                default:
                    base.ToolbarMenuClicked(menuItemID);
                    break;
            }
        }

        protected override void FindData()
        {
            // Search runs in TnvedSearchActivity, launched through _activityResultLauncher.
            _activityResultLauncher.Launch(new Android.Content.Intent(Activity, typeof(TnvedSearchActivity)));
        }

        void ViewBookmarks()
        {
            new ViewBookmarksDialogFragment { SelectCallBack = this }.Show(ParentFragmentManager, BookmarksDialogTag);
        }

        protected override void UpdateSelectDataFragmentOwner()
        {
            ((TnvedSelectDataFragment)_selectFragment).Owner = this;
        }

        protected override bool DefActionExecute(int listPosition)
        {
            // Only a tlCode row without children finishes the pick. Any other row returns false so
            // the caller can handle it.
            if ((TnvedLevel)_currentDataList[listPosition].Level == TnvedLevel.tlCode && !_currentDataList[listPosition].HasChild)
            {
                // The row's Title is reported as the chosen code, with type ntTnved, before the
                // dialog closes.
                SelectedNsiCallBack?.OnNsiSelected(SelectedNsiType, _currentDataList[listPosition].Title);
                Dismiss();
                return true;
            }
            else
                return false;
        }

        public void OnSelectBookmark(string index)
        {
            // The parent is looked up at Options.TnvedViewDate, not TreeViewDate. An index with no
            // parent is accepted only if its trimmed length equals TreeViewOffsetWidth; it is then
            // placed under the root.
            var tnvedParent = TnvedContent.GetTnvedQualifierPrevLevel(index, Options.TnvedViewDate);
            if(tnvedParent == null && index.Trim().Length != TreeViewContentCommon.TreeViewOffsetWidth)
                return;

            if(tnvedParent != null)
            {
                _saveState.ParentIndex = tnvedParent.Index;
                _saveState.ParentLevel = tnvedParent.Level;
                _saveState.CaptionTitle = tnvedParent.Title;
                _saveState.CaptionText = GetCaptionText(tnvedParent);
            }
            else
            {
                _saveState.ParentIndex = DefParentIndex;
                _saveState.ParentLevel = DefParentLevel;
                _saveState.CaptionTitle = null;
                _saveState.CaptionText = null;
            }
            // The bookmarked index becomes the row to select when the view is rebuilt.
            _saveState.SelectedIndex = index;

            // Saved scroll positions are cleared, the data fragment is removed and the back stack
            // is popped. CreateView then rebuilds the tree from the updated _saveState.
            ListViewPositions.Clear();
            ParentFragmentManager
                .BeginTransaction()
                .Remove(_selectFragment)
                .Commit();
            ParentFragmentManager.PopBackStackImmediate();
            CreateView();
        }

        protected override SelectedNsiTypes SelectedNsiType => SelectedNsiTypes.ntTnved;
    }

    /// <summary>
    /// Data fragment used inside the dialog, wired to the dialog through Owner.
    /// </summary>
    class TnvedSelectDataFragment : TnvedSelectFragment
    {
        public TnvedSelectDialogFragment Owner { get; set; }
        /// <summary>
        /// The select callback is the Owner itself, so it is null until Owner is set.
        /// </summary>
        protected override SelectFragmentCommon.IOnSelectCallBack SelectCallBack => Owner;

        public TnvedSelectDataFragment(string selectedKey) : base(selectedKey) { }
    }
}
