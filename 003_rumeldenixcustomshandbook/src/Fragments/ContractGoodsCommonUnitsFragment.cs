/*
 * Lets the user edit up to three measure-unit quantities for a goods item and writes them back to
 * the goods model. OnCreateView binds the first entries of ContractBundle.MeasureUnits to three
 * fixed editor panes and hides the unused panes. Each editor's TextChanged handler keeps
 * MeasureUnit.Value in step with the text, and OnFocusChange reformats the text from that value.
 * IsValid compares the edited units with the weight, additional and alternative unit fields of the
 * calculation goods. If they differ, it redistributes the units into those slots, copies them into
 * _goods and notifies the host with etHardModify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using System.Globalization;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using AlertDialog = Android.App.AlertDialog;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class ContractGoodsCommonUnitsFragment : ContractCommonGoodsFragment, ViewUtils.IOnSoftKeyboardVisibilityListener
    {
        private View _rootLayout;
        private OnSoftKeyboardLayoutListener _keyboardLayoutListener;

        /// <summary>
        /// Read on every access from the shared bundle arguments; the `as` cast gives null if the
        /// stored object is not a CustomsGood.
        /// </summary>
        private CustomsGood _calcGoods => ContractBundle.Arguments[ArgsKeys.aaCalcGoods] as CustomsGood;

        /// <summary>
        /// Shared with the rest of the contract bundle, so edits to Value here are seen by other
        /// code that holds the same MeasureUnits.
        /// </summary>
        private MeasureUnits _measureUnits => ContractBundle.MeasureUnits;

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmMeasureUnits;

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.contract_goods_common_units_fragment, container, false);
            _rootLayout = view.FindViewById(Resource.Id.contract_goods_common_units_root);
            // Pane, title and editor for each of the three unit slots; slot i is bound to
            // _measureUnits[i] by position.
            var unitControls = new[]
            {
                new { Pane = _rootLayout.FindViewById(Resource.Id.contract_goods_common_units_title_unit_pane_code11), Title = _rootLayout.FindViewById<TextView>(Resource.Id.contract_goods_common_units_title_unit_code11), Editor = _rootLayout.FindViewById<EditText>(Resource.Id.contract_goods_common_units_editor_unit_code11) },
                new { Pane = _rootLayout.FindViewById(Resource.Id.contract_goods_common_units_title_unit_pane_code21), Title = _rootLayout.FindViewById<TextView>(Resource.Id.contract_goods_common_units_title_unit_code21), Editor = _rootLayout.FindViewById<EditText>(Resource.Id.contract_goods_common_units_editor_unit_code21) },
                new { Pane = _rootLayout.FindViewById(Resource.Id.contract_goods_common_units_title_unit_pane_code22), Title = _rootLayout.FindViewById<TextView>(Resource.Id.contract_goods_common_units_title_unit_code22), Editor = _rootLayout.FindViewById<EditText>(Resource.Id.contract_goods_common_units_editor_unit_code22) }
            }.ToList();

            for (int i = 0; i < unitControls.Count; i++)
            {
                // Only as many slots as there are measure units are wired up; with two units the
                // third pane is hidden, and with zero units all three are hidden.
                if (_measureUnits.Count > i)
                {
                    // The second filter argument matches the six decimals of the "#0.000000"
                    // format used when the text is redrawn.
                    unitControls[i].Title.Text = CustomsRuleLibrary.CodeUnitToTitleString(_measureUnits[i].Code);
                    (unitControls[i].Editor).SetFilters(new IInputFilter[] { new ViewUtils.DecimalDigitsInputFilter(15, 6) });
                    (unitControls[i].Editor).TextChanged += (sender, e) =>
                    {
                        // The unit is looked up by its bound editor rather than by the loop
                        // variable i, so the handler finds its unit through the Control assigned a
                        // few lines below.
                        int index = _measureUnits.FindIndex(x => x.Control == sender);
                        double result;
                        // Empty text counts as 0. Text that does not parse with the invariant
                        // culture keeps the previous Value, so a partial entry never corrupts the
                        // stored number.
                        if (string.IsNullOrEmpty(e.Text.ToString()))
                            result = 0;
                        else if (!double.TryParse((e.Text ?? "").ToString(), System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out result))
                            result = _measureUnits[index].Value;
                        _measureUnits[index].Value = result;
                    };
                    // This link from unit to editor is what the TextChanged lookup, AssignData,
                    // OnFocusChange and the error dialog in IsValid all rely on.
                    _measureUnits[i].Control = unitControls[i].Editor;
                  
                    ((View)_measureUnits[i].Control).OnFocusChangeListener = this;
                }
                else
                {
                    unitControls[i].Pane.Visibility = ViewStates.Gone;
                }
            }

            string message = null;
            // A goods code that starts with OilCode and is not an import asks for gross weight;
            // otherwise a hint is shown only if a unit uses AccountingCostCode. This same test
            // later decides whether the kilogram value goes to GrossWeight or NetWeight.
            if (_calcGoods.GoodsCode.IndexOf(CustomsRuleTypes.OilCode, StringComparison.InvariantCulture) == 0 &&
                !CustomsRuleLibrary.IsImport(_goods.Owner.Direction))
                message = "Необходимо указать вес брутто товара";
            else if (_measureUnits.Any(x => x.Code == CustomsRuleTypes.AccountingCostCode))
                message =
                    "Расчетной стоимостью признается произведение максимальной розничной цены, указанной на единице потребительской упаковки(пачке) табачных изделий, и количества потребительских упаковок(пачек)  табачных изделий";

            if (!string.IsNullOrEmpty(message))
            {
                var msgTextView = _rootLayout.FindViewById<TextView>(Resource.Id.contract_goods_common_units_message);
                msgTextView.Text = message;
                msgTextView.Visibility = ViewStates.Visible;
            }

            // Keyboard visibility is watched on the first child of the activity's content view;
            // the listener is removed again in OnDestroyView.
            View dedectKeyboardView = ((ViewGroup)Activity.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(dedectKeyboardView, this);
            dedectKeyboardView.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);

            return view;
        }

        public override void OnDestroyView()
        {
            // Removes the global layout listener so it does not outlive this fragment's view.
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
        }

        private void AssignData()
        {
            // Trailing zeros and then the dot are trimmed. For example, 12.5 becomes "12.500000",
            // then "12.5", and 3 becomes "3.000000", then "3.", then "3". The zeros stop at the
            // dot, so 10 stays "10".
            for (int i = 0; i < _measureUnits.Count; i++)
                _measureUnits[i].Control.Text = _measureUnits[i].Value.ToString("#0.000000", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
        }

        public override bool IsValid(bool isPageSelected)
        {
            

            // Any unit whose Value is Empty() stops validation with a dialog; pressing OK moves
            // focus to that unit's editor.
            foreach (MeasureUnit mu in _measureUnits)
            {
                if (mu.Value.Empty())
                {
                    var dialogBuilder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                    dialogBuilder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                    dialogBuilder.SetTitle(Resource.String.Exchange_Error_Input_Title);
                    dialogBuilder.SetMessage(string.Format(CustomsRuleTypes.MeasureUnitErrorFmt, CustomsRuleLibrary.CodeUnitToErrorString(mu.Code)));
                    dialogBuilder.SetNegativeButton(Resource.String.word_Ok, (a, b) => { mu.Control.RequestFocus(); });
                    dialogBuilder.Create().Show();
                    return false;
                }                    
            }
            // Rebuilds the unit list the calculation goods currently implies. The kilogram entry
            // takes NetWeight if it is set, otherwise GrossWeight. Each other slot is included if
            // it has either an amount or a code.
            MeasureUnits tempUnits = new MeasureUnits();
            bool needRebuild = false;
            if (!_calcGoods.NetWeight.Empty() || !_calcGoods.GrossWeight.Empty())
            {
                tempUnits.Add(new MeasureUnit { Code = CustomsRuleTypes.KGUnitCode, Value = !_calcGoods.NetWeight.Empty() ? _calcGoods.NetWeight : _calcGoods.GrossWeight });
            }
            if (!_calcGoods.AddUnitAmount.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.AddUnitAmount.Code))
            {
                tempUnits.Add(new MeasureUnit { Code = _calcGoods.AddUnitAmount.Code, Value = _calcGoods.AddUnitAmount.Amount });
            }
            if (!_calcGoods.DiffUnitAmount1.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.DiffUnitAmount1.Code))
            {
                tempUnits.Add(new MeasureUnit { Code = _calcGoods.DiffUnitAmount1.Code, Value = _calcGoods.DiffUnitAmount1.Amount });
            }
            if (!_calcGoods.DiffUnitAmount2.Amount.Empty() || !string.IsNullOrEmpty(_calcGoods.DiffUnitAmount2.Code))
            {
                tempUnits.Add(new MeasureUnit { Code = _calcGoods.DiffUnitAmount2.Code, Value = _calcGoods.DiffUnitAmount2.Amount });
            }
            foreach (var mu in _measureUnits)
            {
                // The MeasureUnits indexer by code returns null for a missing code. A rebuild is
                // needed if any edited unit is missing from the current set or its value differs.
                if (tempUnits[mu.Code] == null ||
                    !CommonUtil.Equal(mu.Value, tempUnits[mu.Code].Value))
                {
                    needRebuild = true;
                    break;
                }
            }
            if (!needRebuild)
            {
                // The reverse check catches a unit present in the goods but absent from the edited
                // list.
                foreach (var mu in tempUnits)
                {
                    if (_measureUnits[mu.Code] == null)
                    {
                        needRebuild = true;
                        break;
                    }
                }
            }
            if (needRebuild)
            {
                tempUnits.Clear();
                // Works on a copy; each unit is removed once it is placed, so the leftovers feed
                // the alternative slots.
                tempUnits.AddRange(_measureUnits);
                //пересчитываем весовые параметры
                int index = tempUnits.FindIndex(x => x.Code == CustomsRuleTypes.KGUnitCode);
                if (index >= 0)
                {
                    // Same export test as the message in OnCreateView. The kilogram value becomes
                    // gross weight there and net weight otherwise, and the other weight is zeroed.
                    if (_calcGoods.GoodsCode.IndexOf(CustomsRuleTypes.OilCode, StringComparison.InvariantCulture) == 0 &&
                        !CustomsRuleLibrary.IsImport(_goods.Owner.Direction))
                    {
                        _calcGoods.GrossWeight = tempUnits[index].Value;
                        _calcGoods.NetWeight = 0;
                    }
                    else
                    {
                        _calcGoods.NetWeight = tempUnits[index].Value;
                        _calcGoods.GrossWeight = 0;
                    }
                    tempUnits.RemoveAt(index);
                }
                else
                {
                    _calcGoods.GrossWeight = 0;
                    _calcGoods.NetWeight = 0;
                }
                //пересчитываем дополнительные единицы
                index = tempUnits.FindIndex(x => x.Code == _calcGoods.AddUnitAmount.Code);
                if (index >= 0)
                {
                    _calcGoods.AddUnitAmount.Amount = tempUnits[index].Value;
                    tempUnits.RemoveAt(index);
                }
                else
                {
                    _calcGoods.AddUnitAmount.Code = null;
                    _calcGoods.AddUnitAmount.Amount = 0;
                }
                //пересчитываем альтернативные единицы
                index = tempUnits.FindIndex(x => x.Code == _calcGoods.DiffUnitAmount1.Code);
                if (index >= 0)
                {
                    _calcGoods.DiffUnitAmount1.Amount = tempUnits[index].Value;
                    tempUnits.RemoveAt(index);
                }
                // Leftovers fill the alternative slots in order. If DiffUnitAmount1's code was not
                // matched, the first leftover takes slot 1 and the next takes slot 2. For example,
                // with leftovers X=3 and Z=4 and an unmatched slot 1, slot 1 becomes X=3 and slot
                // 2 becomes Z=4. If slot 1 was matched, slot 2 takes the first remaining leftover
                // whatever its previous code.
                if (tempUnits.Count > 0)
                {
                    if (index < 0)
                    {
                        _calcGoods.DiffUnitAmount1.Code = tempUnits[0].Code;
                        _calcGoods.DiffUnitAmount1.Amount = tempUnits[0].Value;
                        tempUnits.RemoveAt(0);
                    }
                    if (tempUnits.Count > 0)
                    {
                        _calcGoods.DiffUnitAmount2.Code = tempUnits[0].Code;
                        _calcGoods.DiffUnitAmount2.Amount = tempUnits[0].Value;
                    }
                    else
                    {
                        _calcGoods.DiffUnitAmount2.Code = null;
                        _calcGoods.DiffUnitAmount2.Amount = 0;
                    }
                }
                else
                {
                    if (index < 0)
                    {
                        _calcGoods.DiffUnitAmount1.Code = null;
                        _calcGoods.DiffUnitAmount1.Amount = 0;
                    }
                    _calcGoods.DiffUnitAmount2.Code = null;
                    _calcGoods.DiffUnitAmount2.Amount = 0;
                }
                // Copies the redistributed values into the goods record before the host is told to
                // rebuild.
                _goods.GrossWeight = _calcGoods.GrossWeight;
                _goods.NetWeight = _calcGoods.NetWeight;
                _goods.AdditionalUnitAmount = _calcGoods.AddUnitAmount.Amount;
                _goods.AdditionalUnitCode = _calcGoods.AddUnitAmount.Code;
                _goods.DifferentUnitAmount1 = _calcGoods.DiffUnitAmount1.Amount;
                _goods.DifferentUnitCode1 = _calcGoods.DiffUnitAmount1.Code;
                _goods.DifferentUnitAmount2 = _calcGoods.DiffUnitAmount2.Amount;
                _goods.DifferentUnitCode2 = _calcGoods.DiffUnitAmount2.Code;
                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etHardModify, Mode);
                // After a rebuild, returns false while this page is selected and true otherwise.
                return !isPageSelected;
            }
            return true;
        }

        public override void OnFocusChange(View v, bool hasFocus)
        {
            base.OnFocusChange(v, hasFocus);
            if (!hasFocus)
            {
                // On focus loss, the editor is redrawn from the stored Value, so unparsable text
                // reverts to the last good number.
                var mu = _measureUnits.FirstOrDefault(delegate (MeasureUnit x) {
                    return x.Control == v;
                });
                if (mu != null)
                    mu.Control.Text = mu.Value.ToString("#0.000000", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
            }
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            // Moving focus to the root when the keyboard hides takes it away from the editor,
            // which triggers the reformatting in OnFocusChange.
            if (!visible)
                _rootLayout.RequestFocus();
        }
    }
}
