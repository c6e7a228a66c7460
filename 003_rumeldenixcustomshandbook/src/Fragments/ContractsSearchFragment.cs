/*
 * A contract search screen built on SearchFragmentCommon; the History property reads and writes
 * its search history in Options.ContractsSearchHist.
 */
namespace ru.meldenix.customs.handbook.Fragments
{
    using System.Collections.Generic;
    using Common;

    public class ContractsSearchFragment : SearchFragmentCommon
    {
        //################################################################## 
        protected override List<Options.QualifierSearchContent> History
        {
          get => Options.ContractsSearchHist;
          set => Options.ContractsSearchHist = value;
        }
        //************************************************************************ 
    }
}
