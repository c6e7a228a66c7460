/*
 * Summarises one goods item's payments in a table. Adjacent calculation rows with the same code
 * and payment way are merged. Rows whose way is in "|УН|УР|" appear only when the expert
 * imputation option is on and are left out of the total. The layout variant is chosen once in
 * OnCreateView. The details button opens ContractGoodsPaymentsDetailsFragment after 200 ms, and
 * whether that dialog was open is saved so it can be shown again after recreation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Fragments
{
    //-----------------------------------------------------------
    //-----------------------------------------------------------
    public class ContractGoodsPaymentsFragment: ContractCommonGoodsFragment
    {
        //---------------------------------------------------------
        private class Payment
        {
            //---------------------------------------------------------
            public Int32 InternalCode
            {
                get;
                set;
            }
            public Double PaymentSum
            {
                get;
                set;
            }
            public String PaymentWay
            {
                get;
                set;
            }
        }

        public override GoodsFragmentDialogMode Mode { get { return GoodsFragmentDialogMode.dmPayments; } }
        private const String DetailsDialogTag="DetailsGoodsDialog";
        /// <summary>
        /// Bundle key that records whether the details dialog was open when the state was saved.
        /// </summary>
        private const String DetailsDialogOpenKey="detailsGoodsDialogOpenKey";
        private TableLayout _table;
        private TextView _detailsButton;
        private TextView _hintText;
        /// <summary>
        /// True when the expert imputation option is on and some calculation row uses one of those
        /// ways; it selects the layouts that include a payment-way column.
        /// </summary>
        private Boolean _wasImputation;
        /// <summary>
        /// Set in OnPause, written to the bundle in OnSaveInstanceState and then cleared.
        /// </summary>
        private Boolean _dialogIsOpen;

        //---------------------------------------------------------
        protected override void ExchangeData(ExchangeTypes et, object data)
        {
        }
        //---------------------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The pipes and ordinal search make the match exact on the whole payment way.
            _wasImputation=Options.ExpertCalculateImputation
                && _goods.ContractPayCalcs.Any(x => "|УН|УР|".IndexOf("|" + x.PaymentWay + "|", StringComparison.Ordinal) >= 0);
            View view;
            if (_wasImputation)
                view=inflater.Inflate(Resource.Layout.ContractGoodsPaymentsContent, container, false);
            else
                view=inflater.Inflate(Resource.Layout.ContractGoodsPaymentsContentStandard, container, false);
            _table=view.FindViewById<TableLayout>(Resource.Id.tableLayout);
            _detailsButton=view.FindViewById<TextView>(Resource.Id.detailsButton);
            _detailsButton.Click+=(sender, args) =>
            {
                // The delay comes before ShowDetailsDialog, which still checks IsVisible when it
                // finally runs.
                new Handler(Looper.MainLooper).PostDelayed(() =>
                {
                    ShowDetailsDialog(false);
                }, 200);
            };
            _hintText=view.FindViewById<TextView>(Resource.Id.hintText);

            return view;
        }
        //---------------------------------------------------------
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssignData();
            // After recreation it passes true, so the existing tagged dialog is shown again
            // instead of a new one being created.
            if(savedInstanceState != null)
                if (savedInstanceState.GetBoolean(DetailsDialogOpenKey, false))
                {
                    new Handler(Looper.MainLooper).PostDelayed(() =>
                    {
                        ShowDetailsDialog(true);
                    }, 200);
                }
        }
        //---------------------------------------------------------
        public override void OnPause()
        {
            // The dialog is found by its tag and dismissed only when the activity is finishing;
            // otherwise it is left for the fragment manager to restore.
            DialogFragment dialog=(DialogFragment) ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
            _dialogIsOpen=dialog != null;
            if(Activity.IsFinishing)
                dialog?.Dismiss();
            base.OnPause();
        }
        //---------------------------------------------------------
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(DetailsDialogOpenKey, _dialogIsOpen);
            // Cleared so that a later save reports the dialog as open only if OnPause finds it
            // again.
            _dialogIsOpen=false;
        }

        //---------------------------------------------------------
        private void AssignData()
        {
            Int32 rowResID=_wasImputation ? Resource.Layout.ContractGoodsPaymentsTableRow : Resource.Layout.ContractGoodsPaymentsTableRowStandard;
            Int32 rowSumResID=_wasImputation ? Resource.Layout.ContractGoodsPaymentsTableRowSum : Resource.Layout.ContractGoodsPaymentsTableRowSumStandard;
            
            // Merges only adjacent rows and skips rows where IsOnlyPosition() is true. Rows (5, A,
            // 100), (5, A, 50), (7, A, 30), (5, A, 20) become 150, 30, 20, because the last code 5
            // is not adjacent to the first two.
            List<Payment> payments=new List<Payment>();
            foreach (ContractPayCalcModel pcm_item in _goods.ContractPayCalcs)
            {
                if (!pcm_item.IsOnlyPosition())
                {
                    if (payments.Count > 0 && payments[payments.Count - 1].InternalCode==pcm_item.InternalCode && payments[payments.Count - 1].PaymentWay.Equals(pcm_item.PaymentWay))
                        payments[payments.Count - 1].PaymentSum +=pcm_item.PaymentSum;
                    else
                        payments.Add(new Payment(){ InternalCode=pcm_item.InternalCode, PaymentSum=pcm_item.PaymentSum, PaymentWay=pcm_item.PaymentWay });

                }
            }

            TableRow row;
            Double sumTotal=0;
            foreach (Payment payment in payments)
            {
                Boolean isImputation="|УН|УР|".IndexOf("|" + payment.PaymentWay + "|", StringComparison.Ordinal) >= 0;

                // Ordinary payments are always shown and added to the total; imputation payments
                // are shown only with the option on, show their way, and are not summed.
                if(!isImputation || Options.ExpertCalculateImputation)
                {
                    row=(TableRow) LayoutInflater.From(Activity).Inflate(rowResID, null);
                    // PaymentNames is indexed directly by the payment's InternalCode.
                    row.FindViewById<TextView>(Resource.Id.title).Text=CustomsRuleTypes.PaymentNames[payment.InternalCode];
                    row.FindViewById<TextView>(Resource.Id.quantity).Text=CustomsRuleLibrary.GetTableCostVisual(payment.PaymentSum);

                    if(isImputation)
                        row.FindViewById<TextView>(Resource.Id.payway).Text=payment.PaymentWay;
                    else
                        sumTotal+=payment.PaymentSum;
                    

                    _table.AddView(row);
                }
            }

            // With no payment rows, a single row of the ordinary layout shows "0.00" with no
            // title, the details button is hidden and the hint is shown.
            if(_table.ChildCount == 0)
            {
                row=(TableRow) LayoutInflater.From(Activity).Inflate(rowResID, null);
                row.FindViewById<TextView>(Resource.Id.quantity).Text="0.00";
                _detailsButton.Visibility=ViewStates.Gone;
                _hintText.Visibility=ViewStates.Visible;
            }
            else
            {
                row=(TableRow) LayoutInflater.From(Activity).Inflate(rowSumResID, null);
                // The total is labelled "Итого", with a suffix noting that conditionally charged
                // sums are excluded when the imputation layout is used.
                row.FindViewById<TextView>(Resource.Id.title).Text="Итого"+(_wasImputation ? " (без условно начисленных):" : ":");
                row.FindViewById<TextView>(Resource.Id.quantity).Text=CustomsRuleLibrary.GetTableCostVisual(sumTotal);
            }

            _table.AddView(row);
            _table.RequestLayout();
        }
        //---------------------------------------------------------
        public override Boolean IsValid(Boolean isPageSelected)
        {
            // This page holds nothing to commit, so it always reports itself valid.
            return true;
        }

        //---------------------------------------------------------
        private void ShowDetailsDialog(Boolean isRecreate)
        {
            // A new dialog is created only while this fragment is visible; on recreation the
            // existing tagged dialog is shown, and nothing happens if it no longer exists.
            if((IsVisible || isRecreate))
            {
                if(!isRecreate)
                {
                    ContractGoodsPaymentsDetailsFragment fragment= new ContractGoodsPaymentsDetailsFragment();
                    fragment.Show(ParentFragmentManager, DetailsDialogTag);
                }
                else
                {
                    Fragment fragment=ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
                    if(fragment!=null)
                        ParentFragmentManager.BeginTransaction().Show(fragment).Commit();
                }
            }
        }

        //---------------------------------------------------------
        //---------------------------------------------------------
    }
}
