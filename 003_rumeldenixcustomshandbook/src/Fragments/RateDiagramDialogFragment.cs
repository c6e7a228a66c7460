/*
 * Shows a dialog with a line chart of one currency's exchange rate over a chosen period that ends
 * at that currency's date. OnCreateView loads the rate history once from UserCurrenciesContent.
 * ShowDiagram then filters that history by the period picked in a spinner and builds an OxyPlot
 * model with a rate-per-unit line and three labels on each axis. Currency must be set before the
 * view is built. Its code and date, together with the period, go into the saved bundle and are
 * restored in OnCreateDialog, which runs before OnCreateView. When the first drawing finds fewer
 * than two points, the period widens step by step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;

using Resource = ru.meldenix.customs.handbook.Resource;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Utils;

using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Views;
using Color = OxyPlot.OxyColor;

namespace ru.meldenix.customs.handbook.Fragments
{
    class RateDiagramDialogFragment: ResizesibleDialogFragmentCommon, Toolbar.IOnMenuItemClickListener
    {
        #region Данные
        /// <summary>
        /// Bundle keys for the currency code, the currency date and the chosen period, kept across
        /// recreation.
        /// </summary>
        const string RateAlphaKey = "rateAlphaKey";
        const string RateDateKey = "rateDateKey";
        const string RateRangeKey = "rateRangeKey";

        /// <summary>
        /// Must be set by the caller before the view is built. Only AlphaCode and BeginDate are
        /// read here, and a restored instance carries only those two.
        /// </summary>
        public UserCurrencyQualifierModel Currency { get; set; }

        /// <summary>
        /// Ordered from shortest to longest. ShowDiagram widens the period with _range++, so Year
        /// must stay last; the int value of the current period is also saved in the bundle.
        /// </summary>
        enum RangeFlags
        {
            Week,
            Month,
            Quarter,
            HalfYear,
            Year
        }

        /// <summary>
        /// A new dialog starts with a one-month period.
        /// </summary>
        RangeFlags _range = RangeFlags.Month;

        class Range
        {
            public RangeFlags Flag;
            public string Title;
        }

        /// <summary>
        /// Listed in enum order; range_ItemSelected uses the spinner position as an index into this
        /// array.
        /// </summary>
        static readonly Range[] PossibleRanges = new Range[]
        {
            new Range() { Flag = RangeFlags.Week, Title = "неделя" },
            new Range() { Flag = RangeFlags.Month, Title = "месяц" },
            new Range() { Flag = RangeFlags.Quarter, Title = "3 мес." },
            new Range() { Flag = RangeFlags.HalfYear, Title = "6 мес." },
            new Range() { Flag = RangeFlags.Year, Title = "год" }
        };

        CustomSpinner _rangeSpin;

        List<UserCurrencyQualifierModel> _rateRange;
        PlotView _ratesViewModel;
        #endregion


        //---------------------------------------------------------------------------------------------------------
        public RateDiagramDialogFragment() { }

        //---------------------------------------------------------------------------------------------------------
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Sets a frameless style with the resizeable dialog theme.
            SetStyle((int)Android.App.DialogFragmentStyle.NoFrame, Resource.Style.resizeable_dialog);

            // On recreation Currency is rebuilt from the bundle with only the code and date; the
            // other model fields keep their defaults.
            if (savedInstanceState != null)
            {
                Currency = new UserCurrencyQualifierModel()
                {
                    AlphaCode = savedInstanceState.GetString(RateAlphaKey),
                    BeginDate = savedInstanceState.GetString(RateDateKey).StoD()
                };

                // Cast back from the int written in OnSaveInstanceState.
                _range = (RangeFlags)savedInstanceState.GetInt(RateRangeKey);
            }

            return base.OnCreateDialog(savedInstanceState);
        }

        //----------------------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater layoutInflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = layoutInflater.Inflate(Resource.Layout.diagram_dialog_fragment, viewGroup, false);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.Title = GetString(Resource.String.title_activity_exchange_rate_diagram);
            toolbar.InflateMenu(Resource.Menu.dlg_toolbar_menu);
            toolbar.SetOnMenuItemClickListener(this);

            _rangeSpin = view.FindViewById<CustomSpinner>(Resource.Id.spinRange);
            _rangeSpin.ItemSelected += range_ItemSelected;

            var spinTitles = new List<string>();
            foreach (Range rng in PossibleRanges)
                spinTitles.Add(rng.Title);

            var spinAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.range_spinner_item, spinTitles);
            _rangeSpin.Adapter = spinAdapter;
            _rangeSpin.DialogIncreaseDP = 40;

            _ratesViewModel = view.FindViewById<PlotView>(Resource.Id.plcratediagram);

            // Loaded once per view; every later period change filters this list instead of
            // querying again.
            _rateRange = UserCurrenciesContent.GetDiagramRateRange(Currency.AlphaCode, Currency.BeginDate);

            // false marks the first drawing, which may widen _range automatically.
            ShowDiagram(false);

            // Set after ShowDiagram, because that call may have widened _range, so the spinner
            // shows the period actually drawn.
            _rangeSpin.SpinnerText = PossibleRanges.First(x => (x.Flag == _range)).Title;

            return view;
        }

        public override void OnPause()
        {
            // Takes the spinner's popup down before the dialog pauses.
            _rangeSpin.RemovePopup();

            base.OnPause();
        }

        //----------------------------------------------------------------------------------------------------------
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString(RateAlphaKey, Currency.AlphaCode);
            // Stored with DtoS and read back with StoD in OnCreateDialog, so the two must agree on
            // the format.
            outState.PutString(RateDateKey, Currency.BeginDate.DtoS());
            outState.PutInt(RateRangeKey, (int)_range);
        }

        //----------------------------------------------------------------------------------------------------------
        public bool OnMenuItemClick(IMenuItem item)
        {
            // Only the cancel item dismisses the dialog, but every click is reported as handled.
            if (item.ItemId == Resource.Id.dlgCancel)
                Dismiss();

            return true;
        }

        //----------------------------------------------------------------------------------------------------------
        void range_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A choice made here runs in user mode: if data is short, a toast appears instead of a
            // wider period.
            _range = PossibleRanges[e.Position].Flag;
            ShowDiagram(true);
        }

        void ShowDiagram(bool userMode)
        {
            DateTime dtFrom;

            // The period counts back from the currency's BeginDate, not from today. For example,
            // 31 March with Month gives the last day of February, because AddMonths clamps the
            // day.
            switch (_range)
            {
                case RangeFlags.Week: dtFrom = Currency.BeginDate.AddDays(-7); break;
                case RangeFlags.Month: dtFrom = Currency.BeginDate.AddMonths(-1); break;
                case RangeFlags.Quarter: dtFrom = Currency.BeginDate.AddMonths(-3); break;
                case RangeFlags.HalfYear: dtFrom = Currency.BeginDate.AddMonths(-6); break;
                default: dtFrom = Currency.BeginDate.AddYears(-1); break;
            }

            // Later code treats the first and last entries as the earliest and latest dates, so
            // the history is expected in ascending date order.
            List<UserCurrencyQualifierModel> rates = _rateRange.Where(x => (x.BeginDate >= dtFrom)).ToList();

            // With fewer than two points, the first drawing retries with the next longer period,
            // at most four times. In user mode, or once Year is reached, a toast appears and the
            // previous chart stays.
            if (rates.Count < 2)
            {
                if (!userMode && (_range < RangeFlags.Year))
                {
                    _range++;
                    ShowDiagram(false);
                }
                else
                    Tools.ShowToast(Activity, "Недостаточно данных для построения диаграммы", 3);

                return;
            }

            PlotModel model = new PlotModel
            {
                Title = NsiContent.CurrencyName(Currency.AlphaCode, Currency.BeginDate, false),
                TitleColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramText)),
                PlotAreaBorderColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramBack))
            };

            #region Ось Х
            {
                // An invisible linear axis is added first at the bottom. The visible category axis
                // that follows on tier 1 carries only the text labels.
                model.Axes.Add(new LinearAxis()
                {
                    Position = AxisPosition.Bottom,
                    IsPanEnabled = false,
                    IsZoomEnabled = false,
                    IsAxisVisible = false
                });

                CategoryAxis axis = new CategoryAxis()
                {
                    Position = AxisPosition.Bottom,
                    PositionTier = 1,
                    TextColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramText)),
                    TicklineColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramTicker)),
                    IsTickCentered = true,
                    IsPanEnabled = false,
                    IsZoomEnabled = false
                };

                DateTime min = rates[0].BeginDate;
                DateTime max = rates.Last().BeginDate;
                string sLabels;

                // The format holds 17 comma-separated slots: the first date, seven blanks, a
                // middle label, seven blanks, then the last date. With exactly two points, the
                // middle slot is empty.
                if (rates.Count == 2)
                    sLabels = string.Format("{0},,,,,,,,{1},,,,,,,,{2}", min.ToString(Common.CommonConstants.DateFormat), string.Empty, max.ToString(Common.CommonConstants.DateFormat));
                else
                {
                    TimeSpan tsTotal = max.Subtract(min);
                    // The midpoint is the first date plus half the span in minutes; 1 Jan and 31
                    // Jan give 16 Jan.
                    DateTime mid = min.AddMinutes(tsTotal.TotalMinutes / 2);

                    sLabels = string.Format("{0},,,,,,,,{1},,,,,,,,{2}", min.ToString(Common.CommonConstants.DateFormat), mid.ToString(Common.CommonConstants.DateFormat), max.ToString(Common.CommonConstants.DateFormat));
                }

                // The split yields 17 labels with text only at indices 0, 8 and 16, so three
                // labels spread across the axis.
                axis.Labels.AddRange(sLabels.Split(','));
                model.Axes.Add(axis);
            }
            #endregion

            #region Ось Y
            {
                model.Axes.Add(new LinearAxis()
                {
                    Position = AxisPosition.Left,
                    IsPanEnabled = false,
                    IsZoomEnabled = false,
                    IsAxisVisible = false
                });

                CategoryAxis axis = new CategoryAxis()
                {
                    Position = AxisPosition.Left,
                    PositionTier = 1,
                    TextColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramText)),
                    TicklineColor = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.colorRateDiagramTicker)),
                    IsTickCentered = true,
                    IsPanEnabled = false,
                    IsZoomEnabled = false
                };

                // The rate per single unit, with an Amount of zero or less treated as 1, rounded
                // half away from zero to 4 places. For example, Rate 75.5 with Amount 100 gives
                // 0.755.
                double min = Math.Round(rates.Min(x => ((double)x.Rate / (x.Amount > 0 ? x.Amount : 1))), 4, MidpointRounding.AwayFromZero);
                double max = Math.Round(rates.Max(x => ((double)x.Rate / (x.Amount > 0 ? x.Amount : 1))), 4, MidpointRounding.AwayFromZero);
                string sLabels;

                // When the lowest and highest rates are equal, one label is shown in the middle
                // slot.
                if (min.Equal(max))
                    sLabels = string.Format("{0},,,,,,,,{1},,,,,,,,{2}", string.Empty, GetRateVisual(min), string.Empty);
                else
                    if (rates.Count == 2)
                    sLabels = string.Format("{0},,,,,,,,{1},,,,,,,,{2}", GetRateVisual(min), string.Empty, GetRateVisual(max));
                else
                {
                    // The middle label value; a minimum of 70.1 and a maximum of 71.3 give 70.7.
                    double d = Math.Round((min + (max - min) / 2), 4, MidpointRounding.AwayFromZero);

                    sLabels = string.Format("{0},,,,,,,,{1},,,,,,,,{2}", GetRateVisual(min), GetRateVisual(d), GetRateVisual(max));
                }

                axis.Labels.AddRange(sLabels.Split(','));
                model.Axes.Add(axis);
            }
            #endregion

            // The line colour follows the user theme: default, blue, or red for any other theme.
            int colResource = (Common.Options.UserTheme == UserThemeFlags.utDefault) ? 
                Resource.Color.colorRateDiagram : (Common.Options.UserTheme == UserThemeFlags.utBlue) ? 
                Resource.Color.blue_color_rateDiagram : Resource.Color.red_color_rateDiagram;

            var series = new LineSeries()
            {
                Color = Color.FromUInt32((uint)AndroidX.Core.Content.ContextCompat.GetColor(Activity, colResource))
            };
            model.Series.Add(series);

            for (int i = 0; i < rates.Count; i++)
            {
                // X is the point index, not the date, so points are evenly spaced whatever the
                // gaps between dates. Y uses the same per-unit formula as the axis labels but is
                // not rounded.
                series.Points.Add(new DataPoint(i, ((double)rates[i].Rate / (rates[i].Amount > 0 ? rates[i].Amount : 1))));
            }

            // Assigning a new model replaces whatever chart was shown before.
            _ratesViewModel.Model = model;
        }

        //----------------------------------------------------------------------------------------------------------
        string GetRateVisual(double rate) => rate.ToString("#0.0000", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
    }
}
