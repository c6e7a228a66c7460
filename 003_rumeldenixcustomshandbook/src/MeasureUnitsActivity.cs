/*
 * A dated list of measure units built on ActivityNsiDated, with the same pattern as the
 * intellectual-property list. It supplies the layout, fragment, adapters, the last-selected id and
 * the view date, which is stored in Options. Find opens MeasureUnitsSearchActivity for a result.
 * Changing the date recreates the activity. Opening a record sends qualifier type 3 and the record
 * id to NsiViewFormActivity.
 */
using System;
using System.Collections.Generic;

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

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/MeasureUnitsActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = SoftInput.StateHidden)]
    public class MeasureUnitsActivity : ActivityNsiDated
    {
        protected override int ContentId
        {
            get { return Resource.Layout.measure_units_activity; }
        }

        protected override string SelectFragmentTag
        {
            get { return "MeasureUnitsSelect"; }
        }

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new MeasureUnitsSelectFragment();
        }

        protected override int LastQualifierID
        {
            // Kept in Options so the last selected unit outlives this activity instance.
            get { return Options.MeasureUnitsLastId; }
            set { Options.MeasureUnitsLastId = value; }
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            if (menuItemID == Resource.Id.MenuFind)
            {
                // Returns early so the base does not also handle Find.
                FindMeasureUnit();

                return;
            }

            base.ToolbarMenuClicked(menuItemID);
        }

        protected override BaseAdapter ListViewAdapter(int listPosition)
        {
            // Both list adapters read _qualifierDataList; the search adapter uses the list passed
            // to it.
            return new MeasureUnitsAdapter(this, _qualifierDataList, listPosition);
        }

        protected override BaseAdapter ListViewAdapter(bool nextAll)
        {
            return new MeasureUnitsAdapter(this, _qualifierDataList, nextAll);
        }

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll,
            Options.QualifierSearchContent searchContent)
        {
            return new MeasureUnitsSearchAdapter(this, dataList, nextAll, searchContent);
        }

        private void FindMeasureUnit()
        {
            // Request code 0, as in the other list activities.
            StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(MeasureUnitsSearchActivity))), 0);
        }

        protected override DateTime ViewDate
        {
            get
            {
                return Options.MeasureUnitsViewDate;
            }
            set
            {
                // Only a different date is stored and recreates the activity, so setting the same
                // value does nothing.
                if (Options.MeasureUnitsViewDate != value)
                {
                    Options.MeasureUnitsViewDate = value;
                    RecreateThis();
                }
            }
        }

        protected override void ViewRecord(int recordId)
        {
            Intent intent = new Intent(this, typeof(NsiViewFormActivity));
            // Unlike the intellectual-property list, this passes the record by intent extras:
            // qualifier type 3 and the record id, with no static model.
            intent.PutExtra("NsiQualifierType", 3);
            intent.PutExtra("NsiRecordId", recordId);
            StartActivity(intent);
        }
    }
}
