/*
 * Lists countries with their name and code and marks one fixed row as selected by giving it a
 * different background. GetView reuses rows through a ViewHolder stored in the view's Tag, wrapped
 * and unwrapped with the Cast extension. It then calls the virtual ShowText to fill the text.
 * WorldCountriesSimplifiedSearchAdapter overrides ShowText. It highlights the search string in the
 * name and in a "[alpha] code" label, and shows a "not found" placeholder for an empty model.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Adapters
{
  public class WorldCountriesSimplifiedAdapter : BaseAdapter
  {
    protected class ViewHolder
    {
      public TextView Icon;
      public TextView Name;
      public TextView Code;
      /// <summary>
      /// Selected remembers whether this recycled row currently has the selected background. A row
      /// that never had it keeps the background it was inflated with.
      /// </summary>
      public bool Selected;
    }

    private static readonly Drawable _defaultBackground;
    private static readonly Drawable _selectedBackground;
    private readonly List<WorldCountriesSimplifiedModel> _countryModelList;
    private readonly LayoutInflater _inflater;
    /// <summary>
    /// Fixed at construction. A value that matches no position leaves every row unselected.
    /// </summary>
    private readonly int _selectedPosition;

    /// <summary>
    /// The backgrounds are loaded once per process from the application context, and each row gets
    /// its own copy of them.
    /// </summary>
    static WorldCountriesSimplifiedAdapter()
    {
      // The static constructor runs on the first use of the type, so Application.Context must
      // already be available by then.
      _defaultBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.PanelN);
      _selectedBackground = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.PanelOnN);
    }

    public WorldCountriesSimplifiedAdapter(Context context, List<WorldCountriesSimplifiedModel> countryModelList, int selectedPosition)
    {
      _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
      _countryModelList = countryModelList;
      _selectedPosition = selectedPosition;
    }

    public override int Count
    {
      get { return _countryModelList.Count; }
    }

    public override Java.Lang.Object GetItem(int position)
    {
      return _countryModelList[position];
    }

    public override long GetItemId(int position)
    {
      // HasStableIds returns true, so each model's _id must stay tied to the same item for as long
      // as the list is shown.
      return _countryModelList[position]._id;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      ViewHolder tag;

      if (convertView == null)
      {
        convertView = _inflater.Inflate(Resource.Layout.QualifierList_Item, parent, false);
        tag = new ViewHolder
        {
          Icon = (TextView)convertView.FindViewById(Resource.Id.innerIcon),
          Name = (TextView)convertView.FindViewById(Resource.Id.innerName),
          Code = (TextView)convertView.FindViewById(Resource.Id.innerCode),
        };
        // ViewHolder has no Instance property, so Cast wraps it in a BindlessJavaObject. The Cast
        // on the reuse path unwraps it again through Instance.
        convertView.Tag = tag.Cast<Java.Lang.Object>();
      }
      else
      {
        tag = convertView.Tag.Cast<ViewHolder>();
      }

      var model = _countryModelList[position];
      ShowText(tag, model);

      // The selected row always gets a fresh copy of the selected background. Any other row is
      // reset to the default only if its holder was marked selected, which undoes recycling of the
      // selected row.
      if (position == _selectedPosition)
      {
        // Above API level 15 the Background property is used. Older versions use
        // SetBackgroundDrawable.
        if ((int)Build.VERSION.SdkInt > 15)
        {
          convertView.Background = _selectedBackground.GetConstantState().NewDrawable();
        }
        else
        {
          convertView.SetBackgroundDrawable(_selectedBackground.GetConstantState().NewDrawable());
        }
        tag.Selected = true;
      }
      else if (tag.Selected)
      {
        if ((int)Build.VERSION.SdkInt > 15)
        {
          convertView.Background = _defaultBackground.GetConstantState().NewDrawable();
        }
        else
        {
          convertView.SetBackgroundDrawable(_defaultBackground.GetConstantState().NewDrawable());
        }
        tag.Selected = false;
      }

      return convertView;
    }

    public override bool HasStableIds
    {
      get { return true; }
    }

    protected virtual void ShowText(ViewHolder tag, WorldCountriesSimplifiedModel model)
    {
      tag.Name.Text = model.ShortName;
      tag.Code.Text = model._CodeView;
    }

  }

  public class WorldCountriesSimplifiedSearchAdapter : WorldCountriesSimplifiedAdapter
  {
    private Context _context;

    private readonly string _searchString;

    public WorldCountriesSimplifiedSearchAdapter(Context context, List<WorldCountriesSimplifiedModel> countryModelList,
      int selectedPosition, string searchString) : base(context, countryModelList, selectedPosition)
    {
      _context = context;
      _searchString = searchString;
    }

    protected override void ShowText(ViewHolder tag, WorldCountriesSimplifiedModel model)
    {
      // An empty model gets a cancel icon, subtitle colour and size, and the placeholder text. It
      // returns early, so Code keeps whatever text the recycled row last had.
      if (model.IsEmpty())
      {
        tag.Icon.SetText(Resource.String.FontMdiCancel);
        tag.Name.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.color_font_subtitle)));
        tag.Name.SetTextSize(ComplexUnitType.Px, Application.Context.Resources.GetDimension(Resource.Dimension.withdraw_size));
        tag.Name.Text = "[не найдено]";
        return;
      }
      else
      {
        // Only the name is lower-cased, and the ordinal search expects _searchString to be
        // lower-case already. Spans go on the original name: "Russia" with "ss" gives a span from
        // 2 to 4.
        var shortName = model.ShortName.ToLower();
        var nss = new SpannableString(model.ShortName);
        // Despite the variable name, this holds the search string's length and is used as the span
        // length.
        var shortNameLen = _searchString.Length;
        var si = shortName.IndexOf(_searchString, StringComparison.Ordinal);
        if (si >= 0)
        {
          do
          {
            nss.SetSpan(ViewUtils.SearchedDecorate, si, si + shortNameLen, SpanTypes.ExclusiveExclusive);
            si = shortName.IndexOf(_searchString, si + shortNameLen, StringComparison.Ordinal);
          }
          while (si >= 0);
          tag.Name.TextFormatted = nss;
        }
        else
        {
          tag.Name.Text = model.ShortName;
        }
      }

      // The label is built as "[" + AlphaCode + "] " + Code, for example "[RU] 643". It is empty
      // when AlphaCode is null or empty, and only its first match is highlighted.
      var codeStr = !string.IsNullOrEmpty(model.AlphaCode) ? "[" + model.AlphaCode + "] " + model.Code : string.Empty;
      var css = new SpannableString(codeStr);
      var si1 = codeStr.ToLower().IndexOf(_searchString, StringComparison.Ordinal);
      if (si1 >= 0)
      {
        css.SetSpan(ViewUtils.SearchedDecorate, si1, si1 + _searchString.Length, SpanTypes.ExclusiveExclusive);
        tag.Code.TextFormatted = css;
      }
      else
      {
        tag.Code.Text = codeStr;
      }
    }
  }
}
