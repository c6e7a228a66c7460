using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Search variant of the OkpD2 tree adapter: it marks the search words as the OKP's does.
    /// </summary>
    public class OkpD2TreeViewSearchAdapter : OkpTreeViewSearchAdapter
    {
        public OkpD2TreeViewSearchAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll, Options.QualifierSearchContent searchContent)
            : base(context, treeDataList, nextAll, searchContent)
        {
        }
    }
}
