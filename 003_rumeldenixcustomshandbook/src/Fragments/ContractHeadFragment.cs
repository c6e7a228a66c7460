/*
 * Edits the header of the contract held by the base fragment: its name, import or export
 * direction, date, currency with its rate, and country. Each change is written straight into
 * Contract, and AssignData then refreshes the labels. Changes that affect calculations set the
 * activity's ShouldReCalc flag, and direction or currency changes also send etGoodsNotify through
 * the exchange callback. Currency and country come from picker dialogs that call back into
 * OnNsiSelected, and the date comes from a date picker that calls OnDateSet. OnPause records which
 * picker is open and OnSaveInstanceState stores it with the scroll offset, so OnViewCreated can
 * reopen that picker and restore the scroll after recreation.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using System;
    using Adapters;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.OS;
    using Android.Text;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using CustomsTools;
    using Common;
    using DataBase;
    using Utils;
    using Views;
    using DatePickerDialog = Com.Calrario.Materialdatetimepicker.Date.DatePickerDialog;
    using DialogFragment = AndroidX.Fragment.App.DialogFragment;

    /// <summary>
    /// Subclasses can swap the two layouts and override ApplyControls, AssignData, ShowDialog,
    /// OnNsiSelected and SimilarForTrading. AssignData and the handlers read the view fields that
    /// ApplyControls fills, so an override of ApplyControls has to keep them assigned.
    /// </summary>
    public class ContractHeadFragment : ContractCommonFragment, View.IOnClickListener, IOnSelectedNsiCallBack, DatePickerDialog.IOnDateSetListener, View.IOnFocusChangeListener
    {
        /// <summary>
        /// Bundle key for the picker kind, stored as an int; when the key is missing the read gives
        /// 0, which is then cast to the enum.
        /// </summary>
        private const string DialogKindKey = "dialogKindKey";
        private const string ScrollPosKey = "scrollPosKey";
        /// <summary>
        /// Protected so subclasses that show or look up the country picker use the same tag as
        /// CheckDialogKind.
        /// </summary>
        protected const string CountryDialogTag = "CountryHeadSelectDialog";
        /// <summary>
        /// Which picker was open at the last OnPause; set only by CheckDialogKind and written to
        /// the bundle in OnSaveInstanceState.
        /// </summary>
        protected ContractHeadPopupDialogKind _dialogKind;
        protected View _root;
        private ScrollView _scrollView;
        private TextView _name;
        private CustomSpinner _direction;
        private TextView _date;
        private TextView _currency;
        private TextView _currencyRate;
        private TextView _countryTitle;
        private TextView _country;
        /// <summary>
        /// Scroll offset taken in OnConfigurationChanged; OnViewCreated uses it only when no
        /// saved-state bundle is passed.
        /// </summary>
        private int _savedScrollPos;
        //************************************************************************** 
        protected virtual int ContractHeadLayoutScale => Resource.Layout.layout_contracthead_scal;
        //************************************************************************** 
        protected virtual int ContractHeadLayout => Resource.Layout.layout_contracthead;
        //************************************************************************** 
        protected ContractActivity _activity => (ContractActivity)Activity;

        //************************************************************************** 
        public static ContractHeadFragment NewInstance()
        {
          return new ContractHeadFragment();
        }
        //************************************************************************** 
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }
        //************************************************************************** 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
          var displayMetrics = Tools.GetDisplayMetrics(Activity);
          // Screen width in dp, found by dividing pixels by density; for example, 1080 px at
          // density 3 gives 360.
          var pixelColumns = Convert.ToInt32(displayMetrics.WidthPixels / displayMetrics.Density);

          // The compact layout is used below 420 dp, or below 520 dp when the font scale is above
          // 1. At 480 dp, a scale of 1.15 picks the compact layout and 1.0 picks the normal one.
          var headLayout = pixelColumns < 420 || (pixelColumns < 520 && Resources.Configuration.FontScale > 1.0000001) ? ContractHeadLayoutScale : ContractHeadLayout;

          // The root is kept because ApplyControls and ShowDialog find their views through it.
          _root = inflater.Inflate(headLayout, container, false);

          return _root;
        }
        //************************************************************************** 
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
          base.OnViewCreated(view, savedInstanceState);

          // Controls must be looked up before AssignData and the scroll restore below, which use
          // the fields it fills.
          ApplyControls();

          // A date picker restored with the activity is found by its tag and given this fragment
          // as its listener, so OnDateSet reaches the current instance.
          var dtp = (DatePickerDialog)Activity.SupportFragmentManager.FindFragmentByTag(CommonConstants.DatepickerDialogTag);
          dtp?.SetOnDateSetListener(this);

          // Runs with isCreated set, so a rate change raises ShouldReCalc only after a delay. Any
          // exception is swallowed here, so AssignData still fills the labels.
          try
          {
            UpdateCurrencyRate(true);
          }
          catch
          {
          }
          // Runs after the rate update so the rate label shows the values just written into
          // Contract.
          AssignData();

          if (savedInstanceState is { })
          {
            var yPos = savedInstanceState.GetInt(ScrollPosKey, 0);
            if (yPos > 0)
            {
              // The scroll is posted with a 100 ms delay instead of being applied at once; only a
              // positive offset is restored.
              _scrollView.PostDelayed(() => _scrollView.ScrollTo(0, yPos), 100);
            }

            // The picker kind saved in OnSaveInstanceState is reopened 200 ms later through the
            // recreate branches of ShowDialog.
            var dialogKind = (ContractHeadPopupDialogKind)savedInstanceState.GetInt(DialogKindKey, 0);
            if (dialogKind != ContractHeadPopupDialogKind.dkNone)
            {
              (new Handler(Looper.MainLooper)).PostDelayed(() => ShowDialog(dialogKind), 200);
            }
          }
          else
          {
            // Without a bundle, the offset captured in OnConfigurationChanged is used instead.
            if (_savedScrollPos > 0)
            {
              _scrollView.PostDelayed(() => _scrollView.ScrollTo(0, _savedScrollPos), 100);
            }
          }
        }
        //************************************************************************** 
        protected virtual void CheckDialogKind()
        {
          // The currency tag is checked first, so when both tags are found the currency picker
          // wins and only that one is dismissed below.
          var dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag);
          if (dialogFragment is { })
          {
            _dialogKind = ContractHeadPopupDialogKind.dkCurrencyRecreate;
          }
          else
          {
            dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(CountryDialogTag);
            _dialogKind = dialogFragment is { }
              ? ContractHeadPopupDialogKind.dkCountryRecreate
              : ContractHeadPopupDialogKind.dkNone;
          }

          // When the activity is finishing, the open picker is dismissed instead of being kept for
          // restoration.
          if (Activity.IsFinishing && dialogFragment is { })
          {
            dialogFragment.Dismiss();
          }
        }
        //************************************************************************** 
        public override void OnConfigurationChanged(Configuration newConfig)
        {
          base.OnConfigurationChanged(newConfig);

          // The offset is read before the detach below destroys the view that holds it.
          _savedScrollPos = _scrollView.ScrollY;

          // Detaching and then attaching rebuilds the view, so OnCreateView picks a layout for the
          // new width and font scale. Both transactions are committed even if state has already
          // been saved.
          ParentFragmentManager.BeginTransaction().Detach(this).CommitAllowingStateLoss();
          ParentFragmentManager.BeginTransaction().Attach(this).CommitAllowingStateLoss();
        }
        //************************************************************************** 
        public override void OnPause()
        {
          // The spinner popup is closed and the open picker recorded before base.OnPause, so
          // _dialogKind is current when OnSaveInstanceState runs.
          _direction.RemovePopup();
          CheckDialogKind();
          base.OnPause();
        }
        //************************************************************************** 
        public override void OnSaveInstanceState(Bundle outState)
        {
          base.OnSaveInstanceState(outState);
          outState.PutInt(DialogKindKey, (int)_dialogKind);
          outState.PutInt(ScrollPosKey, _scrollView.ScrollY);
        }
        //**************************************************************************
        protected virtual void ApplyControls()
        {
          _scrollView = _root.FindViewById<ScrollView>(Resource.Id.ScrollView);

          // The view is an EditText stored in a TextView field.
          _name = _root.FindViewById<EditText>(Resource.Id.Name);
          // Every text change is copied into Contract.ContractName, including the one made when
          // AssignData sets the text.
          _name.TextChanged += (sender, e) => Contract.ContractName = e.Text.ToString();
          _name.OnFocusChangeListener = this;

          _direction = _root.FindViewById<CustomSpinner>(Resource.Id.Direction);
          _direction.ItemSelected += direction_ItemSelected;
          // The adapter comes from directionArray. direction_ItemSelected treats position 0 as
          // import and any other position as export, so the array order has to match.
          var directionAdapter = ArrayAdapter.CreateFromResource(Activity, Resource.Array.directionArray, Resource.Layout.support_simple_spinner_dropdown_item);
          _direction.Adapter = directionAdapter;
          _direction.DialogIncreaseDP = 8;

          _date = _root.FindViewById<TextView>(Resource.Id.Date);
          _root.FindViewById(Resource.Id.BtnSelectDate).SetOnClickListener(this);

          _currency = _root.FindViewById<TextView>(Resource.Id.Currency);
          _root.FindViewById(Resource.Id.BtnSelectCurrency).SetOnClickListener(this);
          _currencyRate = _root.FindViewById<TextView>(Resource.Id.CurrencyRate);

          _countryTitle = _root.FindViewById<TextView>(Resource.Id.CountryTitle);
          _country = _root.FindViewById<TextView>(Resource.Id.Country);
          _root.FindViewById(Resource.Id.BtnSelectCountry).SetOnClickListener(this);
        }
        //************************************************************************** 
        protected virtual void AssignData()
        {
          // Focus is cleared first; losing focus calls OnFocusChange, which hides the keyboard.
          _name.ClearFocus();
          _name.Text = Contract.ContractName;
          // The spinner shows text derived from Contract.Direction rather than a selected
          // position.
          _direction.SpinnerText = CustomsRuleLibrary.DirectionName(Contract.Direction);

          _date.Text = Contract.ContractDate.ToString(CommonConstants.DateFormat);
          // Names are resolved for the contract date, so the same code can show a different name
          // after the date changes.
          _currency.Text = NsiContent.CurrencyName(Contract.CurrencyAlpha, Contract.ContractDate, false);

          _currencyRate.Text = CustomsRuleLibrary.CurrencyRateTypographicView(Contract.CurrencyRate, Contract.CurrencyRateFactor, Contract.CurrencyRateDate);

          _countryTitle.Text = CustomsRuleLibrary.CountryDirectionTitle(Contract.Direction);
          // A null or empty country code shows the CountryUnselected text instead of a lookup.
          _country.Text = string.IsNullOrEmpty(Contract.CountryAlpha) ? CommonConstants.CountryUnselected : NsiContent.WorldCountryName(Contract.CountryAlpha, Contract.ContractDate);
        }
        //************************************************************************** 
        private void UpdateCurrencyRate(bool isCreated)
        {
          CurrencyRate cr;

          // A currency for which RusCurrency is true gets a CurrencyRate with Factor 1 and its
          // other members at their defaults. Any other currency looks up the rate in force on the
          // contract date.
          if (!CustomsRuleLibrary.RusCurrency(Contract.CurrencyAlpha))
          {
            cr = NsiContent.CurrencyRate(Contract.CurrencyAlpha, Contract.ContractDate);
          }
          else
          {
            cr = new CurrencyRate()
            {
              Factor = 1,
            };
          }

          // The flag is only raised here, never cleared, and only when the rate or factor differs
          // from the stored one; for example, a stored rate of 92.5 per 1 against a looked-up 93.1
          // per 1 raises it. During view creation it is raised 500 ms later on the main looper.
          if (!_activity.ShouldReCalc)
          {
            if (!CommonUtil.Equal(Contract.CurrencyRate, cr.Rate) || Contract.CurrencyRateFactor != cr.Factor)
            {
              if (isCreated)
              {
                (new Handler(Looper.MainLooper)).PostDelayed(() =>
                {
                  _activity.ShouldReCalc = true;
                }, 500);
              }
              else
              {
                _activity.ShouldReCalc = true;
              }
            }
          }

          // The contract is overwritten whatever the comparison gave, so the looked-up rate,
          // factor and date always replace the stored ones.
          Contract.CurrencyRate = cr.Rate;
          Contract.CurrencyRateFactor = cr.Factor;
          Contract.CurrencyRateDate = cr.Date;
        }
        //************************************************************************** 
        private void direction_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
          // Position 0 maps to import and every other position to export.
          var direction = e.Position == 0 ? CustomsRuleTypes.ImportDirection : CustomsRuleTypes.ExportDirection;
          // Selecting the direction already held does nothing, so no recalculation or notification
          // is sent.
          if (Contract.Direction != direction)
          {
            Contract.Direction = direction;
            // The customs mode is reset to the default for the new direction before AssignData
            // refreshes the labels.
            Contract.CustomsMode = CustomsRuleLibrary.IsImport(direction) ? CustomsRuleTypes.ImportMode : CustomsRuleTypes.ExportMode;
            AssignData();
            _activity.ShouldReCalc = true;
            _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, null);
          }
        }
        //************************************************************************** 
        public virtual void OnClick(View v)
        {
          switch (v.Id)
          {
            case Resource.Id.BtnSelectCurrency:
              {
                ShowDialog(ContractHeadPopupDialogKind.dkCurrencySelect);
                break;
              }
            case Resource.Id.BtnSelectDate:
              {
                // The picker counts months from zero, so March (3) is passed as 2; OnDateSet adds
                // the 1 back.
                var dtp = DatePickerDialog.NewInstance(this, Contract.ContractDate.Year, (Contract.ContractDate.Month - 1), Contract.ContractDate.Day);
                dtp.SetThemeDark(false);
                // The color int is written in lowercase hex after "#"; for example, 0xFF3F51B5
                // becomes "#ff3f51b5".
                dtp.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(_activity), 16));
                dtp.Show(Activity.SupportFragmentManager, CommonConstants.DatepickerDialogTag);
                break;
              }
            case Resource.Id.BtnSelectCountry:
              {
                ShowDialog(ContractHeadPopupDialogKind.dkCountrySelect);
                break;
              }
          }
        }
        //************************************************************************** 
        protected virtual void ShowDialog(ContractHeadPopupDialogKind dialogKind)
        {
          _root.RequestFocus();

          if (dialogKind == ContractHeadPopupDialogKind.dkCurrencySelect)
          {
            var dialogFragment = new CurrencySelectDialogFragment()
            {
              ViewDate = Contract.ContractDate,
              SelectedCurrency = Contract.CurrencyAlpha,
              SelectedNsiCallBack = this,
            };
            // The tag is the one CheckDialogKind searches for to decide whether the currency
            // picker was open.
            dialogFragment.Show(ParentFragmentManager, CommonConstants.CurrencyDialogTag);
          }
          else
          {
            if (dialogKind == ContractHeadPopupDialogKind.dkCurrencyRecreate)
            {
              // After recreation, the picker restored by the fragment manager still has to be
              // pointed at this instance before it is shown again.
              var dialogFragment = (CurrencySelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag);
              if (dialogFragment is { })
              {
                dialogFragment.SelectedNsiCallBack = this;
                ParentFragmentManager.BeginTransaction().Show(dialogFragment).Commit();
              }
            }
            else
            {
              if (dialogKind == ContractHeadPopupDialogKind.dkCountrySelect)
              {
                var dialogFragment = new CountrySelectDialogFragment()
                {
                  ViewDate = Contract.ContractDate,
                  SelectedCountry = dialogKind == ContractHeadPopupDialogKind.dkCountrySelect ? Contract.CountryAlpha : Contract.TradingCountryAlpha,
                  SelectedNsiCallBack = this,
                };
                // The tag is the one CheckDialogKind searches for to decide whether the country
                // picker was open.
                dialogFragment.Show(ParentFragmentManager, CountryDialogTag);
              }
              else
              {
                if (dialogKind == ContractHeadPopupDialogKind.dkCountryRecreate)
                {
                  // If the country picker was not restored, this branch does nothing.
                  var dialogFragment = (CountrySelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CountryDialogTag);
                  if (dialogFragment is { })
                  {
                    dialogFragment.SelectedNsiCallBack = this;
                    ParentFragmentManager.BeginTransaction().Show(dialogFragment).Commit();
                  }
                }
              }
            }
          }
        }
        //************************************************************************** 
        protected virtual void SimilarForTrading(string countryAlpha)
        {
          // By default the trading country copies the chosen country; subclasses can override
          // this.
          Contract.TradingCountryAlpha = countryAlpha;
        }
        //************************************************************************** 
        public virtual void OnNsiSelected(SelectedNsiTypes nt, object selected)
        {
          if (nt == SelectedNsiTypes.ntCurrencies)
          {
            // The new code drives the rate lookup, the two labels and the goods notification, in
            // that order.
            Contract.CurrencyAlpha = (string)selected;
            UpdateCurrencyRate(false);
            _currency.Text = NsiContent.CurrencyName(Contract.CurrencyAlpha, Contract.ContractDate, false);
            _currencyRate.Text = CustomsRuleLibrary.CurrencyRateTypographicView(Contract.CurrencyRate, Contract.CurrencyRateFactor, Contract.CurrencyRateDate);
            _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, null);
          }
          else
          {
            if (nt == SelectedNsiTypes.ntWorldCountries)
            {
              // The compound OR keeps a flag that is already raised; it is raised here only when
              // the chosen code differs from the stored one.
              _activity.ShouldReCalc |= Contract.CountryAlpha != (string)selected;
              Contract.CountryAlpha = (string)selected;
              _country.Text = string.IsNullOrEmpty(Contract.CountryAlpha) ? CommonConstants.CountryUnselected : NsiContent.WorldCountryName(Contract.CountryAlpha, Contract.ContractDate);
              
              SimilarForTrading((string)selected);
            }
          }
        }
        //************************************************************************** 
        public void OnFocusChange(View v, bool hasFocus)
        {
          if (!hasFocus)
          {
            // Fires for the name field, since it is the only view given this listener; the
            // keyboard is hidden when it loses focus.
            var keyboard = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
            keyboard.HideSoftInputFromWindow(_name.WindowToken, 0);
          }
        }
        //************************************************************************** 
        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
          // The zero-based month from the picker is turned back into a calendar month.
          var date = new DateTime(year, (monthOfYear + 1), dayOfMonth);
          var message = CheckNewDate(date);
          // A non-empty message means the date needs confirming; only Yes applies it, and No
          // leaves the contract unchanged.
          if (!string.IsNullOrEmpty(message))
          {
            var builder = new AlertDialog.Builder(Context, Tools.AlertDialogColorTheme());
            builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
            builder.SetTitle(Resource.String.titleCheckDate);
            builder.SetMessage(message);
            builder.SetPositiveButton(Resource.String.yes, (a, b) =>
            {
              SetNewDate(date);
            });
            builder.SetNegativeButton(Resource.String.no, (object sender, DialogClickEventArgs e) =>
            {
              return;
            });
            builder.Create().Show();
          }
          else
          {
            SetNewDate(date);
          }
        }
        //************************************************************************** 
        private string CheckNewDate(DateTime date)
        {
          // A date after today gets a warning message.
          if (date > DateTime.Today)
          {
            return "Введенная дата превышает дату, установленную в системе. Расчеты могут оказаться некорректными. Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";
          }
          // The dates are compared as DtoS strings in ordinal order against
          // CustomsSupportFromDtoS; an earlier date gets a second warning.
          if (string.Compare(CommonUtil.DtoS(date), CommonConstants.CustomsSupportFromDtoS, StringComparison.Ordinal) < 0)
          {
            return "Программой осуществляется поддержка мер тарифного/нетарифного регулирования начиная с " + CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS).ToString(CommonConstants.DateFormat) + ". Ввод более ранних дат может привести к некорректным расчетам. Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";
          }

          // An empty string means the date is accepted without asking.
          return string.Empty;
        }
        //************************************************************************** 
        private void SetNewDate(DateTime date)
        {
          // Picking the date already held changes nothing and does not raise ShouldReCalc.
          if (Contract.ContractDate != date)
          {
            Contract.ContractDate = date;
            // The rate is looked up again, because the rate in force depends on the new date.
            UpdateCurrencyRate(false);
            
            // A customs mode that is not valid on the new date falls back to the default for the
            // contract's direction.
            if (!CustomsRuleLibrary.ValidCustomsMode(Contract.CustomsMode, Contract.Direction, date))
            {
              Contract.CustomsMode = CustomsRuleLibrary.IsImport(Contract.Direction) ? CustomsRuleTypes.ImportMode : CustomsRuleTypes.ExportMode;
            }

            AssignData();
            _activity.ShouldReCalc = true;
          }
        }
        //************************************************************************** 
    }
}
