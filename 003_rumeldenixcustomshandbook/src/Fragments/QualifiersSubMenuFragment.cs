/*
 * Shows a list of qualifier titles and opens the matching activity when one is tapped. The titles
 * are read once from string resources into a static array and copied into a per-instance list in
 * OnCreate. That list is bound to the list view through a SubcategoryAdapter in OnCreateView.
 * CallSubMenuAction turns a list position into a MenuOptions value and starts the activity for it.
 * Separator rows start nothing.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using System.Collections.Generic;

    using ru.meldenix.customs.handbook.Adapters;
    using ru.meldenix.customs.handbook.Common;
    using ru.meldenix.customs.handbook.Fragments;


    public class QualifiersSubMenuFragment: SubMenuFragmentCommon
    {
        ListView _listView;
        List<string> _qualifierItems;

        /// <summary>
        /// Resolved through the application context when the class is first used, so the titles
        /// follow the locale in force at that moment. The order must match MenuOptions entry for
        /// entry, because a list position is cast straight to that enum; the "-" entries sit at the
        /// two separator slots.
        /// </summary>
        static readonly string[] _menuOptions = new string[]
        {
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_accredited_banks),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_customs),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_world_countries),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_measure_units),
            "-",
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_taxonomic_decisions),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_intel_props),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_average_prices),
            "-",
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_okpd2),
            Android.App.Application.Context.Resources.GetString(Resource.String.title_activity_okp)
        };

        /// <summary>
        /// Each value equals a list position: moBanks is 0, moSeparator1 is 4, moSeparator2 is 8
        /// and moOkp is 10. moCount is 11, the number of titles.
        /// </summary>
        enum MenuOptions
        {
            moBanks,
            moCustoms,
            moWorldCountries,
            moMeasureUnits,
            moSeparator1,
            moTaxonomicDecisions,
            moIntelProps,
            moAveragePrices,
            moSeparator2,
            moOkpD2,
            moOkp,
            moCount
        }

        public static QualifiersSubMenuFragment NewInstance() => new QualifiersSubMenuFragment();

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A new list for each instance, so the adapter never works on the shared static array.
            _qualifierItems = new List<string>();

            foreach (string c in _menuOptions)
            {
                _qualifierItems.Add(c);
            }
        }

        //----------------------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(ru.meldenix.customs.handbook.Resource.Layout.list_of_submenu_fragment, viewGroup, false);

            _listView = (ListView)view.FindViewById(ru.meldenix.customs.handbook.Resource.Id.menuList);
            _listView.Adapter = new SubcategoryAdapter(Activity, _qualifierItems);

            // The fragment itself receives the item clicks from the list.
            _listView.OnItemClickListener = this;

            return view;
        }

        //---------------------------------------------------------------------------------------------------------
        protected override void CallSubMenuAction(int position)
        {
            Intent intent = null;

            // Position 5 casts to moTaxonomicDecisions and opens TaxonomicDecisionsActivity.
            // Positions 4 and 8 are separators and match no case, so intent stays null.
            switch ((MenuOptions)position)
            {
                case MenuOptions.moBanks: intent = new Intent(Activity, typeof(AccreditedBanksActivity)); break;
                case MenuOptions.moCustoms: intent = new Intent(Activity, typeof(CustomsTreeViewActivity)); break;
                case MenuOptions.moWorldCountries: intent = new Intent(Activity, typeof(WorldCountriesActivity)); break;
                case MenuOptions.moMeasureUnits: intent = new Intent(Activity, typeof(MeasureUnitsActivity)); break;
                case MenuOptions.moTaxonomicDecisions: intent = new Intent(Activity, typeof(TaxonomicDecisionsActivity)); break;
                case MenuOptions.moIntelProps: intent = new Intent(Activity, typeof(IntelPropsActivity)); break;
                case MenuOptions.moAveragePrices: intent = new Intent(Activity, typeof(HtmlAveragePricesActivity)); break;
                case MenuOptions.moOkpD2: intent = new Intent(Activity, typeof(OkpD2TreeViewActivity)); break;
                case MenuOptions.moOkp: intent = new Intent(Activity, typeof(OkpTreeViewActivity)); break;
            }

            // Separator rows and any position outside the enum leave intent null, and nothing is
            // started.
            if (intent != null)
                Activity.StartActivity(intent);
        }
    }
}
