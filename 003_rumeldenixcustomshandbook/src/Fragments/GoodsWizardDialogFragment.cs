/*
 * Runs a paged wizard that edits one contract goods item. The dialog moves through the goods code,
 * cost, optional rate and pay-code choices, preferences, measure units, totals and payments, and
 * each page is a child fragment added to the pager adapter only when Next asks for it. The Goods
 * setter must run first: it deep-clones the item into ContractBundle, which also holds the customs
 * document, current payment, preferences, units and int-keyed Arguments that the pages read.
 * CreateNextTabFragment picks each next page from the current page's Mode, and on the payments
 * page Next writes the clone back into the owner's goods list and notifies the activity. The
 * activity's exchange callback can trim trailing pages when an earlier page changes something, and
 * page activation always runs 100 ms late through PageSelectRunnable and SetPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Fragments
{
  /// <summary>
  /// Implements the pager, toolbar, click and dialog key listeners itself, so one instance handles
  /// every navigation input of the wizard.
  /// </summary>
  public class GoodsWizardDialogFragment :
    ResizesibleDialogFragmentCommon,
    ViewPager.IOnPageChangeListener,
    Toolbar.IOnMenuItemClickListener,
    View.IOnClickListener,
    IDialogInterfaceOnKeyListener
  {
    /// <summary>
    /// Bundle keys for state kept across recreation; OnCreateDialog and OnSaveInstanceState use the
    /// same values as literal strings.
    /// </summary>
    private const string NewGoodsKey = "newGoodsKey";
    private const string PagesCountKey = "pagesCountKey";
    private const string CurrentItemKey = "currentItemKey";
    /// <summary>
    /// Integer keys into ContractBundle.Arguments, shared with the page fragments; payments are
    /// also stored there under their (int) InternalType.
    /// </summary>
    private const int PersonalUsesArgKey = 203;
    private const int AggregateTnvedCodeArgKey = 210;
    private const int GoodsArgKey = 100;
    private Toolbar _toolbar;
    private ContractGoodsPagerAdapter _adapter;
    private ViewPager _pager;
    private RobotoTextView _backButton;
    private RobotoTextView _nextButton;
    private IOnExchangeContractDataCallBack _exchangeDataCallBack;
    /// <summary>
    /// Assigned only by SetPage, so it stays null until the first delayed PageSelectRunnable has
    /// run; OnClick and AlertIgnoreQuery dereference it.
    /// </summary>
    private ContractCommonGoodsFragment _currentPage;
    /// <summary>
    /// Page count restored from saved state and passed to the adapter, so a recreated dialog can
    /// match the child fragments it already has.
    /// </summary>
    private int _pagesCount;
    private int _currentItem;
    private bool _isNew;
    /// <summary>
    /// Last accepted pager position; OnPageSelected compares it with the new position to tell a
    /// forward move from a backward one.
    /// </summary>
    private int _lastPos;
    /// <summary>
    /// Set after the first ShowCurrencyCalcDialog, so calculator options are seeded from the
    /// contract only once per dialog instance.
    /// </summary>
    private bool _wasCalcShowed;

    /// <summary>
    /// Below 800 the width is 720; otherwise it is 90% of the value, e.g. 1000 gives 900 and
    /// exactly 800 gives 720.
    /// </summary>
    protected override int GetMaxWidth(float dpi) => dpi < 800.0 ? 720 : Convert.ToInt32(dpi * 0.9);

    public ContractGoodsModel Goods
    {
      get => ContractBundle.Goods;
      set
      {
        // Edits go to a deep clone, so the stored goods stay unchanged until OnClick applies them
        // with ApplyChanges.
        ContractBundle.Goods = value.DeepClone();
        // Goods that the personal wizard hands on are new though their cost and units are typed;
        // only a stored goods has an order number.
        _isNew = value.OrderNumber == 0;
        // When a personal-use list was passed in, the aggregate pay code of its selected entry
        // switches the wizard into aggregate-payment mode.
        object obj;
        if (ContractBundle.Arguments.TryGetValue(PersonalUsesArgKey, out obj))
        {
          PersonalUses personalUses = (PersonalUses) obj;
          _aggregateTnvedCode = ((PersonalUsePriceQualifierModel) personalUses.PersonalUse[personalUses.ValidIndex]).AggregatePayTnvedCode;
        }
        // InitializeCalculation adds entries to the bundle's preference and unit lists, so it runs
        // after ClearGoodsBundle.
        ContractBundle.ClearGoodsBundle();
        InitializeCalculation();
      }
    }

    private GenericCustomsDocument _customsInfoDoc
    {
      get => ContractBundle.CustomsInfoDoc;
      set => ContractBundle.CustomsInfoDoc = value;
    }

    private CustomsPayment _currentPayment
    {
      get => ContractBundle.CurrentPayment;
      set => ContractBundle.CurrentPayment = value;
    }

    /// <summary>
    /// Null when the key is missing; a non-empty value changes the title, hides expert pages,
    /// enables Back on the first page and triggers etPersonalModify on close.
    /// </summary>
    private string _aggregateTnvedCode
    {
      get
      {
        object obj;
        return ContractBundle.Arguments.TryGetValue(AggregateTnvedCodeArgKey, out obj) ? (string) obj : null;
      }
      set => ContractBundle.Arguments[AggregateTnvedCodeArgKey] = value;
    }

    private Preferences _preferences => ContractBundle.Preferences;

    private MeasureUnits _measureUnits => ContractBundle.MeasureUnits;

    public override Dialog OnCreateDialog(Bundle savedInstanceState)
    {
      SetStyle(2, (int) Resource.Style.AppCompatDialogStyleSplitFull);
      // Only restores state on recreation; on a fresh dialog the values set by the Goods setter
      // are kept.
      if (savedInstanceState != null)
      {
        _isNew = savedInstanceState.GetBoolean("newGoodsKey", _isNew);
        _pagesCount = savedInstanceState.GetInt("pagesCountKey", 0);
        _currentItem = savedInstanceState.GetInt("currentItemKey", 0);
      }
      return base.OnCreateDialog(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
    {
      View view = layoutInflater.Inflate(Resource.Layout.dialog_wizard, viewGroup, false);
      _toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
      // Aggregate mode wins over the add/edit choice, which depends on _isNew.
      _toolbar.Title = !string.IsNullOrEmpty(_aggregateTnvedCode) ? "Совокупный платеж" : (_isNew ? "Добавление" : "Изменение") + " товара";
      _toolbar.InflateMenu(Resource.Menu.toolbar_goods_menu);
      _toolbar.SetOnMenuItemClickListener(this);
      _pager = view.FindViewById<ViewPager>(Resource.Id.pager);
      // Only a fresh dialog (null bundle) gets its first page here; after recreation the restored
      // child fragments fill the adapter.
      _adapter = new ContractGoodsPagerAdapter(ChildFragmentManager, _pagesCount);
      _pager.Adapter = _adapter;
      // A high offscreen limit keeps earlier pages alive, so their entered state survives paging
      // back and forth.
      _pager.OffscreenPageLimit = 10;
      if (bundle == null)
        _adapter.AddFragment(new ContractGoodsTnvedFragment());
      // Converts a 4 dp page gap to pixels for the current display density.
      int num = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 4f, Resources.DisplayMetrics);
      _pager.PageMargin = num;
      _pager.CurrentItem = _currentItem;
      _pager.AddOnPageChangeListener(this);
      _backButton = view.FindViewById<RobotoTextView>(Resource.Id.back_button);
      _backButton.SetOnClickListener(this);
      _nextButton = view.FindViewById<RobotoTextView>(Resource.Id.next_button);
      _nextButton.SetOnClickListener(this);
      // SetPage is deferred so the pager can attach the page fragment first; until it runs
      // _currentPage is null.
      _pager.PostDelayed(new PageSelectRunnable(this, _currentItem), 100L);
      return view;
    }

    /// <summary>
    /// Unregisters the exchanger while paused; OnResume registers a fresh delegate.
    /// </summary>
    public override void OnPause()
    {
      base.OnPause();
      _exchangeDataCallBack.OnRemoveExchanger(new ExchangeData(ExchangeData));
    }

    public override void OnResume()
    {
      base.OnResume();
      Dialog.SetOnKeyListener(this);
      // The hosting activity must implement IOnExchangeContractDataCallBack, or this cast throws
      // InvalidCastException.
      _exchangeDataCallBack = (IOnExchangeContractDataCallBack) Activity;
      _exchangeDataCallBack.OnSetExchanger(new ExchangeData(ExchangeData));
    }

    /// <summary>
    /// Reacts only to etHardModify. A null payload drops every page after the second (goods code
    /// and cost) and shows a recalculation toast. A mode payload drops trailing pages until the
    /// last page has that mode. For example, with pages [Tnved, Cost, Rates, PayCodes, InTotal] and
    /// dmRates, PayCodes and InTotal go. The toast appears only when a removed page was something
    /// other than dmInTotal.
    /// </summary>
    private void ExchangeData(ExchangeTypes et, object data)
    {
      if (et != ExchangeTypes.etHardModify)
        return;
      // A null payload with two or fewer pages falls to the else branch and returns there without
      // changes.
      if (data == null && _adapter.Count > 2)
      {
        while (_adapter.Count > 2)
          _adapter.RemoveFragment(_adapter.Count - 1);
        new Handler(Looper.MainLooper).PostDelayed(() => Tools.ShowToast(Activity, "Ставки пересчитаны", 2), 50L);
      }
      else
      {
        if (data == null)
          return;
        GoodsFragmentDialogMode mode = (GoodsFragmentDialogMode) data;
        if (_adapter[_adapter.Count - 1].Mode == mode)
          return;
        bool flag = false;
        while (_adapter[_adapter.Count - 1].Mode != mode)
        {
          flag = flag || _adapter[_adapter.Count - 1].Mode != GoodsFragmentDialogMode.dmInTotal;
          _adapter.RemoveFragment(_adapter.Count - 1);
        }
        if (!flag)
          return;
        if (mode == GoodsFragmentDialogMode.dmRates)
        {
          Tools.ShowToast(Activity, "Изменилась ставка", 2);
          // Clears both pay codes so the pay-code stage picks them again from the newly chosen
          // rate.
          _customsInfoDoc.Goods[0].DutyPaymentCode = _customsInfoDoc.Goods[0].ExcisePaymentCode = null;
        }
        else if (mode == GoodsFragmentDialogMode.dmPreferences)
        {
          Tools.ShowToast(Activity, "Изменились преференции", 2);
        }
        else
        {
          if (mode != GoodsFragmentDialogMode.dmAutoMeasureUnits && mode != GoodsFragmentDialogMode.dmMeasureUnits)
            return;
          Tools.ShowToast(Activity, "Изменилась основа начисления", 2);
        }
      }
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
      base.OnSaveInstanceState(outState);
      outState.PutBoolean("newGoodsKey", _isNew);
      // Stores the live page count and position, which OnCreateDialog restores into _pagesCount
      // and _currentItem.
      outState.PutInt("pagesCountKey", _adapter.Count);
      outState.PutInt("currentItemKey", _pager.CurrentItem);
    }

    public override void OnDismiss(IDialogInterface dialog)
    {
      // CheckIsPersonal and the back button set _aggregateTnvedCode to null before dismissing, so
      // this notification is not sent a second time on those paths.
      if (!string.IsNullOrEmpty(_aggregateTnvedCode))
        _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, null);
      base.OnDismiss(dialog);
    }

    /// <summary>
    /// Always returns true, so the toolbar treats every item click as handled; Close dismisses only
    /// when no confirmation was shown.
    /// </summary>
    public bool OnMenuItemClick(IMenuItem item)
    {
      if (item.ItemId == Resource.Id.action_calculator)
        ShowCurrencyCalcDialog();
      else if (item.ItemId == Resource.Id.action_close && !AlertIgnoreQuery())
        Dismiss();
      return true;
    }

    /// <summary>
    /// Sends etPersonalModify once and clears the aggregate code, which also stops OnDismiss from
    /// sending it again.
    /// </summary>
    private void CheckIsPersonal()
    {
      if (string.IsNullOrEmpty(_aggregateTnvedCode))
        return;
      _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, null);
      _aggregateTnvedCode = null;
    }

    /// <summary>
    /// Returns true when a confirmation was shown and the caller must not close. No question is
    /// asked for unmodified goods or on pages whose Mode orders at or before dmRates, which relies
    /// on the enum's ordering.
    /// </summary>
    private bool AlertIgnoreQuery()
    {
      if (!Goods.Modified || _currentPage.Mode <= GoodsFragmentDialogMode.dmRates)
      {
        CheckIsPersonal();
        return false;
      }
      AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
      builder.SetIconAttribute(16843605);
      builder.SetTitle(Resource.String.app_warning);
      builder.SetMessage("Закрыть товар без изменений?");
      // Yes also notifies about personal changes before closing; No leaves the wizard open.
      builder.SetPositiveButton(Resource.String.app_yes, (a, b) =>
      {
        CheckIsPersonal();
        Dismiss();
      });
      builder.SetNegativeButton(Resource.String.app_no, (a, b) => { });
      builder.Create()?.Show();
      return true;
    }

    public void OnClick(View v)
    {
      // Clearing IsActive blocks repeated taps until the delayed SetPage activates the next page.
      if (v.Id == Resource.Id.next_button && _currentPage.IsValid(false) && _currentPage.IsActive)
      {
        _currentPage.IsActive = false;
        if (_currentPage.Mode == GoodsFragmentDialogMode.dmPayments)
        {
          if (Goods.Modified)
          {
            ContractGoodsModel contractGoodsModel;
            // Existing goods are found by order number in the owner's list. New goods drop a
            // single empty placeholder item first, then take the order number that New() assigns.
            if (!_isNew)
            {
              contractGoodsModel = Goods.Owner.ContractGoods.First(x => x.OrderNumber == Goods.OrderNumber);
            }
            else
            {
              if (Goods.Owner.ContractGoods.IsEmpty() && Goods.Owner.ContractGoods.Count == 1)
                Goods.Owner.ContractGoods.RemoveAt(0);
              contractGoodsModel = Goods.Owner.ContractGoods.New();
              Goods.OrderNumber = contractGoodsModel.OrderNumber;
            }
            contractGoodsModel.ApplyChanges(Goods);
            // Modified is checked again after ApplyChanges. Goods other than the first recalculate
            // customs dues from the first goods, then paid payments are recalculated.
            if (Goods.Modified)
            {
              if (contractGoodsModel.OrderNumber > 1)
                contractGoodsModel.Owner.CalculateCustomsDues(contractGoodsModel.Owner.ContractGoods[0]);
              contractGoodsModel.Owner.CalculatePayPaids();
            }
            // The notification carries the order number only for new goods, so the receiver can
            // tell an insert from an update.
            int? data = _isNew ? Goods.OrderNumber : (int?) null;
            _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, data);
          }
          // Clears ShouldReCalc on the stored item even when nothing was modified.
          Goods.Owner.ContractGoods.First(x => x.OrderNumber == Goods.OrderNumber).ShouldReCalc = false;
          if (!string.IsNullOrEmpty(_aggregateTnvedCode))
          {
            _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, null);
            _aggregateTnvedCode = null;
          }
          Dismiss();
        }
        else
        {
          // A new page is appended only at the end; otherwise the page already ahead is reused as
          // built earlier.
          if (_pager.CurrentItem == _adapter.Count - 1)
            _adapter.AddFragment(CreateNextTabFragment());
          _pager.CurrentItem = _pager.CurrentItem + 1;
        }
      }
      else if (v.Id == Resource.Id.back_button)
      {
        // Going back needs the page to be active, the same guard Next uses against double taps.
        if (_pager.CurrentItem > 0 && _currentPage.IsActive)
        {
          _currentPage.IsActive = false;
          _pager.CurrentItem = _pager.CurrentItem - 1;
        }
        else if (_pager.CurrentItem == 0 && !string.IsNullOrEmpty(_aggregateTnvedCode))
        {
          // Clearing the code first keeps OnDismiss from sending etPersonalModify on this path.
          _aggregateTnvedCode = null;
          Dismiss();
        }
      }
    }

    /// <summary>
    /// Acts only on key-up of Back, so one press asks once. Returning true consumes the key while
    /// the question is open; false lets the dialog close normally.
    /// </summary>
    public bool OnKey(IDialogInterface dialog, Keycode keyCode, KeyEvent e) => keyCode == Keycode.Back && e.Action == KeyEventActions.Up && AlertIgnoreQuery();

    /// <summary>
    /// Warranties count only with the expert option on and outside aggregate mode, recycling only
    /// with its option on, and every other payment type always.
    /// </summary>
    private bool IsPaymentOn(PaymentType pt) => pt == PaymentType.ptWarranties ? Options.ExpertCalculateCalcWarranties && string.IsNullOrEmpty(_aggregateTnvedCode) : pt != PaymentType.ptRecycling || Options.ExpertCalculateRecyclingDeposit;

    /// <summary>An enabled payment of several rates, none of whose bounds the goods meet, offers a rate choice.</summary>
    private bool OffersRateChoice(CustomsPayment x) => x.Rates.Count > 1 && !x.Rates.Any(r => r.BoundsMet) && IsPaymentOn(x.InternalType);

    /// <summary>
    /// Walks fixed stages in order: rate choices, pay codes, preferences, units, total, payments.
    /// The current Mode decides the first stage entered, and each stage either returns its page or
    /// falls through to the next. Any path that returns nothing earlier ends at the total page.
    /// </summary>
    private ContractCommonGoodsFragment CreateNextTabFragment()
    {
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmGoods)
        return new ContractGoodsCostFragment();
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmCustomsCost)
      {
        // The customs document is rebuilt from the goods each time the cost page is left, so
        // choices made after that point are made again.
        _customsInfoDoc = new GenericCustomsDocument();
        CustomsGoodsInfo.CreateCustomsPrecalculateInfo(_customsInfoDoc, Goods);
        // Opens the rate-choice chain with the first enabled payment offering more than one rate,
        // unless the goods meet the bounds of one (a car's excise band, taken with no choice).
        // A null result means no rate page at all, and execution falls through to the pay-code,
        // preference and unit checks below.
        _currentPayment = _customsInfoDoc.Goods[0].Payments.FirstOrDefault(OffersRateChoice);
        if (_currentPayment != null)
        {
          // For unmodified stored goods with no chosen rate, the first empty rate is preselected;
          // FindIndex yields -1 when none is empty.
          if (!_isNew && !Goods.Modified && _currentPayment.ValidRate < 0)
            _currentPayment.ValidRate = _currentPayment.Rates.FindIndex(x => x.Empty);
          // Stores the payment under its type key so the select page, given that key, reads the
          // same object.
          ContractBundle.Arguments[(int) _currentPayment.InternalType] = _currentPayment;
          return new ContractGoodsSelectRateFragment(0, (int) _currentPayment.InternalType);
        }
      }
      // Continues the rate chain after the payment just shown, using InternalType ordering.
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmRates && _currentPayment != null)
      {
        _currentPayment = _customsInfoDoc.Goods[0].Payments.FirstOrDefault(x => x.InternalType > _currentPayment.InternalType && OffersRateChoice(x));
        if (_currentPayment != null)
        {
          if (!_isNew && !Goods.Modified && _currentPayment.ValidRate < 0)
            _currentPayment.ValidRate = _currentPayment.Rates.FindIndex(x => x.Empty);
          ContractBundle.Arguments[(int) _currentPayment.InternalType] = _currentPayment;
          return new ContractGoodsSelectRateFragment(0, (int) _currentPayment.InternalType);
        }
      }
      // Looks for a duty or excise whose chosen rate carries several comma-separated codes. This
      // assumes ValidRate indexes a real rate.
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmCustomsCost || _currentPage.Mode == GoodsFragmentDialogMode.dmRates)
      {
        _currentPayment = _customsInfoDoc.Goods[0].Payments.FirstOrDefault(x => x.Rates.Count > 0 && (x.InternalType == PaymentType.ptDuty || x.InternalType == PaymentType.ptExcise) && !x.Rates[x.ValidRate].Empty && x.Rates[x.ValidRate].Code.Contains(','));
        if (_currentPayment != null)
        {
          // Only expert mode outside aggregate mode shows a code page; otherwise the first code is
          // taken, e.g. "A,B" yields "A".
          if (Options.CalculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode) && string.IsNullOrEmpty(_aggregateTnvedCode))
          {
            ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
            ContractBundle.Arguments[(int) _currentPayment.InternalType] = _currentPayment;
            return new ContractGoodsExpertPayCodeFragment(0, (int) _currentPayment.InternalType);
          }
          if (_currentPayment.InternalType == PaymentType.ptDuty)
            _customsInfoDoc.Goods[0].DutyPaymentCode = _currentPayment.Rates[_currentPayment.ValidRate].Code.Split(',')[0];
          else
            _customsInfoDoc.Goods[0].ExcisePaymentCode = _currentPayment.Rates[_currentPayment.ValidRate].Code.Split(',')[0];
        }
      }
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmPayCodes && _currentPayment != null)
      {
        // Continues the pay-code chain after the payment just shown, using the ordering of
        // InternalType, so the duty and the excise each get at most one page when their rate has
        // several codes. When none is left, _currentPayment stays null and later checks skip the
        // chain.
        _currentPayment = _customsInfoDoc.Goods[0].Payments.FirstOrDefault(x => x.Rates.Count > 0 && x.InternalType > _currentPayment.InternalType && (x.InternalType == PaymentType.ptDuty || x.InternalType == PaymentType.ptExcise) && IsPaymentOn(x.InternalType) && !x.Rates[x.ValidRate].Empty && x.Rates[x.ValidRate].Code.Contains(','));
        if (_currentPayment != null)
        {
          if (Options.CalculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode) && string.IsNullOrEmpty(_aggregateTnvedCode))
          {
            ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
            ContractBundle.Arguments[(int) _currentPayment.InternalType] = _currentPayment;
            return new ContractGoodsExpertPayCodeFragment(0, (int) _currentPayment.InternalType);
          }
          if (_currentPayment.InternalType == PaymentType.ptDuty)
            _customsInfoDoc.Goods[0].DutyPaymentCode = _currentPayment.Rates[_currentPayment.ValidRate].Code.Split(',')[0];
          else
            _customsInfoDoc.Goods[0].ExcisePaymentCode = _currentPayment.Rates[_currentPayment.ValidRate].Code.Split(',')[0];
        }
      }
      // Preferences apply only to imports outside payment-free customs modes. In expert
      // non-aggregate mode PreferencesStudy rebuilds the list, and a page is shown if it is
      // non-empty. Otherwise the document's preferences are copied to the goods.
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmCustomsCost || _currentPage.Mode == GoodsFragmentDialogMode.dmRates || _currentPage.Mode == GoodsFragmentDialogMode.dmPayCodes)
      {
        if (CustomsRuleLibrary.IsImport(_customsInfoDoc.Direction) && !CustomsRuleLibrary.PaymentsFreeMode(_customsInfoDoc.CustomsMode, _customsInfoDoc.Date))
        {
          if (Options.CalculatePayments.HasFlag(CalculatePaymentsFlags.pfExpertMode) && string.IsNullOrEmpty(_aggregateTnvedCode))
          {
            PreferencesStudy();
            if (_preferences.Count > 0)
            {
              ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
              return new ContractGoodsExpertPreferencesFragment(0);
            }
          }
          Goods.Preferences = _customsInfoDoc.Goods[0].Preferences;
        }
      }
      // Entered from every earlier stage once no page was returned. MeasureUnitsStudy first lists
      // the units the chosen rates need.
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmCustomsCost || _currentPage.Mode == GoodsFragmentDialogMode.dmRates || _currentPage.Mode == GoodsFragmentDialogMode.dmPayCodes || _currentPage.Mode == GoodsFragmentDialogMode.dmPreferences)
      {
        MeasureUnitsStudy();
        if (_measureUnits.Count > 0)
        {
          // Car codes get the car units page unless aggregate mode needs only pieces. That page
          // always has a pieces unit, added or set to 1 when missing or empty.
          if (CustomsRuleLibrary.IsCarCode(Goods.GoodsCode, false))
          {
            if (string.IsNullOrEmpty(_aggregateTnvedCode) || _measureUnits.Count > 1 || _measureUnits[0].Code != CustomsRuleTypes.PCUnitCode)
            {
              if (_measureUnits[CustomsRuleTypes.PCUnitCode] == null)
                _measureUnits.Add(new MeasureUnit {Code = CustomsRuleTypes.PCUnitCode, Name = "шт", Value = 1.0});
              else if (_measureUnits[CustomsRuleTypes.PCUnitCode].Value.Empty())
                _measureUnits[CustomsRuleTypes.PCUnitCode].Value = 1.0;
              ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
              return new ContractGoodsCarsUnitsFragment();
            }
          }
          // In aggregate mode with pieces as the only unit, one piece is filled in on both the
          // document and the goods and no page is shown.
          if (!string.IsNullOrEmpty(_aggregateTnvedCode) && _measureUnits.Count == 1 && _measureUnits[0].Code == CustomsRuleTypes.PCUnitCode)
          {
            _measureUnits[0].Value = 1.0;
            _customsInfoDoc.Goods[0].AddUnitAmount.Code = CustomsRuleTypes.PCUnitCode;
            _customsInfoDoc.Goods[0].AddUnitAmount.Amount = 1.0;
            Goods.AdditionalUnitCode = CustomsRuleTypes.PCUnitCode;
            Goods.AdditionalUnitAmount = 1.0;
          }
          else
          {
            ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
            return new ContractGoodsCommonUnitsFragment();
          }
        }
      }
      // Leaving the total page calculates the document's payments and copies them to the goods.
      // The first goods, by order number 1 or as a new item in an empty list, also recalculates
      // customs dues.
      if (_currentPage.Mode == GoodsFragmentDialogMode.dmInTotal)
      {
        _customsInfoDoc.CalculatePayments(0);
        Goods.ClonePayments(_customsInfoDoc.Goods[0]);
        if (Goods.OrderNumber == 1 || _isNew && Goods.Owner.ContractGoods.IsEmpty())
          Goods.Owner.CalculateCustomsDues(Goods);
        return new ContractGoodsPaymentsFragment();
      }
      ContractBundle.Arguments[GoodsArgKey] = _customsInfoDoc.Goods[0];
      return new ContractGoodsTotalFragment();
    }

    /// <summary>
    /// Rebuilds user choices from stored goods. Preferences are read only for imports, with duty,
    /// excise and VAT parts at positions that depend on WidePreferenceDate, each marked preferred
    /// when its part equals one of two listed codes. Units are added in this order: weight,
    /// additional unit, then the two different units, each only when its amount or code is set.
    /// </summary>
    private void InitializeCalculation()
    {
      if (Goods.IsEmpty())
        return;
      if (!string.IsNullOrEmpty(Goods.Preferences) && CustomsRuleLibrary.IsImport(Goods.Owner.Direction))
      {
        bool flag = CustomsRuleLibrary.WidePreferenceDate(Goods.Owner.ContractDate);
        string str = flag ? CommonUtil.Substring(Goods.Preferences, 2, 2) : CommonUtil.Substring(Goods.Preferences, 1, 1);
        _preferences.Add(new Preference {PayType = PaymentType.ptDuty, IsPreference = str == "ПИ" || str == "А"});
        string pref1 = CommonUtil.Substring(Goods.Preferences, flag ? 4 : 2, 1);
        _preferences.Add(new Preference {PayType = PaymentType.ptExcise, IsPreference = pref1 == "И" || pref1 == "А"});
        string pref2 = flag ? CommonUtil.Substring(Goods.Preferences, 5, 2) : CommonUtil.Substring(Goods.Preferences, 3, 1);
        _preferences.Add(new Preference {PayType = PaymentType.ptVAT, IsPreference = pref2 == "НИ" || pref2 == "А"});
      }
      // Net weight is preferred over gross weight for the kilogram value.
      if (!Goods.NetWeight.Empty() || !Goods.GrossWeight.Empty())
        _measureUnits.Add(new MeasureUnit
        {
          Code = CustomsRuleTypes.KGUnitCode,
          Name = CodeUnitToShortString(CustomsRuleTypes.KGUnitCode),
          Value = !Goods.NetWeight.Empty() ? Goods.NetWeight : Goods.GrossWeight
        });
      if (!Goods.AdditionalUnitAmount.Empty() || !string.IsNullOrEmpty(Goods.AdditionalUnitCode))
        _measureUnits.Add(new MeasureUnit()
        {
          Code = Goods.AdditionalUnitCode,
          Name = CodeUnitToShortString(Goods.AdditionalUnitCode),
          Value = Goods.AdditionalUnitAmount
        });
      if (!Goods.DifferentUnitAmount1.Empty() || !string.IsNullOrEmpty(Goods.DifferentUnitCode1))
        _measureUnits.Add(new MeasureUnit()
        {
          Code = Goods.DifferentUnitCode1,
          Name = CodeUnitToShortString(Goods.DifferentUnitCode1),
          Value = Goods.DifferentUnitAmount1
        });
      // Returns early when the second different unit is unset, which is the last step.
      if (Goods.DifferentUnitAmount2.Empty() && string.IsNullOrEmpty(Goods.DifferentUnitCode2))
        return;
      _measureUnits.Add(new MeasureUnit()
      {
        Code = Goods.DifferentUnitCode2,
        Name = CodeUnitToShortString(Goods.DifferentUnitCode2),
        Value = Goods.DifferentUnitAmount2
      });
    }

    /// <summary>
    /// Collects what one rate needs and ignores empty rate values. Duty, excise and VAT each add at
    /// most one preference, but an imputed payment adds one only if the user chose it. A rate's
    /// unit is added once, with no value, except for imputed duty, excise or VAT when the
    /// imputation option is off or aggregate mode is on.
    /// </summary>
    private void CheckRate(PaymentType payType, bool imputation, Rate rate, Preferences tmpPrefs, MeasureUnits tmpUnits)
    {
      // A payment type missing from the user's list counts as not preferred.
      bool IsUserPreference()
      {
        Preference preference = _preferences[payType];
        return preference != null && preference.IsPreference;
      }

      if (rate.RateValue.Empty())
        return;
      if (tmpPrefs != null && (payType == PaymentType.ptDuty || payType == PaymentType.ptExcise || payType == PaymentType.ptVAT) && ((!imputation || IsUserPreference()) && tmpPrefs[payType] == null))
        tmpPrefs.Add(new Preference {PayType = payType});
      if (tmpUnits == null || string.IsNullOrEmpty(rate.UnitCode) || tmpUnits[rate.UnitCode] != null || ((payType == PaymentType.ptDuty || payType == PaymentType.ptExcise || payType == PaymentType.ptVAT) && imputation && (!Options.ExpertCalculateImputation || !string.IsNullOrEmpty(_aggregateTnvedCode))))
        return;
      tmpUnits.Add(new MeasureUnit {Code = rate.UnitCode, Name = CodeUnitToShortString(rate.UnitCode)});
    }

    /// <summary>
    /// Builds preferences from the chosen rate of each payment and resets an out-of-range ValidRate
    /// to 0. User flags are kept for types still present, and the bundle list is replaced, so
    /// preferences no longer needed disappear.
    /// </summary>
    private void PreferencesStudy()
    {
      Preferences preferences = new Preferences();
      foreach (CustomsPayment payment in _customsInfoDoc.Goods[0].Payments)
      {
        if (payment.Rates.Count > 0)
        {
          if (payment.ValidRate >= payment.Rates.Count)
            payment.ValidRate = 0;
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].Rate, preferences, null);
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].AltRate, preferences, null);
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].AddRate, preferences, null);
        }
      }
      foreach (Preference preference in _preferences)
      {
        Preference pr = preference;
        int index = preferences.FindIndex(x => x.PayType == pr.PayType);
        if (index >= 0)
          preferences[index].IsPreference = pr.IsPreference;
      }
      _preferences.Clear();
      _preferences.AddRange(preferences);
    }

    /// <summary>
    /// Builds the unit list the chosen rates need. Kilograms go first, then the goods' additional
    /// unit. Values are carried over from the user's list by code, and the bundle list is then
    /// replaced.
    /// </summary>
    private void MeasureUnitsStudy()
    {
      MeasureUnits measureUnits = new MeasureUnits();
      foreach (CustomsPayment payment in _customsInfoDoc.Goods[0].Payments)
      {
        if (payment.Rates.Count > 0)
        {
          if (payment.ValidRate >= payment.Rates.Count)
            payment.ValidRate = 0;
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].Rate, null, measureUnits);
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].AltRate, null, measureUnits);
          CheckRate(payment.InternalType, payment.Imputation, payment.Rates[payment.ValidRate].AddRate, null, measureUnits);
        }
      }
      // For cars whose user list has pieces, pieces are added when other units are needed but
      // pieces are not.
      if (CustomsRuleLibrary.IsCarCode(_customsInfoDoc.Goods[0].GoodsCode, false) && _measureUnits[CustomsRuleTypes.PCUnitCode] != null && measureUnits.Count > 0 && measureUnits[CustomsRuleTypes.PCUnitCode] == null)
        measureUnits.Add(new MeasureUnit {Code = CustomsRuleTypes.PCUnitCode, Name = "шт"});
      int index1 = 0;
      int index2 = measureUnits.FindIndex(x => x.Code == CustomsRuleTypes.KGUnitCode);
      if (index2 >= 0)
      {
        if (index2 > 0)
        {
          MeasureUnit measureUnit = measureUnits[index2];
          measureUnits.RemoveAt(index2);
          measureUnits.Insert(0, measureUnit);
        }
        ++index1;
      }
      if (!string.IsNullOrEmpty(Goods.AdditionalUnitCode))
      {
        int index3 = measureUnits.FindIndex(x => x.Code == Goods.AdditionalUnitCode);
        // Moves the additional unit forward only when it sits after its slot; -1 or an already
        // placed unit stays as is.
        if (index3 > index1)
        {
          MeasureUnit measureUnit = measureUnits[index3];
          measureUnits.RemoveAt(index3);
          measureUnits.Insert(index1, measureUnit);
        }
      }
      foreach (MeasureUnit measureUnit1 in _measureUnits)
      {
        MeasureUnit mu = measureUnit1;
        int index3 = measureUnits.FindIndex(x => x.Code == mu.Code);
        if (index3 >= 0)
        {
          measureUnits[index3].Value = mu.Value;
        }
        else
        {
          // A kilogram value fills a needed tonne unit, e.g. 2500 kg gives 2.5.
          if (mu.Code == CustomsRuleTypes.KGUnitCode && (index3 = measureUnits.FindIndex(x => x.Code == CustomsRuleTypes.TNUnitCode)) >= 0)
          {
            measureUnits[index3].Value = mu.Value / 1000.0;
            continue;
          }
          // For cars, an entered horsepower or kilowatt value takes over whichever power unit the
          // rates need, replacing its code, name and value.
          if (CustomsRuleLibrary.IsCarCode(_customsInfoDoc.Goods[0].GoodsCode, false) && (CustomsRuleTypes.HPUnitCode + "|" + CustomsRuleTypes.KWUnitCode).IndexOf(mu.Code, StringComparison.Ordinal) >= 0 && (index3 = measureUnits.FindIndex(x => (CustomsRuleTypes.HPUnitCode + "|" + CustomsRuleTypes.KWUnitCode).IndexOf(x.Code, StringComparison.Ordinal) >= 0)) >= 0)
          {
            measureUnits[index3].Code = mu.Code;
            measureUnits[index3].Name = mu.Name;
            measureUnits[index3].Value = mu.Value;
          }
        }
      }
      _measureUnits.Clear();
      _measureUnits.AddRange(measureUnits);
    }

    /// <summary>
    /// Unit names depend on the contract date.
    /// </summary>
    private string CodeUnitToShortString(string code) => CustomsRuleLibrary.CodeUnitToShortString(code, false, Goods.Owner.ContractDate);

    /// <summary>
    /// The first open seeds the calculator with the contract date and currency. A Russian target
    /// currency gets a US source and its sum capped at 1e8, and any other target gets a Russian
    /// source. Later opens keep what the user changed.
    /// </summary>
    private void ShowCurrencyCalcDialog()
    {
      if (!_wasCalcShowed)
      {
        Options.CurrencyCalcDate = Goods.Owner.ContractDate;
        Options.CurrencyCalcTo = Goods.Owner.CurrencyAlpha;
        if (CustomsRuleLibrary.RusCurrency(Options.CurrencyCalcTo))
        {
          Options.CurrencyCalcFrom = CustomsRuleTypes.USACurrencyCode_A;
          if (Options.CurrencyCalcSum > 1E+08)
            Options.CurrencyCalcSum = 1E+08;
        }
        else
          Options.CurrencyCalcFrom = CustomsRuleTypes.RusCurrencyCode_A;
        _wasCalcShowed = true;
      }
      new CurrencyCalculatorDialogFragment().Show(ParentFragmentManager, CommonConstants.CurrencyCalcDialogTag);
    }

    public void OnPageScrollStateChanged(int state)
    {
    }

    public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
    {
    }

    /// <summary>
    /// A forward move away from a page that fails IsValid(true) is normally undone by returning to
    /// _lastPos. When _lastPos is the last page, a page is appended and the pager steps on instead.
    /// Accepted moves schedule SetPage and record the position.
    /// </summary>
    public void OnPageSelected(int position)
    {
      if (_lastPos < position && !_currentPage.IsValid(true))
      {
        if (_lastPos == _adapter.Count - 1)
        {
          _adapter.AddFragment(CreateNextTabFragment());
          _pager.CurrentItem = _pager.CurrentItem + 1;
        }
        else
          _pager.SetCurrentItem(_lastPos, true);
      }
      else
      {
        _pager.PostDelayed(new PageSelectRunnable(this, position), 100L);
        _lastPos = position;
      }
    }

    /// <summary>
    /// Styles Back by state, using the Context overload before API 23, then applies the Roboto
    /// typeface after the style.
    /// </summary>
    private void ChangeBackButtonEnabled(bool isEnabled)
    {
      _backButton.Enabled = isEnabled;
      if (isEnabled)
      {
        if ((int) Build.VERSION.SdkInt < 23)
          _backButton.SetTextAppearance(Activity, Resource.Style.app_maincolor_text_style);
        else
          _backButton.SetTextAppearance(Resource.Style.app_maincolor_text_style);
      }
      else if ((int) Build.VERSION.SdkInt < 23)
        _backButton.SetTextAppearance(Activity, Resource.Style.app_lightaccentcolor_text_style);
      else
        _backButton.SetTextAppearance(Resource.Style.app_lightaccentcolor_text_style);
      _backButton.Typeface = _backButton.GetRoboto(11);
    }

    /// <summary>
    /// The payments page is the last, so its Next button reads Finish.
    /// </summary>
    private void ChangeNextButtonText(bool isFinished) => _nextButton.Text = !isFinished ? GetString(Resource.String.app_next) : GetString(Resource.String.app_finish);

    /// <summary>
    /// Back is enabled on the first page only in aggregate mode, where it dismisses. Deactivating
    /// the old page before activating the new one leaves exactly one page accepting Next and Back.
    /// </summary>
    private void SetPage(int position)
    {
      ChangeBackButtonEnabled(position > 0 || !string.IsNullOrEmpty(_aggregateTnvedCode));
      ChangeNextButtonText(_adapter[position].Mode == GoodsFragmentDialogMode.dmPayments);
      if (_currentPage != null)
        _currentPage.IsActive = false;
      _currentPage = _adapter[position];
      _currentPage.IsActive = true;
    }

    /// <summary>
    /// Java runnable that carries the position for the deferred SetPage call posted to the pager.
    /// </summary>
    private class PageSelectRunnable : Java.Lang.Object,
      Java.Lang.IRunnable
    {
      private readonly GoodsWizardDialogFragment _owner;
      private readonly int _position;

      public PageSelectRunnable(GoodsWizardDialogFragment owner, int position)
      {
        _owner = owner;
        _position = position;
      }

      public void Run() => _owner.SetPage(_position);
    }
  }
}
