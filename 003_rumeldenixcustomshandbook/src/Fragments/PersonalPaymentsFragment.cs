/*
 * Shows the calculated customs payments of a personal declaration as table rows with a total, or
 * an empty-state list when Contract.ContractPayPaids is empty. AssignData rebuilds the table when
 * the view is created and on each etGoodsNotify exchange. A details dialog opens 200 ms after its
 * control is clicked. OnPause records whether that dialog is open, OnSaveInstanceState stores this
 * flag, and OnViewCreated re-shows the restored dialog after recreation.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Nhaarman.Listviewanimations.Itemmanipulation;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Окно с итоговой суммой и данными по платежам
    /// </summary>
    public class PersonalPaymentsFragment : ContractCommonFragment
    {
        /// <summary>
        /// This tag links ShowDetailsDialog with the lookup in OnPause.
        /// </summary>
        private const string DetailsDialogTag = "DetailsDialog";
        private const string DetailsDialogOpenKey = "detailsDialogOpenKey";

        private View _paymentsView;
        private DynamicListView _emptyListView;
        private TableLayout _table;
        private TextView _detailsButton;
        /// <summary>
        /// Set in OnPause, then written and reset in OnSaveInstanceState.
        /// </summary>
        private bool _dialogIsOpen;

        /// <summary>
        /// Row model used only while AssignData rebuilds the table.
        /// </summary>
        private class Payment
        {
            public int InternalCode { get; set; }
            public double PaymentSum { get; set; }
        }

        public static PersonalPaymentsFragment NewInstance() => new PersonalPaymentsFragment();

        protected override void ExchangeData(ExchangeTypes et, object data)
        {
            if (et == ExchangeTypes.etGoodsNotify)
                AssignData();
            else
                return;
        }
        /// <summary>
        /// Создаем вью для этого фрагмента
        /// </summary>
        /// <param name="inflater">Класс, формирующий вью из XML</param>
        /// <param name="container">Контейнер вью из активности</param>
        /// <param name="savedInstanceState">Сохраненное состояние класса (не применяется)</param>
        /// <returns>Основной вью для этого фрагмента</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = inflater.Inflate(Resource.Layout.personal_payments_fragment, container, false);
            _emptyListView = root.FindViewById<DynamicListView>(Resource.Id.personal_payments_empty_dynamicListView);
            // The empty-state list gets its own adapter, which takes no contract data.
            _emptyListView.Adapter = new ContractEmptyPaymentsAdapter(Activity);
            _paymentsView = root.FindViewById(Resource.Id.personal_payment_main);
            _table = _paymentsView.FindViewById<TableLayout>(Resource.Id.personal_payment_table);
            _detailsButton = _paymentsView.FindViewById<TextView>(Resource.Id.personal_payment_table_100);

            _detailsButton.Click += delegate
            {
                // Visibility is checked when the delayed call runs, not when the click happens.
                new Handler(Looper.MainLooper).PostDelayed(() => { ShowDetailsDialog(false); }, 200); // Диалог открывется после 200 мс.
            };

            return root;
        }

        /// <summary>
        /// Что нужно сделать после создания вью и подготовки данных
        /// </summary>
        /// <param name="view">Сформированный ранее в методе OnCreateView вью</param>
        /// <param name="savedInstanceState">Сохраненное состояние класса (не применяется)</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AssignData();

            if (savedInstanceState != null)
                if (savedInstanceState.GetBoolean(DetailsDialogOpenKey))
                    new Handler(Looper.MainLooper).PostDelayed(() => { ShowDetailsDialog(true); }, 200);
        }

        // Проверка открытия окна 
        public override void OnPause()
        {
            // Checked before base.OnPause so OnSaveInstanceState sees the current flag; when the
            // activity is finishing, the dialog is dismissed.
            DialogFragment dialogFragment = (DialogFragment)ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
            _dialogIsOpen = dialogFragment != null;

            if (Activity.IsFinishing && dialogFragment != null)
                dialogFragment.Dismiss();

            base.OnPause();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(DetailsDialogOpenKey, _dialogIsOpen);
            // The flag is reset after saving, so a later save without a new OnPause writes false.
            _dialogIsOpen = false;
        }

        public void AssignData()
        {
            // With no payments the table panel is hidden and the empty list is shown; the old
            // table rows are left as they were.
            if (Contract.ContractPayPaids.IsEmpty())
            {
                _paymentsView.Visibility = ViewStates.Gone;
                _emptyListView.Visibility = ViewStates.Visible;
                return;
            }

            _emptyListView.Visibility = ViewStates.Gone;
            _paymentsView.Visibility = ViewStates.Visible;

            bool oneCalcAvailable;

            // A single combined calculation applies only when the first goods code has exactly 10
            // characters; no goods or a null code means false.
            if (Contract.ContractGoods.Count > 0 && Contract.ContractGoods[0].GoodsCode != null)
                oneCalcAvailable = Contract.ContractGoods[0].GoodsCode.Length == 10;
            else
                oneCalcAvailable = false;

            var reListed = new List<Payment>();

            // Example: payments with code 1 = 100, 2 = 50 and 9 = 30 become a code 10 row of 150
            // plus a code 9 row of 30, and the total is 180.
            if (oneCalcAvailable)
            {
                // В случае одного расчета оставляем только одну строку с итоговой суммой
                reListed.Add(new Payment { InternalCode = 10 });

                foreach (var item in Contract.ContractPayPaids)
                {
                    if (item.InternalCode != 9)
                        reListed[0].PaymentSum += item.PaymentSum;
                    else
                        reListed.Add(new Payment { InternalCode = item.InternalCode, PaymentSum = item.PaymentSum });
                }
            }
            else
            {
                foreach (var item in Contract.ContractPayPaids)
                    reListed.Add(new Payment { InternalCode = item.InternalCode, PaymentSum = item.PaymentSum });
            }

            // The table is cleared first so repeated calls don't pile up duplicate rows.
            _table.RemoveAllViews();

            var totalCost = 0.0;

            // Платежи
            foreach (var item in reListed)
            {
                var newRow = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.personal_payment_fragment_table_row, null);
                // The row name is looked up in PaymentNames by InternalCode, including the
                // synthetic code 10.
                newRow.FindViewById<TextView>(Resource.Id.personal_payment_table_Name).Text = CustomsRuleTypes.PaymentNames[item.InternalCode];
                newRow.FindViewById<TextView>(Resource.Id.personal_payment_table_Value).Text = CustomsRuleLibrary.GetTableCostVisual(item.PaymentSum);
                // The total adds up every listed row, code 9 rows included.
                totalCost += item.PaymentSum;
                _table.AddView(newRow);
            }

            // Пустое значение
            if (_table.ChildCount == 0)
            {
                var newRow = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.personal_payment_fragment_table_row, null);
                newRow.FindViewById<TextView>(Resource.Id.personal_payment_table_Value).Text = "0.00";
                _detailsButton.Visibility = ViewStates.Gone;
                _table.AddView(newRow);
            }
            else
            {
                // Итоговая сумма
                var totalRow = (TableRow)LayoutInflater.From(Activity).Inflate(Resource.Layout.personal_payment_fragment_table_row_100, null);
                totalRow.FindViewById<TextView>(Resource.Id.personal_payment_table_Name).Text = "Итого:";
                totalRow.FindViewById<TextView>(Resource.Id.personal_payment_table_Value).Text = CustomsRuleLibrary.GetTableCostVisual(totalCost);
                _table.AddView(totalRow);
            }

            _table.RequestLayout();
        }

        private void ShowDetailsDialog(bool isRecreate)
        {
            // Without the restore flag, a delayed click does nothing if the fragment is no longer
            // visible when the call runs.
            if (IsVisible || isRecreate)
            {
                if (!isRecreate)
                    new ContractPaymentsDetailsFragment().Show(ParentFragmentManager, DetailsDialogTag);
                else
                {
                    // The dialog restored by the fragment manager is found by tag and shown again;
                    // if it is missing, nothing happens.
                    var popupDialogFragment = ParentFragmentManager.FindFragmentByTag(DetailsDialogTag);
                    if (popupDialogFragment != null)
                        ParentFragmentManager.BeginTransaction().Show(popupDialogFragment).Commit();
                }
            }
        }
    }
}
