/*
 * Shows the accredited banks reference list as of a chosen view date, as a thin subclass of the
 * shared dated-list activity. It supplies the layout, the select fragment, the list and search
 * adapters, and the stored last-record id. It also opens the bank search screen for a result and
 * opens a record view form. Changing the view date rebuilds the screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using static ru.meldenix.customs.handbook.Common.Options;
using Class = Java.Lang.Class;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/AccreditedBanksActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class AccreditedBanksActivity : ActivityNsiDated
    {
        protected override System.Int32 ContentId => Resource.Layout.activity_main_nsiqualifier_dated;

        protected override System.String SelectFragmentTag => "AccreditedBanksSelect";

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new Fragments.AccreditedBanksSelectFragment();
        }

        /// <summary>
        /// Backed by the shared BanksLastId option, so the last record position outlives this
        /// activity instance.
        /// </summary>
        protected override System.Int32 LastQualifierID
        {
            get { return BanksLastId; }
            set { BanksLastId = value; }
        }

        /// <summary>
        /// Only the find item is handled here; every other toolbar id goes to the base class.
        /// </summary>
        protected override void ToolbarMenuClicked(System.Int32 menuItemID)
        {
            if (menuItemID == Resource.Id.MenuFind)
                FindBanks();
            else
                base.ToolbarMenuClicked(menuItemID);
        }

        protected override BaseAdapter ListViewAdapter(System.Int32 listPosition)
        {
            return new AccreditedBanksAdapter(this, _qualifierDataList, listPosition);
        }

        protected override BaseAdapter ListViewAdapter(System.Boolean nextAll)
        {
            return new AccreditedBanksAdapter(this, _qualifierDataList, nextAll);
        }

        protected override BaseAdapter ListViewSearchAdapter(List<CommonQualifierModel> dataList, System.Boolean nextAll, QualifierSearchContent searchContent)
        {
            return new AccreditedBanksSearchAdapter(this, dataList, nextAll, searchContent);
        }

        protected override System.String RecPositionPattern => "99999/99999";

        /// <summary>
        /// Started for a result with request code 0, so the base activity's result handling
        /// receives what the search screen returns.
        /// </summary>
        private void FindBanks()
        {
            StartActivityForResult(new Intent(this, Class.FromType(typeof(AccreditedBanksSearchActivity))), 0);
        }

        protected override DateTime ViewDate
        {
            get { return BanksViewDate; }
            // The date is stored in the shared BanksViewDate option. The screen is recreated only
            // when the date actually differs, so setting the same date again does not reload the
            // list.
            set
            {
                if (BanksViewDate != value)
                {
                    BanksViewDate = value;
                    RecreateThis();
                }
            }
        }

        /// <summary>
        /// The form learns which reference to open from the NsiQualifierType extra (the accredited
        /// banks model type) and which row to open from the NsiRecordId extra.
        /// </summary>
        protected override void ViewRecord(System.Int32 recordId)
        {
            Intent it = new Intent(this, typeof(NsiViewFormActivity));
            it.PutExtra("NsiQualifierType", (System.Int32)EditViewModelTypes.mtAccreditedBanks);
            it.PutExtra("NsiRecordId", recordId);
            StartActivity(it);
        }
    }
}
