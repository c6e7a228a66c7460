/*
 * Binds a contract's goods into rows of a DynamicListView that can be reordered by swapping. Rows
 * read directly from the ContractModel's ContractGoods list. SwapItems therefore reorders the
 * contract's own goods and then reports the swap to the callback. View tags separate the
 * placeholder layout from goods rows, so a recycled view of the wrong kind is inflated again. Once
 * the ListView property is set, each row's icon shows whether the list reports that position as
 * checked.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.DataBase;
using Com.Nhaarman.Listviewanimations.Util;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;

namespace ru.meldenix.customs.handbook.Adapters
{
    public class ContractGoodsAdapter : BaseAdapter, ISwappable
    {
        private readonly ContractModel _contract;
        private readonly LayoutInflater _inflater;
        private readonly IOnSwapCallBack _swapCallBack;

        private DynamicListView _listView;

        /// <summary>
        /// Setting the list view calls NotifyDataSetChanged so visible rows redraw with
        /// checked-state icons; until it is set, rows show the dashboard icon.
        /// </summary>
        public DynamicListView ListView { set { _listView = value; NotifyDataSetChanged(); } }

        public ContractGoodsAdapter(Context context, ContractModel contract, IOnSwapCallBack swapCallBack) 
        {
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            _contract = contract;
            _swapCallBack = swapCallBack;
        }

        public override int Count => _contract.ContractGoods.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return _contract.ContractGoods[position];
        }

        public override long GetItemId(int position)
        {
            // A negative _id is mapped to int.MaxValue + _id so the returned id is non-negative;
            // e.g. _id -1 gives 2147483646, while _id 5 stays 5.
            return _contract.ContractGoods[position]._id >= 0 ? _contract.ContractGoods[position]._id : 
                int.MaxValue + _contract.ContractGoods[position]._id;
        }

        public override View GetView(int position, View convertView, ViewGroup viewGroup)
        {
            if (_contract.ContractGoods.IsEmpty())
            {
                // The placeholder layout carries no tag while goods rows carry a ViewHolder tag,
                // so a recycled goods row is replaced by a fresh placeholder.
                if (convertView == null || convertView.Tag != null)
                {
                    convertView = _inflater.Inflate(Resource.Layout.ComponentItemEmpty, viewGroup, false);
                }

                return convertView;
            }

            ViewHolder tag;

            // An untagged view, whether new or a recycled placeholder, is inflated as a goods row
            // and gets a new holder.
            if (convertView == null || convertView.Tag == null)
            {
                convertView = _inflater.Inflate(Resource.Layout.ContractGoodsItem, viewGroup, false);

                tag = new ViewHolder
                {
                    Icon = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemIcon),
                    OrderNumber = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemOrderNumber),
                    GoodsCode = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemCodeView),
                    GoodsName = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemName),
                    CustomsCost = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemCustomsCostView),
                    CurrencyName = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemCurrency),
                    OriginCountry = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemOriginCountry),
                    CalcPayments = convertView.FindViewById<TextView>(Resource.Id.ContractGoodsItemPaymentCostView)
                };

                convertView.Tag = tag.Cast<Java.Lang.Object>();
            }
            else
            {
                tag = convertView.Tag.Cast<ViewHolder>();
            }

            // The origin-country block is shown only for import contracts, and is set on every
            // bind because recycled rows keep their previous visibility.
            convertView.FindViewById(Resource.Id.ContractGoodsItemOriginCountryLayout).Visibility = 
                CustomsRuleLibrary.IsImport(_contract.Direction) ? ViewStates.Visible : ViewStates.Gone;

            ShowData(tag, _contract.ContractGoods[position]);

            if (_listView != null)
            {
                // Checked positions get the point icon and unchecked ones the outline circle.
                tag.Icon.SetText(_listView.IsItemChecked(position) ? Resource.String.material_icon_point : Resource.String.icon_circle_outline);
            }
            else
            {
                tag.Icon.SetText(Resource.String.icon_dashboard);
            }

            return convertView;
        }

        private void ShowData(ViewHolder tag, ContractGoodsModel model)
        {
            tag.OrderNumber.Text = model.OrderNumber.ToString();
            // The goods code and the additional code are joined before typographic formatting.
            tag.GoodsCode.Text = CustomsRuleLibrary.GoodsCodeTypographicView(model.GoodsCode + model.AddGoodsCode, foolHarf: false);
            tag.GoodsName.Text = model.GoodsDescription;
            tag.CustomsCost.Text = CustomsRuleLibrary.GetCostVisual(model.CustomsCost);
            // An empty contract currency falls back to the ruble code constant; otherwise the
            // short currency name is looked up as of the contract date.
            tag.CurrencyName.Text = string.IsNullOrEmpty(model.Owner.CurrencyAlpha) ? CustomsRuleTypes.RusCurrencyCode_A :
                NsiContent.CurrencyName(model.Owner.CurrencyAlpha, model.Owner.ContractDate, shortForm: true);

            // A row with no origin country shows the unselected-country text instead of a
            // looked-up name.
            if (string.IsNullOrEmpty(model.OriginCountryAlpha))
            {
                tag.OriginCountry.Text = CommonConstants.CountryUnselected;
            }
            else
            {
                tag.OriginCountry.Text = NsiContent.WorldCountryName(model.OriginCountryAlpha, model.Owner.ContractDate);
            }

            tag.CalcPayments.Text = CustomsRuleLibrary.GetCostVisual(model.CustomsPaymentsAmount);
        }

        public override bool HasStableIds => true;

        /// <summary>
        /// The swap is made in the contract's goods list before the callback runs, so the callback
        /// already sees the new order.
        /// </summary>
        public void SwapItems(int firstPosition, int secondPosition)
        {
            _contract.ContractGoods.Swap(firstPosition, secondPosition);

            _swapCallBack.OnSwap(firstPosition, secondPosition);
        }

        protected class ViewHolder
        {
            public TextView Icon, OrderNumber, GoodsCode, GoodsName, CustomsCost, CurrencyName,
                                    OriginCountry, CalcPayments;
        }
    }
}
