/*
 * Shows the payments sub-menu as a list and opens the activity or dialog matching the tapped row.
 * Row positions map one-to-one onto the MenuOptions enum. The "-" rows sit at the separator
 * positions, and no action case handles those positions. The currency calculator opens directly
 * when Tools.CheckActualRate succeeds. Otherwise a dialog first shows its message, and the
 * calculator still opens if the user confirms.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;
using System.Collections.Generic;
using static Android.Widget.AdapterView;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class PaymentsSubMenuFragment : SubMenuFragmentCommon
    {
        /// <summary>
        /// Each value equals the index of its row in _menuOptions, so the two must be kept in the
        /// same order. moCount equals the number of rows.
        /// </summary>
        enum MenuOptions { moContractsJournal = 0,
                           moSeparator1 = 1,
                           moCustomsGoodsInfo = 2,
                           moSeparator2 = 3,
                           moUserCurrencies = 4,
                           moCurrenciesCalc = 5,
                           moSeparator3 = 6,
                           moPersonalJournal = 7,
                           moCount = 8
                         };

        /// <summary>
        /// This is static, so the strings are resolved from the application resources once, when
        /// the class is first used, and not again for each fragment.
        /// </summary>
        private static readonly string[] _menuOptions = { Application.Context.Resources.GetString(Resource.String.str_contracts_journal), "-", Application.Context.Resources.GetString(Resource.String.str_customs_goods_info), "-", Application.Context.Resources.GetString(Resource.String.str_user_currencies), Application.Context.Resources.GetString(Resource.String.str_currencies_calc), "-", Application.Context.Resources.GetString(Resource.String.str_personal_journal) };

        List<string> _paymentsItems;
        private ListView _listView;

        public static PaymentsSubMenuFragment NewInstance()
        {
            return new PaymentsSubMenuFragment();
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Each fragment copies the rows into its own list for the adapter, so the shared
            // static array is never handed to the adapter.
            _paymentsItems = new List<string>();
            foreach (string option in _menuOptions)
                _paymentsItems.Add(option);
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.menu_payments, viewGroup, false);

            _listView = view.FindViewById<ListView>(Resource.Id.pmMenu);
            _listView.Adapter = new Adapters.SubcategoryAdapter(Activity, _paymentsItems);
            // The fragment itself handles row clicks, through its SubMenuFragmentCommon base.
            _listView.OnItemClickListener = this;

            return view;
        }

        protected override void CallSubMenuAction(int position)
        {
            Intent intent;
            // The list index is cast to MenuOptions. Separator positions and any index above the
            // last row match no case and do nothing.
            switch ((MenuOptions)position)
            {
                case MenuOptions.moContractsJournal:
                    intent = new Intent(Activity, typeof(ContractsJournalActivity));
                    // Both journal activities call JournalIntent.ClearIntent first, before
                    // StartActivity.
                    JournalIntent.ClearIntent();
                    Activity.StartActivity(intent);
                    break;
                case MenuOptions.moCustomsGoodsInfo:
                    CustomsGoodsInfo.ShowCustomsGoodsInfoDirect(Activity);
                    break;
                case MenuOptions.moUserCurrencies:
                    intent = new Intent(Activity, typeof(UserCurrenciesActivity));
                    Activity.StartActivity(intent);
                    break;
                case MenuOptions.moCurrenciesCalc:
                    ShowCurrenciesCalculator();
                    break;
                case MenuOptions.moPersonalJournal:
                    intent = new Intent(Activity, typeof(PersonalJournalActivity));
                    JournalIntent.ClearIntent();
                    Activity.StartActivity(intent);
                    break;
            }
        }

        private void ShowCurrenciesCalculator()
        {
            // CheckActualRate returns false together with a message to show. In that case the
            // dialog's positive button opens the same calculator that the else branch opens, so
            // the check only adds a confirmation step.
            if (!Tools.CheckActualRate(false, out string message))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Tools.AlertDialogColorTheme());
                builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                builder.SetTitle(Resource.String.str_information);
                builder.SetMessage(message);
                builder.SetPositiveButton(Resource.String.str_calc_rates, (a, b) => { new CurrencyCalculatorDialogFragment().Show(((FragmentActivity)Activity).SupportFragmentManager, CommonConstants.CurrencyCalcDialogTag); });
                // Cancel only closes the dialog.
                builder.SetNegativeButton(Resource.String.str_cancel, (a, b) => { return; });
                builder.Create().Show();
            }
            else
                new CurrencyCalculatorDialogFragment().Show(((FragmentActivity)Activity).SupportFragmentManager, CommonConstants.CurrencyCalcDialogTag);
        }
    }
}
