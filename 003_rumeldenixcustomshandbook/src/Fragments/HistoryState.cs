/*
 * Tells whether a history entry is older, actual, or next relative to the current one.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;
using Android.Graphics;
using ru.meldenix.customs.handbook.Adapters;
using AndroidX.Core.Content;
using Android.OS;

namespace ru.meldenix.customs.handbook.Fragments
{
  internal enum HistoryState
  {
    hsOlder, hsActual, hsNext
  }
}
