/*
 * Classifier search fragment that keeps its search history in Options.PersonalSearchHist, both
 * reading and writing it through the History property.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// Фрагмент поиска по классификатору
    /// </summary>
    public class PersonalSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History
        {
            get => Options.PersonalSearchHist;
            set => Options.PersonalSearchHist = value;
        }
    }
}
