/*
 * Declares enums, callback interfaces and a delegate shared across the application, plus a
 * screen-size enum and an underline-mode enum in their own namespaces. It also defines the Roboto
 * font ids and the static Typeface slots that FontCache fills.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Java.Lang;
using Android.OS;
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables.Shapes;
using AndroidX.Core.Content;
using ru.meldenix.customs.handbook.Fonts;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using CollectionExtensions = ru.meldenix.customs.handbook.Common.CollectionExtensions;
using Exception = System.Exception;
using Random = Java.Util.Random;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Common
{
  public interface IOnTextChange
  {
    void TextChange(string newText);
  }

  public enum SearchModes
  {
    smAll,
    smAny
  }

  public enum ProgressMode
  {
    pmNone,
    pmSpin,
    pmPercentage
  }

  public enum ThemeOptionFlags
  {
    toTranslucent,
    toStandard,
    toNoActionBar,
    toActionMode
  }

  public enum UserThemeFlags
  {
    /// <summary>
    /// utUndefined is -1, so utDefault starts at 0 and the rest count up. Each night entry is three
    /// above its day entry: utDefaultNight is 3, utBlueNight 4, utTealNight 5.
    /// </summary>
    utUndefined = -1,
    // ReSharper disable once InconsistentNaming
    utDefault,
    utBlue,
    utTeal,
    // ReSharper disable once InconsistentNaming
    utDefaultNight,
    utBlueNight,
    utTealNight
  }

  public enum ExchangeTypes
  {
    etGoodsNotify,
    etGoodsSelected,
    etPageSelected,
    etSaveParentState,
    etHardModify,
    etPersonalModify
  }

  /// <summary>
  /// Has the same signature as OnExchangeData, so a method of that shape can be passed to
  /// OnSetExchanger and OnRemoveExchanger.
  /// </summary>
  public delegate void ExchangeData(ExchangeTypes et, object data);

  public interface IOnExchangeContractDataCallBack
  {
    void OnExchangeData(ExchangeTypes et, object data);
    void OnSetExchanger(ExchangeData method);
    void OnRemoveExchanger(ExchangeData method);
  }

  public interface IOnContractDataChangedCallBack
  {
    void OnChanged();
  }

  public enum DataBaseUpdateFlags
  {
    ufNone, ufAny, ufWiFi
  }

  public enum CheckTnvedCodeTypes
  {
    ctBadFormat, ctNoFound, ctNoWhole, ctValid
  }

  /// <summary>
  /// Each part is one bit, so parts combine with |. For example, giLicensing | giGreyImport is 4 +
  /// 262144 = 262148.
  /// </summary>
  [Flags()]
  public enum GoodsInfoPartFlags
  {
    giWarrantyPolices = 1 << 0,
    giRecyclingDeposit = 1 << 1,
    giLicensing = 1 << 2,
    giSafetyCertificate = 1 << 3,
    giOriginCertificate = 1 << 4,
    giCustomsProhibition = 1 << 5,
    giOriginCountryRules = 1 << 6,
    giCheckingCustomsCost = 1 << 7,
    giPresentDocuments = 1 << 8,
    giExpertOperations = 1 << 9,
    giSpecialGoodsRequirements = 1 << 10,
    giCulturalValue = 1 << 11,
    giAveragePrices = 1 << 12,
    giIntelPropertyCode = 1 << 13,
    giIntelPropertyCommon = 1 << 14,
    giTaxonomicDecisions = 1 << 15,
    giDeliveryPlaces = 1 << 16,
    giPraxisCode = 1 << 17,
    giGreyImport = 1 << 18,
    giEcolog = 1 << 19,
    /// <summary>
    /// (1 &lt;&lt; 20) - 1 is 1048575, which sets bits 0 to 19, exactly the twenty parts above.
    /// </summary>
    giAll = (1 << 20) - 1
  }

  public enum SelectedNsiTypes
  {
    ntTnved,
    ntWorldCountries,
    ntCustomsModes,
    ntCurrencies,
    ntCurrencyRates,
    ntCustoms,
    /// <summary>
    /// ntCount is the number of members before it, 6, and can serve as a count or an array size.
    /// </summary>
    ntCount
  }

  public interface IOnSelectedNsiCallBack
  {
    void OnNsiSelected(SelectedNsiTypes nt, object selected);
  }

  public enum ContractsPageTypes
  {
    /// <summary>
    /// ptCount is 3, the number of pages listed before it.
    /// </summary>
    ptCommon, ptGoods, ptPayment, ptCount
  }

  public enum ContractsTableTypes
  {
    /// <summary>
    /// ttCount is 4, the number of tables listed before it.
    /// </summary>
    ttContractHead, ttContractGoods, ttContractPayPaid, ttContractPayCalc, ttCount
  }

  public enum PersonalPageTypes
  {
    ptInfo, ptPayment, ptCount
  }

  public enum PersonalNsiTableTypes
  {
    ttCategories,
    ttGroups,
    ttGoods,
    ttPrices,
    ttCount
  }

  public enum GoodsFragmentDialogMode
  {
    /// <summary>
    /// dmCount is 9, the number of dialog modes before it.
    /// </summary>
    dmGoods, dmCustomsCost, dmRates, dmPayCodes, dmPreferences, dmAutoMeasureUnits, dmMeasureUnits, dmInTotal, dmPayments, dmCount
  }

  public enum DbDeployPlace
  {
    dpNone, dpIntStorage, dpExtStorage
  }

  /// <summary>
  /// Bits can be combined, so one result can carry several conditions at once.
  /// </summary>
  [Flags()]
  public enum TryDeployOutput
  {
    tdOk = 1 << 0,
    tdNoSdCard = 1 << 1,
    tdSdCardNotPerms = 1 << 2,
    tdNotEnoughSdCard = 1 << 3,
    tdNotEnoughInt = 1 << 4,
    tdFailCreate = 1 << 5,
    tdUnzipToDeploy = 1 << 6 
  }

  [Flags()]
  public enum CalculatePaymentsFlags
  {
    /// <summary>
    /// pfDefault is zero, so it means no option bit is set and cannot be tested as a bit of its
    /// own.
    /// </summary>
    pfDefault = 0,
    pfExpertMode = 1 << 0,
    pfCalcImputation = 1 << 1,
    pfCalcWarranties = 1 << 2
  }

  public enum ContractHeadPopupDialogKind
  {
    dkNone = 0,
    // Popup для выбора поля
    dkModeSelect = 1, dkModeRecreate = 2,
    /// <summary>
    /// Each Select value is odd and its Recreate partner is the next even number, for example 3 and
    /// 4 for currency.
    /// </summary>
    dkCurrencySelect = 3, dkCurrencyRecreate = 4,
    dkCountrySelect = 5, dkCountryRecreate = 6,
    dkCountry2Select = 7, dkCountry2Recreate = 8
  }
}

namespace ru.meldenix.customs.handbook.Adapters
{
  public enum ScreenSize
  {
    ssSmall,
    ssMiddle,
    ssLarge
  }
}

namespace ru.meldenix.customs.handbook.Views
{
  public enum UnderlineMode
  {
    None,
    Up,
    Down
  }
}

namespace ru.meldenix.customs.handbook.Fonts
{
  /// <summary>
  /// The constants 0 to 15 are the ids that FontCache.GetTypeface accepts. The static Typeface
  /// fields stay null until the FontCache constructor has run.
  /// </summary>
  static public class Roboto
  {
    public const int RobotoBlack = 0;
    public const int RobotoBlackItalic = 1;
    public const int RobotoBold = 2;
    public const int RobotoBoldItalic = 3;
    public const int RobotoBoldCondensed = 4;
    public const int RobotoBoldCondensedItalic = 5;
    public const int RobotoCondensed = 6;
    public const int RobotoCondensedItalic = 7;
    public const int RobotoItalic = 8;
    public const int RobotoLight = 9;
    public const int RobotoLightItalic = 10;
    public const int RobotoMedium = 11;
    public const int RobotoMediumItalic = 12;
    public const int RobotoRegular = 13;
    public const int RobotoThin = 14;
    public const int RobotoThinItalic = 15;

    public static Typeface SRobotoBlack;
    public static Typeface SRobotoBlackItalic;
    public static Typeface SRobotoBold;
    public static Typeface SRobotoBoldCondensed;
    public static Typeface SRobotoBoldCondensedItalic;
    public static Typeface SRobotoBoldItalic;
    public static Typeface SRobotoCondensed;
    public static Typeface SRobotoCondensedItalic;
    public static Typeface SRobotoItalic;
    public static Typeface SRobotoLight;
    public static Typeface SRobotoLightItalic;
    public static Typeface SRobotoMedium;
    public static Typeface SRobotoMediumItalic;
    public static Typeface SRobotoRegular;
    public static Typeface SRobotoThin;
    public static Typeface SRobotoThinItalic;
  }
}
