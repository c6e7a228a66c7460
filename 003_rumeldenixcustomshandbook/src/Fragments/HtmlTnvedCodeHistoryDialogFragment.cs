/*
 * Shows in a dialog the history of one TN VED code: its validity period and the chain of adjacent
 * records that precede or follow it. OnCreateView fetches the qualifier history for InitialCode
 * and takes the leading records with that exact code. It then links further records whose dates
 * touch the current range end to end. Everything is rendered as one HTML page, with the details
 * sorted by start date. InitialCode must be set before the dialog is shown. It is saved in the
 * instance state and restored in OnCreateDialog, which runs before OnCreateView reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Webkit;
using AndroidX.AppCompat.Widget;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

using Tools = ru.meldenix.customs.handbook.Utils.Tools;

namespace ru.meldenix.customs.handbook.Fragments
{
    /// <summary>
    /// One row of the rendered history. An empty begin date is replaced with the date parsed from
    /// CommonConstants.CustomsSupportFromDtoS before it is stored here. An empty end date is
    /// rendered as still in force.
    /// </summary>
    internal class CodeHistory
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public HistoryState State { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    public class HtmlTnvedCodeHistoryDialogFragment : ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        /// <summary>
        /// Set by the caller; the getter is private, so only this class reads it. If no leading
        /// history record carries this code, the page shows a not-found message.
        /// </summary>
        public string InitialCode
        {
            private get;
            set;
        }

        /// <summary>
        /// The dialog width is capped at 420 whatever dpi is passed in, and its height follows the
        /// content.
        /// </summary>
        protected override int GetMaxWidth(float dpi) => 420;

        protected override bool WrapContextHeight => true;

        private const string TnvedCodeKey = "tnvedCodeKey";

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            SetStyle(StyleNoFrame, Resource.Style.dialogFullScreen);
            if (savedInstanceState != null)
                InitialCode = savedInstanceState.GetString(TnvedCodeKey);
            return base.OnCreateDialog(savedInstanceState);
        }

        private const string HtmlHead = @"<html><head><style type=""text/css"">
            @font-face {
                font-family: Roboto;
                src: url(""file:///android_asset/fonts/Roboto-Light.ttf"") format('truetype');
                font-weight: normal;
                font-style: normal;
            }
            body {
                font-family: Roboto;
                font-size: medium;
                text-align: justify;
            }
        </style></head>";

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater layoutInflater, Android.Views.ViewGroup viewGroup, Bundle bundle)
        {
            Android.Views.View hmlCodeHistoryView = layoutInflater.Inflate(Resource.Layout.fragment_author_note, viewGroup, false);
            Toolbar toolbar = hmlCodeHistoryView.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = "История кода ТН ВЭД";
            toolbar.InflateMenu(Resource.Menu.html_note);
            toolbar.SetOnMenuItemClickListener(this);

            WebView WebView = (WebView)hmlCodeHistoryView.FindViewById(Resource.Id.webViewNote);

            if (Tools.IsNightModeActive(Activity))
                WebView.SetBackgroundColor(new Android.Graphics.Color(1, 0, 0, 0));

            List<TnvedTreeViewQualifierHistoryModel> listTntModel = TnvedContent.GetTnvedQualifierCodeHistory(InitialCode);
            // TakeWhile keeps only the leading run of records whose Title equals InitialCode. It
            // stops at the first mismatch, so any matching records after that are left for the
            // linking step below.
            List<CodeHistory> result = listTntModel.Select
                (
                    x => new CodeHistory
                    {
                        Code = x.Title,
                        Name = x.Name,
                        BeginDate = CommonUtil.Empty(x.BeginDate) ? CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS) : x.BeginDate,
                        EndDate = x.EndDate
                    }
                )
                .TakeWhile(x => x.Code == InitialCode).ToList();

            string html;

            if (result.Count == 0)
                html = $@"{HtmlHead}<body><font size=""+1"" color=gray>Код товара не найден в классификаторе ТНВЭД!</font></body></html>";
            else
            {
                // The overall period runs from the first record's begin date to the last matching
                // record's end date, so it relies on the leading run being in date order. An empty
                // end date is shown as still in force.
                DateTime min = result[0].BeginDate;
                DateTime max = result[^1].EndDate;

                html = $@"{HtmlHead}<body><table style=""height:90px; align:left; background-color:white"" cellspacing=""3"">"
                    + $@"<tr><td width=""50%""><li> Код ТНВЭД:</td><td><b>{CustomsRuleLibrary.GoodsCodeTypographicView(InitialCode)}</b></td></tr>"
                    + @"<tr><td colspan=""2""><hr color=""gray"" width=""%85""></td></tr>"
                    + @"<tr><td align=""center"" colspan=""2""><font color=""gray"">Срок действия</font></td></tr>"
                    + $@"<tr><td><li> Начало:</td><td><b>{min.ToString(CommonConstants.DateFormat)}</b></td></tr>"
                    + $@"<tr><td><li> Окончание:</td><td>{(!CommonUtil.Empty(max) ? $"<b>{max.ToString(CommonConstants.DateFormat)}</b>" : @"<font color=""gray"">действующий</font>")}</td></tr>"
                    + @"</table>";

                bool flag = true;
                DateTime currentMin = min;
                DateTime currentMax = max;

                // The records after the leading run are the candidates for linking. Each is
                // attached at most once because it is removed when used.
                List<TnvedTreeViewQualifierHistoryModel> loadedParent = listTntModel.Skip(result.Count).ToList();

                // Full passes repeat until one attaches nothing, because widening the range can
                // make a record skipped earlier adjacent.
                while (flag)
                {
                    flag = false;
                    // Walking backward keeps RemoveAt from shifting indices that are not yet
                    // visited.
                    for (int position = loadedParent.Count - 1; position >= 0; position--)
                    {
                        // A record links when it ends the day before currentMin or begins the day
                        // after currentMax. Example: with currentMin at day D, a record ending on
                        // D minus one day and starting on day S is attached. currentMin becomes S,
                        // so the next pass looks for a record ending the day before S.
                        if (!loadedParent[position].EndDate.Equals(currentMin.AddDays(-1)) && !loadedParent[position].BeginDate.Equals(currentMax.AddDays(1)))
                            continue;
                        flag = true;
                        // When a record touches both ends, it is treated as extending the range
                        // backward. An empty begin date moves currentMin to the same fallback date
                        // that CodeHistory rows use.
                        if (loadedParent[position].EndDate.Equals(currentMin.AddDays(-1)))
                            currentMin = CommonUtil.Empty(loadedParent[position].BeginDate) ? CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS) : loadedParent[position].BeginDate;
                        else
                            currentMax = loadedParent[position].EndDate;
                        result.Add(new CodeHistory
                        {
                            Code = loadedParent[position].Title,
                            Name = loadedParent[position].Name,
                            BeginDate = CommonUtil.Empty(loadedParent[position].BeginDate) ? CommonUtil.StoD(CommonConstants.CustomsSupportFromDtoS) : loadedParent[position].BeginDate,
                            EndDate = loadedParent[position].EndDate
                        });
                        loadedParent.RemoveAt(position);
                    }
                }

                // The header table uses the unsorted bounds, while the details list is ordered by
                // start date so linked predecessors come before later records.
                List<CodeHistory> resSort = result.OrderBy(x => x.BeginDate).ToList();

                html += @"<br><br>";
                html += @"<h3 align=""center"">Подробности</h3>";
                foreach (CodeHistory item in resSort)
                {
                    html += $@"c {item.BeginDate.ToString(CommonConstants.DateFormat)} по {(!CommonUtil.Empty(item.EndDate) ? item.EndDate.ToString(CommonConstants.DateFormat) : "настоящее время")}<br>";
                    html += $@"<li><b>{CustomsRuleLibrary.GoodsCodeTypographicView(item.Code)}</b><br>";
                    html += $@"<font size=""-1"">{item.Name}</font><br>";
                    html += @"<hr color=""gray"" width=""%90""><br>";
                }
                html += @"</body></html>";
            }

            WebView.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);

            return hmlCodeHistoryView;
        }

        /// <summary>
        /// Keeps InitialCode across recreation; OnCreateDialog reads it back under the same key.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(TnvedCodeKey, InitialCode);
        }

        public bool OnMenuItemClick(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Resource.Id.actionDone)
                Dismiss();
            return true;
        }
    }
}
