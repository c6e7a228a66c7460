/*
 * Shows the taxonomic decisions list by filling in the hooks of ActivityNsiCommon: its layout,
 * select fragment and tag, list and search adapters, and the last viewed id, which is kept in
 * Options.TaxDecisionsLastId. The Find menu item opens TaxonomicDecisionsSearchActivity for a
 * result. The context menu can copy the checked item's name, and ViewRecord opens
 * NsiViewFormActivity for one record.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using R = ru.meldenix.customs.handbook.Resource;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/TaxonomicDecisionsActivityName", Theme = "@style/AppTheme.ActionMode",
              WindowSoftInputMode = SoftInput.StateHidden)]
	public class TaxonomicDecisionsActivity : ActivityNsiCommon
	{
        #region Protected Property

        protected override int ContentId => R.Layout.TaxDecisionsLayout;
        protected override string SelectFragmentTag => "TaxonomicDecisionsSelect";

        protected override int LastQualifierID
        {
            get => Options.TaxDecisionsLastId;
            set => Options.TaxDecisionsLastId = value;
        }

        #endregion

        #region Private Variable Declarations

        private View _progressText;

        #endregion

        #region Protected Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Kept so MakeAfterReceived can hide the progress text once data arrives.
            _progressText = FindViewById(Resource.Id.splashProgressText);
        }

        protected override SelectFragmentCommon CreateSelectFragment() => new TaxonomicDecisionsSelectFragment();

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            if (menuItemID == Resource.Id.MenuFind)
                FindTaxDecisions();
        }

        protected override bool ContextMenuClickedDone(int menuItemID)
        {
            if (menuItemID == Resource.Id.MenuCopyList)
            {
                // Copies the Name of the checked row, or an empty string when it is null. Other
                // items fall through to the base handler.
                _clipboard.PrimaryClip = ClipData.NewPlainText("Name", _currentDataList[_listView.CheckedItemPosition].Name ?? string.Empty);
                return true;
            }

            return base.ContextMenuClickedDone(menuItemID);
        }

        protected override BaseAdapter ListViewAdapter(int listPosition)
            => new TaxonomicDecisionsAdapter(this, _qualifierDataList, listPosition);

        protected override BaseAdapter ListViewAdapter(bool nextAll)
            => new TaxonomicDecisionsAdapter(this, _qualifierDataList, nextAll);

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent)
            => new TaxonomicDecisionsSearchAdapter(this, dataList, nextAll, searchContent);

        protected override void CreateOptionsMenu(IMenu menu)
        {
            base.CreateOptionsMenu(menu);
            // The base menu must be built first, since MenuCopy is looked up in it and hidden.
            menu.FindItem(Resource.Id.MenuCopy).SetVisible(false);
        }

        protected override void MakeAfterReceived()
        {
            // Progress text is hidden before the base class handles the received data.
            _progressText.Visibility = ViewStates.Gone;
            base.MakeAfterReceived();
        }

        #endregion

        #region Private Methods

        private void FindTaxDecisions()
            => StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(TaxonomicDecisionsSearchActivity))), 0);

        protected override void ViewRecord(int recordId)
        {
            var viewActivity = new Intent(this, typeof(NsiViewFormActivity));
            // The type tells the shared NsiViewFormActivity which qualifier the record id belongs
            // to.
            viewActivity.PutExtra("NsiQualifierType", (int)EditViewModelTypes.mtTaxonomicDecisions);
            viewActivity.PutExtra("NsiRecordId", recordId);
            StartActivity(viewActivity);
        }

        #endregion
    }
}
