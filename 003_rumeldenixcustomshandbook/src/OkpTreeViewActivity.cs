/*
 * Tree browser for the Okp qualifier built on ActivityTreeViewFab. Its overrides provide the
 * layout, menus, root index, the level read from the intent, adapters and stored scroll positions.
 * The base drives navigation through these overrides. A leaf row or the context-menu record
 * command opens NsiViewFormActivity for the row's _id. The toolbar find command starts
 * OkpSearchActivity. The list scroll position is stored before either screen opens.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.DataBase;
using File = Java.IO.File;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/OkpTreeViewActivityName",
        Theme = "@style/AppTheme.ActionMode",
        WindowSoftInputMode = SoftInput.StateHidden)]
    public class OkpTreeViewActivity: ActivityTreeViewFab
    {
        const string SelectTag = "OkpSelect";

        protected override int FloatingActionViewID => Resource.Id.FloatingActionFind;
        protected override View FloatingActionHome => _floatingActionView;

        protected override int ContentId => Resource.Layout.tree_view;

        protected override string SelectFragmentTag => SelectTag;
        protected override string DefParentIndex => OkpContent.OkpRootIndex;
        protected override Enum DefParentLevel => OkpLevel.olNone;
        /// <summary>
        /// The level extra is read as OkpLevel, with olNone when the key is absent; Intent.Extras
        /// must be non-null here.
        /// </summary>
        protected override Enum ParentLevel => (OkpLevel)Intent.Extras.GetInt(CommonConstants.TreeViewParentLevelOption, (int)OkpLevel.olNone);

        protected override int TreeViewContextMenuID => Resource.Menu.tree_view_okp_menu_context;
        protected override int TreeViewTitleMenuID => Resource.Menu.tree_view_okp_menu_title;

        /// <summary>
        /// The previous level is derived from the current _parentIndex, so it follows whatever
        /// parent the base has navigated to.
        /// </summary>
        protected override CommonTreeViewQualifierModel TreeViewPrevLevel => OkpContent.GetOkpQualifierPrevLevel(_parentIndex);

        protected override SelectFragmentCommon CreateSelectFragment(string parentIndex) => new OkpSelectFragment(_parentIndex);

        protected override bool ContextMenuClickedDone(int menuItemID)
        {
            if (menuItemID == Resource.Id.TreeViewContextRecord)
            {
                // This uses the row at CheckedItemPosition, so a row must be checked when the
                // context command arrives; other commands go to the base.
                ViewRecord(_currentDataList[_treeListView.CheckedItemPosition]._id);
                return true;
            }
            return base.ContextMenuClickedDone(menuItemID);
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            // Only the find command is acted on, and any other toolbar item does nothing here.
            if (menuItemID == Resource.Id.TreeViewTitleFind)
            {
                FindOkp();
            }
        }

        protected override BaseAdapter TreeViewAdapter(int listPosition) => new OkpTreeViewAdapter(this, _treeDataList, listPosition);
        protected override BaseAdapter TreeViewAdapter(bool nextAll) => new OkpTreeViewAdapter(this, _treeDataList, nextAll);

        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, QualifierSearchContent searchContent)
            => new OkpTreeViewSearchAdapter(this, dataList, nextAll, searchContent);

        /// <summary>
        /// Scroll positions are stored in Options.OkpListViewPositions, kept apart from the OkpD2
        /// tree's dictionary.
        /// </summary>
        protected override Dictionary<string, ListViewScrollPosition> ListViewPositions => Options.OkpListViewPositions;

        protected override bool DefActionExecute(int listPosition)
        {
            // Leaf rows open their record and return true. Rows with children return false, so the
            // click is left to the caller.
            if (!_currentDataList[listPosition].HasChild)
            {
                ViewRecord(_currentDataList[listPosition]._id);
                return true;
            }

            return false;
        }
        private void FindOkp()
        {
            // The scroll position is stored before the search screen covers this one.
            SaveListViewPosition();
            StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(OkpSearchActivity))), 0);
        }

        private void ViewRecord(int recordId)
        {
            SaveListViewPosition();
            Intent intent = new Intent(this, typeof(NsiViewFormActivity));
            // The mtOkp type routes the viewer to the OKP table for this record id.
            intent.PutExtra(CommonConstants.NsiQualifierType, (int)EditViewModelTypes.mtOkp);
            intent.PutExtra(CommonConstants.NsiRecordId, recordId);
            StartActivity(intent);
        }
    }
}
