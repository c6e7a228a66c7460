/*
 * Selection list fragment for user currencies, bound to UserCurrenciesSelectViewModel, with its
 * date starting at Options.UserCurrenciesViewDate.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class UserCurrenciesSelectFragment : SelectFragmentDate
    {
        public UserCurrenciesSelectFragment() => DataSelectedDate = Options.UserCurrenciesViewDate;
        protected override Type ViewModelType => typeof(UserCurrenciesSelectViewModel);
    }
}
