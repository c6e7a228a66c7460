/*
 * A frameless dialog listing every payment calculation row of the goods held in ContractBundle,
 * with a toolbar whose close action dismisses it; ContractGoodsPaymentsFragment opens it under a
 * tag and shows it again after recreation.
 */
using System;
using Android.App;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Fragments
{
    //-----------------------------------------------------------
    //-----------------------------------------------------------
    public class ContractGoodsPaymentsDetailsFragment: ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        private DynamicListView _paymentsListView;
        /// <summary>
        /// Read from ContractBundle on every access, so the dialog always shows the bundle's
        /// current goods.
        /// </summary>
        private ContractGoodsModel _goods { get { return ContractBundle.Goods; } }
        //---------------------------------------------------------
        public ContractGoodsPaymentsDetailsFragment()
        {
        }

        //---------------------------------------------------------
        public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            // The style must be set before the base class builds the dialog.
            SetStyle((int) DialogFragmentStyle.NoFrame, Resource.Style.CommonDialogStyle);
            return base.OnCreateDialog(savedInstanceState);
        }

        //---------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Android.OS.Bundle bundle)
        {
            View rootView=layoutInflater.Inflate(Resource.Layout.ContractGoodsPaymentDetailsContent, viewGroup, false);
            Toolbar toolbar=rootView.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title=GetString(Resource.String.payments_text);
            toolbar.InflateMenu(Resource.Menu.FormActions);
            toolbar.SetOnMenuItemClickListener(this);

            _paymentsListView=rootView.FindViewById<DynamicListView>(Resource.Id.goodsListView);
            // Binds ContractPayCalcs row by row, with none of the merging or filtering done by the
            // summary table in ContractGoodsPaymentsFragment.
            _paymentsListView.Adapter=new ContractsGoodsPaymentsDetailsAdapter(Activity, _goods.ContractPayCalcs);

            return rootView;
        }

        //-------------------------------------------------------------------------
        public Boolean OnMenuItemClick(IMenuItem item)
        {
            if(item.ItemId==Resource.Id.action_close)
                Dismiss();
            // Every toolbar item is reported as handled, including items other than close.
            return true;
        }
    }
}
