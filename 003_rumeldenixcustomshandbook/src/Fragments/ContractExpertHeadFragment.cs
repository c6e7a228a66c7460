/*
 * Adds three fields to the contract header screen: customs mode, temporary import period and
 * trading country. Clicks open selection dialogs through ShowDialog, and the results come back in
 * OnNsiSelected, which writes them to the contract, raises the activity's recalculation flag and
 * refreshes the views. The trading-country picker and the base country picker use the same dialog
 * tag. The _isTrading flag, set whenever a country dialog is shown, decides which contract field a
 * country choice updates. CheckDialogKind turns a pending select into a recreate when the dialog
 * already exists in the fragment manager.
 */
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class ContractExpertHeadFragment
    : ContractHeadFragment
  {
    #region fields
    /// <summary>
    /// Tag used both to show the customs mode dialog and to find it again if it is still present in
    /// the fragment manager.
    /// </summary>
    const string CustomsModeDialogTag = "CustomsModeSelectDialog";

    Android.Widget.TextView _customsMode;
    Android.Views.View _tempImpLayout;
    Android.Widget.TextView _tempImp;
    Android.Widget.TextView _tradingCountry;
    /// <summary>
    /// True while the open country dialog belongs to the trading country; OnNsiSelected uses it to
    /// route ntWorldCountries results.
    /// </summary>
    bool _isTrading;
    #endregion

    #region protected properties
    protected override int ContractHeadLayoutScale => Resource.Layout.contract_head_gtd_layout_scale;

    protected override int ContractHeadLayout => Resource.Layout.contract_head_gtd_layout;
    #endregion

    #region public methods
    public static ContractExpertHeadFragment NewInstance() => new ContractExpertHeadFragment();
    #endregion

    #region private methods
    /// <summary>
    /// Runs after the base has picked _dialogKind. A restored country dialog that was opened for
    /// the trading country becomes dkCountry2Recreate, so its result still lands in
    /// TradingCountryAlpha.
    /// </summary>
    protected override void CheckDialogKind()
    {
      base.CheckDialogKind();
      // If a mode dialog already exists under the tag, it is shown again with a new callback
      // instead of a second one being created. When the activity is finishing, that dialog is
      // dismissed.
      if (_dialogKind == ContractHeadPopupDialogKind.dkModeSelect)
      {
        AndroidX.Fragment.App.DialogFragment d = ParentFragmentManager.FindFragmentByTag(CustomsModeDialogTag)
          as AndroidX.Fragment.App.DialogFragment;
        if (d != null)
        {
          _dialogKind = ContractHeadPopupDialogKind.dkModeRecreate;
          if (((Android.App.Activity)Activity).IsFinishing)
            d.Dismiss();
          return;
        }
      }
      else if (_dialogKind == ContractHeadPopupDialogKind.dkCountryRecreate && _isTrading)
        _dialogKind = ContractHeadPopupDialogKind.dkCountry2Recreate;
    }
    #endregion

    #region overriden methods
    protected override void ApplyControls()
    {
      base.ApplyControls();

      _customsMode = _root.FindViewById<Android.Widget.TextView>(Resource.Id.tvCustomsMode);
      _root.FindViewById(Resource.Id.layCustomsMode).SetOnClickListener(this);

      _tempImpLayout = _root.FindViewById(Resource.Id.layTempImp);
      // Kept hidden until AssignData finds the current mode among the temporary import modes.
      _tempImpLayout.Visibility = ViewStates.Gone;
      _tempImp = _root.FindViewById<Android.Widget.TextView>(Resource.Id.tvTempImp);
      _root.FindViewById(Resource.Id.ibTempImpMinus).SetOnClickListener(this);
      _root.FindViewById(Resource.Id.ibTempImpPlus).SetOnClickListener(this);

      _tradingCountry = _root.FindViewById<Android.Widget.TextView>(Resource.Id.tvTradingCountry);
      _root.FindViewById(Resource.Id.btnTradingCountry).SetOnClickListener(this);
    }

    protected override void AssignData()
    {
      base.AssignData();

      _customsMode.Text = Contract.CustomsMode;
      _tempImp.Text = Contract.TempImportPeriod.ToString();
      // The temporary import row is shown only when the current mode is in the list TempImpModes
      // returns for the contract date. OnNsiSelected calls AssignData again, so a mode change
      // toggles the row.
      _tempImpLayout.Visibility = CustomsRuleLibrary.TempImpModes(Contract.ContractDate).Contains(Contract.CustomsMode) ?
        ViewStates.Visible :
        ViewStates.Gone;
      // An empty code shows the unselected placeholder; otherwise the country name is looked up by
      // code and contract date.
      if (string.IsNullOrEmpty(Contract.TradingCountryAlpha))
        _tradingCountry.Text = CommonConstants.CountryUnselected;
      else
        _tradingCountry.Text = NsiContent.WorldCountryName(Contract.TradingCountryAlpha, Contract.ContractDate);
    }

    public override void OnClick(View v)
    {
      int tempImp;

      switch (v.Id)
      {
        case Resource.Id.layCustomsMode:
          ShowDialog(ContractHeadPopupDialogKind.dkModeSelect);
          break;

        case Resource.Id.ibTempImpMinus:
          // The period never goes below 1 here: the text "3" becomes 2, and "1" is left unchanged.
          // Text that cannot be parsed does nothing.
          if (int.TryParse(_tempImp.Text, out tempImp) && tempImp > 1)
          {
            Contract.TempImportPeriod = tempImp - 1;
            _tempImp.Text = Contract.TempImportPeriod.ToString();
            _activity.ShouldReCalc = true;
          }
          break;

        case Resource.Id.ibTempImpPlus:
          // Works like the minus button but has no lower check. The new value is written back to
          // the field and recalculation is requested.
          if (int.TryParse(_tempImp.Text, out tempImp))
          {
            Contract.TempImportPeriod = tempImp + 1;
            _tempImp.Text = Contract.TempImportPeriod.ToString();
            _activity.ShouldReCalc = true;
          }
          break;

        case Resource.Id.btnTradingCountry:
          ShowDialog(ContractHeadPopupDialogKind.dkCountry2Select);
          break;

        default:
          base.OnClick(v);
          break;
      }
    }

    protected override void ShowDialog(ContractHeadPopupDialogKind dialogKind)
    {
      // The base runs first and handles the kinds it knows. The branches below add the mode dialog
      // and the trading-country dialog, and the base country kinds clear _isTrading so their
      // result goes to the base handler.
      base.ShowDialog(dialogKind);
      if (dialogKind == ContractHeadPopupDialogKind.dkModeSelect)
      {
        var cd = new CustomsModeSelectDialogFragment
        {
          ViewDate = Contract.ContractDate,
          IsImport = CustomsRuleLibrary.IsImport(Contract.Direction),
          SelectedMode = Contract.CustomsMode,
          SelectedNsiCallBack = this
        };
        cd.Show(ParentFragmentManager, CustomsModeDialogTag);
      }
      else if (dialogKind== ContractHeadPopupDialogKind.dkModeRecreate)
      {
        var cd = ParentFragmentManager.FindFragmentByTag(CustomsModeDialogTag)
          as CustomsModeSelectDialogFragment;
        if (cd != null)
        {
          cd.SelectedNsiCallBack = this;
          ParentFragmentManager.BeginTransaction().Show(cd).Commit();
        }
      }
      else if (dialogKind == ContractHeadPopupDialogKind.dkCountry2Select)
      {
        var cd = new CountrySelectDialogFragment();
        cd.ViewDate = Contract.ContractDate;
        cd.SelectedCountry = Contract.TradingCountryAlpha;
        cd.SelectedNsiCallBack = this;
        // Set before the dialog is shown, so the chosen country is routed to ApplyTrading.
        _isTrading = true;
        cd.Show(ParentFragmentManager, CountryDialogTag);
      }
      else if (dialogKind == ContractHeadPopupDialogKind.dkCountry2Recreate)
      {
        var cd = ParentFragmentManager.FindFragmentByTag(CountryDialogTag)
          as CountrySelectDialogFragment;
        if (cd != null)
        {
          cd.SelectedNsiCallBack = this;
          _isTrading = true;
          ParentFragmentManager.BeginTransaction().Show(cd).Commit();
        }
      }
      else if (dialogKind == ContractHeadPopupDialogKind.dkCountrySelect ||
          dialogKind == ContractHeadPopupDialogKind.dkCountryRecreate)
        _isTrading = false;
    }

    void ApplyTrading(string countryAlpha)
    {
      // The recalculation flag is only ever raised in this method, and only when the country code
      // actually changes.
      _activity.ShouldReCalc = _activity.ShouldReCalc || Contract.TradingCountryAlpha != countryAlpha;
      Contract.TradingCountryAlpha = countryAlpha;
      if (string.IsNullOrEmpty(Contract.TradingCountryAlpha))
        _tradingCountry.Text = CommonConstants.CountryUnselected;
      else
        _tradingCountry.Text = NsiContent.WorldCountryName(Contract.TradingCountryAlpha, Contract.ContractDate);
    }

    /// <summary>
    /// Fills the trading country only for a new contract that has none yet, so an existing choice
    /// is kept.
    /// </summary>
    protected override void SimilarForTrading(string countryAlpha)
    {
      if (Contract.IsNew && string.IsNullOrEmpty(Contract.TradingCountryAlpha))
        ApplyTrading(countryAlpha);
    }

    public override void OnNsiSelected(SelectedNsiTypes nt, object selected)
    {
      switch (nt)
      {
        case SelectedNsiTypes.ntCustomsModes:
          // AssignData runs after the mode changes, so the temporary import row is re-evaluated
          // for the new mode.
          _activity.ShouldReCalc = _activity.ShouldReCalc || Contract.CustomsMode != (string)selected;
          Contract.CustomsMode = (string)selected;
          AssignData();
          break;

        case SelectedNsiTypes.ntWorldCountries:
          // The same selection type serves both country pickers; _isTrading decides which one it
          // belongs to.
          if (_isTrading)
            ApplyTrading((string)selected);
          else
            base.OnNsiSelected(nt, selected);
          break;

        default:
          base.OnNsiSelected(nt, selected);
          break;
      }
    }
    #endregion
  }
}
