/*
 * Keeps one worksheet range reference, parsed by RangeStruct, and exposes its display address and
 * text color. The constructor copies the quoted, sheet-qualified address, the sheet and the
 * workbook. Assigning RangeColumns later replaces that address with a sheet-prefixed column span
 * built by TableHelper. Enabled only selects the color that GetColor returns.
 */
using System;
using System.Drawing;

namespace EvmeNex.CoreHelper
{
    public class VariableRangeReference
    {
        #region Variables
        public static readonly string QuoteCharSheet = "'";
        public static readonly string DoubleQuoteCharSheet = QuoteCharSheet + QuoteCharSheet;

        private Point _RangeColumns;
        #endregion

        #region Properties
        private bool Enabled
        {
            get;
            set;
        }

        private string Address
        {
            get;
            set;
        }

        private string Workbook
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string RangeSheet
        {
            get;
            set;
        }

        public Point RangeColumns
        {
            get
            {
                return _RangeColumns;
            }
            set
            {
                _RangeColumns = value;
                // RangeSheet must be set before RangeColumns, because the prefix is built from its
                // current value. An empty sheet gives a bare column span. A sheet named Bob's
                // gives the prefix 'Bob''s'! with the apostrophe doubled.
                Address = RangeSheet == "" ? "" : RangeStruct.QuoteWorksheetName(RangeSheet, true) + "!";
                Address += TableHelper.GetColumnsRange(_RangeColumns.X, _RangeColumns.Y);
            }
        }

        public VariableRangeSource Source
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The text is parsed by the RangeStruct constructor, so line breaks are dropped and a
        /// workbook in brackets is split off there.
        /// </summary>
        public VariableRangeReference(bool isEnabled, String xlReference) : this(isEnabled, new RangeStruct(xlReference))
        {
        }
        public VariableRangeReference(bool isEnabled, RangeStruct range)
        {
            this.Enabled = isEnabled;
            // ExternalAddress(true, false) wraps the sheet in quotes and leaves the workbook out,
            // so Workbook is kept only in its own property.
            this.Address = range.ExternalAddress(true, false);
            this.RangeSheet = range.Worksheet;
            this.Workbook = range.Workbook;
            // The column span starts at (0, 0) without rebuilding Address, so the parsed address
            // is kept until RangeColumns is assigned.
            _RangeColumns = new Point(0, 0);
        }
        #endregion

        #region Methods
        public Color GetColor()
        {
            if (!this.Enabled)
                return Color.DimGray;
            return Color.Black;
        }

        public string GetAddress()
        {
            return this.Address;
        }
        #endregion
    }
}
