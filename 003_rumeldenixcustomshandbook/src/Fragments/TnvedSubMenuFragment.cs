/*
 * Submenu listing three TNVED sections, where tapping a row starts that section's activity. The
 * enum order sets both the label order and the mapping from row position to action, and moCount
 * sizes the label array.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Adapters;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TnvedSubMenuFragment : SubMenuFragmentCommon
    {
        enum MenuOptions
        {
            moQualifier,
            moExplanations,
            moGlossary,
            moCount
        }

        private ListView _listView;
        private List<string> _tnvedItems;

        /// <summary>
        /// Static labels read from application resources the first time the class is used. Their
        /// order must match the enum values.
        /// </summary>
        static readonly string[] _menuOptions = new string[(int)MenuOptions.moCount]{
             Application.Context.Resources.GetString(Resource.String.tnved_qualifiermenu_title),
             Application.Context.Resources.GetString(Resource.String.tnved_notecatalogmenu_title),
             Application.Context.Resources.GetString(Resource.String.tnved_glossarymenu_title) };

        public static TnvedSubMenuFragment NewInstance()
        {
            return new TnvedSubMenuFragment();
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Each OnCreate copies the labels into a new list for the adapter.
            _tnvedItems = new List<string>();

            foreach (var item in _menuOptions)
            {
                _tnvedItems.Add(item);
            }
        }

        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = layoutInflater.Inflate(Resource.Layout.fragment_tnvedselect, viewGroup, false);
            _listView = view.FindViewById<ListView>(Resource.Id.tnvedselect_listview);
            _listView.Adapter = new SubcategoryAdapter(this.Activity, _tnvedItems);
            // The fragment itself receives list item clicks.
            _listView.OnItemClickListener = this;
            return view;
        }

        protected override void CallSubMenuAction(int position)
        {
            Intent intent;
            // The row position is cast straight to the enum; a position outside the three cases
            // starts nothing.
            switch ((MenuOptions)position)
            {
                case MenuOptions.moQualifier:
                    intent = new Intent(Activity, typeof(TnvedTreeViewActivity));
                    Activity.StartActivity(intent);
                    break;

                case MenuOptions.moExplanations:
                    intent = new Intent(Activity, typeof(HtmlTnvedNoteActivity));
                    Activity.StartActivity(intent);
                    break;

                case MenuOptions.moGlossary:
                    intent = new Intent(Activity, typeof(GlossaryActivity));
                    Activity.StartActivity(intent);
                    break;
            }
        }
    }
}
