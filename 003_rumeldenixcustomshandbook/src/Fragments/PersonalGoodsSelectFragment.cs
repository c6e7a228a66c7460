/*
 * Lets the user pick one entry from a personal-use list. The list holds categories, groups or
 * goods, depending on the PersonalNsiTableTypes given to the constructor. The chosen position is
 * held as a pending index, _validIndex. It starts from the saved Bundle or from the current
 * PersonalUses.ValidIndex. Clicks change only this pending index. IsValid later writes the choice
 * back to the PersonalUses through ValidId and notifies the host through _exchangeDataCallBack.
 * When the list holds goods, IsValid also updates the goods description and weight-rate sign.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using Android.Text;
using ru.meldenix.customs.handbook.Utils;
using System;
using ru.meldenix.customs.handbook.Models;
using System.Linq;
using ru.meldenix.customs.handbook.CustomsTools;
using AndroidX.Fragment.App;
using AndroidX.DrawerLayout.Widget;
using Android.Content;
using Android.Graphics;
using Com.Nhaarman.Listviewanimations.Util;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
	public class PersonalGoodsSelectFragment : ContractCommonGoodsFragment, AdapterView.IOnItemClickListener
	{
		private const string PersonalUseTypeKey = "personalTypeKey";
		private const string ValidIndexKey = "validIndexKey";
		/// <summary>
		/// The placeholder is filled in AssignData with the kind of entry, chosen from _puType.
		/// </summary>
		private const string SelectGoodsTitle = "Выберите {0}";

		private PersonalNsiTableTypes _puType;
		private int _validIndex;

		private TextView _selectGoodsTitle;
		private DynamicListView _listView;
		private PersonalGoodsSelectAdapter _adapter;

		private ContractGoodsModel _goods { get => ContractBundle.PersonalGoods; }
		/// <summary>
		/// Looked up on each access at index 200 plus the enum's integer value. For example, a type
		/// with value 2 reads Arguments[202].
		/// </summary>
		private PersonalUses _currentPersonalUse { get => ContractBundle.Arguments[200 + (int)_puType] as PersonalUses; }


		/// <summary>
		/// With this constructor _puType keeps its default value until OnCreate restores it from
		/// the saved Bundle.
		/// </summary>
		public PersonalGoodsSelectFragment() { }


		public PersonalGoodsSelectFragment(PersonalNsiTableTypes puType)
		{
			_puType = puType;
		}
	
		public override GoodsFragmentDialogMode Mode { get => GoodsFragmentDialogMode.dmGoods; }

		protected override void ExchangeData(ExchangeTypes et, object data)
		{
		}


		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				// _puType is restored first because _currentPersonalUse depends on it. The default
				// for the saved index is then read from the PersonalUses of the restored type.
				_puType = (PersonalNsiTableTypes)savedInstanceState.GetInt(PersonalUseTypeKey, (int)_puType);
				_validIndex = savedInstanceState.GetInt(ValidIndexKey, _currentPersonalUse.ValidIndex);
			}
			else 
			{
				// On a fresh start the pending index begins at the committed ValidIndex.
				_validIndex = _currentPersonalUse.ValidIndex;
			}
		}


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.personalgoodsselectlayout, container, false);
			_selectGoodsTitle = view.FindViewById<TextView>(Resource.Id.pgs_selggtitleid);
			_listView = view.FindViewById<DynamicListView>(Resource.Id.personalgoodslvid);
			_listView.ChoiceMode = ChoiceMode.Single;
			_adapter = new PersonalGoodsSelectAdapter(Activity, _currentPersonalUse.PersonalUse);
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
			// Both values are written only when IsStateSaved reports true.
			if (IsStateSaved)
			{
				outState.PutInt(PersonalUseTypeKey, (int)_puType);
				outState.PutInt(ValidIndexKey, _validIndex);
			}
		}


		private void AssignData()
		{
			_selectGoodsTitle.Text = String.Format(SelectGoodsTitle, _puType == PersonalNsiTableTypes.ttCategories ? "категорию товаров" : _puType == PersonalNsiTableTypes.ttGroups ? "группу товаров" : "товар");
			_listView.Adapter = _adapter;
			_listView.OnItemClickListener = this;
			// An index that is negative or past the end falls back to 0. For example, a saved 5
			// with three entries becomes 0.
			if (_validIndex < 0)
			{
				_validIndex = 0;
			}
			else if (_validIndex >= _currentPersonalUse.PersonalUse.Count)
			{
				_validIndex = 0;
			}
			// Checking and scrolling are posted to the list view's queue, so they run after the
			// adapter has been attached.
			_listView.Post(() => 
			{ 
				_listView.SetItemChecked(_validIndex, true);
				SetSelection(_validIndex);
			});
		}

		/// <summary>
		/// The selection is applied now and posted once more, so it is applied again once the list
		/// view's pending work has run.
		/// </summary>
		private void SetSelection(int position)
		{
			_listView.SetSelection(position);
			_listView.Post(() =>
			{
				_listView.SetSelection(position);
			});
		}



		public override bool IsValid(bool isPageSelected)
		{
			// A pending index that differs from the committed one sets ValidId from that entry's
			// _id and raises etPersonalModify with this page's Mode. The method then returns false
			// while the page is selected. An unchanged index returns true.
			if (_currentPersonalUse.ValidIndex != _validIndex)
			{
				_currentPersonalUse.ValidId = _currentPersonalUse.PersonalUse[_validIndex]._id;
				_exchangeDataCallBack.OnExchangeData(ExchangeTypes.etPersonalModify, Mode);
				if (_puType == PersonalNsiTableTypes.ttGoods)
				{
					_goods.GoodsDescription =   ((PersonalUseGoodsQualifierModel)_currentPersonalUse.PersonalUse[_validIndex]).GoodsName;
					// The sign is true only when the goods name contains both "ПОЧТ" and "ОТПРАВ",
					// ignoring case.
					_goods.WeightRateSign =     _goods.GoodsDescription.Contains("ПОЧТ", StringComparison.OrdinalIgnoreCase) && _goods.GoodsDescription.Contains("ОТПРАВ", StringComparison.OrdinalIgnoreCase);
				}
				return !isPageSelected;
			}
			return true;
		}


		public void OnItemClick(AdapterView parent, View view, int position, long id)
		{
			// Positions at or past the entry count are ignored.
			if (position < _currentPersonalUse.PersonalUse.Count) 
			{
				// Only the pending index changes here. It is committed in IsValid.
				_validIndex = position;
				_listView.Post(() =>
				{
					SetSelection(position);
				});
			} 
		}
	}
}
