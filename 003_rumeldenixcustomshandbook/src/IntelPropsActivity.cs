/*
 * A dated list of intellectual-property records built on ActivityNsiDated. It supplies the layout,
 * fragment, adapters and context menu, and keeps the last-selected id and the view date in
 * Options. Find opens IntelPropsSearchActivity for a result. Context-menu items copy fields of the
 * checked record to the clipboard. Opening a record puts the model in
 * HtmlIntelPropsViewModel.IntelPropsModel and starts HtmlIntelPropsViewActivity. Changing ViewDate
 * stores it and recreates the activity. The progress text is hidden once the data has been
 * received.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/IntelPropsActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = SoftInput.StateHidden)]
    public class IntelPropsActivity : ActivityNsiDated
    {
        /// <summary>
        /// Progress label shown while data loads. MakeAfterReceived hides it.
        /// </summary>
        private View _progressText;

        protected override int ContentId
        {
            get { return Resource.Layout.intel_props_activity; }
        }

        protected override string SelectFragmentTag
        {
            get { return "IntelPropsSelect"; }
        }
        protected override int QualifierContextMenuID
        {
            get { return Resource.Menu.qualifiers_activity_context_menu; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _progressText = FindViewById(Resource.Id.TextView_IntelProps_Progress);
        }

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new IntelPropsSelectFragment();
        }

        protected override int LastQualifierID
        {
            // Stored in Options rather than in a field, so the last selected record outlives this
            // activity instance.
            get { return Options.IntelPropsLastId; }
            set { Options.IntelPropsLastId = value; }
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            // Find is handled here, and the return keeps the base from acting on the same item.
            if (menuItemID == Resource.Id.MenuFind)
            {
                FindIntelProps();

                return;
            }

            base.ToolbarMenuClicked(menuItemID);
        }

        protected override bool ContextMenuClickedDone(int menuItemID)
        {
            // Reads the record at the list's checked position in _currentDataList. The cast
            // assumes every entry there is an IntelPropertyModel.
            IntelPropertyModel record = (IntelPropertyModel)_currentDataList[_listView.CheckedItemPosition];
            switch (menuItemID)
            {
                case Resource.Id.menu_cm_copyNumber:
                    _clipboard.PrimaryClip = ClipData.NewPlainText(@"Number", record.RegNumber ?? String.Empty);
                    return true;
                case Resource.Id.menu_cm_copyName:
                    // Null parts become empty strings, and Trim removes only the outer spaces.
                    // Name "A", a null owner and short name "B" give "A  B" with two spaces
                    // inside. If all three are null, "  " trims to "".
                    _clipboard.PrimaryClip = ClipData.NewPlainText(@"Name", $"{record.Name ?? String.Empty} {record.UnEscapeOwnerName ?? String.Empty} {record.UnEscapeShortName ?? String.Empty}".Trim());
                    return true;
                case Resource.Id.menu_cm_copyCode:
                    _clipboard.PrimaryClip = ClipData.NewPlainText(@"Code", record._CodeView ?? String.Empty);
                    return true;
            }

            // Menu ids not listed above are left to the base.
            return base.ContextMenuClickedDone(menuItemID);
        }

        protected override BaseAdapter ListViewAdapter(int listPosition)
        {
            // Both list adapters read _qualifierDataList. The search adapter instead gets the list
            // it is handed.
            return new IntelPropsAdapter(this, _qualifierDataList, listPosition);
        }

        protected override BaseAdapter ListViewAdapter(bool nextAll)
        {
            return new IntelPropsAdapter(this, _qualifierDataList, nextAll);
        }

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll,
            Options.QualifierSearchContent searchContent)
        {
            return new IntelPropsSearchAdapter(this, dataList, nextAll, searchContent);
        }

        protected override void MakeAfterReceived()
        {
            // Hidden before the base's post-receive steps run.
            _progressText.Visibility = ViewStates.Gone;

            base.MakeAfterReceived();
        }


        private void FindIntelProps()
        {
            // Request code 0. The result is handled by whatever the base does in its result
            // callback.
            StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(IntelPropsSearchActivity))), 0);
        }

        protected override DateTime ViewDate
        {
            get
            {
                return Options.IntelPropsViewDate;
            }
            set
            {
                // Assigning the current date again does nothing, so the activity is recreated only
                // on a real change.
                if (Options.IntelPropsViewDate != value)
                {
                    Options.IntelPropsViewDate = value;
                    RecreateThis();
                }
            }
        }

        protected override void ViewRecord(int recordId)
        {
            Intent intent = new Intent(this, typeof(HtmlIntelPropsViewActivity));
            // The model is set before StartActivity, so the view activity finds it. If no record
            // has a matching _id, FirstOrDefault stores null.
            HtmlIntelPropsViewModel.IntelPropsModel =
                (IntelPropertyModel)_currentDataList.FirstOrDefault(x => x._id == recordId);
            StartActivity(intent);
        }
    }

}
