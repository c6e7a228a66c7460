/*
 * Bank date-selection screen backed by its view model; the constructor starts it on the saved bank
 * view date.
 */
using System;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class AccreditedBanksSelectFragment
    : Common.SelectFragmentDate
  {
    protected override Type ViewModelType => typeof(ViewModels.AccreditedBanksSelectViewModel);

    public AccreditedBanksSelectFragment()
    {
      DataSelectedDate = Common.Options.BanksViewDate;
    }
  }
}
