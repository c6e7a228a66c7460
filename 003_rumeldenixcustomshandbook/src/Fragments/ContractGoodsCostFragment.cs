/*
 * Edits the customs cost of a goods item and, for imports, its origin country and origin
 * certificate flag. Edits are held in private fields until IsValid copies them into _goods. The
 * layout is chosen from the screen width and font scale. Country selection goes through a
 * CountrySelectDialogFragment, which reports back via OnNsiSelected. The edited values and whether
 * the dialog was open are carried across recreation by OnSaveInstanceState and OnViewCreated. A
 * configuration change instead detaches and reattaches the fragment, with _afterRotate keeping the
 * in-memory edits.
 */
using System.Globalization;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using static ru.meldenix.customs.handbook.Utils.ViewUtils;
using AlertDialog = Android.App.AlertDialog;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class ContractGoodsCostFragment : ContractCommonGoodsFragment, IOnSelectedNsiCallBack, ViewUtils.IOnSoftKeyboardVisibilityListener
    {
        private View _root;
        private TextView _originCountry;
        private TextView _originCert;
        private EditText _goodsCost;

        private bool _isImport;

        private string _originCountryValue;
        private bool _originCertValue;
        private double _goodsCostValue;
        /// <summary>
        /// Upper limit on the cost converted to roubles; IsValid rejects larger amounts.
        /// </summary>
        private const double MaxRubCostValue = 10000000000000000;
        private bool _dialogIsOpen;
        /// <summary>
        /// Set by OnConfigurationChanged so that the next OnViewCreated without saved state keeps
        /// the edited values instead of reloading them from _goods.
        /// </summary>
        private bool _afterRotate;
        private OnSoftKeyboardLayoutListener _keyboardLayoutListener;

        /// <summary>
        /// Returns null when the argument is absent; if it is present, it must be a string or the
        /// cast throws.
        /// </summary>
        private string _aggregateTnvedCode
        {
            get
            {
                object value;
                if (ContractBundle.Arguments.TryGetValue(ArgsKeys.aaAggregateTnvedCode, out value))
                    return (string)value;
                return null;
            }
        }

        public override GoodsFragmentDialogMode Mode => GoodsFragmentDialogMode.dmCustomsCost;

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var dm = Tools.GetDisplayMetrics(Activity);
            var dpW = System.Convert.ToInt32(dm.WidthPixels / dm.Density);

            _isImport = CustomsRuleLibrary.IsImport(_goods.Owner.Direction);

            int costLayoutResId;
            // The width is in density-independent pixels. For example, 1080 px at density 3 gives
            // 360 dp, which selects the one-strings layout. 1440 px at density 3 gives 480 dp,
            // which selects the one-strings layout only if the font scale is above 1.
            if (dpW < 420 || (dpW < 520 && Resources.Configuration.FontScale > 1.0000001))
                costLayoutResId = _isImport ? Resource.Layout.contract_goods_cost_import_one_strings_fragment : Resource.Layout.contract_goods_cost_export_one_strings_fragment;
            else
                costLayoutResId = _isImport ? Resource.Layout.contract_goods_cost_import_fragment : Resource.Layout.contract_goods_cost_export_fragment;
            _root = inflater.Inflate(costLayoutResId, container, false);

            if (_isImport)
            {
                _originCountry = _root.FindViewById<TextView>(Resource.Id.contract_goods_cost_import_country);
                // The dialog is opened through a 200 ms delayed post on the main looper, not
                // directly inside the click.
                _root.FindViewById(Resource.Id.contract_goods_cost_import_country_pane).Click += (a, b) =>
                    new Android.OS.Handler(Looper.MainLooper).PostDelayed(()=> ShowCountryDialog(false), 200);

                _originCert = _root.FindViewById<TextView>(Resource.Id.contract_goods_cost_import_cert);
                // The certificate flag can be toggled only when there is no aggregate TNVED code;
                // otherwise the certificate title is hidden and the pane gets no click handler.
                if (string.IsNullOrEmpty(_aggregateTnvedCode))
                {
                    _root.FindViewById(Resource.Id.contract_goods_cost_import_cert_pane).Click += (a, b) =>
                    {
                        _originCertValue = !_originCertValue;
                        _originCert.Text = _originCertValue
                            ? GetString(Resource.String.word_Presence)
                            : GetString(Resource.String.word_Absence);
                    };
                }
                else
                {
                    _root.FindViewById(Resource.Id.contract_goods_cost_import_cert_title).Visibility =
                        ViewStates.Gone;
                }
            }
            _root.FindViewById<TextView>(Resource.Id.contract_goods_cost_currency).Text =
                "(" + NsiContent.CurrencyName(_goods.Owner.CurrencyAlpha, _goods.Owner.ContractDate, true) + ")";

            _goodsCost = _root.FindViewById<EditText>(Resource.Id.contract_goods_cost_value);
            // The second filter argument matches the two decimals of the "#0.00" display format.
            _goodsCost.SetFilters(new IInputFilter[] { new ViewUtils.DecimalDigitsInputFilter(15, 2) });

            var moneyTextChangedHandler = new System.EventHandler<Android.Text.TextChangedEventArgs>((sender, e) =>
            {
                double result;
                // Empty text counts as 0, and text that does not parse keeps the previous cost,
                // the same as the unit editors.
                if (string.IsNullOrEmpty(e.Text.ToString()))
                    result = 0;
                else if (!double.TryParse((e.Text ?? "").ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result))
                    result = _goodsCostValue;
                _goodsCostValue = result;
            });

            _goodsCost.TextChanged += moneyTextChangedHandler;
            _goodsCost.OnFocusChangeListener = this;

            View dedectKeyboardView = ((ViewGroup)Activity.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            _keyboardLayoutListener = new OnSoftKeyboardLayoutListener(dedectKeyboardView, this);
            dedectKeyboardView.ViewTreeObserver.AddOnGlobalLayoutListener(_keyboardLayoutListener);

            return _root;
        }

        public override void OnDestroyView()
        {
            _keyboardLayoutListener?.Remove();
            _keyboardLayoutListener = null;
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Saved state wins, with the _goods values as fallbacks. Without saved state, values
            // load from _goods unless a detach and reattach just happened; in that case the edits
            // are kept and the flag is reset.
            if (savedInstanceState != null)
            {
                _originCountryValue = savedInstanceState.GetString(OriginCountryKey, _goods.OriginCountryAlpha);
                _originCertValue = savedInstanceState.GetBoolean(OriginCertKey, _goods.OriginCertPresence);
                _goodsCostValue = savedInstanceState.GetDouble(GoodsCostKey, _goods.CustomsCost);
            }
            else if (!_afterRotate)
            {
                _originCountryValue = _goods.OriginCountryAlpha;
                _originCertValue = _goods.OriginCertPresence;
                _goodsCostValue = _goods.CustomsCost;
            }
            else
                _afterRotate = false;

            AssignData();

            // Reopens the country dialog if it was open when the state was saved, reusing the
            // existing dialog rather than creating a new one.
            if (savedInstanceState != null)
            {
                _dialogIsOpen = savedInstanceState.GetBoolean(CountryDialogOpenKey, false);
                if (_dialogIsOpen)
                    new Android.OS.Handler(Looper.MainLooper).PostDelayed(()=> ShowCountryDialog(true), 200);
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            _afterRotate = true;
            // Detaching and reattaching recreates the view, so OnCreateView picks the layout again
            // for the new width and font scale.
            ParentFragmentManager.BeginTransaction().Detach(this).CommitAllowingStateLoss();
            ParentFragmentManager.BeginTransaction().Attach(this).CommitAllowingStateLoss();
        }

        public override void OnPause()
        {
            // Records whether the country dialog is showing so OnSaveInstanceState can persist it;
            // the dialog is dismissed only when the activity is finishing.
            var countryDialogFragment = Activity.SupportFragmentManager.FindFragmentByTag(CountryDialogTag) as AndroidX.Fragment.App.DialogFragment;
            _dialogIsOpen = countryDialogFragment != null;

            if (Activity.IsFinishing && countryDialogFragment != null)
            {
                countryDialogFragment.Dismiss();
            }

            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(CountryDialogOpenKey, _dialogIsOpen);
            outState.PutString(OriginCountryKey, _originCountryValue);
            outState.PutBoolean(OriginCertKey, _originCertValue);
            outState.PutDouble(GoodsCostKey, _goodsCostValue);
        }

        private void AssignData()
        {
            if (_isImport)
            {
                _originCountry.Text = string.IsNullOrEmpty(_originCountryValue) ? CommonConstants.CountryUnselected : NsiContent.WorldCountryName(_originCountryValue, _goods.Owner.ContractDate);
                _originCert.Text = _originCertValue ? GetString(Resource.String.word_Presence) : GetString(Resource.String.word_Absence);
            }
            // For example, 1500.5 becomes "1500.50", then "1500.5", and 100 becomes "100.00", then
            // "100.", then "100".
            _goodsCost.Text = _goodsCostValue.ToString("#0.00", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
        }

        public override bool IsValid(bool isPageSelected)
        {

            double goodsCostInRub;
            // For a foreign currency the cost is converted as cost × rate ÷ factor. For example,
            // 1000 at rate 25 with factor 10 gives 2500 roubles, which is then checked against
            // MaxRubCostValue.
            if (_goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A)
                goodsCostInRub = _goodsCostValue;
            else
            {
                goodsCostInRub = _goodsCostValue * _goods.Owner.CurrencyRate / _goods.Owner.CurrencyRateFactor;
            }

            // An empty cost and an over-limit cost share one dialog with different messages; OK
            // returns focus to the cost editor.
            if (_goodsCostValue.Empty() || goodsCostInRub > MaxRubCostValue)
            {
                var dialogBuilder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                dialogBuilder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                dialogBuilder.SetTitle(Resource.String.Exchange_Error_Input_Title);
                dialogBuilder.SetMessage(_goodsCostValue.Empty() ? "Не указана стоимость товара!" : "Стоимость товара недопустимо велика!");
                dialogBuilder.SetNegativeButton(Resource.String.word_Ok, (a, b) => { _goodsCost.RequestFocus(); });
                dialogBuilder.Create().Show();
                return false;
            }

            bool needRebuild = false;
            // Origin fields are compared and written only for imports; the cost is compared with
            // CommonUtil.Equal rather than ==.
            if (_isImport)
            {
                if (_goods.OriginCountryAlpha != _originCountryValue)
                {
                    _goods.OriginCountryAlpha = _originCountryValue;
                    needRebuild = true;
                }
                if (_goods.OriginCertPresence != _originCertValue)
                {
                    _goods.OriginCertPresence = _originCertValue;
                    needRebuild = true;
                }
            }
            if (!CommonUtil.Equal(_goods.CustomsCost, _goodsCostValue))
            {
                needRebuild = true;
                _goods.CustomsCost = _goodsCostValue;
            }
            if (needRebuild)
            {
                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etHardModify, null);
                // After a change, returns false while this page is selected and true otherwise, as
                // in the units fragment.
                return !isPageSelected;
            }
            return true;
        }

        public void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
            // Called by the country dialog. The value is a country code; an empty or null code
            // shows the unselected placeholder.
            _originCountryValue = (string)selected;
            if (string.IsNullOrEmpty(_originCountryValue))
            {
                _originCountry.Text = CommonConstants.CountryUnselected;
                return;
            }
            _originCountry.Text = NsiContent.WorldCountryName(_originCountryValue, _goods.Owner.ContractDate);
        }

        public override void OnFocusChange(View v, bool hasFocus)
        {
            base.OnFocusChange(v, hasFocus);
            // On focus loss, the editor text is rebuilt from the stored cost, so invalid input
            // reverts to the last good value.
            if (!hasFocus)
                _goodsCost.Text = _goodsCostValue.ToString("#0.00", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            if (!visible)
                _root.RequestFocus();
        }

        /// <summary>
        /// The dialog tag is used to find the country dialog again after recreation; the keys name
        /// the saved-state entries.
        /// </summary>
        const string CountryDialogTag = "CountryGoodsSelectDialog";
        const string CountryDialogOpenKey = "countryDialogOpenKey";
        const string OriginCountryKey = "originCountryKey";
        const string OriginCertKey = "originCertKey";
        const string GoodsCostKey = "goodsCostKey";

        private void ShowCountryDialog(bool isRecreate)
        {
            // The non-short-circuit `|` evaluates both flags. A user click opens the dialog only
            // while the fragment is visible, and a recreate request proceeds regardless.
            if (IsVisible | isRecreate)
            {
                if (!isRecreate)
                {
                    var fragment = new CountrySelectDialogFragment
                    {
                        UseEuroUnion = true,
                        ViewDate = _goods.Owner.ContractDate,
                        SelectedCountry = _originCountryValue,
                        SelectedNsiCallBack = this
                    };
                    fragment.Show(ParentFragmentManager, CountryDialogTag);
                }
                else
                {
                    // On recreation the existing dialog is looked up by tag, set to call back into
                    // this fragment instance, and shown again.
                    var countryDialogFragment = ParentFragmentManager.FindFragmentByTag(CountryDialogTag) as CountrySelectDialogFragment;
                    if (countryDialogFragment != null)
                    {
                        countryDialogFragment.SelectedNsiCallBack = this;
                        ParentFragmentManager.BeginTransaction().Show(countryDialogFragment).Commit();
                    }
                }
            }
        }
    }
}
