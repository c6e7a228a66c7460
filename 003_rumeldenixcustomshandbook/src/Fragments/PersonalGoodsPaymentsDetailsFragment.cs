/*
 * Shows the payment calculations of the current personal goods in a frameless, full-screen dialog
 * with a toolbar. The list adapter receives the contract's pay calculations plus a euro rate for
 * the contract date, or 0 when the goods code is the car code. Only the toolbar's close item
 * dismisses the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using System;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class PersonalGoodsPaymentsDetailsFragment : ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        private DynamicListView _paymentsListView;
        private ContractGoodsModel _goods { get => ContractBundle.PersonalGoods; }

        public PersonalGoodsPaymentsDetailsFragment()
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The style must be set before the base builds the dialog, so it is applied first.
            SetStyle((int)DialogFragmentStyle.NoFrame, Resource.Style.DialogFullscreenStyle);
            return base.OnCreateDialog(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.fragment_personal_goods_payments_details, viewGroup, false);

            Toolbar toolBar = view.FindViewById<Toolbar>(Resource.Id.pgrTopBar);
            toolBar.Title = GetString(Resource.String.str_payments_and_collecton);
            toolBar.InflateMenu(Resource.Menu.actions_bar_list);
            toolBar.SetOnMenuItemClickListener(this);

            _paymentsListView = view.FindViewById<DynamicListView>(Resource.Id.pgrList);
            // Non-car goods receive the euro rate on the contract date from NsiContent, and car
            // goods receive 0.
            _paymentsListView.Adapter = new PersonalGoodsPaymentsDetailsAdapter(Activity, _goods.ContractPayCalcs,
                _goods.GoodsCode != CustomsRuleTypes.CarCode ? NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, _goods.Owner.ContractDate).Rate : 0);

            return view;
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Every menu item is reported as handled by returning true, but only the close item
            // acts.
            if (item.ItemId ==  Resource.Id.rateMnuClose)
                Dismiss();

            return true;
        }
    }
}
