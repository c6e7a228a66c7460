/*
 * Names which selection popup is currently open or attached in the average prices dialog; dkNone
 * means none.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

// ReSharper disable ConditionIsAlwaysTrueOrFalse

namespace ru.meldenix.customs.handbook.Dialogs
{
  public enum AveragePricesPopupDialogKind
  {
    dkNone, dkTnvedSelectIsOpen, dkCountrySelectIsOpen, dkTnvedSelectIsAttach
  }
}
