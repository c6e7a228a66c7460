using System;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class WorldCountriesSelectFragment
    : Common.SelectFragmentDate
  {
    protected override Type ViewModelType => typeof(ViewModels.WorldCountriesSelectViewModel);

    /// <summary>
    /// Starts on the last viewed countries date stored in options, not today's date.
    /// </summary>
    public WorldCountriesSelectFragment()
    {
      DataSelectedDate = Common.Options.CountriesViewDate;
    }
  }
}
