using System;
using Android.App;
using Android.OS;
using Android.Views;
using ru.meldenix.customs.handbook.Utils;
using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A classifier tree whose levels are read as of a date, with a floating menu over the list;
    /// its date button lets the user choose the date. A date that CheckNewDate questions is set
    /// only when the user confirms it.
    /// </summary>
    public abstract class ActivityTreeViewFabMenu : ActivityTreeViewFab, DatePickerDialog.IOnDateSetListener
    {
        #region Fields

        /// <summary>
        /// The date the tree shown was read as of.
        /// </summary>
        protected DateTime _treeDate;

        #endregion

        #region Abstract members

        protected abstract DateTime TreeViewDate { get; }

        /// <summary>
        /// The question to ask before the date is set, or an empty string when it needs none.
        /// </summary>
        protected abstract string CheckNewDate(DateTime date);

        protected abstract void SetNewDate(DateTime date);

        #endregion

        #region Properties

        protected override int FloatingActionViewID => Resource.Id.FloatingActionFind;

        protected override View FloatingActionHome => _floatingActionView;

        #endregion

        #region Lifecycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _treeDate = TreeViewDate;
            base.OnCreate(savedInstanceState);
            // A picker still open before the screen was recreated answers this screen now.
            (SupportFragmentManager.FindFragmentByTag(CommonConstants.DatepickerDialogTag) as DatePickerDialog)?.SetOnDateSetListener(this);
        }

        #endregion

        #region Actions

        protected override void PrepareFloatingAction()
        {
            _floatingActionView.FindViewById(Resource.Id.act_set_date_fab).SetOnClickListener(this);
        }

        public override void OnClick(View v)
        {
            if (v.Id == Resource.Id.act_set_date_fab)
                ShowDatePicker();
            else
                base.OnClick(v);
        }

        /// <summary>
        /// The picker counts months from 0, so the month is shifted by one here and back in
        /// OnDateSet.
        /// </summary>
        private void ShowDatePicker()
        {
            var dpd = DatePickerDialog.NewInstance(this, TreeViewDate.Year, TreeViewDate.Month - 1, TreeViewDate.Day);
            dpd.SetThemeDark(false);
            dpd.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(this), 16));
            dpd.Show(SupportFragmentManager, CommonConstants.DatepickerDialogTag);
        }

        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            var question = CheckNewDate(date);
            if (string.IsNullOrEmpty(question))
            {
                SetNewDate(date);
                return;
            }
            new AlertDialog.Builder(this, Tools.AlertDialogColorTheme())
                .SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon)
                .SetTitle(Resource.String.attention)
                .SetMessage(question)
                .SetPositiveButton(Resource.String.OK, (sender, e) => SetNewDate(date))
                .SetNegativeButton(Resource.String.Cancel, (sender, e) => { })
                .Show();
        }

        #endregion
    }
}
