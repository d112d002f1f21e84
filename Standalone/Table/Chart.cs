/*
 * Wraps a SpreadsheetGear chart shape behind the program's chart interface. Title, legend, chart
 * type and position go straight to the shape. Axes, the series collection and the chart groups are
 * wrapped on first request and cached, so repeated calls return the same wrapper objects. Chart
 * types pass through Helper in both directions. Data must come as a SpreadsheetRange because
 * SetData reads its underlying library range.
 */
using System;
using System.Collections.Generic;
using SpreadsheetGear.Shapes;
using SpreadsheetGear.Charts;
using EvmeNex;

namespace Standalone.Table
{
    public class Chart : EvmeNex.Table.IChart
    {
        private readonly IShape _shape;
        /// <summary>
        /// Axis wrappers keyed by (type, group); Axis fills this on demand and nothing clears it.
        /// </summary>
        private readonly Dictionary<Tuple<EvmeNex.Table.AxisType, EvmeNex.Table.AxisGroup>, EvmeNex.Table.AbstractAxis> _axes;
        /// <summary>
        /// Created on the first call to SeriesCollection and reused afterwards; _chartGroups works
        /// the same way for ChartGroups.
        /// </summary>
        private EvmeNex.Table.ISeriesCollection _seriesCollection;
        private EvmeNex.Table.IChartGroups _chartGroups;

        

        public Chart(IShape shape)
        {
            _shape = shape;
            _axes = new Dictionary<Tuple<EvmeNex.Table.AxisType, EvmeNex.Table.AxisGroup>, EvmeNex.Table.AbstractAxis>();
            // Makes the chart plot data from hidden rows and columns too, so hiding cells on the
            // sheet does not drop points from the chart.
            _shape.Chart.PlotVisibleOnly = false;
        }

        #region IChart Members

        public override bool HasTitle
        {
            get
            {
                return _shape.Chart.HasTitle;
            }
            set
            {
                _shape.Chart.HasTitle = value;
            }
        }

        public override string Title
        {
            get
            {
                return _shape.Chart.ChartTitle.Text;
            }
            set
            {
                _shape.Chart.ChartTitle.Text = value;
            }
        }

        public override double FontSize
        {
            get
            {
                return _shape.Chart.ChartTitle.Font.Size;
            }
            set
            {
                _shape.Chart.ChartTitle.Font.Size = value;
            }
        }

        public override bool HasLegend
        {
            get
            {
                return _shape.Chart.HasLegend;
            }
            set
            {
                _shape.Chart.HasLegend = value;
            }
        }

        /// <summary>
        /// Returns the cached wrapper when one exists. Otherwise it maps the program's enums onto
        /// SpreadsheetGear's, fetches that axis and caches a new wrapper. Any type other than
        /// Category maps to Value, and any group other than Primary maps to Secondary.
        /// </summary>
        public override EvmeNex.Table.AbstractAxis Axis(EvmeNex.Table.AxisType type, EvmeNex.Table.AxisGroup group)
        {
            EvmeNex.Table.AbstractAxis _axis;
            var key = Tuple.Create<EvmeNex.Table.AxisType, EvmeNex.Table.AxisGroup>(type, group);

            if (_axes.TryGetValue(key, out _axis))
            {
                return _axis;
            }
            var axisType = (type == EvmeNex.Table.AxisType.Category) ? SpreadsheetGear.Charts.AxisType.Category : SpreadsheetGear.Charts.AxisType.Value;
            var axisGroup = (group == EvmeNex.Table.AxisGroup.Primary) ? SpreadsheetGear.Charts.AxisGroup.Primary : SpreadsheetGear.Charts.AxisGroup.Secondary;

            var axis = _shape.Chart.Axes[axisType, axisGroup];
            // A missing axis is not cached, so a later call looks it up again.
            if (axis == null)
            {
                return null;
            }

            // The wrapper receives this chart's HasAxis so that its IsVisible switches the axis on
            // this chart.
            _axis = new Axis(axis, _shape.Chart.HasAxis);
            _axes.Add(key, _axis);
            return _axis;
        }

        public override EvmeNex.Table.ISeriesCollection SeriesCollection()
        {
            return _seriesCollection ?? (_seriesCollection = new SeriesCollection(_shape.Chart.SeriesCollection));
        }

        /// <summary>
        /// Has the same effect as setting ChartType.
        /// </summary>
        public override void SetSeriesType(QuabeZoCoreSeriesClassExtended type)
        {
            _shape.Chart.ChartType = Helper.GetChart(type);
        }

        public override void SetData(EvmeNex.Table.IRange data)
        {
            // Throws InvalidCastException if data is another IRange implementation. Series are
            // taken by columns, so each column of the range becomes one series.
            _shape.Chart.SetSourceData(((Standalone.Table.SpreadsheetRange)data).Range, RowCol.Columns);
        }

        public override QuabeZoCoreSeriesClassExtended ChartType
        {
            get
            {
                return Helper.GetExtendedSeries(_shape.Chart.ChartType);
            }
            set
            {
                _shape.Chart.ChartType = Helper.GetChart(value);

            }
        }

        public override EvmeNex.Table.IChartGroups ChartGroups()
        {
            return _chartGroups ?? (_chartGroups = new ChartGroups(_shape.Chart.ChartGroups));
        }

        public override double Left
        {
            get
            {
                return _shape.Left;
            }
            set
            {
                _shape.Left = value;
            }
        }

        public override double Top
        {
            get
            {
                return _shape.Top;
            }
            set
            {
                _shape.Top = value;
            }
        }

        public override double Width
        {
            get
            {
                return _shape.Width;
            }
            set
            {
                _shape.Width = value;
            }
        }

        public override double Height
        {
            get
            {
                return _shape.Height;
            }
            set
            {
                _shape.Height = value;
            }
        }

        #endregion
    }
}
