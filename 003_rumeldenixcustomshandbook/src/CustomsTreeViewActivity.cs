/*
 * Browses the customs authorities reference as a tree, one level at a time, as of a chosen date.
 * It plugs the customs layout, menus, adapters, root index and level enum into the shared
 * tree-view activity. A leaf item or the view-form menu opens a record form, and the scroll
 * position is saved first so the list can be restored on return. Date changes are checked with
 * warnings and rebuild the screen only when the date differs from the one the tree was built for.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Common.Options;
using Class = Java.Lang.Class;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/CustomsTreeViewActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class CustomsTreeViewActivity : ActivityTreeViewFabMenu
    {
        const string SelectTag = "CustomsSelect";

        protected override int ContentId => Resource.Layout.activity_main_nsismartqualifier;

        protected override string SelectFragmentTag => SelectTag;

        protected override String DefParentIndex => CustomsContent.CustomsRootIndex;

        protected override Enum DefParentLevel => CustomLevel.clNone;

        protected override Enum ParentLevel
        {
            // The level comes as an int extra cast to CustomLevel, so Intent.Extras must be
            // present. A missing key reads as 0.
            get
            {
                Int32 levelOption = Intent.Extras.GetInt(CommonConstants.TreeViewParentLevelOption);
                return (CustomLevel)(levelOption);
            }
        }

        protected override int TreeViewContextMenuID => Resource.Menu.nsicustomsactioncontext;

        protected override int TreeViewTitleMenuID => Resource.Menu.nsicustomsactionband;

        /// <summary>
        /// Looks up the previous level for the current parent index as of the tree date.
        /// </summary>
        protected override CommonTreeViewQualifierModel TreeViewPrevLevel => CustomsContent.GetCustomsQualifierPrevLevel(_parentIndex, TreeViewDate);

        protected override SelectFragmentCommon CreateSelectFragment(String parentIndex)
        {
            return new CustomsSelectFragment(_parentIndex);
        }

        protected override Boolean ContextMenuClickedDone(System.Int32 menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.MenuViewForm:
                    // Opens the record at the list's checked position. Other menu ids go to the
                    // base class.
                    ViewRecord(_currentDataList[_treeListView.CheckedItemPosition]._id);
                    return true;
                default:
                    return base.ContextMenuClickedDone(menuItemID);
            }
        }

        /// <summary>
        /// Only the find item is handled here, and other ids are ignored without reaching the base
        /// class.
        /// </summary>
        protected override void ToolbarMenuClicked(int menuItemID)
        {
            switch (menuItemID)
            {
                case Resource.Id.MenuFind:
                    FindCustoms();
                    break;
            }
        }

        protected override BaseAdapter TreeViewAdapter(Int32 listPosition)
        {
            return new CustomsTreeViewAdapter(this, _treeDataList, listPosition);
        }

        protected override Android.Widget.BaseAdapter TreeViewAdapter(Boolean nextAll)
        {
            return new CustomsTreeViewAdapter(this, _treeDataList, nextAll);
        }

        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, Boolean nextAll, QualifierSearchContent searchContent)
        {
            return new CustomsTreeViewSearchAdapter(this, dataList, nextAll, searchContent);
        }

        /// <summary>
        /// Scroll positions are kept in the shared CustomsListViewPositions dictionary keyed by
        /// string, so they outlive this activity instance.
        /// </summary>
        protected override Dictionary<String, ListViewScrollPosition> ListViewPositions => CustomsListViewPositions;

        /// <summary>
        /// Leaf items (no children) open their view form and report the action as done. An item
        /// with children returns false, leaving it to the caller.
        /// </summary>
        protected override bool DefActionExecute(int listPosition)
        {
            if (!_currentDataList[listPosition].HasChild)
            {
                ViewRecord(_currentDataList[listPosition]._id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a confirmation question for a date after today or before the supported start
        /// date, and an empty string to accept the date silently. The start check compares DtoS
        /// strings ordinally, so both strings must share the same format for the order to match
        /// date order.
        /// </summary>
        protected override String CheckNewDate(DateTime date)
        {
            if (date > DateTime.Today)
            {
                return $"Введенная дата превышает дату, установленную в системе. Отображение элементов классификатора таможенных органов может оказаться некорректным. Вы настаиваете на установке даты {date.ToString(CommonConstants.DateFormat)}?";
            }

            if (String.Compare(date.DtoS(), CommonConstants.CustomsSupportFromDtoS, StringComparison.Ordinal) < 0)
            {
                return $"Программой осуществляется поддержка классификаторов НСИ начиная с {CommonConstants.CustomsSupportFromDtoS.StoD().ToString(CommonConstants.DateFormat)}. Ввод более ранних дат может привести к некорректному отображению классификатора. Вы настаиваете на установке даты {date.ToString(CommonConstants.DateFormat)}?";
            }

            return String.Empty;
        }

        /// <summary>
        /// The date is stored in the shared CustomsViewDate option. The screen is recreated only if
        /// it differs from _treeDate, the date the current tree was built with.
        /// </summary>
        protected override void SetNewDate(DateTime date)
        {
            CustomsViewDate = date;
            if (_treeDate != CustomsViewDate)
                RecreateThis();
        }

        protected override DateTime TreeViewDate => CustomsViewDate;

        /// <summary>
        /// Saves the scroll position before starting the search screen for a result with request
        /// code 0, so the list can be restored on return.
        /// </summary>
        private void FindCustoms()
        {
            SaveListViewPosition();
            StartActivityForResult(new Intent(this, Class.FromType(typeof(CustomsSearchActivity))), 0);
        }

        /// <summary>
        /// The form gets the customs model type in NsiQualifierType and the row id in NsiRecordId.
        /// </summary>
        private void ViewRecord(Int32 recordId)
        {
            SaveListViewPosition();
            Intent it = new Intent(this, typeof(NsiViewFormActivity));
            it.PutExtra("NsiQualifierType", (System.Int32)EditViewModelTypes.mtCustoms);
            it.PutExtra("NsiRecordId", recordId);
            StartActivity(it);
        }
    }
}
