/*
 * Adapts the shared tree-view selection dialog to the customs qualifier. Constants supply the
 * state keys, title, root index and level. The overrides build customs adapters, save states and
 * the nested select fragment, all using the dialog's TreeViewDate. Picking a leaf row reports its
 * title through SelectedNsiCallBack and closes the dialog. The nested CustomsSelectDataFragment
 * forwards its select callback to the dialog through Owner, which is set on creation and set again
 * by UpdateSelectDataFragmentOwner.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Adapters;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class CustomsSelectDialogFragment : TreeViewSelectDialogFragmentCommon
    {
        #region Const

        private const string SelectTag = "SelectCustoms";
        private const string CustomsIndexKey = "customsIndexKey";
        private const string CustomsDateKey = "customsDateKey";

        #endregion

        #region  Fields

        protected override string TreeViewIndexKey => CustomsIndexKey;
        protected override string TreeViewDateKey => CustomsDateKey;
        protected override string SelectFragmentTag => SelectTag;

        protected override string ToolbarTitle => "Выбор таможенного органа";
        /// <summary>
        /// The search placeholder holds one empty customs model rather than being an empty list,
        /// and a new list is built on each read.
        /// </summary>
        protected override List<CommonTreeViewQualifierModel> _emptySearchlList => new List<CommonTreeViewQualifierModel>() { new CustomTreeViewQualifierModel() };
        protected override string DefParentIndex => CustomsContent.CustomsRootIndex;
        protected override Enum DefParentLevel => CustomLevel.clNone;


        #endregion

        #region Private Fields

        /// <summary>
        /// Plain cast with no range check, so any int yields a CustomLevel value.
        /// </summary>
        protected override Enum IntLevelToEnum(int level)
        {
            return (CustomLevel)level;
        }

        protected override CommonTreeViewQualifierModel TreeViewPrevLevel => CustomsContent.GetCustomsQualifierPrevLevel(_parentIndex, TreeViewDate);

        protected override BaseAdapter TreeViewAdapter(int listPosition)
        {
            return new CustomsTreeViewAdapter(Activity, _currentDataList, listPosition);
        }

        protected override BaseAdapter TreeViewAdapter(bool nextAll)
        {
            return new CustomsTreeViewAdapter(Activity, _treeDataList, nextAll);
        }

        protected override BaseAdapter TreeViewSearchAdapter(List<CommonTreeViewQualifierModel> dataList, bool nextAll, QualifierSearchContent searchContent)
        {
            return new CustomsTreeViewSearchAdapter(Activity, dataList, nextAll, searchContent);
        }

        protected override Dictionary<string, ListViewScrollPosition> ListViewPositions => CustomsListViewPositions;

        /// <summary>
        /// Only rows with a non-empty Title can enter action mode.
        /// </summary>
        protected override bool ValidForActionMode(int position)
        {
            return !String.IsNullOrEmpty(_currentDataList[position].Title);
        }

        protected override SaveTreeViewState CreateSaveState(string code, string index)
        {
            return new CustomsSaveTreeViewState(code, index, TreeViewDate);
        }

        protected override SelectFragmentCommon CreateSelectFragment(string parentIndex)
        {
            return new CustomsSelectDataFragment(parentIndex) { Owner = this, DataSelectedDate = TreeViewDate };
        }

        protected override void FindData()
        {
            _activityResultLauncher.Launch(new Intent(Activity, typeof(CustomsSearchActivity)));
        }

        /// <summary>
        /// The cast assumes _selectFragment came from CreateSelectFragment. Restoring Owner keeps
        /// the nested fragment's callback pointing at this dialog.
        /// </summary>
        protected override void UpdateSelectDataFragmentOwner()
        {
            ((CustomsSelectDataFragment)_selectFragment).Owner = this;
        }

        /// <summary>
        /// Leaf rows end the selection and return true. Rows with children return false and leave
        /// the dialog open.
        /// </summary>
        protected override bool DefActionExecute(int listPosition)
        {
            if (!_currentDataList[listPosition].HasChild)
            {
                SelectedNsiCallBack?.OnNsiSelected(SelectedNsiType, _currentDataList[listPosition].Title);
                Dismiss();
                return true;
            }
            return false;
        }
        #endregion

        protected override SelectedNsiTypes SelectedNsiType => SelectedNsiTypes.ntCustoms;
    }

    class CustomsSelectDataFragment : CustomsSelectFragment
    {
        public CustomsSelectDialogFragment Owner { get; set; }
        /// <summary>
        /// Owner doubles as the select callback, so it must be set before the fragment reports a
        /// selection. The initializer in CreateSelectFragment also replaces the date the base
        /// constructor took from CustomsViewDate.
        /// </summary>
        protected override SelectFragmentCommon.IOnSelectCallBack SelectCallBack => Owner;

        public CustomsSelectDataFragment(string selectedKey) : base(selectedKey) { }
    }
}
