using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using ru.meldenix.customs.handbook.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;

namespace ru.meldenix.customs.handbook.Common
{
  static public class JavaObjectConvertExtensions
  {
    /// <summary>
    /// Unwraps a wrapper through its "Instance" property via reflection; an object without one
    /// is wrapped when a Java object is asked for, otherwise the result is null. A value that is
    /// not a T is null as well.
    /// </summary>
    public static T Cast<T>(this object obj) where T : class
    {
      var propertyInfo = obj.GetType().GetProperty("Instance");
      if (propertyInfo == null && typeof(T).IsAssignableFrom(typeof(BindlessJavaObject<object>)))
        return new BindlessJavaObject<object>(obj) as T;
      return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
    }

    public static Java.Lang.Object ToJavaObject<T>(this T obj) where T : class
    {
      return new BindlessJavaObject<T>(obj);
    }
  }

  /// <summary>
  /// A C# object carried where a Java object is expected; JavaObjectConvertExtensions.Cast
  /// takes it back out through Instance.
  /// </summary>
  public class BindlessJavaObject<T> : Java.Lang.Object where T : class
  {
    public BindlessJavaObject(T instance)
    {
      Instance = instance;
    }

    public T Instance { get; }
  }

  static public class AssetExtensions
  {
    public static string ReadAsStringFromAssets(this AssetManager assetManager, string assetFileName)
    {
      if (assetManager == null) throw new ArgumentNullException("assetManager");
      string res;
      // Disposing the reader also closes the asset stream.
      using (var reader = new StreamReader(assetManager.Open(assetFileName)))
      {
        res = reader.ReadToEnd();
      }
      return res;
    }

