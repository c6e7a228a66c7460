/*
 * Runs a step-by-step dialog for adding or editing one item of goods for personal use. Each press
 * of Next asks the visible page to validate, then builds the following page from the choice just
 * made, walking the reference tables in ContractBundle.PersonalUses through selection pages, a car
 * date or measure-unit page, a totals page and a payments page. The Goods setter copies the goods
 * into ContractBundle and loads the first table, so the wizard reads everything through that
 * shared bundle. The pages, the table index _currentPU and the shared measure-unit list move
 * together. When the host activity reports that an earlier choice changed, trailing pages are
 * dropped and the index is rolled back; finishing writes the copy back into the owner's goods list
 * and closes the dialog.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Util;

using AndroidX.ViewPager.Widget;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;

namespace ru.meldenix.customs.handbook.Fragments
{
	/// <summary>
	/// Implements the page-change, toolbar-menu and click listeners itself, so all navigation
	/// decisions pass through this one object.
	/// </summary>
	public class PersonalWizardDialogFragment : ResizesibleDialogFragmentCommon, ViewPager.IOnPageChangeListener, AndroidX.AppCompat.Widget.Toolbar.IOnMenuItemClickListener, Android.Views.View.IOnClickListener
	{
		/// <summary>
		/// Bundle keys under which OnSaveInstanceState stores the wizard state that OnCreateDialog
		/// reads back after recreation.
		/// </summary>
		private const string NewGoodsKey = "newGoodsKey";
		private const string PagesCountKey = "pagesCountKey";
		private const string PersonalUseKey = "personalUseKey";
		private const string CurrentItemKey = "currentItemKey";

		private AndroidX.AppCompat.Widget.Toolbar _toolbar;
		private PersonalGoodsPagerAdapter _adapter;
		private ViewPager _pager;
		private RobotoTextView _backButton;
		private RobotoTextView _nextButton;
		private IOnExchangeContractDataCallBack _exchangeDataCallBack;
		/// <summary>
		/// Page the wizard treats as active; assigned only in SetPage, so it stays null until the
		/// first delayed PageSelectRunnable has run.
		/// </summary>
		private ContractCommonGoodsFragment _currentPage;
		private int _pagesCount;
		private int _currentItem;
		/// <summary>
		/// Index of the reference table the selection pages have reached; CreateNextTabFragment
		/// moves it forward and ExchangeData moves it back as pages are removed.
		/// </summary>
		private PersonalNsiTableTypes _currentPU;
		private bool _isNew;
		/// <summary>
		/// Last position accepted by OnPageSelected; ExchangeData compares it with the last page
		/// index to decide how far to trim.
		/// </summary>
		private int _lastPos;
		/// <summary>
		/// Limits the calculator presets in ShowCurrencyCalcDialog to the first opening.
		/// </summary>
		private bool _wasCalcShowed;

		/// <summary>
		/// Width cap: 720 when the value is below 800, otherwise 90 percent of it, so 1000 gives
		/// 900.
		/// </summary>
		protected override int GetMaxWidth(float dpi)
		{
			return (Convert.ToInt32(dpi < 800 ? 720F : dpi * 0.9));
		}

		public ContractGoodsModel Goods
		{
			get { return ContractBundle.PersonalGoods; }
			set
			{
				// The wizard works on the copy returned by DeepClone; the entry in the owner's
				// list changes only later, through ApplyChanges in OnClick.
				ContractBundle.PersonalGoods = value.DeepClone();

				// Empty incoming goods means add mode, which sets the toolbar title and makes
				// finishing create a new list entry.
				_isNew = value.IsEmpty();
				ContractBundle.ClearGoodsBundle();

				// Must follow the copy and _isNew, because InitializeCalculation reads both.
				InitializeCalculation();
			}
		}
		private PersonalUses[] _personalUses
		{
			get { return (ContractBundle.PersonalUses); }
		}
		private MeasureUnits _measureUnits
		{
			get { return (ContractBundle.MeasureUnits); }
		}

		public PersonalWizardDialogFragment() : base() { }

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			SetStyle(StyleNoFrame, Resource.Style.DialogNoActionBarFullScreenTheme);

			// After recreation the wizard state comes from the saved bundle; the table index was
			// stored as an int and is cast back.
			if (savedInstanceState != null)
			{
				_isNew = savedInstanceState.GetBoolean(NewGoodsKey, _isNew);
				_pagesCount = savedInstanceState.GetInt(PagesCountKey, 0);
				_currentPU = (PersonalNsiTableTypes) savedInstanceState.GetInt(PersonalUseKey, 0);
				_currentItem = savedInstanceState.GetInt(CurrentItemKey, 0);
			}

			return (base.OnCreateDialog(savedInstanceState));
		}
		public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = layoutInflater.Inflate(Resource.Layout.personal_wizard, viewGroup, false);

			_toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
			_toolbar.Title = (_isNew ? "Добавление" : "Изменение") + " товара";
			_toolbar.InflateMenu(Resource.Menu.personal_wizard_menu);
			_toolbar.SetOnMenuItemClickListener(this);

			_pager = view.FindViewById<ViewPager>(Resource.Id.pager);
			// The saved page count goes to the adapter, and a first selection page is added only
			// on a fresh start with no saved bundle.
			_adapter = new PersonalGoodsPagerAdapter(ChildFragmentManager, _pagesCount);
			_pager.Adapter = _adapter;
			_pager.OffscreenPageLimit = 6; // Чтобы сохранить состояние CurrentDutyRule последней страницы и перенести данные между календарями (NullReferenceException)

			if (bundle == null) _adapter.AddFragment(new PersonalGoodsSelectFragment(_currentPU));

			var pageMargin = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, Resources.DisplayMetrics);
			_pager.PageMargin = pageMargin;
			// The saved page is restored before the listener is attached, so this restore does not
			// pass through OnPageSelected.
			_pager.CurrentItem = _currentItem;
			_pager.AddOnPageChangeListener(this);

			_backButton = view.FindViewById<RobotoTextView>(Resource.Id.backView);
			_backButton.SetOnClickListener(this);
			_nextButton = view.FindViewById<RobotoTextView>(Resource.Id.nextView);
			_nextButton.SetOnClickListener(this);

			// SetPage is deferred 100 ms through the pager's queue rather than called here; it
			// activates the page and sets up both buttons.
			_pager.PostDelayed(new PageSelectRunnable(this, _currentItem), 100);

			return (view);
		}

		public override void OnPause()
		{
			base.OnPause();

			// A fresh delegate is passed; in C# it compares equal to the one registered in
			// OnResume, since both bind the same method and instance.
			_exchangeDataCallBack.OnRemoveExchanger(new ExchangeData(ExchangeData));
		}
		public override void OnResume()
		{
			base.OnResume();

			// The host activity must implement IOnExchangeContractDataCallBack, or this cast
			// throws InvalidCastException.
			_exchangeDataCallBack = (IOnExchangeContractDataCallBack) Activity;
			_exchangeDataCallBack.OnSetExchanger(new ExchangeData(ExchangeData));
		}
		/// <summary>
		/// Handles etPersonalModify only: null data closes the dialog; otherwise data is the mode
		/// of the page whose input changed, and pages after it are dropped.
		/// </summary>
		private void ExchangeData(ExchangeTypes et, object data)
		{
			if (et == ExchangeTypes.etPersonalModify)
			{
				if (data == null) Dismiss();
				else
				{
					var mode = (GoodsFragmentDialogMode) data;
					var lastMode = ((ContractCommonGoodsFragment) _adapter[_adapter.Count - 1]).Mode;

					// Nothing to trim when the last page already has that mode and, for selection
					// pages, the change came from the last page.
					if ((lastMode == mode) &&
						((mode != GoodsFragmentDialogMode.dmGoods) || (_lastPos >= (_adapter.Count - 1)))) return;

					// Removes pages from the end until the last one has the reported mode and, for
					// dmGoods, is the page at _lastPos. Example: pages Select, Select, Select,
					// Units with _lastPos 1 and mode dmGoods drop Units, then the third Select,
					// leaving two pages.
					while ((lastMode != mode) ||
							((mode == GoodsFragmentDialogMode.dmGoods) && (_lastPos < (_adapter.Count - 1))))
					{
						_adapter.RemoveFragment(_adapter.Count - 1);

						if (lastMode == GoodsFragmentDialogMode.dmGoods)
							_personalUses[(int) (_currentPU--)].ValidId = 0;

						lastMode = ((ContractCommonGoodsFragment) _adapter[_adapter.Count - 1]).Mode;
					}

					if (mode == GoodsFragmentDialogMode.dmGoods) Tools.ShowToast(Activity, "Изменился выбор товара", 2);
					else if (mode == GoodsFragmentDialogMode.dmAutoMeasureUnits) Tools.ShowToast(Activity, "Изменился возраст автомобиля", 2);
				}
			}
		}
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutBoolean(NewGoodsKey, _isNew);
			// The live page count and pager position are saved, not the values restored at start.
			outState.PutInt(PagesCountKey, _adapter.Count);
			outState.PutInt(PersonalUseKey, (int) _currentPU);
			outState.PutInt(CurrentItemKey, _pager.CurrentItem);
		}

		public bool OnMenuItemClick(IMenuItem item)
		{
			// Returns true for any item, so every menu click counts as handled here.
			if (item.ItemId == Resource.Id.menu_calc) ShowCurrencyCalcDialog();
			else if (item.ItemId == Resource.Id.menu_cancel) Dismiss();

			return (true);
		}
		public void OnClick(View v)
		{
			// Next acts only when the page passes IsValid(false) and is still active; IsActive is
			// cleared below and set again only by SetPage, so taps during the delayed page switch
			// are ignored.
			if ((v.Id == Resource.Id.nextView) && _currentPage.IsValid(false) && _currentPage.IsActive)
			{
				// On the totals page, a chosen price row with an aggregate code hands the goods to
				// GoodsWizardDialogFragment instead of going on to payments.
				if ((_currentPage.Mode == GoodsFragmentDialogMode.dmInTotal) &&
					!string.IsNullOrEmpty(((PersonalUsePriceQualifierModel) _personalUses[3].PersonalUse[_personalUses[3].ValidIndex]).AggregatePayTnvedCode))
				{
					Goods.PersonalUsePricesID = _personalUses[3].ValidId;

					var dialog = new GoodsWizardDialogFragment { Goods = Goods };
					dialog.Show(Activity.SupportFragmentManager, "GoodsWizardDialog");
				}
				else
				{
					_currentPage.IsActive = false;

					if (_currentPage.Mode == GoodsFragmentDialogMode.dmPayments)
					{
						// Finishing on the payments page writes changes back only when the copy is
						// marked Modified.
						if (Goods.Modified)
						{
							ContractGoodsModel goods;

							// Editing finds the original entry by order number; adding creates a
							// new entry and gives the copy its order number, so the lookup after
							// this block finds it.
							if (!_isNew) goods = Goods.Owner.ContractGoods.First(x => x.OrderNumber == Goods.OrderNumber);
							else
							{
								// When the owner's list reports IsEmpty and holds exactly one
								// entry, that entry is removed before the new one is created.
								if (Goods.Owner.ContractGoods.IsEmpty() && (Goods.Owner.ContractGoods.Count == 1)) Goods.Owner.ContractGoods.RemoveAt(0);

								goods = Goods.Owner.ContractGoods.New();
								Goods.OrderNumber = goods.OrderNumber;
							}
							goods.ApplyChanges(Goods);

							// Modified is checked again after ApplyChanges; an entry other than
							// the first also recalculates the first entry's dues before the paid
							// amounts are recalculated.
							if (Goods.Modified)
							{
								if (goods.OrderNumber > 1) goods.Owner.CalculateCustomsDues(goods.Owner.ContractGoods[0]);
								goods.Owner.CalculatePayPaids();
							}

							// The host gets the order number only for a newly added item, and null
							// for an edit.
							_exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, _isNew ? (int?) Goods.OrderNumber : null);
						}
						// Runs whether or not anything was modified; LINQ First throws if no entry
						// has this order number.
						Goods.Owner.ContractGoods.First(x => x.OrderNumber == Goods.OrderNumber).ShouldReCalc = false;

						Dismiss();
					}
					else
					{
						// A page is built only when standing on the last one; otherwise the page
						// already built further along is reused.
						if (_pager.CurrentItem == (_adapter.Count - 1)) _adapter.AddFragment(CreateNextTabFragment());

						_pager.CurrentItem = _pager.CurrentItem + 1;
					}
				}
			}
			else if ((v.Id == Resource.Id.backView) && (_pager.CurrentItem > 0) && _currentPage.IsActive)
			{
				// Back is ignored on the first page or while the page is inactive; the page stays
				// inactive until SetPage activates the previous one.
				_currentPage.IsActive = false;

				_pager.CurrentItem = _pager.CurrentItem - 1;
			}
		}

		/* Есть шанс, что GoodsCode будет выбран так, что количество единиц измерения будет разным на wizard и gather калькуляторах! */
		private ContractCommonGoodsFragment CreateNextTabFragment()
		{
			// Builds the page that follows _currentPage from its mode, moving _currentPU and
			// filling the tables, Arguments slots, Goods fields and measure units that the new
			// page reads. From a selection page below the prices table, the chosen row's id
			// filters the next table by contract date.
			if ((_currentPage.Mode == GoodsFragmentDialogMode.dmGoods) && (_currentPU < PersonalNsiTableTypes.ttPrices)) // Таблицы 0, 1, 2
			{
				// Reads the current table's chosen id, then advances the index, so the next table
				// is loaded as children of that row.
				var id = _personalUses[(int) _currentPU++].ValidId;
				_personalUses[(int) _currentPU].PersonalUse = NsiContent.SelectPersonalUse(_currentPU, id, Goods.Owner.ContractDate);
				if (_personalUses[(int) _currentPU].PersonalUse.Count == 0)
					throw new Common.DbFaultException("Нарушена целостность баз НСИ PersonalUse!");

				// Tables are published in Arguments at 200 plus their index, so the prices table
				// sits at 203.
				ContractBundle.Arguments[200 + (int) _currentPU] = _personalUses[(int) _currentPU];

				// For the goods table, the first row's transition sign picks the path: car rows
				// lead to the car date page, and skip rows are chosen without asking.
				if (_currentPU == PersonalNsiTableTypes.ttGoods)
				{
					var sign = ((PersonalUseGoodsQualifierModel) _personalUses[(int) _currentPU].PersonalUse[0]).TransitionSign;
					if ((sign == TransitionSignTypes.tsAutoNew) || (sign == TransitionSignTypes.tsAutoMiddle) || (sign == TransitionSignTypes.tsAutoOld)) // Автомобиль
					{
						_currentPU = PersonalNsiTableTypes.ttGroups;

						return(new PersonalGoodsCarsDateFragment());
					}
					else if (sign == TransitionSignTypes.tsSkipGoods) // Почтовые отправления, не перемещаемые товары
					{
						// The first goods row, its first price row and its description are taken
						// automatically; WeightRateSign is set only when the description contains
						// both substrings.
						_currentPU = PersonalNsiTableTypes.ttGroups;
						var grId = _personalUses[2].PersonalUse[0]._id;

						_personalUses[2].ValidId = grId;
						_personalUses[3].PersonalUse = NsiContent.SelectPersonalUse(PersonalNsiTableTypes.ttPrices, grId, Goods.Owner.ContractDate);
						_personalUses[3].ValidId = _personalUses[3].PersonalUse[0]._id;

						ContractBundle.Arguments[203] = _personalUses[3];

						Goods.GoodsDescription = ((PersonalUseGoodsQualifierModel) _personalUses[2].PersonalUse[0]).GoodsName;
						Goods.WeightRateSign = Goods.GoodsDescription.Contains("ПОЧТ", StringComparison.OrdinalIgnoreCase) && 
												Goods.GoodsDescription.Contains("ОТПРАВ", StringComparison.OrdinalIgnoreCase);
						MeasureUnitsStudy(false);
						return (new PersonalGoodsUnitsFragment());
					}
				}
				else if (_currentPU == PersonalNsiTableTypes.ttPrices) // Если предыдущая группа не ТАМОЖЕННЫЙ СБОР, переходим к единицам измерения
				{
					// Reached after the goods table page: the index returns to ttGoods and the
					// first price row is preselected; without an aggregate code the measure-units
					// page follows, with one the totals page does.
					_currentPU = PersonalNsiTableTypes.ttGoods;
					_personalUses[3].ValidId = _personalUses[3].PersonalUse[0]._id;

					if (string.IsNullOrEmpty(((PersonalUsePriceQualifierModel) _personalUses[3].PersonalUse[0]).AggregatePayTnvedCode))
					{
						MeasureUnitsStudy(false);
						return(new PersonalGoodsUnitsFragment());
					}
					else return (new PersonalGoodsTotalFragment());
				}

				// Otherwise another selection page shows the table just loaded.
				return (new PersonalGoodsSelectFragment(_currentPU));
			}
			else if (_currentPage.Mode == GoodsFragmentDialogMode.dmAutoMeasureUnits)
			{
				// A started year counts as a whole one: the year difference grows by one when the
				// contract day falls later in the year than the car date. Example: car dated in
				// March, contract in May three years on, gives 3 + 1 = 4, so tsAutoMiddle; on the
				// same day and month it stays 3, so tsAutoNew.
				var age = Goods.Owner.ContractDate.Year - Goods.PersonalUseCarDate.Year;
				if ((Goods.Owner.ContractDate.Day != Goods.PersonalUseCarDate.Day) ||
					(Goods.Owner.ContractDate.Month != Goods.PersonalUseCarDate.Month))
				{
					if ((Goods.Owner.ContractDate.Month > Goods.PersonalUseCarDate.Month) ||
						((Goods.Owner.ContractDate.Month == Goods.PersonalUseCarDate.Month) && (Goods.Owner.ContractDate.Day > Goods.PersonalUseCarDate.Day))) age++;
				}
				var sign = (age <= 3 ? TransitionSignTypes.tsAutoNew : (age <= 5 ? TransitionSignTypes.tsAutoMiddle : TransitionSignTypes.tsAutoOld));

				// First throws if the goods table has no row with the computed sign.
				var item = _personalUses[2].PersonalUse.ConvertAll(x => (PersonalUseGoodsQualifierModel) x).
						First(x => x.TransitionSign == sign);
				_personalUses[2].ValidId = item._id;
				_personalUses[3].PersonalUse = NsiContent.SelectPersonalUse(PersonalNsiTableTypes.ttPrices, item._id, Goods.Owner.ContractDate);
				ContractBundle.Arguments[203] = _personalUses[3];

				Goods.GoodsDescription = item.GoodsName;
				Goods.WeightRateSign = false;
				// Passing true adds a % unit even when no price row asks for one, so cars always
				// get a customs cost unit.
				MeasureUnitsStudy(true);

				return (new PersonalGoodsUnitsFragment());
			}
			else if (_currentPage.Mode == GoodsFragmentDialogMode.dmMeasureUnits)
			{
				// For cars the price row is picked by range here; other goods keep the price row
				// chosen earlier.
				var sign = ((PersonalUseGoodsQualifierModel) _personalUses[2].PersonalUse[_personalUses[2].ValidIndex]).TransitionSign;
				if ((sign == TransitionSignTypes.tsAutoNew) || (sign == TransitionSignTypes.tsAutoMiddle) || (sign == TransitionSignTypes.tsAutoOld)) // Автомобиль
				{
					var prices = _personalUses[3].PersonalUse.ConvertAll(x => (PersonalUsePriceQualifierModel) x);
					var cost = Goods.CustomsCost;
					// Ranges flagged in EUR need the cost in euros, so with a % unit present a
					// cost in another currency goes through rubles to euros. Example: 10000 at
					// rate 90 and factor 1 gives 900000 rubles, and a euro rate of 100 gives
					// 9000.00.
					if (_measureUnits.FindIndex(x => x.Code == "%") >= 0) // с признаком начислять в зависимости от таможенной стоимости
					{
						if (Goods.Owner.CurrencyAlpha != CustomsRuleTypes.EurCurrencyCode_A) // Чтобы не было округления перевода в доллары и обратно
						{
							double num;
							if (Goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A) num = cost;
							else num = cost * Goods.Owner.CurrencyRate / Goods.Owner.CurrencyRateFactor;
							var euroRate = NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, Goods.Owner.ContractDate).Rate;

							cost = Math.Round(num / euroRate, 2, MidpointRounding.AwayFromZero);
						}
					}
					var engineVol = Goods.AdditionalUnitAmount;
					// Rows with the EUR point sign bound the cost, others bound the engine volume
					// from AdditionalUnitAmount; an empty EndPoint leaves the range open upward,
					// and the first matching row wins.
					var price = prices.FirstOrDefault(x => (x.PointSign == CustomsRuleTypes.EurCurrencyCode_D) ?
						((cost >= x.StartPoint) && (CommonUtil.Empty(x.EndPoint) || (cost <= x.EndPoint))) : 
						((engineVol >= x.StartPoint) && (CommonUtil.Empty(x.EndPoint) || (engineVol <= x.EndPoint))));
					if (price == null) throw new DbFaultException("Ошибка чтения таблицы НСИ PersonalUsePrices!");
					_personalUses[3].ValidId = price._id;
				}

				return(new PersonalGoodsTotalFragment());
			}
			else // GoodsFragmentDialogMode.dmInTotal
			{
				// Totals: the goods code is fixed for cars and cleared otherwise, then payments
				// are computed on a temporary GenericCustomsDocument and copied back before the
				// owner's dues and paid amounts are recalculated.
				var sign = ((PersonalUseGoodsQualifierModel) _personalUses[2].PersonalUse[_personalUses[2].ValidIndex]).TransitionSign;
				if ((sign == TransitionSignTypes.tsAutoNew) || (sign == TransitionSignTypes.tsAutoMiddle) || (sign == TransitionSignTypes.tsAutoOld)) // Автомобиль
				{
					Goods.GoodsCode = CustomsRuleTypes.CarCode;
				}
				else Goods.GoodsCode = null;
				Goods.Preferences = "ООООООО";
				Goods.PersonalUsePricesID = _personalUses[3].ValidId;

				var gd = new GenericCustomsDocument();
				CustomsGoodsInfo.CreateCustomsCalculateInfo(gd, Goods);
				gd.CalculatePayments();
				Goods.ClonePayments(gd.Goods[0]);
				Goods.Owner.CalculateCustomsDues(Goods);
				Goods.Owner.CalculatePayPaids();

				return(new PersonalGoodsPaymentsFragment());
			}
		}
		/// <summary>
		/// For an existing item, measure units are seeded from its stored cost, weight and
		/// additional unit, and each table's chosen row is recovered from its price id. In every
		/// case the table at _currentPU is then loaded with parent id 0 and published in Arguments.
		/// </summary>
		private void InitializeCalculation()
		{
			if (!_isNew)
			{
				if (!CommonUtil.Empty(Goods.CustomsCost)) _measureUnits.Add(new MeasureUnit() { Code = "%", Value = Goods.CustomsCost });
				if (!CommonUtil.Empty(Goods.GrossWeight)) _measureUnits.Add(new MeasureUnit() { Code = CustomsRuleTypes.KGUnitCode, Value = Goods.GrossWeight });
				if (!CommonUtil.Empty(Goods.AdditionalUnitAmount) || !string.IsNullOrEmpty(Goods.AdditionalUnitCode))
					_measureUnits.Add(new MeasureUnit() { Code = Goods.AdditionalUnitCode, Value = Goods.AdditionalUnitAmount });

				var res = NsiContent.PersonalUseSelectedID(Goods.PersonalUsePricesID);
				_personalUses[0].ValidId = res.Item1;
				_personalUses[1].ValidId = res.Item2;
				_personalUses[2].ValidId = res.Item3;
				_personalUses[3].ValidId = Goods.PersonalUsePricesID;
			}

			_personalUses[(int) _currentPU].PersonalUse = NsiContent.SelectPersonalUse(_currentPU, 0, Goods.Owner.ContractDate);
			ContractBundle.Arguments[200 + (int) _currentPU] = _personalUses[(int) _currentPU];
		}
		/// <summary>
		/// Rebuilds the shared unit list from each price row in table 3: every non-empty Rate or
		/// AltRate adds its unit code, or % when that rate's sign is %, with duplicates skipped.
		/// </summary>
		private void MeasureUnitsStudy(bool isCar)
		{
			var newMeasureUnits = new MeasureUnits();

			foreach (var price in _personalUses[3].PersonalUse.ConvertAll(x => (PersonalUsePriceQualifierModel) x))
			{
				if (!CommonUtil.Empty(price.Rate))
				{
					if (!string.IsNullOrEmpty(price.MeasureUnitCode))
					{
						if (newMeasureUnits.FindIndex(x => x.Code == price.MeasureUnitCode) < 0)
							newMeasureUnits.Add(new MeasureUnit() { Code = price.MeasureUnitCode });
					}
					else if (price.RateSign == "%")
					{
						if (newMeasureUnits.FindIndex(x => x.Code == "%") < 0) newMeasureUnits.Add(new MeasureUnit() { Code = "%" });
					}
				}
				if (!CommonUtil.Empty(price.AltRate))
				{
					if (!string.IsNullOrEmpty(price.AltMeasureUnitCode))
					{
						if (newMeasureUnits.FindIndex(x => x.Code == price.AltMeasureUnitCode) < 0)
							newMeasureUnits.Add(new MeasureUnit() { Code = price.AltMeasureUnitCode });
					}
					else if (price.AltRateSign == "%")
					{
						if (newMeasureUnits.FindIndex(x => x.Code == "%") < 0) newMeasureUnits.Add(new MeasureUnit() { Code = "%" });
					}
				}
			}
			if (isCar)
			{
				if (newMeasureUnits.FindIndex(x => x.Code == "%") < 0) newMeasureUnits.Add(new MeasureUnit() { Code = "%" });
			}

			// Values are filled by code: % gets the customs cost, the KG code the gross weight and
			// the item's additional code its amount; if the additional code equals the KG code,
			// the amount overwrites the weight.
			var index = newMeasureUnits.FindIndex(x => x.Code == "%");
			if (index >= 0) newMeasureUnits[index].Value = Goods.CustomsCost;
			index = newMeasureUnits.FindIndex(x => x.Code == CustomsRuleTypes.KGUnitCode);
			if (index >= 0) newMeasureUnits[index].Value = Goods.GrossWeight;
			index = newMeasureUnits.FindIndex(x => x.Code == Goods.AdditionalUnitCode);
			if (index >= 0) newMeasureUnits[index].Value = Goods.AdditionalUnitAmount;

			// The list reached through ContractBundle.MeasureUnits is cleared and refilled rather
			// than reassigned.
			_measureUnits.Clear();
			_measureUnits.AddRange(newMeasureUnits);
		}
		private void ShowCurrencyCalcDialog()
		{
			// On the first opening only: contract date, EUR to RUB and a sum capped at 1e8; later
			// openings keep what the user left.
			if (!_wasCalcShowed)
			{
				Options.CurrencyCalcDate = Goods.Owner.ContractDate;
				Options.CurrencyCalcFrom = CustomsRuleTypes.EurCurrencyCode_A;
				Options.CurrencyCalcTo = CustomsRuleTypes.RusCurrencyCode_A;
				if (Options.CurrencyCalcSum > 1e8) Options.CurrencyCalcSum = 1e8;

				_wasCalcShowed = true;
			}

			var dialog = new CurrencyCalculatorDialogFragment();
			dialog.Show(ParentFragmentManager, CommonConstants.CurrencyCalcDialogTag);
		}

		#region ViewPager.IOnPageChangeListener
		public void OnPageScrollStateChanged(int state)
		{
		}
		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}
		public void OnPageSelected(int position)
		{
			// A forward move is checked with IsValid(true); on failure it builds and moves to a
			// next page when the previous position was the last page, or else snaps back to
			// _lastPos, leaving _lastPos unchanged in both cases.
			if ((_lastPos < position) && !_currentPage.IsValid(true))
			{
				if (_lastPos == (_adapter.Count - 1))
				{
					_adapter.AddFragment(CreateNextTabFragment());
					_pager.CurrentItem = _pager.CurrentItem + 1;
				}
				else _pager.SetCurrentItem(_lastPos, true);

				return;
			}
			// Accepted moves schedule SetPage and record the position.
			_pager.PostDelayed(new PageSelectRunnable(this, position), 100);

			_lastPos = position;
		}
		private void ChangeBackButtonEnabled(bool isEnabled)
		{
			_backButton.Enabled = isEnabled;

			if (isEnabled)
			{
				// Builds before M use the context overload of SetTextAppearance.
				if (Build.VERSION.SdkInt < BuildVersionCodes.M)
					_backButton.SetTextAppearance(Activity, Resource.Style.RobotoExRoboto);
				else _backButton.SetTextAppearance(Resource.Style.RobotoExRoboto);
			}
			else
			{
				if (Build.VERSION.SdkInt < BuildVersionCodes.M)
					_backButton.SetTextAppearance(Activity, Resource.Style.RobotoThinLight);
				else _backButton.SetTextAppearance(Resource.Style.RobotoThinLight);
			}
			// The typeface is assigned after the appearance, so GetRoboto(11) sets the final face.
			_backButton.Typeface = _backButton.GetRoboto(11);
		}
		private void ChangeNextButtonText(bool isFinished)
		{
			_nextButton.Text = isFinished ? GetString(Resource.String.wizard_finish) : GetString(Resource.String.wizard_next);
		}
		private void SetPage(int position)
		{
			// Back is enabled on every page but the first, Next reads as finish on the payments
			// page, and only the page at position is left active.
			ChangeBackButtonEnabled(position > 0);
			ChangeNextButtonText(((ContractCommonGoodsFragment) _adapter[position]).Mode == GoodsFragmentDialogMode.dmPayments);

			if (_currentPage != null) _currentPage.IsActive = false;
			_currentPage = (ContractCommonGoodsFragment) _adapter[position];
			_currentPage.IsActive = true;
		}
		#endregion

		#region PageSelectRunnable
		/// <summary>
		/// Java runnable posted to the pager so that SetPage runs later on the UI thread with the
		/// captured position.
		/// </summary>
		private class PageSelectRunnable : Java.Lang.Object, Java.Lang.IRunnable
		{
			private readonly PersonalWizardDialogFragment _owner;
			private readonly int _position;

			public PageSelectRunnable(PersonalWizardDialogFragment owner, int position) : base()
			{
				_owner = owner;
				_position = position;
			}

			public void Run()
			{
				_owner.SetPage(_position);
			}
		}
		#endregion
	}
}
