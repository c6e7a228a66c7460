/*
 * Shows the accredited-bank search results in the inherited found-list screen and builds the
 * intent for a tapped row from the bank view model.
 */
using System;
using Android.Content;

namespace ru.meldenix.customs.handbook.Fragments
{
  public class AccreditedBanksFoundFragment
    : ru.meldenix.customs.handbook.Common.FoundFragmentCommon
  {
    protected override Type ViewModelType => typeof(ViewModels.AccreditedBanksFoundViewModel);

    protected override Intent DefActionExecute(int listPosition)
      => _viewModel.CreateIntentExtra(listPosition);
  }
}
