/*
 * Shows the dated list of world countries through the shared list screen logic. Its adapters are
 * built over the full list, and the search adapter over a separate result list. The toolbar find
 * item opens a separate search activity, and viewing a record opens a form for it. The view date
 * and the last record id are kept in Options under keys of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;


namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/WorldCountriesActivityName", 
        Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = SoftInput.StateHidden)]
    public class WorldCountriesActivity : ActivityNsiDated
    {
        protected override int ContentId => Resource.Layout.SimpleListWithActionBarActivity;

        protected override string SelectFragmentTag => "WorldCountriesSelect";

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new WorldCountriesSelectFragment();
        }

        protected override int LastQualifierID
        {
            get { return Options.CountriesLastId; }
            set { Options.CountriesLastId = value; }
        }

        protected override void ToolbarMenuClicked(int menuItemID)
        {
            // The find item is handled here and not passed on; every other item goes to the base
            // handler.
            if (menuItemID == Resource.Id.MenuFind)
            {
                FindCountries();
                return;
            }
            base.ToolbarMenuClicked(menuItemID);
        }

        protected override BaseAdapter ListViewAdapter(int listPosition)
        {
            return new WorldCountriesAdapter(this, _qualifierDataList, listPosition);
        }

        protected override BaseAdapter ListViewAdapter(bool nextAll)
        {
            return new WorldCountriesAdapter(this, _qualifierDataList, nextAll);
        }

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, bool nextAll, Options.QualifierSearchContent searchContent)
        {
            return new WorldCountriesSearchAdapter(this, dataList, nextAll, searchContent);
        }

        protected override List<CommonQualifierModel> QuickFind(string searchValue, string searched)
        {
            // An alternative form of the search text from QualityRenameCountry is matched as well,
            // in lower case. It is skipped when empty, because every string contains the empty
            // string and it would match all countries. An entry matches if its text contains
            // either the search value or the alternative.
            var alterSearched = 
                CommonUtil.QualityRenameCountry(searchValue).ToLower();
            return _qualifierDataList.Where((dataModel) => 
                dataModel.ToString().ToLower().Contains(searchValue) || 
                (!String.IsNullOrEmpty(alterSearched) && 
                 dataModel.ToString().ToLower().Contains(alterSearched))).ToList();
        }

        private void FindCountries()
        {
            Intent intent = new Intent(this, Java.Lang.Class.FromType(typeof(WorldCountriesSearchActivity)));
            StartActivityForResult(intent, 0);
        }

        protected override DateTime ViewDate
        {
            get { return Options.CountriesViewDate; }
            set {
                // Recreation runs only when the date actually changes.
                if (!Options.CountriesViewDate.Equals(value))
                {
                    Options.CountriesViewDate = value;
                    RecreateThis();
                }
            }
        }

        protected override void ViewRecord(int recordId)
        {
            // The form is told which qualifier and which record to show through the
            // NsiQualifierType and NsiRecordId extras.
            var intent = new Intent(this, typeof(NsiViewFormActivity));
            intent.PutExtra("NsiQualifierType", (int)EditViewModelTypes.mtWorldCountries);
            intent.PutExtra("NsiRecordId", recordId);
            StartActivity(intent);
        }
    }
}
