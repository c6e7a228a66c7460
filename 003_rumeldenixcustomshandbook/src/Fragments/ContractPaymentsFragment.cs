/*
 * Shows the contract's paid payments as a table grouped by payment code with a total row, or an
 * empty-state list when there are none. AssignData builds the table from Contract.ContractPayPaids
 * when the view is created and again whenever the exchange channel sends etGoodsNotify. A details
 * button opens ContractPaymentsDetailsFragment. OnPause records whether that dialog is open and
 * OnSaveInstanceState stores the flag, so OnViewCreated can show the restored dialog again after
 * recreation.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using AndroidX.Fragment.App;
    using Adapters;
    using Common;
    using Com.Nhaarman.Listviewanimations.Itemmanipulation;
    using CustomsTools;
    using Models;
    using System.Collections.Generic;

    public class ContractPaymentsFragment : ContractCommonFragment
    {
        private const string DetailsDialogTag = "DetailsDialog";
        private const string DetailsDialogOpenKey = "detailsDialogOpenKey";
        /// <summary>
        /// Set in OnPause, written to the bundle in OnSaveInstanceState, then cleared there.
        /// </summary>
        private bool _dialogIsOpen;
        private View _paymentsView;
        private DynamicListView _emptyListView;
        private TableLayout _table;
        private TextView _detailsButton;
        //************************************************************************** 
        public static ContractPaymentsFragment NewInstance()
        {
          return new ContractPaymentsFragment();
        }
        //************************************************************************** 
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
          // Every other exchange type is ignored.
          if (et == ExchangeTypes.etGoodsNotify)
          {
            AssignData();
          }
        }
        //************************************************************************** 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
          var contentView = inflater.Inflate(Resource.Layout.layout_contractpayments, container, false);

          _emptyListView = contentView.FindViewById<DynamicListView>(Resource.Id.ListView);
          // The list only shows a placeholder adapter; it is visible when there are no payments.
          _emptyListView.Adapter = new ContractEmptyPaymentsAdapter(Activity);

          _paymentsView = contentView.FindViewById(Resource.Id.PaidPayments);
          _table = _paymentsView.FindViewById<TableLayout>(Resource.Id.TablePaidPayments);
          
          _detailsButton = _paymentsView.FindViewById<TextView>(Resource.Id.BtnDetails);
          // Opening is deferred 200 ms on the main looper; ShowDetailsDialog then opens a new
          // dialog only if this fragment is still visible.
          _detailsButton.Click += (a, b) =>
            {
              (new Handler(Looper.MainLooper)).PostDelayed(() => ShowDetailsDialog(false), 200);
            };

          return contentView;
        }
        //************************************************************************** 
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
          base.OnViewCreated(view, savedInstanceState);
          AssignData();

          // Only a saved true flag reopens the dialog, again after 200 ms.
          if (savedInstanceState is { } && savedInstanceState.GetBoolean(DetailsDialogOpenKey, false))
          {
            (new Handler(Looper.MainLooper)).PostDelayed(() => ShowDetailsDialog(true), 200);
          }
        }
        //************************************************************************** 
        public override void OnPause()
        {
          var dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
          // Whether the dialog is open is judged by whether its tag is found in the parent
          // fragment manager.
          _dialogIsOpen = dialogFragment is { };

          // When the activity is finishing, the dialog is dismissed so it is not restored.
          if (Activity.IsFinishing && dialogFragment is { })
          {
            dialogFragment.Dismiss();
          }

          base.OnPause();
        }
        //************************************************************************** 
        public override void OnSaveInstanceState(Bundle outState)
        {
          base.OnSaveInstanceState(outState);
          outState.PutBoolean(DetailsDialogOpenKey, _dialogIsOpen);
          // The flag is cleared after it is written, so it never carries past a single save.
          _dialogIsOpen = false;
        }
        //************************************************************************** 
        public void AssignData()
        {
          var model = Contract;

          // Exactly one of the two views is visible after this branch.
          if (model.ContractPayPaids.IsEmpty())
          {
            _paymentsView.Visibility = ViewStates.Gone;
            _emptyListView.Visibility = ViewStates.Visible;
          }
          else
          {
            _emptyListView.Visibility = ViewStates.Gone;
            _paymentsView.Visibility = ViewStates.Visible;
            //------------------------- 
            var summary = new List<Payment>();
            foreach (var pp in model.ContractPayPaids)
            {
              // Only adjacent entries with the same code are merged. For codes 10, 10, 20, 10 with
              // sums 5, 3, 2, 4, the rows are 10 with 8, then 20 with 2, then 10 with 4, and the
              // total is 14.
              if (summary.Count > 0 && summary[summary.Count - 1].InternalCode == pp.InternalCode)
              {
                summary[summary.Count - 1].PaymentSum += pp.PaymentSum;
              }
              else
              {
                summary.Add(new Payment()
                {
                  InternalCode = pp.InternalCode,
                  PaymentSum = pp.PaymentSum,
                });
              }
            }

            double initialPayment = 0.0d;
            // Old rows are removed first, so refreshing on etGoodsNotify does not duplicate them.
            _table.RemoveAllViews();
            foreach (var pp in summary)
            {
              var row = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.layout_symbollist_item, null);
              // Each code must be present in PaymentNames, because it is used directly as the
              // lookup key.
              row.FindViewById<TextView>(Resource.Id.PrefixTitle).Text = CustomsRuleTypes.PaymentNames[pp.InternalCode];
              row.FindViewById<TextView>(Resource.Id.PrefixCode).Text = CustomsRuleLibrary.GetTableCostVisual(pp.PaymentSum);
              initialPayment += pp.PaymentSum;

              _table.AddView(row);
            }

            TableRow tableRow;
            // If no rows were added, a single "0.00" row is used instead of a total and the
            // details button is hidden.
            if (_table.ChildCount == 0)
            {
              tableRow = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.layout_symbollist_item, null);
              tableRow.FindViewById<TextView>(Resource.Id.PrefixCode).Text = "0.00";
              _detailsButton.Visibility = ViewStates.Gone;
            }
            else
            {
              // Otherwise a total row follows, showing the sum of all merged rows.
              tableRow = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.layout_symbollist_total, null);
              tableRow.FindViewById<TextView>(Resource.Id.PrefixTitle).Text = "Итого:";
              tableRow.FindViewById<TextView>(Resource.Id.PrefixCode).Text = CustomsRuleLibrary.GetTableCostVisual(initialPayment);
            }

            _table.AddView(tableRow);
            _table.RequestLayout();
            //------------------------- 
          }
        }
        //************************************************************************** 
        private void ShowDetailsDialog(bool isRecreate)
        {
          // A new dialog opens only while this fragment is visible. The recreate path skips that
          // check and just shows the dialog the fragment manager restored, doing nothing if none
          // was found.
          if (IsVisible | isRecreate)
          {
            if (!isRecreate)
            {
              var dialogFragment = new ContractPaymentsDetailsFragment();
              dialogFragment.Show(ParentFragmentManager, DetailsDialogTag);
            }
            else
            {
              var dialogFragment = ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
              if (dialogFragment is { })
              {
                ParentFragmentManager.BeginTransaction().Show(dialogFragment).Commit();
              }
            }
          }
        }
        //************************************************************************** 
        private class Payment
        {
          /// <summary>
          /// Holds one merged summary row; PaymentSum adds up the consecutive payments that share
          /// this code.
          /// </summary>
          public int InternalCode
          {
            get;
            set;
          }

          public double PaymentSum
          {
            get;
            set;
          }
        }
    }
}
