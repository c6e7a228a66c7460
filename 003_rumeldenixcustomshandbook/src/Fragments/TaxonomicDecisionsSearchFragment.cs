/*
 * Search screen whose history list is read from and written to Options.TaxDecisionsSearchHist.
 */
using System.Collections.Generic;

using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TaxonomicDecisionsSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History { get => Options.TaxDecisionsSearchHist; set => Options.TaxDecisionsSearchHist = value; }
    }
}
