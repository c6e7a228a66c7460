/*
 * Names which selection popup is open in the goods information dialogs; dkNone means none is open.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Fragments;
using ru.meldenix.customs.handbook.Utils;
using ru.meldenix.customs.handbook.Views.Kbv;

namespace ru.meldenix.customs.handbook.Dialogs
{
  public enum CustInfoDirectPopupDialogKind
  {
    dkNone, dkTnvedSelectIsOpen, dkCountrySelectIsOpen, dkDateSelectIsOpen, dkTnvedSelectIsAttach
  }

  public enum CustInfoPopupDialogKind
  {
    dkNone, dkCountrySelectIsOpen
  }
}
