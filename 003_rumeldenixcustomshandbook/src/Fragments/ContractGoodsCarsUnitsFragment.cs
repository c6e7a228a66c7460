/*
 * Edits the measures of vehicle goods: count, an optional volume, and an optional engine power in
 * horsepower or kilowatts. Each EditText parses its text into the shared MeasureUnits and is
 * stored as that unit's Control. This link lets validation focus the field and lets focus loss
 * reformat it. IsValid checks that the required values are filled, then compares them with the
 * units stored on the goods being calculated. When they differ, it spreads the units over the
 * weight, additional and two different-unit slots, copies them to _goods and reports a hard
 * modification. A soft-keyboard listener moves focus to the root layout when the keyboard hides.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using ru.meldenix.customs.handbook.Views;
using System.Linq;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class ContractGoodsCarsUnitsFragment
    : ru.meldenix.customs.handbook.Common.ContractCommonGoodsFragment
      , ru.meldenix.customs.handbook.Utils.ViewUtils.IOnSoftKeyboardVisibilityListener
  {
    #region fields
    Android.Views.View _rootLayout;
    Android.Widget.EditText _carsCount;
    Android.Widget.EditText _carsVolume;
    Android.Widget.EditText _carsPower;
    CustomSpinner _carsPowerUnits;
    string _powerUnitCode;
    OnSoftKeyboardLayoutListener _keyboardLayoutListener;
    #endregion

    #region private member accessors
    /// <summary>
    /// The goods object held in the shared contract bundle arguments; IsValid reads its unit slots
    /// and rewrites them.
    /// </summary>
    CustomsGood _calcGoods => Common.ContractBundle.Arguments[100] as CustomsGood;

    /// <summary>
    /// Unit list shared through the contract bundle. A null result from its indexer means that unit
    /// is absent, and this decides which rows appear.
    /// </summary>
    MeasureUnits _measureUnits => Common.ContractBundle.MeasureUnits;
    #endregion

    #region inherited member accessors
    public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmMeasureUnits;
    #endregion

    #region inherited methods
    /// <summary>
    /// This page takes no incoming data; its edits go out through IsValid.
    /// </summary>
    protected override void ExchangeData(ExchangeTypes et, object data) { }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View view = inflater.Inflate(Resource.Layout.goods_cars_units_layout, container, false);

      _rootLayout = view.FindViewById(Resource.Id.goods_measure_units_layout);

      _carsCount = _rootLayout.FindViewById<EditText>(Resource.Id.goods_cars_count);
      _carsCount.SetFilters(new Android.Text.IInputFilter[]
        { new DecimalDigitsInputFilter(4, 0) });
      // Empty text stores 0. Text that fails invariant-culture parsing leaves the stored value
      // unchanged.
      _carsCount.TextChanged += (sender, e) =>
      {
        int val;

        if (string.IsNullOrEmpty(e.Text.ToString()))
          val = 0;
        else if (!int.TryParse(e.Text.ToString(), System.Globalization.NumberStyles.Integer,
          System.Globalization.CultureInfo.InvariantCulture, out val))
          val = (int)_measureUnits[CustomsRuleTypes.PCUnitCode].Value;

        _measureUnits[CustomsRuleTypes.PCUnitCode].Value = val;
      };
      _carsCount.OnFocusChangeListener = this;
      // This link lets IsValid focus the field and OnFocusChange reformat it.
      _measureUnits[CustomsRuleTypes.PCUnitCode].Control = _carsCount;

      // The volume row is built only when the list contains VL; otherwise the layout is hidden and
      // _carsVolume stays null.
      if (_measureUnits[CustomsRuleTypes.VLUnitCode] != null)
      {
        _carsVolume = _rootLayout.FindViewById<EditText>(Resource.Id.goods_cars_volume);
        _carsVolume.SetFilters(new Android.Text.IInputFilter[]
          { new DecimalDigitsInputFilter(7, 2) });
        _carsVolume.TextChanged += (sender, e) =>
        {
          double val;

          if (string.IsNullOrEmpty(e.Text.ToString()))
            val = 0.0;
          else if (!double.TryParse(e.Text.ToString(), System.Globalization.NumberStyles.Number,
            System.Globalization.CultureInfo.InvariantCulture, out val))
            val = _measureUnits[CustomsRuleTypes.VLUnitCode].Value;

          _measureUnits[CustomsRuleTypes.VLUnitCode].Value = val;
        };
        _carsVolume.OnFocusChangeListener = this;
        _measureUnits[CustomsRuleTypes.VLUnitCode].Control = _carsVolume;

      }
      else
        _rootLayout.FindViewById(Resource.Id.goods_measure_volume_layout).Visibility = ViewStates.Gone;

      // Horsepower is used when both HP and KW are present. With neither, _powerUnitCode stays
      // null and the power row is hidden.
      if (_measureUnits[CustomsRuleTypes.HPUnitCode] != null)
        _powerUnitCode = CustomsRuleTypes.HPUnitCode;
      else if (_measureUnits[CustomsRuleTypes.KWUnitCode] != null)
        _powerUnitCode = CustomsRuleTypes.KWUnitCode;

      if (_powerUnitCode != null)
      {
        _carsPower = _rootLayout.FindViewById<EditText>(Resource.Id.goods_cars_power);
        _carsPower.SetFilters(new Android.Text.IInputFilter[]
          { new DecimalDigitsInputFilter(6, 2) });
        _carsPower.TextChanged += (sender, e) =>
        {
          double val;

          if (string.IsNullOrEmpty(e.Text.ToString()))
            val = 0.0;
          else if (!double.TryParse(e.Text.ToString(), System.Globalization.NumberStyles.Number,
            System.Globalization.CultureInfo.InvariantCulture, out val))
            val = _measureUnits[_powerUnitCode].Value;

          _measureUnits[_powerUnitCode].Value = val;
        };
        _carsPower.OnFocusChangeListener = this;
        _measureUnits[_powerUnitCode].Control = _carsPower;

        // Spinner position 0 maps to HP and any other position to KW (see
        // powerUnits_ItemSelected).
        _carsPowerUnits = _rootLayout.FindViewById<CustomSpinner>(Resource.Id.goods_cars_power_units);
        _carsPowerUnits.ItemSelected += powerUnits_ItemSelected;
        var unitsAdapter = ArrayAdapter.CreateFromResource(Activity, Resource.Array.carsPowerUnits, Resource.Layout.contract_head_spinner);
        _carsPowerUnits.Adapter = unitsAdapter;
        _carsPowerUnits.DialogIncreaseDP = 8;
      }
      else
        _rootLayout.FindViewById(Resource.Id.goods_cars_power_layout).Visibility = ViewStates.Gone;

      var votherUnits = _rootLayout.FindViewById<TextView>(Resource.Id.goods_cars_other_units);
      // The note about summing values for several vehicles is worded by which of volume and power
      // are present.
      string msg = "Если количество транспортных средств больше одного, ";
      if (_measureUnits[CustomsRuleTypes.VLUnitCode] != null && _powerUnitCode != null)
        msg += "указываются суммарные величины их объемов и мощностей";
      else if (_measureUnits[CustomsRuleTypes.VLUnitCode] != null)
        msg += "указывается суммарная величина их объемов";
      else
        msg += "указывается суммарная величина их мощностей";
      votherUnits.Text = msg;

      // Watches layout changes of the activity's content root to detect the soft keyboard;
      // OnDestroyView detaches it.
      View activityRootView = ((ViewGroup)Activity.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
      _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(activityRootView, this);
      activityRootView.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);

      return view;
    }

    public override void OnDestroyView()
    {
      // Detaching stops layout callbacks into this fragment once its views are gone.
      _keyboardLayoutListener?.Remove();
      _keyboardLayoutListener = null;
      base.OnDestroyView();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);
      // Setting Text in AssignData raises the TextChanged handlers, which parse the values back
      // into the same units.
      AssignData();
    }

    public override void OnConfigurationChanged(Configuration newConfig)
    {
      _carsPowerUnits?.RemovePopup();
      base.OnConfigurationChanged(newConfig);
    }

    public override void OnPause()
    {
      _carsPowerUnits?.RemovePopup();
      base.OnPause();
    }
    #endregion

    #region private methods
    private void AssignData()
    {
      // The count is written with the invariant culture, matching the parser in its TextChanged
      // handler.
      _carsCount.Text = _measureUnits[CustomsRuleTypes.PCUnitCode].Value
        .ToString(System.Globalization.CultureInfo.InvariantCulture);

      if (_measureUnits[CustomsRuleTypes.VLUnitCode] != null)
        _carsVolume.Text = _measureUnits[CustomsRuleTypes.VLUnitCode].Value
          .ToString("#0.00", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');

      if (_powerUnitCode != null)
      {
        _carsPower.Text = _measureUnits[_powerUnitCode].Value
          .ToString("#0.00", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
        // The spinner shows the name of the current power unit.
        _carsPowerUnits.SpinnerText = _measureUnits[_powerUnitCode].Name;
      }
    }

    /// <summary>
    /// Shows an error and returns false when a required value is empty. Returns true when the units
    /// already match the goods. After rewriting changed units, returns !isPageSelected.
    /// </summary>
    public override bool IsValid(bool isPageSelected)
    {
      // An empty value fails, except for an HP or KW unit that has no bound field.
      foreach (MeasureUnit mu in _measureUnits)
        if (CommonUtil.Empty(mu.Value) && !(mu.Control == null &&
          (mu.Code == CustomsRuleTypes.HPUnitCode || mu.Code == CustomsRuleTypes.KWUnitCode)))
        {
          var message = new Android.App.AlertDialog.Builder(Activity, Utils.Tools.AlertDialogColorTheme());
          message.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
          message.SetTitle(Resource.String.message_error);
          message.SetMessage(string.Format(CustomsRuleTypes.MeasureUnitErrorFmt,
            CustomsRuleLibrary.CodeUnitToErrorString(mu.Code)));
          message.SetNegativeButton(Resource.String.btn_back, delegate
          {
            // The back button returns focus to the field whose value is missing.
            mu.Control?.RequestFocus();
          });
          message.Create().Show();
          return false;
        }

      // tempGoods rebuilds the units currently stored on the goods: weight as KG (net before
      // gross), plus each slot that has an amount or a code.
      var tempGoods = new MeasureUnits();
      bool eq = false;

      if (!_calcGoods.NetWeight.Empty() || !_calcGoods.GrossWeight.Empty())
        tempGoods.Add(new MeasureUnit
        {
          Code = CustomsRuleTypes.KGUnitCode,
          Value = !_calcGoods.NetWeight.Empty() ? _calcGoods.NetWeight : _calcGoods.GrossWeight
        });

      if (!_calcGoods.AddUnitAmount.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.AddUnitAmount.Code))
        tempGoods.Add(new MeasureUnit
        {
          Code = _calcGoods.AddUnitAmount.Code,
          Value = _calcGoods.AddUnitAmount.Amount
        });

      if (!_calcGoods.DiffUnitAmount1.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.DiffUnitAmount1.Code))
        tempGoods.Add(new MeasureUnit
        {
          Code = _calcGoods.DiffUnitAmount1.Code,
          Value = _calcGoods.DiffUnitAmount1.Amount
        });

      if (!_calcGoods.DiffUnitAmount2.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.DiffUnitAmount2.Code))
        tempGoods.Add(new MeasureUnit
        {
          Code = _calcGoods.DiffUnitAmount2.Code,
          Value = _calcGoods.DiffUnitAmount2.Amount
        });

      // eq becomes true when an edited unit is missing from the stored ones or has a different
      // value, or when a stored unit is missing from the edited list.
      foreach (MeasureUnit mu in _measureUnits)
        if (tempGoods[mu.Code] == null || !CommonUtil.Equal(mu.Value, tempGoods[mu.Code].Value))
        {
          eq = true;
          break;
        }

      if (!eq)
        foreach (MeasureUnit mu in tempGoods)
          if (_measureUnits[mu.Code] == null)
          {
            eq = true;
            break;
          }

      if (eq)
      {
        // The edited units are placed in this order: KG to weight, then the unit matching
        // AddUnitAmount's code, then the one matching DiffUnitAmount1's code. Leftovers fill
        // DiffUnitAmount1 (if it was unmatched) and then DiffUnitAmount2. Slots left unfilled are
        // cleared.
        tempGoods.Clear();
        tempGoods.AddRange(_measureUnits);

        int ind = tempGoods.FindIndex(x => x.Code == CustomsRuleTypes.KGUnitCode);
        if (ind >= 0)
        {
          // Weight goes to gross only when the goods had gross but no net; otherwise it goes to
          // net.
          if (!_calcGoods.GrossWeight.Empty() && _calcGoods.NetWeight.Empty())
            _calcGoods.GrossWeight = tempGoods[ind].Value;
          else
            _calcGoods.NetWeight = tempGoods[ind].Value;

          tempGoods.RemoveAt(ind);
        }
        else
        {
          _calcGoods.GrossWeight = 0.0;
          _calcGoods.NetWeight = 0.0;
        }

        ind = tempGoods.FindIndex(x => x.Code == _calcGoods.AddUnitAmount.Code);
        if (ind >= 0)
        {
          _calcGoods.AddUnitAmount.Amount = tempGoods[ind].Value;
          tempGoods.RemoveAt(ind);
        }
        else
        {
          _calcGoods.AddUnitAmount.Code = null;
          _calcGoods.AddUnitAmount.Amount = 0.0;
        }

        ind = tempGoods.FindIndex(x => x.Code == _calcGoods.DiffUnitAmount1.Code);
        if (ind >= 0)
        {
          _calcGoods.DiffUnitAmount1.Amount = tempGoods[ind].Value;
          tempGoods.RemoveAt(ind);
        }

        // Example: edited PC 2 and VL 3.5, slot 1 held PC, and there is no KG or additional unit.
        // Weights and the additional slot are cleared, slot 1 gets 2, and the leftover VL makes
        // slot 2 VL 3.5.
        if (tempGoods.Count > 0)
        {
          if (ind < 0)
          {
            _calcGoods.DiffUnitAmount1.Code = tempGoods[0].Code;
            _calcGoods.DiffUnitAmount1.Amount = tempGoods[0].Value;
            tempGoods.RemoveAt(0);
          }

          if (tempGoods.Count > 0)
          {
            _calcGoods.DiffUnitAmount2.Code = tempGoods[0].Code;
            _calcGoods.DiffUnitAmount2.Amount = tempGoods[0].Value;
          }
          else
          {
            _calcGoods.DiffUnitAmount2.Code = null;
            _calcGoods.DiffUnitAmount2.Amount = 0.0;
          }
        }
        else
        {
          if (ind < 0)
          {
            _calcGoods.DiffUnitAmount1.Code = null;
            _calcGoods.DiffUnitAmount1.Amount = 0.0;
          }
          _calcGoods.DiffUnitAmount2.Code = null;
          _calcGoods.DiffUnitAmount2.Amount = 0.0;
        }

        // The rewritten slots are copied to _goods, then the other pages are told of a hard
        // modification.
        _goods.GrossWeight = _calcGoods.GrossWeight;
        _goods.NetWeight = _calcGoods.NetWeight;
        _goods.AdditionalUnitAmount = _calcGoods.AddUnitAmount.Amount;
        _goods.AdditionalUnitCode = _calcGoods.AddUnitAmount.Code;
        _goods.DifferentUnitAmount1 = _calcGoods.DiffUnitAmount1.Amount;
        _goods.DifferentUnitCode1 = _calcGoods.DiffUnitAmount1.Code;
        _goods.DifferentUnitAmount2 = _calcGoods.DiffUnitAmount2.Amount;
        _goods.DifferentUnitCode2 = _calcGoods.DiffUnitAmount2.Code;

        _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etHardModify, Mode);

        // After a rewrite, a selected page reports false and an unselected one reports true.
        return !isPageSelected;
      }

      return true;
    }

    private void powerUnits_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
    {
      // Position 0 means HP and any other means KW. The current unit is renamed and recoded in
      // place, so its entered value stays and only its unit changes.
      string newPC = (e.Position == 0) ?
        CustomsRuleTypes.HPUnitCode :
        CustomsRuleTypes.KWUnitCode;

      if (_powerUnitCode != newPC)
      {
        _measureUnits[_powerUnitCode].Name = CustomsRuleLibrary.CodeUnitToShortString(newPC, false, _goods.Owner.ContractDate);
        _measureUnits[_powerUnitCode].Code = newPC;
        _powerUnitCode = newPC;
      }
    }

    public override void OnFocusChange(View v, bool hasFocus)
    {
      base.OnFocusChange(v, hasFocus);
      if (!hasFocus)
      {
        // When the field loses focus, it shows its stored value in trimmed two-decimal form; a
        // typed 3.50 becomes 3.5.
        MeasureUnit mu = _measureUnits.FirstOrDefault(x => x.Control == v);
        if (mu != null)
          mu.Control.Text = mu.Value.ToString("#0.00",
            System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
      }
    }

    public void OnKeyboardVisibilityChanged(bool visible)
    {
      // Hiding the keyboard moves focus to the root layout, so the edited field loses focus and is
      // reformatted.
      if (!visible)
        _rootLayout.RequestFocus();
    }
    #endregion
  }
}
