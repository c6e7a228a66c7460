/*
 * Shows and edits the header of a personal declaration held in Contract: its name, date, currency
 * and rate, country, and a summary of the first goods item. OnCreateView picks a compact or
 * regular layout from the screen width in dp and the font scale. OnViewCreated wires the
 * listeners, refreshes the currency rate and fills the views through AssignData. Currency and
 * country choices come back through OnNsiSelected, and dates come back through OnDateSet and
 * SetNewDate; a change that affects the calculation sets the activity's ShouldReCalc flag. The
 * open dialog kind and the scroll position are recorded in OnPause, OnConfigurationChanged and
 * OnSaveInstanceState, then restored in OnViewCreated after short delays.
 */
using Android.Content;
using Android.Content.Res;
using Android.Icu.Util;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Calrario.Materialdatetimepicker.Date;
using System;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Utils;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Персональный деклараци, блок общих данных
    /// </summary>
    public class PersonalHeadFragment : ContractCommonFragment, View.IOnClickListener, IOnSelectedNsiCallBack, DatePickerDialog.IOnDateSetListener, View.IOnFocusChangeListener
    {
        /// <summary>
        /// Casts on every access, so the host activity must be a PersonalActivity; any other host
        /// throws an invalid cast exception.
        /// </summary>
        private PersonalActivity _activity => (PersonalActivity)Activity;

        public static PersonalHeadFragment NewInstance() => new PersonalHeadFragment();

        /// <summary>
        /// Bundle keys and the country dialog tag; ShowDialog and CheckDialogKind must use the same
        /// tag for the restored dialog to be found again.
        /// </summary>
        private const string DialogKindKey = "dialogKindKey";
        private const string ScrollPosKey = "scrollPosKey";
        private const string CountryDialogTag = "CountryHeadSelectDialog";

        /// <summary>
        /// Written by CheckDialogKind during OnPause, stored as an int in OnSaveInstanceState, and
        /// read back in OnViewCreated to reopen or reattach a dialog.
        /// </summary>
        private ContractHeadPopupDialogKind _dialogKind;

        private View _root;
        private ScrollView _scrollView;
        private TextView _name;
        private TextView _date;
        private TextView _currency;
        private TextView _currencyRate;
        private TextView _country;
        private TextView _goodsName;
        private TextView _goodsCode;
        private TextView _goodsPayments;
        private View _goodsPanel;
        private View _goodsEmptyPanel;
        private View _goodsCodePanel;
        private RobotoTextView _goodsButton;
        /// <summary>
        /// Scroll offset captured in OnConfigurationChanged; it is used only when the view is
        /// rebuilt on the same instance without a saved bundle.
        /// </summary>
        private int _savedScrollPos;

        /// <summary>
        /// Only etGoodsNotify is handled here; every other exchange type is ignored by this
        /// fragment.
        /// </summary>
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
            if (et == ExchangeTypes.etGoodsNotify)
                GoodsChanged();
            else
                return;
        }

        /// <summary>
        /// Создаем вью для этого фрагмента
        /// </summary>
        /// <param name="inflater">Класс, формирующий вью из XML</param>
        /// <param name="container">Контейнер вью из активности</param>
        /// <param name="savedInstanceState">Сохраненное состояние класса (не применяется)</param>
        /// <returns>Основной вью для этого фрагмента</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var metrics = Tools.GetDisplayMetrics(Activity);
            // Converts pixels to dp; for example 1080 px at density 2.625 gives 411 dp.
            var dpWidth = Convert.ToInt32(metrics.WidthPixels / metrics.Density);   // Ширина экрана в точках

            int fragmentLayoutId;
            // Compact layout below 420 dp, or below 520 dp with any enlarged font; the small
            // tolerance above 1.0 treats scale 1.0 as normal. For example, 480 dp at font scale
            // 1.15 gets the compact layout, but at 1.0 it gets the regular one.
            if (dpWidth < 420 || (dpWidth < 520 && Resources.Configuration.FontScale > 1.0000001))
                fragmentLayoutId = Resource.Layout.personal_header_fragment_5; // Для компактного и супер-компактного экрана
            else
                fragmentLayoutId = Resource.Layout.personal_header_fragment;   // Для среднего и широкого экрана

            // Inflated without attaching; the fragment manager adds it. _root is kept for the
            // lookups in OnViewCreated and for the RequestFocus calls that move focus off the name
            // field.
            _root = inflater.Inflate(fragmentLayoutId, container, false);
            return _root;
        }

        /// <summary>
        /// Что нужно сделать после создания вью и подготовки данных
        /// </summary>
        /// <param name="view">Сформированный ранее в методе OnCreateView вью</param>
        /// <param name="savedInstanceState">Сохраненное состояние класса (не применяется)</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _scrollView = _root.FindViewById<ScrollView>(Resource.Id.personal_head_fragment_scrollview);

            _name = _root.FindViewById<EditText>(Resource.Id.personal_header_name);
            // Every text change writes straight into Contract.ContractName, including the change
            // caused when AssignData sets the text, which writes the same value back.
            _name.TextChanged += delegate (object sender, Android.Text.TextChangedEventArgs args) { Contract.ContractName = args.Text.ToString(); };
            // Losing focus hides the soft keyboard through OnFocusChange.
            _name.OnFocusChangeListener = this;
            _date = _root.FindViewById<TextView>(Resource.Id.personal_header_date);
            // Clicks are taken on the surrounding panels rather than the text views, and OnClick
            // dispatches them by view id.
            _root.FindViewById(Resource.Id.personal_header_date_panel).SetOnClickListener(this);
            _currency = _root.FindViewById<TextView>(Resource.Id.personal_header_currency);
            _root.FindViewById(Resource.Id.personal_header_currency_panel).SetOnClickListener(this);
            _currencyRate = _root.FindViewById<TextView>(Resource.Id.personal_header_currencyRate);
            _country = _root.FindViewById<TextView>(Resource.Id.personal_header_country);
            _root.FindViewById(Resource.Id.personal_header_country_panel).SetOnClickListener(this);
            _goodsButton = _root.FindViewById<RobotoTextView>(Resource.Id.personal_header_goodsAddEdit);
            _goodsButton.SetOnClickListener(this);
            _goodsPanel = _root.FindViewById(Resource.Id.personal_header_goodsMainPanel);
            _goodsEmptyPanel = _root.FindViewById(Resource.Id.personal_header_emptyGoodsMainPanel);
            _goodsCodePanel = _root.FindViewById(Resource.Id.personal_header_goods_code_panel);
            _goodsName = _root.FindViewById<TextView>(Resource.Id.personal_header_goodsName);
            _goodsCode = _root.FindViewById<TextView>(Resource.Id.personal_header_goods_code);
            _goodsPayments = _root.FindViewById<TextView>(Resource.Id.personal_header_goods_payments);

            // Если был пересоздан календарь, то перепишем обработчик на новый (так как фрагмент был уничтожен)
            var calendarFragment = (DatePickerDialog)Activity.SupportFragmentManager.FindFragmentByTag(CommonConstants.DatepickerDialogTag);
            // The lookup uses the activity's fragment manager, the same one OnClick shows the
            // picker on; when no picker is open the result is null and nothing is set.
            calendarFragment?.SetOnDateSetListener(this);

            try
            {
                // isCreated is true here, so a changed rate raises the recalculation flag 500 ms
                // later rather than at once. An exception thrown before the three assignments at
                // the end of UpdateCurrencyRate is swallowed, the stored rate is left as it was,
                // and AssignData still runs.
                UpdateCurrencyRate(true);
            }
            catch
            {
            }

            // Runs after the rate refresh so the rate text shows the refreshed values.
            AssignData();

            // A bundle means the system recreated the fragment. Without one, this is either a
            // first creation or the detach and attach done in OnConfigurationChanged, where
            // _savedScrollPos survives on the same instance.
            if (savedInstanceState != null)
            {
                int yPos = savedInstanceState.GetInt(ScrollPosKey);
                if (yPos > 0)
                {
                    // The delay lets the ScrollView lay out its content before scrolling; an
                    // offset of 0 needs no scroll.
                    _scrollView.PostDelayed(() => { _scrollView.ScrollTo(0, yPos); }, 100);
                }

                // Recreate kinds reattach the restored dialog to this instance instead of creating
                // a new one.
                ContractHeadPopupDialogKind dialogKind = (ContractHeadPopupDialogKind)savedInstanceState.GetInt(DialogKindKey);
                if (dialogKind != ContractHeadPopupDialogKind.dkNone)
                {
                    // Runs 200 ms later, after the 100 ms scroll restore.
                    new Handler(Looper.MainLooper).PostDelayed(() => { ShowDialog(dialogKind); }, 200);
                }
            }
            else
            {
                if (_savedScrollPos > 0)
                    _scrollView.PostDelayed(() => { _scrollView.ScrollTo(0, _savedScrollPos); }, 100);
            }
        }

        // Проверка факта открытия чужого диалога
        protected virtual void CheckDialogKind()
        {
            DialogFragment dialogFragment;
            // The currency dialog is checked first, so if both dialogs exist the currency kind is
            // recorded; dialogFragment ends up holding the dialog found, or null.
            if ((dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag)) != null)
                _dialogKind = ContractHeadPopupDialogKind.dkCurrencyRecreate;
            else
            {
                if ((dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(CountryDialogTag)) != null)
                    _dialogKind = ContractHeadPopupDialogKind.dkCountryRecreate;
                else
                    _dialogKind = ContractHeadPopupDialogKind.dkNone;
            }

            // When the activity is finishing, the found dialog is dismissed, although _dialogKind
            // still records its kind.
            if (Activity.IsFinishing && dialogFragment != null)
                dialogFragment.Dismiss();
        }

        /// <summary>
        /// Изменения конфигурации
        /// </summary>
        /// <param name="newConfig">Новая конфигурация</param>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Read before the detach destroys the view.
            _savedScrollPos = _scrollView.ScrollY;

            // Detaching and reattaching rebuilds the view through OnCreateView, so the layout
            // choice by width and font scale is made again for the new configuration;
            // CommitAllowingStateLoss lets the commits go through even after state has been saved.
            ParentFragmentManager.BeginTransaction().Detach(this).CommitAllowingStateLoss();
            ParentFragmentManager.BeginTransaction().Attach(this).CommitAllowingStateLoss();
        }

        public override void OnPause()
        {
            // Runs before base.OnPause so _dialogKind is current by the time OnSaveInstanceState
            // writes it.
            CheckDialogKind();
            base.OnPause();
        }

        /// <summary>
        /// Операции, выполняемые при сохранении текущего состояния
        /// </summary>
        /// <param name="outState">Сохраняемые данные</param>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(DialogKindKey, (int)_dialogKind);
            // Saves the live scroll offset, which OnViewCreated restores only when it is greater
            // than 0.
            outState.PutInt(ScrollPosKey, _scrollView.ScrollY);
        }

        /// <summary>
        /// Перенос данных в визуальные компоненты
        /// </summary>
        public virtual void AssignData()
        {
            // Clearing focus first means a focused name field loses focus, which hides the
            // keyboard through OnFocusChange, before the text is replaced.
            _name.ClearFocus();
            _name.Text = Contract.ContractName;
            _date.Text = Contract.ContractDate.ToString(CommonConstants.DateFormat);
            // Currency and country names are looked up as of the contract date, so changing the
            // date can change the displayed names.
            _currency.Text = NsiContent.CurrencyName(Contract.CurrencyAlpha, Contract.ContractDate, false);
            _currencyRate.Text = CustomsRuleLibrary.CurrencyRateTypographicView(Contract.CurrencyRate, Contract.CurrencyRateFactor, Contract.CurrencyRateDate);

            // A null or empty country code shows the unselected placeholder; OnNsiSelected applies
            // the same rule.
            if (String.IsNullOrEmpty(Contract.CountryAlpha))
                _country.Text = CommonConstants.CountryUnselected;
            else
                _country.Text = NsiContent.WorldCountryName(Contract.CountryAlpha, Contract.ContractDate);

            GoodsChanged();
        }

        // На случай, когда изменились товарные позиции
        private void GoodsChanged()
        {
            // Only the first goods item is shown. With an empty list the button gets the empty
            // label, the main panel is hidden, the empty panel is shown, and the name and payments
            // text are cleared.
            _goodsButton.Text = Contract.ContractGoods.IsEmpty() ? GetString(Resource.String.personal_header_label_emptyGoods) : GetString(Resource.String.personal_header_label_goods);
            _goodsPanel.Visibility = Contract.ContractGoods.IsEmpty() ? ViewStates.Gone : ViewStates.Visible;
            _goodsEmptyPanel.Visibility = Contract.ContractGoods.IsEmpty() ? ViewStates.Visible : ViewStates.Gone;
            _goodsName.Text = Contract.ContractGoods.IsEmpty() ? String.Empty : Contract.ContractGoods[0].GoodsDescription;
            if (!Contract.ContractGoods.IsEmpty())
            {
                // The code is shown only when it has exactly 10 characters; otherwise its panel is
                // hidden. With an empty list, the code panel and _goodsCode keep whatever state
                // they already had.
                if(!String.IsNullOrEmpty(Contract.ContractGoods[0].GoodsCode) && Contract.ContractGoods[0].GoodsCode.Length == 10)
                {
                    _goodsCode.Text = CustomsRuleLibrary.GoodsCodeTypographicView(Contract.ContractGoods[0].GoodsCode, false);
                    _goodsCodePanel.Visibility = ViewStates.Visible;
                }
                else
                    _goodsCodePanel.Visibility = ViewStates.Gone;
            }
            _goodsPayments.Text = Contract.ContractGoods.IsEmpty() ? String.Empty : CustomsRuleLibrary.GetTableCostVisual(Contract.ContractGoods[0].CustomsPaymentsAmount);
        }

        /// <summary>
        /// Gets the rate for the contract currency and date; a currency accepted by RusCurrency
        /// gets a rate object with Factor 1 and default Rate and Date. The new rate is compared
        /// with the stored one before it overwrites Contract. For example, stored 90.5 with factor
        /// 1 against a looked-up 91.2 with factor 1 differs, so recalculation is requested. The
        /// check is skipped when ShouldReCalc is already set. The three Contract fields are
        /// overwritten in every case.
        /// </summary>
        private void UpdateCurrencyRate(bool isCreated)
        {
            CurrencyRate currencyRate;
            if (!CustomsRuleLibrary.RusCurrency(Contract.CurrencyAlpha))
            {
                currencyRate = NsiContent.CurrencyRate(Contract.CurrencyAlpha, Contract.ContractDate);
            }
            else
                currencyRate = new CurrencyRate { Factor = 1 };

            if (!_activity.ShouldReCalc)
            {
                // Если курс валюты поменялся, то заставляем перерасчитывать
                if (!CommonUtil.Equal(Contract.CurrencyRate, currencyRate.Rate) || Contract.CurrencyRateFactor != currencyRate.Factor)
                {
                    // During creation the flag is raised through a 500 ms main-looper post; on a
                    // user change it is raised at once.
                    if (isCreated)
                        new Handler(Looper.MainLooper).PostDelayed(PostUpdateCurrencyRate, 500); // Создание фрагмента (до отрисовки листа)
                    else
                        _activity.ShouldReCalc = true;
                }
            }

            Contract.CurrencyRate = currencyRate.Rate;
            Contract.CurrencyRateFactor = currencyRate.Factor;
            Contract.CurrencyRateDate = currencyRate.Date;
        }

        /// <summary>
        /// Runs on the main looper after the delay and reads _activity at that moment.
        /// </summary>
        void PostUpdateCurrencyRate()
        {
            _activity.ShouldReCalc = true;
        }

        /// <summary>
        /// Обработка клика по элементу фрагмента
        /// </summary>
        /// <param name="v">Вью, по которому был клик</param>
        public virtual void OnClick(View v)
        {
            var id = v.Id;
            if (id == Resource.Id.personal_header_currency_panel)
            {
                ShowDialog(ContractHeadPopupDialogKind.dkCurrencySelect);
            }
            else if (id == Resource.Id.personal_header_country_panel)
            {
                ShowDialog(ContractHeadPopupDialogKind.dkCountrySelect);
            }
            else if (id == Resource.Id.personal_header_date_panel)
            {
                // The picker takes a 0-based month, so March (3) is passed as 2.
                var dpd = DatePickerDialog.NewInstance(this, Contract.ContractDate.Year, Contract.ContractDate.Month - 1, Contract.ContractDate.Day);
                dpd.SetThemeDark(false);
                // Formats the color in base 16; for an ARGB int such as 0xFF3F51B5 this gives the
                // two's-complement digits ff3f51b5, so the accent becomes #ff3f51b5. Leading zeros
                // are not padded.
                dpd.SetAccentColor("#" + Convert.ToString(Tools.DatePickerColor(_activity), 16));
                // Shown under DatepickerDialogTag on the activity's manager, the tag that
                // OnViewCreated uses to find the picker again after recreation.
                dpd.Show(Activity.SupportFragmentManager, CommonConstants.DatepickerDialogTag);
            }
            else if (id == Resource.Id.personal_header_goodsAddEdit)
            {
                // Moves focus off the name field so the keyboard closes before goods editing
                // starts.
                _root.RequestFocus();
                // An empty goods list leads to adding a new item; otherwise the existing item is
                // edited.
                if (Contract.ContractGoods.IsEmpty())
                    _activity.AddNewGoods();
                else
                    _activity.EditGoods();
            }
        }

        /// <summary>
        /// Показать окно с наименованием валюты или страны
        /// </summary>
        /// <param name="dialogKind">Что выбираем: валюту или страну</param>
        protected virtual void ShowDialog(ContractHeadPopupDialogKind dialogKind)
        {
            // Focus is moved to the root for the same keyboard reason as in OnClick.
            _root.RequestFocus();

            // Select kinds create a new dialog seeded with the contract date and the current
            // choice, with this fragment as the callback. Recreate kinds find the restored dialog
            // by tag, point its callback at this instance and show it; if no dialog is found,
            // nothing happens.
            if (dialogKind == ContractHeadPopupDialogKind.dkCurrencySelect)
                new CurrencySelectDialogFragment { ViewDate = Contract.ContractDate, SelectedCurrency = Contract.CurrencyAlpha, SelectedNsiCallBack = this }
                .Show(ParentFragmentManager, CommonConstants.CurrencyDialogTag);
            else
            if (dialogKind == ContractHeadPopupDialogKind.dkCurrencyRecreate)
            {
                var dlg = (CurrencySelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CommonConstants.CurrencyDialogTag);
                if (dlg != null)
                {
                    dlg.SelectedNsiCallBack = this;
                    // Uses a plain Commit, unlike the state-loss-tolerant commits in
                    // OnConfigurationChanged.
                    ParentFragmentManager.BeginTransaction().Show(dlg).Commit();
                }
            }
            else
            if (dialogKind == ContractHeadPopupDialogKind.dkCountrySelect)
            {
                new CountrySelectDialogFragment
                {
                    ViewDate = Contract.ContractDate,
                    SelectedCountry = dialogKind == ContractHeadPopupDialogKind.dkCountrySelect ? Contract.CountryAlpha : Contract.TradingCountryAlpha,
                    SelectedNsiCallBack = this
                }
                .Show(ParentFragmentManager, CountryDialogTag);
            }
            else
            if (dialogKind == ContractHeadPopupDialogKind.dkCountryRecreate)
            {
                var dlg = (CountrySelectDialogFragment)ParentFragmentManager.FindFragmentByTag(CountryDialogTag);
                if (dlg != null)
                {
                    dlg.SelectedNsiCallBack = this;
                    ParentFragmentManager.BeginTransaction().Show(dlg).Commit();
                }
            }
        }

        /// <summary>
        /// Коллбэк для выполнения полезной работы при выборе справочника
        /// </summary>
        /// <param name="selected">Выбранное значение</param>
        /// <param name="nt">Передает тип ссылочного справочника для дальнейшей сортировки действий</param>
        public virtual void OnNsiSelected(SelectedNsiTypes nt, Object selected)
        {
            // For a currency, the code is stored, the rate is recomputed with immediate flagging,
            // the texts are refreshed and goods listeners are notified. For a country, the code is
            // stored both as CountryAlpha and as TradingCountryAlpha.
            if (nt == SelectedNsiTypes.ntCurrencies)
            {
                Contract.CurrencyAlpha = (string)selected;
                UpdateCurrencyRate(false);
                _currency.Text = NsiContent.CurrencyName(Contract.CurrencyAlpha, Contract.ContractDate, false);
                _currencyRate.Text = CustomsRuleLibrary.CurrencyRateTypographicView(Contract.CurrencyRate, Contract.CurrencyRateFactor, Contract.CurrencyRateDate);

                // Sends etGoodsNotify with null data through the base class's exchange callback.
                _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, null);
            } else
            if (nt == SelectedNsiTypes.ntWorldCountries)
            {
                // The flag stays set if already set and is otherwise raised only on a real change;
                // for example, switching from one code to a different one raises it, and choosing
                // the same code leaves it false.
                _activity.ShouldReCalc = _activity.ShouldReCalc || Contract.CountryAlpha != (string)selected;

                Contract.CountryAlpha = (string)selected;

                if (String.IsNullOrEmpty(Contract.CountryAlpha))
                    _country.Text = CommonConstants.CountryUnselected;
                else
                    _country.Text = NsiContent.WorldCountryName(Contract.CountryAlpha, Contract.ContractDate);

                Contract.TradingCountryAlpha = (string)selected;
            }
        }

        /// <summary>
        /// Что нужно выполнить при изменении фокуса
        /// </summary>
        /// <param name="v">Вью, в котором изменяется фокус</param>
        /// <param name="hasFocus">True - получает фокус, false - теряет</param>
        public void OnFocusChange(View v, bool hasFocus)
        {
            // Acts only on focus loss and always uses the name field's window token; only the name
            // field registers this listener.
            if (!hasFocus)
                ((InputMethodManager)Activity.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(_name.WindowToken, 0);
        }

        /// <summary>
        /// Обработчик при установке даты декларирования
        /// </summary>
        /// <param name="view"></param>
        /// <param name="year"></param>
        /// <param name="monthOfYear"></param>
        /// <param name="dayOfMonth"></param>
        public void OnDateSet(DatePickerDialog view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker month is 0-based; for example, monthOfYear = 0 becomes January.
            var newDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // A non-empty message marks the date as doubtful; the user may still confirm it.
            var errorMessage = CheckNewDate(newDate);

            if (!String.IsNullOrEmpty(errorMessage))
            {
                var errorDialog = new Android.App.AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());

                errorDialog.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                errorDialog.SetTitle(Resource.String.title_warning);

                errorDialog.SetMessage(errorMessage);
                // Confirming applies the date anyway; declining leaves the contract date
                // unchanged.
                errorDialog.SetPositiveButton(Resource.String.button_do, (eventSender, args) =>
                {
                    SetNewDate(newDate);
                });
                errorDialog.SetNegativeButton(Resource.String.button_dont, (eventSender, args) =>
                {
                    return;
                });

                var alert = errorDialog.Create();
                alert.Show();
            }
            else
                SetNewDate(newDate);
        }

        string CheckNewDate(DateTime date)
        {
            // The future-date check runs first, so a future date returns only this message.
            if (date > DateTime.Today)
                return "Введенная дата превышает дату, установленную в системе. Расчеты могут оказаться некорректными. Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";

            // Compares the DtoS string of the date ordinally with PersonalSupportFromDtoS; a date
            // whose string sorts before it gets the second warning.
            if (String.Compare(CommonUtil.DtoS(date), CommonConstants.PersonalSupportFromDtoS, StringComparison.Ordinal) < 0)
                return "Программой выполняет расчет таможенных платежей для физ.лиц начиная с " + CommonUtil.StoD(CommonConstants.PersonalSupportFromDtoS).ToString(CommonConstants.DateFormat) + ". Ввод более ранних дат приводит к некорректным расчетам. Вы настаиваете на установке даты " + date.ToString(CommonConstants.DateFormat) + "?";

            // An empty string means no warning, and OnDateSet applies the date directly.
            return String.Empty;
        }

        void SetNewDate(DateTime date)
        {
            // The same date as before does nothing, so no recalculation is requested.
            if (Contract.ContractDate != date)
            {
                Contract.ContractDate = date;

                // Recomputes the rate for the new date with isCreated false, which raises the flag
                // at once if the rate changed.
                UpdateCurrencyRate(false);

                // Теоретически при смене даты могли поменяться и правила для экспорта 
                if (!CustomsRuleLibrary.ValidCustomsMode(Contract.CustomsMode, Contract.Direction, date))
                    Contract.CustomsMode = CustomsRuleLibrary.IsImport(Contract.Direction) ? CustomsRuleTypes.ImportMode : CustomsRuleTypes.ExportMode;

                // Refreshes every field, including the names that are looked up by date.
                AssignData();

                // Any real date change requests recalculation, even when the rate stays the same.
                _activity.ShouldReCalc = true;
            }
        }
    }
}
