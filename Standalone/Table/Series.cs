/*
 * Adapts a SpreadsheetGear chart series to the program's series interface. Most properties pass
 * straight to the series. Color, type and axis group are converted through Helper, marker size is
 * reduced to a default or large size, and value lists become array-constant formulas. Range-based
 * values require SpreadsheetRange instances. Some setters change other settings: Color also
 * recolors visible markers, and IsDashed makes the line visible again after Hide.
 */
using System;
using System.Linq;
using SpreadsheetGear.Shapes;
using SpreadsheetGear.Charts;
using Borland.Vcl;
using QuabeZo_Core;
using EvmeNex;


namespace Standalone.Table
{
    public class Series : EvmeNex.Table.ISeries
    {
        
        /// <summary>
        /// The two marker sizes IsMarkerLarge writes; no other size is ever written here.
        /// </summary>
        private const int DEFAULT_MARKER_SIZE = 5;
        private const int LARGE_MARKER_SIZE = 8;
        /// <summary>
        /// Separates items in the array constants that ArraytoString builds.
        /// </summary>
        private const char SeriesSeparator = ',';

        private readonly ISeries _series;
        /// <summary>
        /// Kept only in this wrapper and never passed to the library series.
        /// </summary>
        private         EvmeNex.QuabeZoCoreSeriesClassBase _BaseSeriesClass; 

        public override EvmeNex.QuabeZoCoreSeriesClassBase BaseSeriesClass
        {
            get
            {
                return _BaseSeriesClass;
            }
            set
            {
                _BaseSeriesClass = value;
            }
        }
        public Series(ISeries series)
        {
            _series = series;
        }

        

        /// <summary>
        /// Hides both the fill and the line while the series stays in the collection, unlike
        /// Delete.
        /// </summary>
        public override void Hide()
        {
            _series.Format.Fill.Visible = false;
            _series.Format.Line.Visible = false;
        }

        public override QuabeZoCoreSeriesClassExtended SeriesClass
        {
            get
            {
                return Helper.GetExtendedSeries(_series.ChartType);
            }
            set
            {
                _series.ChartType = Helper.GetChart(value);
            }
        }

        public override TColor Color
        {
            get
            {
                // Reads the line color, not the marker color, so the two can differ after
                // MarkerColor is set on its own.
                return Helper.ToTColor(_series.Format.Line.ForeColor.RGB);
            }
            set
            {
                var clr = Helper.ToColor(value);

                _series.Format.Line.ForeColor.RGB = clr;

                // Markers follow the line color only while the series shows them; with no marker,
                // the marker color is left as it was.
                if (_series.MarkerStyle != MarkerStyle.None)
                {
                    MarkerColor = value;
                }
            }
        }

        public override TColor MarkerColor
        {
            get
            {
                return Helper.ToTColor(_series.MarkerForegroundColor);
            }
            set
            {
                _series.MarkerForegroundColor = Helper.ToColor(value);
            }
        }

        public override bool Smooth
        {
            get
            {
                return _series.Smooth;
            }
            set
            {
                _series.Smooth = value;
            }
        }

        public override bool IsDashed
        {
            get
            {
                // Only the Dash style reads as true; every other dash style reads as false.
                return _series.Format.Line.DashStyle == LineDashStyle.Dash;
            }
            set
            {
                _series.Format.Line.DashStyle = value ? LineDashStyle.Dash : LineDashStyle.Solid;
                // Forces the line visible, so setting either value after Hide brings the line
                // back.
                _series.Format.Line.Visible = true;
            }
        }

        public override bool IsMarkerLarge
        {
            get
            {
                // This is a threshold, not an equality test: a size of 7 reads as not large, while
                // 8 or more reads as large, including sizes written elsewhere.
                return _series.MarkerSize >= LARGE_MARKER_SIZE;
            }
            set
            {
                // Writing false sets the default size of 5, whatever size the marker had before.
                _series.MarkerSize = value ? LARGE_MARKER_SIZE : DEFAULT_MARKER_SIZE;
            }
        }

        public override string Name
        {
            get
            {
                return _series.Name;
            }
            set
            {
                _series.Name = value;
            }
        }

        public override object[] Values
        {
            set
            {
                // Sets the values as an array-constant formula; for example, {2, 4} becomes
                // "={2,4}".
                _series.Values = ArraytoString(value);
                
            }
        }

        /// <summary>
        /// Styles that GetMarkerStyle does not list turn markers off.
        /// </summary>
        public override void SetMarkerStyle(TChartMarkerStyle markerStyle)
        {
            _series.MarkerStyle = GetMarkerStyle(markerStyle);
        }

        /// <summary>
        /// Each core marker maps to the SpreadsheetGear shape of the same name; unknown styles
        /// produce no marker.
        /// </summary>
        private MarkerStyle GetMarkerStyle(TChartMarkerStyle markerStyle)
        {
            switch (markerStyle)
            {
                case TChartMarkerStyle.msCircle:
                    return MarkerStyle.Circle;
                case TChartMarkerStyle.msDiamond:
                    return MarkerStyle.Diamond;
                case TChartMarkerStyle.msSquare:
                    return MarkerStyle.Square;
                case TChartMarkerStyle.msTriangle:
                    return MarkerStyle.Triangle;
                default:
                    return MarkerStyle.None;
            }
        }

        

        /// <summary>
        /// Builds an array constant from the items joined by commas. A null keeps its place as
        /// #N/A, so {1, null, 3} gives "={1,#N/A,3}", and an empty array gives "={1}" so the series
        /// never receives an empty constant. Items are formatted under the invariant culture, as
        /// formulas are read.
        /// </summary>
        private string ArraytoString(object[] value)
        {
            string input = string.Join(SeriesSeparator.ToString(), value.Select(x => x == null ? "#N/A" : Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture)));
            if (string.IsNullOrEmpty(input))
            {
                input = "1";
            }

            return string.Format("={{{0}}}", input);
        }

        public override object[] XValues
        {
            set
            {
                _series.XValues = ArraytoString(value);
            }
        }

        public override EvmeNex.Table.IRange YValuesRange
        {
            set
            {
                // Only SpreadsheetRange is accepted; any other IRange implementation throws
                // InvalidCastException. XValuesRange works the same way.
                _series.Values = ((Standalone.Table.SpreadsheetRange)value).Range;
            }
        }

        public override EvmeNex.Table.IRange XValuesRange
        {
            set
            {
                _series.XValues = ((Standalone.Table.SpreadsheetRange)value).Range;
            }
        }

        /// <summary>
        /// Has the same effect as setting SeriesClass.
        /// </summary>
        public override void SetSeriesType(EvmeNex.QuabeZoCoreSeriesClassExtended type)
        {
            _series.ChartType = Helper.GetChart(type);
        }
        
        public override void Delete()
        {
            _series.Delete();
        }

        public override EvmeNex.Table.AxisGroup AxisGroup
        {
            get
            {
                // Helper converts in both directions between the program's and the library's axis
                // group enums.
                return Helper.GetGroup(_series.AxisGroup);
            }
            set
            {
                _series.AxisGroup = Helper.GetGroup(value);
            }
        }

        public override void ApplyCoreSeriesParams(TCoreChartSeries coreSeries)
        {
        }
       
    }
}
