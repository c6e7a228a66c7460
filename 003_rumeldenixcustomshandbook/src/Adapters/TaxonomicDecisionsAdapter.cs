/*
 * Shows taxonomic decision entries, building on AdapterQualifierCommon for code, text and
 * navigation icon. A ViewHolder adds a state line. ShowData lets the base fill the shared fields
 * and then writes the state text from the TaxonomicDecisionsModel.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Adapters;

public class TaxonomicDecisionsAdapter : AdapterQualifierCommon
{
    protected override int QualifierItemID
    {
        get { return Resource.Layout.taxonomic_decisions_item; }
    }

    protected class ViewHolder : AdapterQualifierCommon.ViewHolder
    {
        public TextView State;
    }

    protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
    {
        return new ViewHolder
        {
            NextIcon = convertView.FindViewById<TextView>(Resource.Id.next_icon),
            Code = convertView.FindViewById<TextView>(Resource.Id.code),
            Text = convertView.FindViewById<TextView>(Resource.Id.text),
            State = convertView.FindViewById<TextView>(Resource.Id.state)
        };
    }

    public TaxonomicDecisionsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, bool nextAll) :
        base(context, qualifierDataList, nextAll)
    {
    }

    public TaxonomicDecisionsAdapter(Context context, List<CommonQualifierModel> qualifierDataList, int selPosition) :
        base(context, qualifierDataList, selPosition)
    {
    }

    protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
    {
        base.ShowData(tag, model);
        // When CommonUtil.Empty reports EndDate as empty, the prefix is "на", otherwise "до". The
        // prefix is followed by _State in CommonConstants.DateFormat, so EndDate chooses only the
        // word, never the printed date.
        var at = CommonUtil.Empty(((TaxonomicDecisionsModel) model).EndDate) ? "на" : "до";
        ((ViewHolder) tag).State.Text = at + " " +
                                        ((TaxonomicDecisionsModel) model)._State.ToString(CommonConstants.DateFormat);
    }
}
