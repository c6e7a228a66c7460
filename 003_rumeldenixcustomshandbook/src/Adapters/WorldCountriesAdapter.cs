/*
 * Fills qualifier list rows for countries. A note field is added next to the code and text that
 * AdapterQualifierCommon handles. WorldCountriesAdapter overrides three base hooks: the row layout
 * id, creation of a view holder that has an extra Note view, and a ShowData that first runs the
 * base version and then sets the note. WorldCountriesSearchAdapter replaces ShowData without
 * calling the base. It highlights every search word it finds in the code, name and note. Both
 * ShowData versions cast the model to WorldCountriesSimplifiedModel, so the list must contain only
 * that type.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
  public class WorldCountriesAdapter : AdapterQualifierCommon
  {
    /// <summary>
    /// ShowData casts the tag to this type, so CreateNewViewHolder must return it and not the base
    /// holder.
    /// </summary>
    protected class ViewHolder : AdapterQualifierCommon.ViewHolder
    {
      public TextView Note;
    }

    protected override int QualifierItemID
    {
      get { return Resource.Layout.QualifierItemWC; }
    }

    /// <summary>
    /// FindViewById returns null for an id the row lacks. A layout without innerNote would leave
    /// Note null, and ShowData would then throw when it sets the note.
    /// </summary>
    protected override AdapterQualifierCommon.ViewHolder CreateNewViewHolder(View convertView)
    {
      return new WorldCountriesAdapter.ViewHolder
      {
        NextIcon = convertView.FindViewById<TextView>(Resource.Id.IconItemNext),
        Code = convertView.FindViewById<TextView>(Resource.Id.innerCode),
        Text = convertView.FindViewById<TextView>(Resource.Id.innerText),
        Note = convertView.FindViewById<TextView>(Resource.Id.innerNote)
      };
    }

    public WorldCountriesAdapter(Context context, List<CommonQualifierModel> qualifierDataList,
      bool nextAll) : base(context, qualifierDataList, nextAll)
    {
    }

    public WorldCountriesAdapter(Context context, List<CommonQualifierModel> qualifierDataList,
      int selPosition) : base(context, qualifierDataList, selPosition)
    {
    }

    protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
    {
      // The base fills the shared fields first. The note is added after, from the cast model; any
      // other model type throws InvalidCastException here.
      base.ShowData(tag, model);
      ((WorldCountriesAdapter.ViewHolder)tag).Note.Text = ((WorldCountriesSimplifiedModel)model)._Note;
    }
  }

  public class WorldCountriesSearchAdapter : WorldCountriesAdapter
  {
    private readonly QualifierSearchContent _searchContent;

    public WorldCountriesSearchAdapter(Context context, List<CommonQualifierModel> qualifierDataList,
      bool nextAll, QualifierSearchContent searchContent) : base(context, qualifierDataList, nextAll)
    {
      _searchContent = searchContent;
    }

    /// <summary>
    /// This replaces the base ShowData entirely, so all three text views are set here, each as
    /// plain text or as a spannable.
    /// </summary>
    protected override void ShowData(AdapterQualifierCommon.ViewHolder tag, CommonQualifierModel model)
    {
      var codeStr = model._CodeView;
      var textStr = model.ShortName ?? string.Empty;
      var noteStr = ((WorldCountriesSimplifiedModel)model)._Note;
      // Each flag records whether its field got at least one span. Only a field with a span is
      // given the spannable version.
      bool setFounded = false, setBorn = false, setNote = false;
      var ssc = new SpannableString(codeStr);
      var sst = new SpannableString(textStr);
      var ssn = new SpannableString(noteStr);

      // Each space-separated word is matched on its own. For example, "ru fed" marks "ru" and
      // "fed" wherever they occur.
      foreach (var searchStr in CommonUtil.CharOne(' ', _searchContent.SearchValue).Split(' '))
      {
        var searchStrLen = searchStr.Length;
        // Only the first match in the code is highlighted. The name and the note get every match
        // through the loops below.
        var si = codeStr.IndexOf(searchStr, _searchContent.CaseSensitive ? 
          System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
        if (si >= 0)
        {
          setFounded = true;
          ssc.SetSpan(ViewUtils.SearchedDecorate, si, si + searchStrLen, SpanTypes.ExclusiveExclusive);
        }
        si = textStr.IndexOf(searchStr, 
          _searchContent.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
        if (si >= 0)
        {
          setBorn = true;
          do
          {
            sst.SetSpan(ViewUtils.SearchedDecorate, si, si + searchStrLen, SpanTypes.ExclusiveExclusive);
            // The search restarts after the end of the last match, so overlapping matches are not
            // marked. For "aa" in "aaa", only positions 0 to 2 get a span.
            si = textStr.IndexOf(searchStr, si + searchStrLen,
              _searchContent.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
          }
          while (si >= 0);
        }
        si = noteStr.IndexOf(searchStr,
          _searchContent.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
        if (si >= 0)
        {
          setNote = true;
          do
          {
            ssn.SetSpan(ViewUtils.SearchedDecorate, si, si + searchStrLen, SpanTypes.ExclusiveExclusive);
            si = noteStr.IndexOf(searchStr, si + searchStrLen,
              _searchContent.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
          }
          while (si >= 0);
        }
      }

      if (setFounded)
      {
        tag.Code.TextFormatted = ssc;
      }
      else
      {
        // An empty or null code without a match is shown as " -". The name and the note are set as
        // they are.
        tag.Code.Text = string.IsNullOrEmpty(codeStr) ? " -" : codeStr;
      }
      if (setBorn)
      {
        tag.Text.TextFormatted = sst;
      }
      else
      {
        tag.Text.Text = textStr;
      }
      if (setNote)
      {
        ((WorldCountriesAdapter.ViewHolder)tag).Note.TextFormatted = ssn;
      }
      else
      {
        ((WorldCountriesAdapter.ViewHolder)tag).Note.Text = noteStr;
      }
    }
  }
}
