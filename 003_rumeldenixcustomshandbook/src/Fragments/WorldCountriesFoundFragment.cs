using System;
using Android.Content;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class WorldCountriesFoundFragment
    : ru.meldenix.customs.handbook.Common.FoundFragmentCommon
  {
    protected override Type ViewModelType => typeof(ViewModels.WorldCountriesFoundViewModel);

    /// <summary>
    /// Opening a found country returns the intent built by the view model for that list position.
    /// </summary>
    protected override Intent DefActionExecute(int listPosition)
      => _viewModel.CreateIntentExtra(listPosition);
  }
}
