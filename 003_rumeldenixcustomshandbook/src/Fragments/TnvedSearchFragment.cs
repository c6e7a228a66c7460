/*
 * Search screen whose history list is read from and written to Options.TnvedSearchHist.
 */
using System.Collections.Generic;

using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class TnvedSearchFragment : SearchFragmentCommon
    {
        protected override List<Options.QualifierSearchContent> History { get => Options.TnvedSearchHist; set => Options.TnvedSearchHist = value; }
    }
}
