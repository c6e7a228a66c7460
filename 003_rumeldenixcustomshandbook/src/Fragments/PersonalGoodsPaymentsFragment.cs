/*
 * Shows the payment calculations of the personal goods as a table: one row per calculation, then a
 * total row, or a single zero row when there are none. A button opens a details dialog after a
 * short delay on the main looper. Whether that dialog is open is tracked across a recreate.
 * OnPause records the flag, OnSaveInstanceState stores and clears it, and OnViewCreated reads it
 * back and shows the restored dialog again. The page has no checks of its own, so IsValid returns
 * true.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
	public class PersonalGoodsPaymentsFragment : ContractCommonGoodsFragment
	{
		/// <summary>
		/// The same tag is used to show the dialog and to find it again in OnPause and on recreate.
		/// </summary>
		private const string DetailsDialogTag = "DetailsGoodsDialog";
		private const string DetailsDialogOpenKey = "detailsGoodsDialogOpenKey";

		private TableLayout _table;
		private TextView _detailsButton;
		private TextView _hintText;

		/// <summary>
		/// Set in OnPause and written to the Bundle in OnSaveInstanceState, which the lifecycle
		/// calls after OnPause.
		/// </summary>
		private bool _dialogIsOpen;

		/// <summary>
		/// Read from ContractBundle on each access, so it always reflects the bundle's current
		/// goods.
		/// </summary>
		private ContractGoodsModel _goods { get => ContractBundle.PersonalGoods; }

		public override GoodsFragmentDialogMode Mode { get => GoodsFragmentDialogMode.dmPayments; }

		protected override void ExchangeData(ExchangeTypes et, object data)
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.cardviewpersonalgoodspaymentslayout, container, false);
			_table = view.FindViewById<TableLayout>(Resource.Id.personalgoodstablelayoutid);
			_detailsButton = view.FindViewById<TextView>(Resource.Id.personalgoodscalculationid);
			_detailsButton.Click += (a, b) =>
			{
				// The call is posted 200 ms later, so ShowDetailsDialog checks IsVisible when it
				// runs and not when the click happened.
				new Handler(Looper.MainLooper).PostDelayed(() => ShowDetailsDialog(false), 200);
			};
			_hintText = view.FindViewById<TextView>(Resource.Id.personalgoodshint1id);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			AssignData();
			if (savedInstanceState != null)
            {
				if (savedInstanceState.GetBoolean(DetailsDialogOpenKey, false))
                {
					// Passing true makes ShowDetailsDialog reshow the dialog the fragment manager
					// kept under the tag, instead of creating a second one.
					new Handler(Looper.MainLooper).PostDelayed(() => ShowDetailsDialog(true), 200);
				}
			}
		}

		public override void OnPause()
		{
			DialogFragment detailDialog = ParentFragmentManager.FindFragmentByTag(DetailsDialogTag) as DialogFragment;
			// The dialog counts as open if any fragment is registered under the tag.
			_dialogIsOpen = detailDialog != null;
			// The dialog is dismissed only when the activity is finishing. On other pauses it is
			// left in place, so it can be found again after a recreate.
			if (Activity.IsFinishing && detailDialog != null)
			{
				detailDialog.Dismiss();
			}
			base.OnPause();
		}

		public override void OnSaveInstanceState(Bundle outState) 
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean(DetailsDialogOpenKey, _dialogIsOpen);
			// Clearing the flag here means a later save with no new OnPause stores false.
			_dialogIsOpen = false;
		}


		/// <summary>
		/// Copies each calculation into a Payment, adds one type/sum row per payment and sums
		/// PaymentSum. For example, sums 100.5 and 200 give two rows and a total row "Итого:" with
		/// 300.5, formatted by GetTableCostVisual.
		/// </summary>
		private void AssignData()
        {
		   int subjacentLayoutResId =    Resource.Layout.personalgoodspaymentstyperow,
			    totalLayoutResId =       Resource.Layout.personalgoodspaymentssumrow;
			List<Payment> payments = new List<Payment>();
			for (int p = 0; p < _goods.ContractPayCalcs.Count; p++)
			{
				payments.Add(new Payment
				{
					InternalCode =   _goods.ContractPayCalcs[p].InternalCode,
					PaymentSum =     _goods.ContractPayCalcs[p].PaymentSum,
					PaymentWay =     _goods.ContractPayCalcs[p].PaymentWay
				});
				// Only a calculation with InternalCode 9 and a non-empty RejectPaymentSum fills
				// and shows the hint, which quotes that sum. Otherwise the hint keeps its layout
				// state.
				if (_goods.ContractPayCalcs[p].InternalCode == 9 && !CommonUtil.Empty(_goods.ContractPayCalcs[p].RejectPaymentSum)) 
				{
					_hintText.Text = $"Внимание! В случае перепродажи машины в течении 12 месяцев утилизационный сбор будет пересчитан по ставке {CustomsRuleLibrary.GetCostVisual(_goods.ContractPayCalcs[p].RejectPaymentSum)} руб.";
					_hintText.Visibility = ViewStates.Visible;
				}    
			}
			double itogSum = 0;
			for (int p = 0; p < payments.Count; p++)
			{
				TableRow tableRow = LayoutInflater.From(Activity).Inflate(subjacentLayoutResId, null) as TableRow;
				// InternalCode is used directly as the key into PaymentNames, so each code must be
				// present there.
				tableRow.FindViewById<TextView>(Resource.Id.pgp_txtvtypeid).Text =  CustomsRuleTypes.PaymentNames[payments[p].InternalCode];
				tableRow.FindViewById<TextView>(Resource.Id.pgp_txtvsumid).Text =   CustomsRuleLibrary.GetTableCostVisual(payments[p].PaymentSum);
				itogSum +=                                                          payments[p].PaymentSum;
				_table.AddView(tableRow);
			}
			TableRow lastRow;
			// No child rows means no payments were added. A placeholder row with "0.00" then
			// replaces the total, the details button is hidden and the hint is shown.
			if (_table.ChildCount == 0)
			{
				lastRow = LayoutInflater.From(Activity).Inflate(subjacentLayoutResId, null) as TableRow;
				lastRow.FindViewById<TextView>(Resource.Id.pgp_txtvsumid).Text =  "0.00";
				_detailsButton.Visibility = ViewStates.Gone;
				_hintText.Visibility = ViewStates.Visible;
			}
			else 
			{
				lastRow = LayoutInflater.From(Activity).Inflate(totalLayoutResId, null) as TableRow;
				lastRow.FindViewById<TextView>(Resource.Id.pgp_txtvtypeid).Text =  "Итого:";
				lastRow.FindViewById<TextView>(Resource.Id.pgp_txtvsumid).Text =   CustomsRuleLibrary.GetTableCostVisual(itogSum);
			}
			_table.AddView(lastRow);
			_table.RequestLayout();
		}



		/// <summary>
		/// The page accepts any state, whatever isPageSelected is.
		/// </summary>
		public override bool IsValid(bool isPageSelected) => true;


		/// <summary>
		/// Holds the three fields copied from each ContractPayCalcs entry.
		/// </summary>
		private class Payment
        {
			public int    InternalCode { get; set; }
			public double PaymentSum { get; set; }
			public string PaymentWay { get; set; }
		}


        private void ShowDetailsDialog(bool isRecreate)
        {
            // A restore request runs whatever the visibility. A click request is dropped if the
            // fragment is not visible when the delayed call fires.
            if (IsVisible || isRecreate)
            {
				if (!isRecreate)
				{
					new PersonalGoodsPaymentsDetailsFragment().Show(ParentFragmentManager, DetailsDialogTag);
				}
				else
                {
					// On recreate, nothing happens if no fragment is registered under the tag.
					Fragment dialog = ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
					if (dialog != null) ParentFragmentManager.BeginTransaction().Show(dialog).Commit();
				}
			}
		}
	}
}
