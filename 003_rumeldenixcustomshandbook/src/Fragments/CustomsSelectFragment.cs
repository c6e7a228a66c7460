/*
 * Customs select fragment bound to CustomsSelectViewModel. Both constructors start
 * DataSelectedDate at the stored CustomsViewDate, which a creator may overwrite afterwards.
 */
using System;
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class CustomsSelectFragment : SelectFragmentDate
    {
        protected override Type ViewModelType => typeof(ViewModels.CustomsSelectViewModel);

        public CustomsSelectFragment()
        {
            DataSelectedDate = CustomsViewDate;
        }

        public CustomsSelectFragment(string selectedKey) : base(selectedKey)
        {
            DataSelectedDate = CustomsViewDate;
        }
    }
}
