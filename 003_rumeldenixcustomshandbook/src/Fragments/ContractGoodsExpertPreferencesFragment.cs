/*
 * Shows yes/no toggles for the duty, excise and VAT preferences present in
 * ContractBundle.Preferences, and on IsValid turns those flags into the goods' positional
 * Preferences string. OnCreateView shows a panel only for a non-null entry and wires its button to
 * flip IsPreference and refresh the label. AssignData sets the first labels and the title. IsValid
 * rewrites the duty, excise and VAT segments of _calcGoods.Preferences, using a layout that
 * WidePreferenceDate picks. It copies each flag into the matching payment's Imputation and, if the
 * string changed, pushes it to _goods and signals etHardModify. A toggle changes only the shared
 * Preferences object; the goods string changes only when IsValid runs.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Utils;

using System;
using static ru.meldenix.customs.handbook.Common.ContractBundle;
using static ru.meldenix.customs.handbook.CustomsTools.CustomsRuleLibrary;
using static ru.meldenix.customs.handbook.Utils.CommonUtil;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Фрагмент уточнения преференций для товара
    /// </summary>
    public class ContractGoodsExpertPreferencesFragment : ContractCommonGoodsFragment
    {
        /// <summary>
        /// Ccтвойства товара
        /// </summary>
        private CustomsGood _calcGoods
        {
            get
            {
                // Re-read from shared bundle slot 100 on every access; null if that slot holds
                // another type.
                return ContractBundle.Arguments[100] as CustomsGood;
            }
        }

        /// <summary>
        /// Преференции
        /// </summary>
        private Preferences _preferences
        {
            get
            {
                return ContractBundle.Preferences;
            }
        }


        /// <summary>
        /// Текущий режим
        /// </summary>
        public override GoodsFragmentDialogMode Mode
        {
            get
            {
                return GoodsFragmentDialogMode.dmPreferences;
            }
        }

        public ContractGoodsExpertPreferencesFragment() { }

        public ContractGoodsExpertPreferencesFragment(int goodsNumber)
        {
            _goodsNumber = goodsNumber;
        }

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // Falls back to the constructor value when the key is missing.
                _goodsNumber = savedInstanceState.GetInt("goodsNumberKey", _goodsNumber);
            }
        }

        /// <summary>
        /// {0} receives " № n" or an empty string, as in AssignData.
        /// </summary>
        private const string SelectPreferencesTitle = "Укажите, если для товара{0} предоставлена преференция (освобождение от уплаты)";

        /// <summary>
        /// Заголовок окна выбора преференций
        /// </summary>
        private TextView _selectPreferencesTitle;

        /// <summary>
        /// Номер товара
        /// </summary>
        private int _goodsNumber;

        /// <summary>
        /// The label views are looked up even when their panel stays hidden; they are only written
        /// when the matching preference entry is non-null.
        /// </summary>
        private TextView _dutyPref;
        private TextView _excisePref;
        private TextView _vatPref;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_contract_goods_expert_preferences, container, false);

            _selectPreferencesTitle = view.FindViewById<TextView>(Resource.Id.select_preferences_title);

            _dutyPref = view.FindViewById<TextView>(Resource.Id.duty_pref);

            // A null entry means that payment type does not apply, so its panel stays as the
            // layout defines it and no handler is attached.
            if (!(_preferences[PaymentType.ptDuty] is null))
            {
                view.FindViewById(Resource.Id.duty_pref_panel).Visibility = ViewStates.Visible;

                view.FindViewById(Resource.Id.duty_pref_swith_button).Click += (a, b) =>
                {
                    // Flips the shared flag right away; IsValid later reads this flag to rebuild
                    // the preference code.
                    _preferences[PaymentType.ptDuty].IsPreference = !_preferences[PaymentType.ptDuty].IsPreference;

                    _dutyPref.Text = (_preferences[PaymentType.ptDuty].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
                };
            }

            _excisePref = view.FindViewById<TextView>(Resource.Id.excise_pref);

            if (!(_preferences[PaymentType.ptExcise] is null))
            {
                view.FindViewById(Resource.Id.excise_pref_panel).Visibility = ViewStates.Visible;

                view.FindViewById(Resource.Id.excise_pref_swith_button).Click += (a, b) =>
                {
                    _preferences[PaymentType.ptExcise].IsPreference = !_preferences[PaymentType.ptExcise].IsPreference;

                    _excisePref.Text = (_preferences[PaymentType.ptExcise].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
                };
            }

            _vatPref = view.FindViewById<TextView>(Resource.Id.vat_pref);

            if (!(_preferences[PaymentType.ptVAT] is null))
            {
                view.FindViewById(Resource.Id.vat_pref_panel).Visibility = ViewStates.Visible;

                view.FindViewById(Resource.Id.vat_pref_swith_button).Click += (a, b) =>
                {
                    _preferences[PaymentType.ptVAT].IsPreference = !_preferences[PaymentType.ptVAT].IsPreference;

                    _vatPref.Text = (_preferences[PaymentType.ptVAT].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
                };
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AssignData();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (IsStateSaved)
            {
                outState.PutInt("goodsNumberKey", _goodsNumber);
            }
        }

        private void AssignData()
        {
            // Example: goods 2 gives "… для товара № 2 …"; goods 0 drops the number.
            _selectPreferencesTitle.Text = string.Format(SelectPreferencesTitle, (_goodsNumber > 0) ? $" № {_goodsNumber}" : String.Empty);

            if (!(_preferences[PaymentType.ptDuty] is null))
            {
                _dutyPref.Text = (_preferences[PaymentType.ptDuty].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
            }

            if (!(_preferences[PaymentType.ptExcise] is null))
            {
                _excisePref.Text = (_preferences[PaymentType.ptExcise].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
            }

            if (!(_preferences[PaymentType.ptVAT] is null))
            {
                _vatPref.Text = (_preferences[PaymentType.ptVAT].IsPreference) ? GetString(Resource.String.title_yes) : GetString(Resource.String.title_no);
            }
        }

        /// <summary>
        /// Проверка значений контролов фрагмента
        /// </summary>
        /// <returns>Признак валидности значений контролов</returns>
        public override bool IsValid(bool isPageSelected)
        {
            // Picks the segment layout for every read and write below. Wide layout: duty at 2–3,
            // excise at 4, VAT at 5–6. Narrow layout: duty at 1, excise at 2, VAT at 3.
            var isWidePreferenceDate = WidePreferenceDate(_calcGoods.Owner.Date);

            string preference;

            if (!(_preferences[PaymentType.ptDuty] is null))
            {
                preference =
                    isWidePreferenceDate ?
                    Substring(_calcGoods.Preferences, 2, 2) :
                    Substring(_calcGoods.Preferences, 1, 1);

                // Each code is wrapped in "|" so the match is exact. For example, "О" becomes
                // "|О|" and does not match inside "|ОО|", and an empty segment becomes "||", which
                // matches nothing. If the flag already agrees with the code, the code stays and
                // the segment is rewritten unchanged.
                if (_preferences[PaymentType.ptDuty].IsPreference &&
                    "|О|Г|ОО|ГГ|ВТ|ИР|"
                        .IndexOf("|" + preference + "|", StringComparison.Ordinal) >= 0)
                {
                    preference = isWidePreferenceDate ? "ПИ" : "А";
                }
                else if (!_preferences[PaymentType.ptDuty].IsPreference &&
                        "|А|ПИ|"
                            .IndexOf("|" + preference + "|", StringComparison.Ordinal) >= 0)
                {
                    // The dates are compared as fixed-width digit strings with ordinal order,
                    // which matches date order only when DtoS returns the same 8-digit form. The
                    // branches are tried in order: Vietnam-origin import, Iran-origin import,
                    // DevelPref, then the default code.
                    if (String.Compare(CommonUtil.DtoS(_calcGoods.Owner.Date), "20160522", StringComparison.Ordinal) >= 0 &&
                        _calcGoods.Owner.Direction.IsImport() &&
                        _calcGoods.OriginCountryCode == CustomsRuleTypes.VietNamCountryCode)
                    {
                        preference = "ВТ";
                    }
                    else if (String.Compare(CommonUtil.DtoS(_calcGoods.Owner.Date), "20191027", StringComparison.Ordinal) >= 0 &&
                            _calcGoods.Owner.Direction.IsImport() &&
                            _calcGoods.OriginCountryCode == CustomsRuleTypes.IranCountryCode)
                    {
                        preference = "ИР";
                    }
                    else if (_calcGoods.DevelPref)
                    {
                        preference = isWidePreferenceDate ? "ГГ" : "Г";
                    }
                    else
                    {
                        preference = isWidePreferenceDate ? "ОО" : "О";
                    }
                }

                // Splices the new code into the duty slot and keeps the rest of the string. Narrow
                // example: "1О23" with duty turned on becomes "1А23".
                _calcGoods.Preferences =
                    isWidePreferenceDate ?
                        Substring(_calcGoods.Preferences, 0, 2) +
                        preference +
                        Substring(_calcGoods.Preferences, 4) :
                        Substring(_calcGoods.Preferences, 0, 1) +
                        preference +
                        Substring(_calcGoods.Preferences, 2);
            }

            if (!(_preferences[PaymentType.ptExcise] is null))
            {
                preference =
                    isWidePreferenceDate ?
                    Substring(_calcGoods.Preferences, 4, 1) :
                    Substring(_calcGoods.Preferences, 2, 1);

                // The excise segment is always one character, and it is switched on only from "О".
                // Any other code is left as it is.
                if (_preferences[PaymentType.ptExcise].IsPreference && preference == "О")
                {
                    preference = isWidePreferenceDate ? "И" : "А";
                }
                else if (!_preferences[PaymentType.ptExcise].IsPreference &&
                        "|А|И|"
                            .IndexOf("|" + preference + "|", StringComparison.Ordinal) >= 0)
                {
                    preference = "О";
                }

                // Keeps the characters before and after the excise slot: 0–3 and 5 onward when
                // wide, 0–1 and 3 onward when narrow.
                _calcGoods.Preferences =
                    isWidePreferenceDate ?
                        Substring(_calcGoods.Preferences, 0, 4) +
                        preference +
                        Substring(_calcGoods.Preferences, 5) :
                        Substring(_calcGoods.Preferences, 0, 2) +
                        preference +
                        Substring(_calcGoods.Preferences, 3);
            }

            if (!(_preferences[PaymentType.ptVAT] is null))
            {
                preference =
                    isWidePreferenceDate ?
                    Substring(_calcGoods.Preferences, 5, 2) :
                    Substring(_calcGoods.Preferences, 3, 1);

                // The same exact-match approach as the duty code, so "О" and "ОО" are matched
                // separately.
                if (_preferences[PaymentType.ptVAT].IsPreference &&
                    "|О|ОО|"
                        .IndexOf("|" + preference + "|", StringComparison.Ordinal) >= 0)
                {
                    preference = isWidePreferenceDate ? "НИ" : "А";
                }
                else if (!_preferences[PaymentType.ptVAT].IsPreference &&
                        "|А|НИ|"
                            .IndexOf("|" + preference + "|", StringComparison.Ordinal) >= 0)
                {
                    preference = isWidePreferenceDate ? "ОО" : "О";
                }

                // VAT is the last segment, so anything after index 6 (wide) or index 3 (narrow) is
                // dropped when the string is rebuilt.
                _calcGoods.Preferences =
                    isWidePreferenceDate ?
                        Substring(_calcGoods.Preferences, 0, 5) +
                        preference :
                        Substring(_calcGoods.Preferences, 0, 3) +
                        preference;
            }

            // Copies each enumerated entry's flag onto the payment keyed by its PayType, which
            // keeps Imputation in step with the toggles.
            foreach (var preference1 in _preferences)
            {
                _calcGoods.Payments[preference1.PayType].Imputation = preference1.IsPreference;
            }

            // When the string changed, the goods item is updated and the callback is told. The
            // method then returns false if this page is the selected one and true otherwise. An
            // unchanged string always returns true.
            if (_goods.Preferences != _calcGoods.Preferences)
            {
                _goods.Preferences = _calcGoods.Preferences;

                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etHardModify, Mode);

                return !isPageSelected;
            }
            else
            {
                return true;
            }
        }
    }
}
