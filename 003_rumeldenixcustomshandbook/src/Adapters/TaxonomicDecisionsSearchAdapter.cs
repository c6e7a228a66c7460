/*
 * Shows the decision rows as the base adapter does, then passes the code and the text to
 * ShowSearched with the search content kept at construction.
 */
using System.Collections.Generic;
using Android.Content;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Adapters;

/// <summary>
/// Decision rows with every search word highlighted in the code and the text.
/// </summary>
public class TaxonomicDecisionsSearchAdapter : TaxonomicDecisionsAdapter
{
    private readonly Options.QualifierSearchContent _searchContent;

    public TaxonomicDecisionsSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll,
        Options.QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
    {
        _searchContent = searchContent;
    }

    protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
    {
        base.ShowData(tag, model);
        // A missing code view is replaced by " -", and base.ShowData runs first so the rest of the
        // row is filled before these two cells.
        ShowSearched(tag.Code, string.IsNullOrEmpty(model._CodeView) ? " -" : model._CodeView, _searchContent);
        ShowSearched(tag.Text, model._Text, _searchContent);
    }
}
