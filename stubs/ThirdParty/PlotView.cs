// Stand-in for OxyPlot.Xamarin.Android: the PlotView, an Android view that shows an OxyPlot
// PlotModel (the model is the real OxyPlot.Core package). Nothing is painted on the device; its
// screen prints the plot's title and the points of each series.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using OxyPlot.Series;

namespace OxyPlot.Xamarin.Android
{
    public class PlotView : global::Android.Views.View, Device.IShownView
    {
        PlotModel _model;

        public PlotView(Context context) : base(context) { }
        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public PlotView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected PlotView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The plot shown; a new one is drawn at the next frame.</summary>
        public PlotModel Model
        {
            get => _model;
            set
            {
                if (_model == value)
                    return;
                _model = value;
                Invalidate();
            }
        }

        /// <summary>"plot: title", then each series: its title and its points as (x; y).</summary>
        public string ScreenText
        {
            get
            {
                var text = new StringBuilder("plot:");
                if (_model == null)
                    return text.Append(" (empty)").ToString();
                if (!string.IsNullOrEmpty(_model.Title))
                    text.Append(' ').Append(_model.Title);
                foreach (var series in _model.Series)
                {
                    text.Append(" |");
                    if (!string.IsNullOrEmpty(series.Title))
                        text.Append(' ').Append(series.Title).Append(':');
                    if (series is DataPointSeries points)
                        text.Append(string.Concat(points.Points.Select(p => string.Format(CultureInfo.InvariantCulture, " ({0}; {1})", p.X, p.Y))));
                }
                return text.ToString();
            }
        }
    }
}
