using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters
{
    /// <summary>
    /// Adapter for the tree of the OKPD2, the all-Russian classifier of products by economic
    /// activity: its rows are drawn as the OKP's are.
    /// </summary>
    public class OkpD2TreeViewAdapter : OkpTreeViewAdapter
    {
        public OkpD2TreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, bool nextAll) : base(context, treeDataList, nextAll)
        {
        }

        public OkpD2TreeViewAdapter(Context context, List<CommonTreeViewQualifierModel> treeDataList, int selPosition)
            : base(context, treeDataList, selPosition)
        {
        }
    }
}
