/*
 * Binds a personal-goods item's customs cost and one other measure unit to two edit fields, and
 * stores them in the contract bundle's goods model. OnCreateView links each bundle measure unit to
 * its EditText and adds a text handler that writes the parsed number into the unit's Value.
 * OnViewCreated then fills the fields from those values. IsValid checks every unit, copies changed
 * values into the goods model and notifies the exchange callback. Hiding the soft keyboard
 * requests focus for the root layout, and a field that loses focus is redrawn from its stored
 * value.
 */
using System;
using System.Globalization;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class PersonalGoodsUnitsFragment : ContractCommonGoodsFragment, IOnSoftKeyboardVisibilityListener
    {
        /// <summary>
        /// Read through ContractBundle on every access, so the fragment always works on the
        /// bundle's current goods and unit list.
        /// </summary>
        private ContractGoodsModel _goods => ContractBundle.PersonalGoods;

        private MeasureUnits _measureUnits => ContractBundle.MeasureUnits;

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmMeasureUnits;

        /// <summary>
        /// Upper limit for the customs cost in roubles (1e16); IsValid converts foreign-currency
        /// costs before comparing against it.
        /// </summary>
        private const double MaxRubCostValue = 10000000000000000;

        private View _rootLayout;
        private OnSoftKeyboardLayoutListener _keyboardLayoutListener;

        #region ExchangeData

        protected override void ExchangeData(ExchangeTypes et, Object data)
        {
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.personal_goods_units_fragment, container, false);
            _rootLayout = view.FindViewById(Resource.Id.personalUnitsLayout);

            // The unit with code "%" is the customs cost entry; only the first match is bound to
            // the cost field.
            var index = _measureUnits.FindIndex(x => x.Code == "%");

            if (index >= 0)
            {
                _rootLayout.FindViewById<TextView>(Resource.Id.lblCustomsCostCurrency).Text =
                    $"({NsiContent.CurrencyName(_goods.Owner.CurrencyAlpha, _goods.Owner.ContractDate, true)})";

                // Storing the control on the unit lets the handlers, IsValid and OnFocusChange
                // find a unit from its view.
                _measureUnits[index].Control = _rootLayout.FindViewById<EditText>(Resource.Id.edCustomsCost);
                (_measureUnits[index].Control as EditText).SetFilters(new IInputFilter[] { new DecimalDigitsInputFilter(15, 2) });
                (_measureUnits[index].Control as EditText).TextChanged += (sender, e) =>
                {
                    // The unit is looked up by sender rather than through the captured index,
                    // because index is reassigned further down and the lambda would otherwise read
                    // its later value.
                    int _ind = _measureUnits.FindIndex(x => x.Control == sender);
                    double _value;
                    // Empty text counts as 0; text that does not parse keeps the previous Value.
                    // Parsing uses the invariant culture, so "12.5" gives 12.5 while "abc" leaves
                    // the old number.
                    if (string.IsNullOrEmpty(e.Text.ToString()))
                        _value = 0;
                    else if (!double.TryParse(e.Text.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out _value))
                        _value = _measureUnits[_ind].Value;
                    _measureUnits[_ind].Value = _value;
                };
            }
            else
            {
                _rootLayout.FindViewById(Resource.Id.fmCustomsCost).Visibility = ViewStates.Gone;
            }

            // Only the first non-cost unit gets the second field; the title is the engine-volume
            // caption for the VL code, otherwise the unit's own title.
            index = _measureUnits.FindIndex(x => x.Code != "%");

            if (index >= 0)
            {
                if (_measureUnits[index].Code == CustomsRuleTypes.VLUnitCode)
                    _rootLayout.FindViewById<TextView>(Resource.Id.lblOtherUnits).Text = CustomsRuleTypes.EngineVolTitle;
                else
                    _rootLayout.FindViewById<TextView>(Resource.Id.lblOtherUnits).Text = CustomsRuleLibrary.CodeUnitToTitleString(_measureUnits[index].Code);
                _measureUnits[index].Control = _rootLayout.FindViewById<EditText>(Resource.Id.edOtherUnits);
                (_measureUnits[index].Control as EditText).SetFilters(new IInputFilter[] { new DecimalDigitsInputFilter(15, 6) });
                (_measureUnits[index].Control as EditText).TextChanged += (sender, e) =>
                {
                    int _ind = _measureUnits.FindIndex(x => x.Control == sender);
                    double _value;
                    if (string.IsNullOrEmpty(e.Text.ToString()))
                        _value = 0;
                    else if (!double.TryParse(e.Text.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out _value))
                        _value = _measureUnits[_ind].Value;
                    _measureUnits[_ind].Value = _value;
                };
            }
            else
            {
                _rootLayout.FindViewById(Resource.Id.fmOtherUnits).Visibility = ViewStates.Gone;
            }

            // The hint appears only when a weight (KG) unit is present. Its text depends on
            // WeightRateSign: either the gross weight of the parcel or the weight as actually
            // imported.
            string _comment = null;

            index = _measureUnits.FindIndex(x => x.Code == CustomsRuleTypes.KGUnitCode);
            if (index >= 0)
            {
                if (_goods.WeightRateSign)
                {
                    _comment = "Необходимо указать вес брутто посылки";
                }
                else
                {
                    _comment = "Указывется вес товаров в том состоянии, " +
                               "в котором они фактически были ввезены " +
                               "(с упаковкой или без таковой, в комплектном или некомплектном виде)";
                }
            }
            if (!string.IsNullOrEmpty(_comment))
            {
                var _lblComment = _rootLayout.FindViewById<TextView>(Resource.Id.lblComment);
                _lblComment.Text = _comment;
                _lblComment.Visibility = ViewStates.Visible;
            }
            // The first child of the activity content view is watched for layout changes to detect
            // the soft keyboard; this fragment is the listener that receives the visibility
            // changes.
            var _activityRootView = ((ViewGroup)Activity.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(_activityRootView, this);
            _activityRootView.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);

            return view;
        }

        public override void OnDestroyView()
        {
            // The listener is attached to the activity's view, not to this fragment's view, so it
            // is removed here before the fragment's view goes away.
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
        }

        #region AssignData

        /// <summary>
        /// Runs from OnViewCreated, after OnCreateView has assigned the controls. Cost uses "#0.00"
        /// and other units "#0.000000", then trailing zeros and the dot are trimmed: 12.5 gives
        /// "12.50" and then "12.5", 3 gives "3.00" and then "3", and 0.25 gives "0.250000" and then
        /// "0.25".
        /// </summary>
        void AssignData()
        {
            for (int ind = 0; ind < _measureUnits.Count; ind++)
            {
                var _control = _measureUnits[ind].Control;
                double _value = _measureUnits[ind].Value;
                _control.Text = _value.ToString($"#0.00{((_measureUnits[ind].Code != "%") ? "0000" : string.Empty)}", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
            }
        }

        #endregion

        /// <summary>
        /// Checks the units in list order and shows a dialog for the first failure, returning
        /// false. Pressing OK in the dialog puts focus back in the field that failed.
        /// </summary>
        public override bool IsValid(bool isPageSelected)
        {
            foreach (var mu in _measureUnits)
            {
                if (mu.Code == "%")
                {
                    // Non-rouble costs are converted as Value * CurrencyRate / CurrencyRateFactor;
                    // for example 100 at rate 90 with factor 1 gives 9000 roubles.
                    var _rubValue = _goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A ? mu.Value : mu.Value * _goods.Owner.CurrencyRate / _goods.Owner.CurrencyRateFactor;

                    if (!CommonUtil.Empty(mu.Value) && !(_rubValue > MaxRubCostValue))
                        continue;

                    var _msg = CommonUtil.Empty(mu.Value) ? "Не указана стоимость!" : "Стоимость недопустимо велика!";

                    AlertDialog.Builder altDlg = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                    altDlg.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
                    altDlg.SetTitle(Resource.String.ErrorLabel);
                    altDlg.SetMessage(_msg);
                    altDlg.SetNegativeButton(Resource.String.ActionOk, delegate (object a, DialogClickEventArgs b)
                    {
                        mu.Control.RequestFocus();
                    });
                    altDlg.Show();
                    return false;
                }
                else
                {
                    // Every non-cost unit only has to be non-empty; the message names the unit
                    // through the error format.
                    if (CommonUtil.Empty(mu.Value))
                    {
                        AlertDialog.Builder altDlg = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                        altDlg.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
                        altDlg.SetTitle(Resource.String.ErrorLabel);
                        altDlg.SetMessage(string.Format(CustomsRuleTypes.MeasureUnitErrorFmt,
                            CustomsRuleLibrary.CodeUnitToErrorString(mu.Code)));
                        altDlg.SetNegativeButton(Resource.String.ActionOk, delegate (object a, DialogClickEventArgs b)
                        {
                            mu.Control.RequestFocus();
                        });
                        altDlg.Show();
                        return false;
                    }
                }
            }
            // Reached only when all units passed. The cost and the other unit are copied into the
            // goods model only where they differ.
            bool _needsSave = false;

            int index = _measureUnits.FindIndex(x => x.Code == "%");
            if (index >= 0)
            {
                if (!CommonUtil.Equal(_goods.CustomsCost, _measureUnits[index].Value))
                {
                    _goods.CustomsCost = _measureUnits[index].Value;
                    _needsSave = true;
                }
            }

            index = _measureUnits.FindIndex(x => x.Code != "%");
            if (index >= 0)
            {
                // A KG unit updates GrossWeight. Any other unit updates AdditionalUnitCode and
                // AdditionalUnitAmount, and it counts as a change if only the code differs.
                if (((_measureUnits[index].Code == CustomsRuleTypes.KGUnitCode) &&
                    (!CommonUtil.Equal(_goods.GrossWeight, _measureUnits[index].Value))) ||
                    ((_measureUnits[index].Code != CustomsRuleTypes.KGUnitCode) &&
                    ((_goods.AdditionalUnitCode != _measureUnits[index].Code) ||
                    !CommonUtil.Equal(_goods.AdditionalUnitAmount, _measureUnits[index].Value))))
                {
                    if (_measureUnits[index].Code == CustomsRuleTypes.KGUnitCode)
                    {
                        _goods.GrossWeight = _measureUnits[index].Value;
                    }
                    else
                    {
                        _goods.AdditionalUnitCode = _measureUnits[index].Code;
                        _goods.AdditionalUnitAmount = _measureUnits[index].Value;
                    }
                    _needsSave = true;
                }
            }

            if (_needsSave)
            {
                // When something was saved the result is !isPageSelected, so it is false while
                // this page is selected; with nothing changed the result is true.
                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, Mode);
                return !isPageSelected;
            }
            return true;
        }

        /// <summary>
        /// On focus loss the field is rewritten from the stored Value in the same format as
        /// AssignData, so unparsable text is shown as the last accepted number.
        /// </summary>
        public override void OnFocusChange(View v, bool hasFocus)
        {
            base.OnFocusChange(v, hasFocus);
            if (!hasFocus)
            {
                var _mu = _measureUnits.FirstOrDefault(x => x.Control == v);
                if (_mu != null)
                {
                    var _control = _mu.Control;
                    double _value = _mu.Value;
                    _control.Text = _value.ToString($"#0.00{((_mu.Code != "%") ? "0000" : string.Empty)}", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
                }
            }
        }

        /// <summary>
        /// When the keyboard hides, the root layout requests focus.
        /// </summary>
        public void OnKeyboardVisibilityChanged(bool visible)
        {
            if (!visible)
                _rootLayout.RequestFocus();
        }
    }
}
