/*
 * Journal of personal contracts built on ActivityCalcJournalCommon. The overrides give its layout,
 * menus, select fragment, list adapters and a last selected id kept in Options. Calculations open
 * in PersonalActivity through CreateCalculationIntent, and the search command starts
 * PersonalSearchActivity.
 */
using Android.App;
using Android.Content;
using Android.Views;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.DataBase;

namespace ru.meldenix.customs.handbook
{
    [Activity(Label = "@string/PersonalJournalActivityName",
        Theme = "@style/AppTheme.ActionMode",
        WindowSoftInputMode = SoftInput.StateHidden)]
    public class PersonalJournalActivity: ActivityCalcJournalCommon
    {
        protected override int ContentId => Resource.Layout.personal_journal;

        protected override string SelectFragmentTag => "SelectPersonal";

        protected override SelectFragmentCommon CreateSelectFragment() => new PersonalJournalSelectFragment();

        protected override int QualifierContextMenuID => Resource.Menu.personal_journal_menu_context;

        protected override int QualifierTitleMenuID => Resource.Menu.personal_journal_menu_title;
        /// <summary>
        /// The last selected id is read from and written to Options.PersonalJournalLastId rather
        /// than kept in this activity.
        /// </summary>
        protected override int LastQualifierID { get => Options.PersonalJournalLastId; set => Options.PersonalJournalLastId = value; }
        protected override AdapterCalcJournalCommon ListViewAdapter(int listPosition) => new PersonalJournalAdapter(this, _qualifierDataList, listPosition);
        protected override AdapterCalcJournalCommon ListViewAdapter(bool nextAll) => new PersonalJournalAdapter(this, _qualifierDataList, nextAll);
        /// <summary>
        /// The search adapter works over _currentDataList with nextAll false, while the other two
        /// use _qualifierDataList.
        /// </summary>
        protected override AdapterCalcJournalCommon ListViewSearchAdapter(QualifierSearchContent searchContent) => new PersonalJournalSearchAdapter(this, _currentDataList, false, searchContent);

        protected override Intent CreateCalculationIntent() => new Intent(this, typeof(PersonalActivity));

        protected override void FindContracts()
        {
            // With no list or an empty one, search is not opened.
            if (_qualifierDataList == null || _qualifierDataList?.Count == 0)
            {
                return;
            }
            StartActivityForResult(new Intent(this, Java.Lang.Class.FromType(typeof(PersonalSearchActivity))), 0);
        }
    }
}
