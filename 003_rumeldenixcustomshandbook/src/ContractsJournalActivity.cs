/*
 * Journal of saved contract calculations, built on the shared calculation-journal activity. It
 * supplies the layout, menus, select fragment, adapters and stored last-record id. It opens
 * ContractActivity for new or existing calculations and the contracts search screen.
 */
using System;
using Android.OS;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using Android.App;
using Android.Content;
using Android.Views;
using ru.meldenix.customs.handbook.Adapters;
using Class = Java.Lang.Class;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/ContractsJournalActivityName", Theme = "@style/AppTheme.ActionMode", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class ContractsJournalActivity : ActivityCalcJournalCommon
    {
        protected override int ContentId => Resource.Layout.activity_main_implitedjournal;

        protected override string SelectFragmentTag => "SelectContracts";

        protected override SelectFragmentCommon CreateSelectFragment()
        {
            return new ContractsJournalSelectFragment();
        }

        protected override int QualifierContextMenuID => Resource.Menu.implitedjournalcontext;

        protected override int QualifierTitleMenuID => Resource.Menu.implitedjournaltitle;

        /// <summary>
        /// Backed by the shared ContractsJournalLastId option, so the journal position survives
        /// restarts of this screen.
        /// </summary>
        protected override int LastQualifierID
        {
            get { return ContractsJournalLastId; }
            set { ContractsJournalLastId = value; }
        }

        protected override AdapterCalcJournalCommon ListViewAdapter(int listPosition)
        {
            return new ContractsJournalAdapter(this, _qualifierDataList, listPosition);
        }

        protected override AdapterCalcJournalCommon ListViewAdapter(System.Boolean nextAll)
        {
            return new ContractsJournalAdapter(this, _qualifierDataList, nextAll);
        }

        /// <summary>
        /// Search results are adapted over _currentDataList, the list currently shown, with nextAll
        /// fixed at false.
        /// </summary>
        protected override AdapterCalcJournalCommon ListViewSearchAdapter(QualifierSearchContent searchContent)
        {
            return new ContractsJournalSearchAdapter(this, _currentDataList, false, searchContent);
        }

        protected override Intent CreateCalculationIntent()
        {
            return new Intent(this, typeof(ContractActivity));
        }

        /// <summary>
        /// Search opens only when the journal has records; with a null or empty list the call does
        /// nothing. The screen is started for a result with request code 0.
        /// </summary>
        protected override void FindContracts()
        {
            if (_qualifierDataList == null || _qualifierDataList?.Count == 0)
                return;
            StartActivityForResult(new Intent(this, Class.FromType(typeof(ContractsSearchActivity))), 0);
        }
    }
}