    public static byte[] ReadAsByteArrayFromAssets(this AssetManager assetManager, string assetFileName)
    {
      if (assetManager == null) throw new ArgumentNullException("assetManager");
      byte[] res;
      using (var stream = assetManager.Open(assetFileName))
      using (var memory = new MemoryStream())
      {
        stream.CopyTo(memory);
        res = memory.ToArray();
      }
      return res;
    }
  }

#if OBSOLETE_BUNDLE_MODELS
  static public class BundleOptionalExtensions
  {
    /// <summary>
    /// Picks the concrete model type from _ModelType for the bundle save; mtCount or an unknown
    /// value throws.
    /// </summary>
    [Obsolete("deprecated")]
    public static void PutBundle(this Bundle bundle, string ikey, CommonQualifierModel model)
    {
      if (bundle == null) throw new ArgumentNullException("bundle");
      switch (model._ModelType)
      {
        case EditViewModelTypes.mtAccreditedBanks:
          bundle.PutBundle(ikey, ((AccreditedBanksModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtCustoms:
          bundle.PutBundle(ikey, ((CustomsModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtWorldCountries:
          bundle.PutBundle(ikey, ((WorldCountriesModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtMeasureUnits:
          bundle.PutBundle(ikey, ((MeasureUnitsModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtTaxonomicDecisions:
          bundle.PutBundle(ikey, ((TaxonomicDecisionsModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtOkpD2:
          bundle.PutBundle(ikey, ((OkpD2Model)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtOkp:
          bundle.PutBundle(ikey, ((OkpModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtUserCurrency:
          bundle.PutBundle(ikey, ((UserCurrenciesModel)model).OptionalSaveToBundle());
          break;
        case EditViewModelTypes.mtCount:
        default:
          throw new Exception(string.Format("Неизвестный тип EditViewModelTypes: {0}", model._ModelType));
      }
    }

    [Obsolete("deprecated")]
    public static DataBaseViewModel GetBundle(this Bundle bundle, EditViewModelTypes modelTypes, string ikey)
    {
      if (bundle == null) throw new ArgumentNullException("bundle");
      var innerBundle = bundle.GetBundle(ikey);
      DataBaseViewModel result;
      switch (modelTypes)
      {
        case EditViewModelTypes.mtAccreditedBanks:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.AccreditedBanks, innerBundle);
          break;
        case EditViewModelTypes.mtCustoms:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.Customs, innerBundle);
          break;
        case EditViewModelTypes.mtWorldCountries:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.WorldCountries, innerBundle);
          break;
        case EditViewModelTypes.mtMeasureUnits:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.MeasureUnits, innerBundle);
          break;
        case EditViewModelTypes.mtTaxonomicDecisions:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.TaxonomicDecisions, innerBundle);
          break;
        case EditViewModelTypes.mtOkpD2:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.OkpD2, innerBundle);
          break;
        case EditViewModelTypes.mtOkp:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.Okp, innerBundle);
          break;
        case EditViewModelTypes.mtUserCurrency:
          result = DataBaseModels.GetModel(DataBaseModels.TableConstant.UserCurrencies, innerBundle);
          break;
        case EditViewModelTypes.mtCount:
        default:
          throw new Exception(string.Format("Неизвестный тип EditViewModelTypes: {0}", modelTypes));
      }
      return result;
    }
  }

#endif

  static public class CollectionExtensions
  {
    /// <summary>
    /// The predicate runs through RecompilePredicate on a queryable view of the collection.
    /// </summary>
    public static TItem FirstCriteriaOrDefault<TItem>(this IEnumerable<TItem> collection,
      Expression<Func<TItem, bool>> predicate)
    {
      if (collection == null) throw new ArgumentNullException(nameof(collection));
      if (predicate == null) throw new ArgumentNullException(nameof(predicate));
      return collection.AsQueryable().RecompilePredicate(predicate).FirstOrDefault();
    }

    /// <summary>
    /// Despite the name, returns every matching item, not just the first.
    /// </summary>
    public static List<TItem> FirstCriteria<TItem>(this IEnumerable<TItem> collection,
      Expression<Func<TItem, bool>> predicate)
    {
      if (collection == null) throw new ArgumentNullException(nameof(collection));
      if (predicate == null) throw new ArgumentNullException(nameof(predicate));
      return collection.AsQueryable().RecompilePredicate(predicate).ToList();
    }
  }

  static public class QueryableExtensions
  {
    /// <summary>The query filtered by the predicate, compiled anew for this query's provider.</summary>
    public static IQueryable<TItem> RecompilePredicate<TItem>(this IQueryable<TItem> query, Expression<Func<TItem, bool>> predicate) =>
      query.Where(Expression.Lambda<Func<TItem, bool>>(predicate.Body, predicate.Parameters));
  }

  static public class BookSearchExtensions
  {
    // ReSharper disable once InconsistentNaming
    public static bool Contains(this string str, string searchStr, SearchModes searchMode, bool caseSencitive = false)
    {
      if (searchStr == null) throw new ArgumentNullException(nameof(searchStr));
      // Empty words are dropped; a search text with no words still matches every string.
      var searchStringSplit = searchStr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (searchStringSplit.Length == 0) searchStringSplit = new[] { string.Empty };
      if (searchMode == SearchModes.smAny)
      {
        return searchStringSplit.Any(
          ss => str.Contains(ss, !caseSencitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
      }
      // Any mode other than smAny and smAll throws.
      if (searchMode != SearchModes.smAll)
        throw new Exception(string.Format("Неизвестный тип сравнения: {0}", searchMode));
      return searchStringSplit.All(
        ss => str.Contains(ss, !caseSencitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
    }
  }

  static public class MenuExtensions
  {
    /// <summary>Items in the overflow show their icons as well.</summary>
    public static void SetShowIcon(this Android.Views.IMenu menu)
    {
      menu.GetType().GetMethod("SetOptionalIconsVisible")?.Invoke(menu, new object[] { true });
    }
  }

  static public class HtmlExtensions
  {
    public static Android.Text.ISpanned FromHtml(this string html) => Utils.Tools.FromHtml(html);
  }
}
