/*
 * Adapts a SpreadsheetGear chart axis to the abstract axis that the rest of the program uses.
 * Title, scale, unit and plot order go straight through to the wrapped axis. Visibility works
 * differently: it is read and written through the owning chart's axis-presence indexer, keyed by
 * this axis's type and group. Hide is a separate, lighter step that keeps the axis present but
 * removes its tick marks, labels and line.
 */
using SpreadsheetGear.Charts;

namespace Standalone.Table
{
    public class Axis : EvmeNex.Table.AbstractAxis
    {
        /// <summary>
        /// The library axis that every pass-through property reads and writes.
        /// </summary>
        private readonly IAxis _axis;
        /// <summary>
        /// The chart's axis-presence indexer, shared with the owning chart; it decides whether this
        /// axis exists on the chart at all.
        /// </summary>
        private readonly IHasAxis _iHasAxis;

        public override bool HasTitle
        {
            get
            {
                return _axis.HasTitle;
            }
            set
            {
                _axis.HasTitle = value;
            }
        }

        public override string Title
        {
            get
            {
                return _axis.AxisTitle.Text;
            }
            set
            {
                _axis.AxisTitle.Text = value;
            }
        }

        public override double MinimumScale
        {
            get
            {
                return _axis.MinimumScale;
            }
            set
            {
                _axis.MinimumScale = value;
            }
        }

        public override double MaximumScale
        {
            get
            {
                return _axis.MaximumScale;
            }
            set
            {
                _axis.MaximumScale = value;
            }
        }

        public override double MajorUnit
        {
            get
            {
                return _axis.MajorUnit;
            }
            set
            {
                _axis.MajorUnit = value;
            }
        }

        public override bool IsVisible
        {
            get
            {
                // Looked up by this axis's own type and group, so a wrapper for the primary value
                // axis toggles only that axis.
                return _iHasAxis[_axis.Type, _axis.AxisGroup];
            }
            set
            {
                _iHasAxis[_axis.Type, _axis.AxisGroup] = value;
            }
        }

        public override bool ReverseOrder
        {
            get
            {
                return _axis.ReversePlotOrder;
            }
            set
            {
                _axis.ReversePlotOrder = value;
            }
        }

        public Axis(IAxis axis, IHasAxis iHasAxis)
        {
            _axis = axis;
            _iHasAxis = iHasAxis;
        }

        public override void CrossAtMinimum()
        {
            _axis.Crosses = AxisCrosses.Minimum;
        }

        /// <summary>
        /// Unlike setting IsVisible to false, the axis stays on the chart and still scales the
        /// plot; only its tick marks, tick labels and line are removed.
        /// </summary>
        public override void Hide()
        {
            _axis.MajorTickMark = TickMark.None;
            _axis.MinorTickMark = TickMark.None;
            _axis.TickLabelPosition = TickLabelPosition.None;
            _axis.Format.Line.Visible = false;
        }

        public override EvmeNex.Table.IRange CategoryNames
        {
            set
            {
            }
        }
    }
}
