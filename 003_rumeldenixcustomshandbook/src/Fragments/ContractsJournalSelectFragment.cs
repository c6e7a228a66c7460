/*
 * A journal selection list that reuses SelectFragmentCommon and only supplies
 * ContractsJournalSelectViewModel as its view model type.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using System;
    using Common;
    using ViewModels;

    public class ContractsJournalSelectFragment : SelectFragmentCommon
    {
        //############################################################## 
        protected override Type ViewModelType => typeof (ContractsJournalSelectViewModel);
        //************************************************************************ 
    }
}
