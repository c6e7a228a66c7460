/*
 * Callbacks through which a database deployment task reports to its host. They cover starting and
 * updating progress, with or without a percentage, showing messages, setting a force-kill flag,
 * and finishing or cancelling.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Runtime;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;
using ru.meldenix.customs.handbook.Utils;
using System.Linq.Expressions;
using Android.Content.Res;
using Android.Preferences;
using Android.Widget;

namespace ru.meldenix.customs.handbook.DataBase
{
  public interface IDbDeployListener
  {
    void OnStartProgress(bool showPercentage);
    void OnShowProgress(int percentage);
    void OnShowMessage(string message);
    void OnShowAndGo();
    void OnTaskFinished();
    void OnSetForceKill(bool value);
    void OnTaskCanceled();
  }
}
