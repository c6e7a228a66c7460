/*
 * Declares the level and mode enums used by the qualifier models. Most are flag enums whose
 * members are powers of two, so they combine into masks.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.SQLite;
using System;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Models
{
  #region enum'ы

  public enum GlossaryLevel
  {
    glNone = 0,
    glGroup = 1,
    glTarget = 2
  }

  /// <summary>
  /// The levels are powers of two, so a set of levels is a mask. For example, odSection | odClass
  /// is 3.
  /// </summary>
  [Flags]
  public enum OkpD2Level
  {
    odNone = 0,
    odSection = 1,
    odClass = 2,
    odSubClass = 4,
    odGroup = 8,
    odSubGroup = 16,
    odKind = 32,
    odCategory = 64,
    odSubCategory = 128
  }

  [Flags]
  public enum OkpLevel
  {
    olNone = 0,
    olClass = 1,
    olSubClass = 2,
    olGroup = 4,          
    olSubGroup = 8,       
    olProd = 16                         
  }

  /// <summary>
  /// The values run from 0 to 7, one per model type, and mtCount is 8, the number of types before
  /// it.
  /// </summary>
  public enum EditViewModelTypes
  {
    mtAccreditedBanks = 0,
    mtCustoms = 1,
    mtWorldCountries = 2,
    mtMeasureUnits = 3,
    mtTaxonomicDecisions = 4,
    mtOkpD2 = 5,
    mtOkp = 6,
    mtUserCurrency = 7,
    mtCount = 8
  }

  /// <summary>
  /// The levels are distinct bits, so clFts | clRtu gives 5.
  /// </summary>
  [Flags()]
  public enum CustomLevel
  {
    clNone = 0, clFts = 1, clFtsSubs = 2, clRtu = 4, clCustom = 8, clCustPoint = 16
  }

  [Flags]
  public enum SavePaymentsMode
  {
    smNone = 0,
    smAddRate = 1,
    smMaxRate = 2,
    smTempImp = 4,
    smTempImp2 = 8,
    smDevelPref = 16,
    smDevelPref2 = 32
  }

  [Flags]
  public enum TnvedLevel
  {
    tlNone = 0,
    tlSection = 1,
    tlGroup = 2,
    tlSubGroup = 4,
    tlPos = 8,
    tlSubPos = 16,
    tlEmpSubPos = 32,
    tlCode = 64
  }

  public enum TransitionSignTypes
  {
    tsStandard = 0,
    tsSkipGoods = 1,
    tsAutoNew = 2,
    tsAutoMiddle = 3,
    tsAutoOld = 4
  }
  #endregion enum'ы
}
