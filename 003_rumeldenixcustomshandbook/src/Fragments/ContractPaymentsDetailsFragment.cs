/*
 * Shows every paid payment of the contract in a frameless dialog with a toolbar, one row per entry
 * of ContractPayPaids, without merging entries. The contract comes from ContractBundle when the
 * view is created. Only the toolbar's cancel item closes the dialog.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using System;
    using Adapters;
    using Android.OS;
    using Android.Views;
    using AndroidX.AppCompat.Widget;
    using Common;
    using Models;
    using Com.Nhaarman.Listviewanimations.Itemmanipulation;

    public class ContractPaymentsDetailsFragment : ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        private DynamicListView _paymentsListView;
        //************************************************************************** 
        private ContractModel _contract => ContractBundle.Contract;
        //************************************************************************** 
        //************************************************************************** 
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
          // The style is set before base.OnCreateDialog builds the dialog, so that the dialog is
          // created with it.
          SetStyle(StyleNoFrame, Resource.Style.DialogStyle);
          return base.OnCreateDialog(savedInstanceState);
        }
        //************************************************************************** 
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
          var contentView = layoutInflater.Inflate(Resource.Layout.fragment_details, viewGroup, false);
          var toolbar = contentView.FindViewById<Toolbar>(Resource.Id.ToolBar);

          toolbar.Title = GetString(Resource.String.titlePaymentsDetails);
          toolbar.InflateMenu(Resource.Menu.menu_common);
          toolbar.SetOnMenuItemClickListener(this);

          _paymentsListView = contentView.FindViewById<DynamicListView>(Resource.Id.ListView);
          // The adapter gets the unmerged payment list.
          _paymentsListView.Adapter = new ContractsPaymentsDetailsAdapter(Activity, _contract.ContractPayPaids);

          return contentView;
        }
        //************************************************************************** 
        public bool OnMenuItemClick(IMenuItem item)
        {
          if (item.ItemId == Resource.Id.BtnCancel)
          {
            Dismiss();
          }

          // Every menu item is reported as handled, including items other than cancel.
          return true;
        }
        //************************************************************************** 
    }
}
