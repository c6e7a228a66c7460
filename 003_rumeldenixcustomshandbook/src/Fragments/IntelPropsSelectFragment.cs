/*
 * Binds the dated select fragment to IntelPropsSelectViewModel and, on construction, starts it at
 * the date stored in Options.IntelPropsViewDate.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class IntelPropsSelectFragment : SelectFragmentDate
    {
        protected override Type ViewModelType => typeof(IntelPropsSelectViewModel);

        public IntelPropsSelectFragment() : base()
        {
            DataSelectedDate = Options.IntelPropsViewDate;
        }
    }
}
