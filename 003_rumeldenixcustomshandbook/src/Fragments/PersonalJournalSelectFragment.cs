/*
 * Journal selection fragment that supplies PersonalJournalSelectViewModel as the view model type
 * for the SelectFragmentCommon machinery.
 */
using System;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Фрагмент выбора из журнала классификатора
    /// </summary>
    public class PersonalJournalSelectFragment : SelectFragmentCommon
    {
        protected override Type ViewModelType => typeof(PersonalJournalSelectViewModel);
    }
}
