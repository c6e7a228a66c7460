/*
 * Tree browser for the OkpD2 qualifier built on ActivityTreeViewFab. The overrides supply the
 * layout, menus, root index and level, adapters and stored scroll positions. The parent level
 * comes from the launching intent, and the previous level is looked up from _parentIndex. Leaf
 * rows and the context-menu record command open NsiViewFormActivity with the mtOkpD2 type and the
 * row's _id. The toolbar find command opens OkpD2SearchActivity. Both exits store the list scroll
 * position first.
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
    [Activity(Label = "@string/OkpD2TreeViewActivityName",
        Theme = "@style/AppTheme.ActionMode",
        WindowSoftInputMode = SoftInput.StateHidden)]
    public class OkpD2TreeViewActivity : ActivityTreeViewFab
    {
        const string SelectTag = "OkpD2Select";

        protected override int FloatingActionViewID => Resource.Id.FloatingActionFind;
        protected override View FloatingActionHome => _floatingActionView;

        protected override int ContentId => Resource.Layout.tree_view;

        protected override string SelectFragmentTag => SelectTag;
        protected override string DefParentIndex => OkpD2Content.OkpD2RootIndex;
        protected override Enum DefParentLevel => OkpD2Level.odNone;
        /// <summary>
        /// This reads the level as OkpD2Level, with odNone as the fallback when the
        /// extra is missing; Intent.Extras must not be null here.
        /// </summary>
        protected override Enum ParentLevel => (OkpD2Level)Intent.Extras.GetInt(CommonConstants.TreeViewParentLevelOption, (int)OkpD2Level.odNone);

        protected override int TreeViewContextMenuID => Resource.Menu.tree_view_okp_menu_context;
        protected override int TreeViewTitleMenuID => Resource.Menu.tree_view_okp_menu_title;

        protected override CommonTreeViewQualifierModel TreeViewPrevLevel => OkpD2Content.GetOkpD2QualifierPrevLevel(_parentIndex);

        protected override SelectFragmentCommon CreateSelectFragment(string parentIndex) => new OkpD2SelectFragment(_parentIndex);

        protected override bool ContextMenuClickedDone(int menuItemID)
        {
            // This opens the record at the list's checked position, so an item must be checked
            // when the command arrives; other commands fall through to the base.
            if (menuItemID == Resource.Id.TreeViewContextRecord)
            {
                ViewRecord(_currentDataList[_treeListView.CheckedItemPosition]._id);
                return true;
            }
            return base.ContextMenuClickedDone(menuItemID);
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            // Only the find command is handled, and other toolbar items are ignored here.
            if (menuItemID == Resource.Id.TreeViewTitleFind)
            {
                FindOkpD2();
            }
        }

        /// <summary>
        /// The two overloads differ only in the third adapter argument: a list position or the
        /// nextAll flag.
        /// </summary>
        protected override BaseAdapter TreeViewAdapter(int listPosition) => new OkpD2TreeViewAdapter(this, _treeDataList, listPosition);
        protected override BaseAdapter TreeViewAdapter(bool nextAll) => new OkpD2TreeViewAdapter(this, _treeDataList, nextAll);

        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, QualifierSearchContent searchContent)
            => new OkpD2TreeViewSearchAdapter(this, dataList, nextAll, searchContent);

        /// <summary>
        /// Scroll positions come from a shared Options dictionary keyed by string, separate from
        /// the one the Okp tree uses.
        /// </summary>
        protected override Dictionary<string, ListViewScrollPosition> ListViewPositions => Options.OkpD2ListViewPositions;

        protected override bool DefActionExecute(int listPosition)
        {
            // A leaf row opens its record and reports the action as handled. A row with children
            // returns false, which leaves the click to the caller.
            if (!_currentDataList[listPosition].HasChild)
            {
                ViewRecord(_currentDataList[listPosition]._id);
                return true;
            }

            return false;
        }
        private void FindOkpD2()
        {
            SaveListViewPosition();
            // Request code 0 identifies this search launch.
            StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(OkpD2SearchActivity))), 0);
        }

        private void ViewRecord(int recordId)
        {
            SaveListViewPosition();
            Intent intent = new Intent(this, typeof(NsiViewFormActivity));
            // The viewer takes the qualifier type and record id from these two extras.
            intent.PutExtra(CommonConstants.NsiQualifierType, (int)EditViewModelTypes.mtOkpD2);
            intent.PutExtra(CommonConstants.NsiRecordId, recordId);
            StartActivity(intent);
        }
    }
}
