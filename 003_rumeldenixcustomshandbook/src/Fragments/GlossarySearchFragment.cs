/*
 * Search fragment whose history list is read from and written straight back to the
 * GlossarySearchHist option.
 */
using System.Collections.Generic;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class GlossarySearchFragment : SearchFragmentCommon
    {
        protected override List<QualifierSearchContent> History
        {
            get => GlossarySearchHist;
            set => GlossarySearchHist = value;
        }
    }
}
