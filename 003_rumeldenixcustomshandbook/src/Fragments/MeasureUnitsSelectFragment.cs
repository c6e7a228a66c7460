/*
 * Binds the dated select fragment to MeasureUnitsSelectViewModel, with the selected date
 * initialised from Options.MeasureUnitsViewDate in the constructor.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class MeasureUnitsSelectFragment : SelectFragmentDate
    {
        protected override Type ViewModelType => typeof(MeasureUnitsSelectViewModel);

        public MeasureUnitsSelectFragment() : base()
        {
            DataSelectedDate = Options.MeasureUnitsViewDate;
        }
    }
}
