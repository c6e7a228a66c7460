/*
 * Shows the contract's goods in a drag-and-drop list where the user can open, multi-select, delete
 * and reorder them. A tap outside selection mode hands the tapped goods to the exchange callback,
 * or adds new goods when the list is empty. A long tap starts a support action mode: taps then
 * toggle checks and a further long tap starts dragging. The mode's menu either deletes the checked
 * goods, then renumbers the rest and recalculates dues and payments, or toggles select-all.
 * ExchangeData refreshes the list after goods change and sets the activity's ShouldReCalc flag
 * when the edited goods' cost makes IsCertifRequired turn true.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Util;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Fragments
{
    //-----------------------------------------------------------
    //-----------------------------------------------------------
    public class ContractGoodsFragment: ContractCommonFragment, AdapterView.IOnItemClickListener, AdapterView.IOnItemLongClickListener, IOnSwapCallBack
    {
        /// <summary>
        /// Drag and drop is enabled in OnCreateView, and the adapter is attached later in
        /// AssignData.
        /// </summary>
        private DynamicListView _goodsListView;
        /// <summary>
        /// Non-null only while the selection action mode is open; the click handlers test it to
        /// tell selection mode from normal mode.
        /// </summary>
        private AndroidX.AppCompat.View.ActionMode _currentActionMode;
        private AndroidX.AppCompat.View.ActionMode.ICallback _actionModeCallback;
        /// <summary>
        /// Captured in the action mode's create callback; SelectionChanged relies on these items
        /// and on _currentActionMode, so it must run only while the mode is open.
        /// </summary>
        private IMenuItem _deleteMenuItem;
        private IMenuItem _selectMenuItem;
        /// <summary>
        /// True on screens narrower than 380 dp; SelectionChanged then uses the short title format.
        /// </summary>
        private Boolean _shortMenuTitle;
        /// <summary>
        /// Casts the host on every access, so the fragment must be hosted by a ContractActivity.
        /// </summary>
        private ContractActivity _activity { get { return (ContractActivity) Activity;} }

        //---------------------------------------------------------
        public static ContractGoodsFragment NewInstance()
        {
            ContractGoodsFragment fragment=new ContractGoodsFragment();
            return fragment;
        }

        //-----------------------------------------------------------
        private Int32 SelectPosition(Int32 goodsNumber)
        {
            // Returns the list index of the goods whose OrderNumber equals goodsNumber, or -1 when
            // none does; with order numbers 1, 2, 3, goodsNumber 3 gives 2.
            for (Int32 i=0; i < Contract.ContractGoods.Count; i++)
                if(Contract.ContractGoods[i].OrderNumber==goodsNumber)
                    return i;
            return -1;
        }
        //-----------------------------------------------------------
        private void CheckReCalcRequired(Int32 goodsNumber)
        {
            // Zero means not yet loaded: the EUR rate is fetched at most once per call, and only
            // when a goods item with a matching preference code is reached.
            Double eurCurrRate=0;
            Boolean isWide=CustomsRuleLibrary.WidePreferenceDate(Contract.ContractDate);
            // First() throws when no goods has this order number, so the caller must pass the
            // number of an existing goods item.
            Double currGoodsCost=Contract.ContractGoods.Where(x=> x.OrderNumber == goodsNumber).Select(x => x.CustomsCost).First();
            if(Contract.CurrencyAlpha==CustomsRuleTypes.RusCurrencyCode_A)
                currGoodsCost=currGoodsCost;
            else
                currGoodsCost=Math.Round(currGoodsCost * (Contract.CurrencyRate/Contract.CurrencyRateFactor), 2, MidpointRounding.AwayFromZero);

            // Sums the other goods in contract currency and converts the total once, so rounding
            // applies to the sum and not to each item.
            Double sum=0;
            foreach (ContractGoodsModel item in Contract.ContractGoods)
            {
                if (item.OrderNumber != goodsNumber)
                    sum+=item.CustomsCost;
            }
            Double otherCurrCost;
            if(Contract.CurrencyAlpha==CustomsRuleTypes.RusCurrencyCode_A)
                otherCurrCost=sum;
            else
                otherCurrCost=Math.Round(sum * (Contract.CurrencyRate/Contract.CurrencyRateFactor), 2, MidpointRounding.AwayFromZero);

            // Only other goods without an origin certificate are inspected; the preference code is
            // read with CommonUtil.Substring using (2, 2) under wide-preference dates and (1, 1)
            // otherwise.
            for (Int32 j=0; j < Contract.ContractGoods.Count; j++)
                if (Contract.ContractGoods[j].OrderNumber != goodsNumber)
                    if (!Contract.ContractGoods[j].OriginCertPresence)
                    {
                        String preferenceCode=isWide ? CommonUtil.Substring(Contract.ContractGoods[j].Preferences, 2, 2) : CommonUtil.Substring(Contract.ContractGoods[j].Preferences, 1, 1);
                        // Wrapping the code in pipes forces a whole-code match: "Г" matches "|Г|",
                        // while an empty code gives "||", which is not in the list.
                        if ("|Г|Д|ГГ|НН|".Contains("|"+preferenceCode+"|"))
                        {
                            if(CommonUtil.Empty(eurCurrRate))
                                eurCurrRate=DataBase.NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, Contract.ContractDate).Rate;
                            // Recalculation is flagged only when the other goods alone stay below
                            // the certificate requirement and adding this goods' cost crosses it;
                            // the first matching goods sets ShouldReCalc and ends the search.
                            if(!CustomsRuleLibrary.IsCertifRequired(otherCurrCost, eurCurrRate, Contract.ContractDate))
                                if(CustomsRuleLibrary.IsCertifRequired(otherCurrCost + currGoodsCost, eurCurrRate, Contract.ContractDate))
                                {
                                    _activity.ShouldReCalc=true;
                                    return;
                                }
                        }
                    }
        }
        //-----------------------------------------------------------
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
            switch (et)
            {
                // Refreshes the list after goods are edited; data carries the goods order number
                // and may be null, as in the etGoodsNotify that ContextMenuClickedDone sends after
                // deletion, which skips the check and the scrolling.
                case ExchangeTypes.etGoodsNotify:
                {
                    ((BaseAdapter) _goodsListView.Adapter).NotifyDataSetChanged();
                    if(data!=null)
                    {
                        Int32 goodsNumber=(Int32)data;
                        CheckReCalcRequired(goodsNumber);
                        Int32 pos=SelectPosition(goodsNumber);
                        // Only an index above 0 moves the selection; index 0 and -1 for a number
                        // that was not found leave the list where it is.
                        if(pos > 0)
                            _goodsListView.SetSelection(pos);
                    }
                    break;
                }
                case ExchangeTypes.etPageSelected:
                {
                    // Switching pages closes any open selection mode.
                    _currentActionMode?.Finish();
                    break;
                }
            }
        }

        #region " Override "

        //-----------------------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view=inflater.Inflate(Resource.Layout.ContractGoodsContent, container, false);
            _goodsListView=view.FindViewById<DynamicListView>(Resource.Id.goodsListView);
            _goodsListView.EnableDragAndDrop();
            
            DisplayMetrics metrics=Android.App.Application.Context.Resources.DisplayMetrics;
            // Converts pixels to dp: 1080 px at density 3 is 360 dp, which is below 380 and
            // selects the short title.
            _shortMenuTitle=metrics.WidthPixels / metrics.Density < 380f;
            // The four lambdas are, in order, the action mode's create, prepare, item-clicked and
            // destroy callbacks.
            _actionModeCallback=new CreateSupportActionModeImpl(
                                (actionMode, menu) =>
                                {
                                    Activity.MenuInflater.Inflate(Resource.Menu.ContextMenu, menu);
                                    _deleteMenuItem=menu.FindItem(Resource.Id.action_contextMenuDelete);
                                    _selectMenuItem=menu.FindItem(Resource.Id.select_all_contract);
                                    return true;
                                },
                                (actionMode, menu)=>{return false;},
                                (actionMode, menuItem)=>
                                {
                                    // Only deletion returns true and finishes the mode; select-all
                                    // leaves it open.
                                    if (ContextMenuClickedDone(menuItem.ItemId))
                                    {
                                        actionMode.Finish();
                                        return true;
                                    }
                                    return false;
                                },
                                (actionMode)=>
                                {
                                    // On destroy, every row is unchecked, the adapter's ListView
                                    // reference set in OnItemLongClick is cleared, and
                                    // ClearChoiceModeRunnable is posted so it runs after the
                                    // current message.
                                    _goodsListView.ClearChoices();
                                    for (Int32 i=0; i < _goodsListView.Count; i++)
                                        _goodsListView.SetItemChecked(i, false);
                                    ((ContractGoodsAdapter) _goodsListView.Adapter).ListView=null;
                                    _currentActionMode=null;
                                    _goodsListView.Post(new ClearChoiceModeRunnable(_goodsListView));
                                });
            return view;
        }

        //-----------------------------------------------------------
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
        }

        #endregion " Override "

        //-----------------------------------------------------------
        public void AssignData()
        {
            // A new adapter is built on each call, and this fragment, which implements
            // IOnSwapCallBack, is passed to it.
            _goodsListView.Adapter=new ContractGoodsAdapter(Activity, Contract, this);
            _goodsListView.OnItemClickListener=this;
            _goodsListView.OnItemLongClickListener=this;
        }
        //-----------------------------------------------------------
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Finishing the mode before a configuration change runs its destroy callback, so no
            // checks or mode references outlive the old layout.
            _currentActionMode?.Finish();
            base.OnConfigurationChanged(newConfig);
        }
        //-----------------------------------------------------------
        public override void OnPause()
        {
            // The selection mode is also closed when the fragment pauses.
            _currentActionMode?.Finish();
            base.OnPause();
        }

        //-----------------------------------------------------------
        public void OnItemClick(AdapterView parent, View view, Int32 position, long id)
        {
            // Taps inside the goods range either toggle selection or open the goods. An
            // out-of-range tap on a non-empty list does nothing, and any tap on an empty list adds
            // new goods.
            if(!Contract.ContractGoods.IsEmpty() && (position>=0) && (position<Contract.ContractGoods.Count))
                if (_currentActionMode!=null)
                {
                    ((BaseAdapter) _goodsListView.Adapter).NotifyDataSetChanged();
                    // The ListView has already toggled the row's check; this redraws the rows and
                    // updates the title and menu.
                    SelectionChanged();
                }
                else
                    _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsSelected, Contract.ContractGoods[position]);
            else if (Contract.ContractGoods.IsEmpty())
                _activity.AddNewGoods();

        }
        //-----------------------------------------------------------
        public Boolean OnItemLongClick(AdapterView parent, View view, Int32 position, long id)
        {
            if (!Contract.ContractGoods.IsEmpty() && (position >= 0) && (position < Contract.ContractGoods.Count))
                if (_currentActionMode != null)
                {
                    // In selection mode, a second long tap starts dragging, but only when there
                    // are at least two goods.
                    if (Contract.ContractGoods.Count > 1)
                        _goodsListView.StartDragging(position);
                    return true;
                }
                else
                {
                    // Starting the mode runs the create callback, which sets _deleteMenuItem and
                    // _selectMenuItem before SelectionChanged reads them.
                    _currentActionMode=((AppCompatActivity) Activity).StartSupportActionMode(_actionModeCallback);
                    _goodsListView.ChoiceMode=ChoiceMode.Multiple;
                    _goodsListView.SetItemChecked(position, true);

                    ((ContractGoodsAdapter) _goodsListView.Adapter).ListView=_goodsListView;
                    if (Contract.ContractGoods.Count > 1)
                        Tools.ShowToast(Activity, "отпустите а потом удерживайте чтобы перетащить товар", 3);
                    SelectionChanged();
                    return true;
                }
            // Long taps outside the goods range are not consumed.
            return false;
        }

        //-----------------------------------------------------------
        private Boolean ContextMenuClickedDone(Int32 menuItemID)
        {
            // Returns true only when the action mode should finish.
            switch (menuItemID)
            {
                case Resource.Id.action_contextMenuDelete:
                {
                    // Removes checked rows from the end so that earlier indices stay valid; row
                    // index i is taken as the goods index.
                    for (Int32 i=_goodsListView.Count - 1; i >= 0; i--)
                        if (_goodsListView.IsItemChecked(i))
                            Contract.ContractGoods.RemoveAt(i);

                    // The contract never ends up with no goods: a blank item owned by the contract
                    // replaces them and the recalculation flag is cleared. Otherwise goods are
                    // renumbered from 1, so deleting number 2 from 1, 2, 3 leaves 1, 2.
                    if (Contract.ContractGoods.Count == 0)
                    {
                        Contract.ContractGoods.Add(new ContractGoodsModel
                        {
                            Owner=Contract
                        });
                        _activity.ShouldReCalc=false;
                    }
                    else
                        for (Int32 i=0; i < Contract.ContractGoods.Count; i++)
                            Contract.ContractGoods[i].OrderNumber=i + 1;

                    if (!Contract.ContractGoods.IsEmpty())
                    {
                        // Customs dues are recalculated on the first goods item, and AmountGoods
                        // takes the new count.
                        Contract.CalculateCustomsDues(Contract.ContractGoods[0]);
                        Contract.AmountGoods=Contract.ContractGoods.Count;
                    }
                    else
                        Contract.AmountGoods=0;
                    Contract.CalculatePayPaids();
                    // Passes null as the goods number.
                    _exchangeDataCallBack.OnExchangeData(ExchangeTypes.etGoodsNotify, null);

                    return true;
                }
                case Resource.Id.select_all_contract:
                {
                    // Checks all rows unless every goods item is already checked, in which case it
                    // unchecks all; 2 of 3 checked gives check all, 3 of 3 gives uncheck all.
                    Boolean changeStatus=_goodsListView.CheckedItemCount < Contract.ContractGoods.Count;
                    for (Int32 i=0; i < _goodsListView.Count; i++)
                        _goodsListView.SetItemChecked(i, changeStatus);
                    ((BaseAdapter) _goodsListView.Adapter).NotifyDataSetChanged();
                    SelectionChanged();
                    break;
                }
            }
            return false;
        }


        #region " IOnSwapCallBack impl "
        //-------------------------------------------------------------------------
        public void OnSwap(Int32 firstPosition, Int32 secondPosition)
        {
            // Called when dragging swaps two rows; it closes selection mode first and exchanges
            // only the two goods' order numbers.
            _currentActionMode?.Finish();
            Int32 gn=Contract.ContractGoods[firstPosition].OrderNumber;
            Contract.ContractGoods[firstPosition].OrderNumber=Contract.ContractGoods[secondPosition].OrderNumber;
            Contract.ContractGoods[secondPosition].OrderNumber=gn;
            // When either goods now holds number 1, ExchangeCustomsDues is called on that goods
            // with the other one as its argument.
            if((Contract.ContractGoods[firstPosition].OrderNumber==1) || (Contract.ContractGoods[secondPosition].OrderNumber==1))
            {
                if(Contract.ContractGoods[firstPosition].OrderNumber==1)
                    Contract.ContractGoods[firstPosition].ExchangeCustomsDues(Contract.ContractGoods[secondPosition]);
                else
                    Contract.ContractGoods[secondPosition].ExchangeCustomsDues(Contract.ContractGoods[firstPosition]);
            }
        }
        #endregion

        //-----------------------------------------------------------
        private void SelectionChanged()
        {
            // The title shows the checked count using the short or full format, chosen by screen
            // width.
            _currentActionMode.Title=string.Format(_shortMenuTitle ? CommonConstants.SelectedShortFmt : CommonConstants.SelectedFmt, _goodsListView.CheckedItemCount);
            _deleteMenuItem.SetEnabled(_goodsListView.CheckedItemCount > 0);
            // Alpha 130 dims the delete icon while nothing is checked.
            _deleteMenuItem.Icon.SetAlpha(_deleteMenuItem.IsEnabled ? 255 : 130);
            // The label follows the rule in ContractGoodsFragment's select-all handler: it reads
            // "Снять выбор" when every goods item is checked and "Выбрать все" otherwise.
            _selectMenuItem.SetTitle(new Android.Text.SpannableString(Contract.ContractGoods.Count == _goodsListView.CheckedItemCount ? "Снять выбор" : "Выбрать все"));
        }


        //=======================================================================
    }
}
