/*
 * A found-contracts list that binds the shared found-list fragment to ContractsFoundViewModel. The
 * default action on a row returns the intent the view model builds for that list position.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using System;
    using Android.Content;
    using Common;
    using ViewModels;

    internal class ContractsFoundFragment : FoundFragmentCommon
    {
        //############################################################## 
        protected override Type ViewModelType => typeof(ContractsFoundViewModel);
        //************************************************************************
        protected override Intent DefActionExecute(int listPosition)
        {
          return _viewModel.CreateIntentExtra(listPosition);
        }
        //************************************************************************ 
    }
}
