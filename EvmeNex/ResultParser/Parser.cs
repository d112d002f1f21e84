/*
 * Turns the result buffer of a TStatPlusCore into worksheet content. Parse writes cell values and
 * number formats, SetFormat replays per-cell formatting parameters, and ParseCharts builds charts
 * whose data sits in hidden helper columns. Chart data flows from ParseCharts through ParseSeries,
 * which writes each series' values, to SetSeriesType and SetSeriesStyle. One Parser instance
 * carries state between calls: lastColumnUsed advances with every helper column written, and
 * CategoryLabelsRange keeps the most recent category-label range. Every loop checks the
 * cancellation token and returns early, leaving whatever was already written in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Borland.Vcl;
using Core_Global_SheetTypes;
using QuabeZo_Core;
using QuabeZo_Core.Units;
using EvmeNex.Table;
using EvmeNex.UIReader;

namespace EvmeNex.ResultParser
{
	/// <summary>
	/// Holds display flags and chart-placement state, so the same instance should be reused for all
	/// charts written to one sheet to keep helper columns from overlapping.
	/// </summary>
	public class Parser
	{
		public Parser()
		{
		}

		public bool HideTailZeros;

		public bool ScientificNotation;

		/// <summary>
		/// Starting colum to write to inside the worksheet.
		/// </summary>
		private int lastColumnUsed = 200;

		private int lastRowUsed = 1;

		/// <summary>
		/// When true, SetFormat appends a percent sign to the number format of cells marked with
		/// opUsePercentStyle.
		/// </summary>
		public bool PercentStyle;

		/// <summary>
		/// Max number of decimal places to be shown in result table.
		/// Default set to 4.
		/// </summary>
		public int DecimalPlaces = 4;

		/// <summary>
		/// Range of the last category labels written by ParseCharts; it is not reset per chart, so
		/// a chart without labels reuses the previous chart's range for its axes.
		/// </summary>
		private IRange CategoryLabelsRange;

		/// <summary>
		/// Formats the value with the invariant culture and accepts anything double.TryParse takes
		/// under NumberStyles.Any; null returns false.
		/// </summary>
		private static bool IsNumeric(object expression)
		{
			if (expression == null)
			{
				return false;
			}
			double res;
			return double.TryParse(
				Convert.ToString(expression, CultureInfo.InvariantCulture),
				NumberStyles.Any,
				NumberFormatInfo.InvariantInfo,
				out res);
		}

		/// <summary>
		/// Parsing cell range operations from core to a worksheet.
		/// </summary>
		public void Parse(TStatPlusCore core, Worksheet sheet, CancellationToken cancel, ref int maxRow, ref int maxCol)

		{
			
			// Buffer coordinates are zero-based while sheet cells are one-based, which is why
			// every cell access adds 1.
			IWorkbook workbook = sheet.Workbook;

			// Maps each number style's JSON string to its formatter so float cells can look up
			// their format by exact string; Add throws if two styles produce the same JSON.
			var styleStrings = new Dictionary<string, string>();

			foreach (TIONumStyle style in Enum.GetValues(typeof(TIONumStyle)))
			{
				var json = Core_Global_Main.CorePreferences.GetStyleJSONStr(style);
				styleStrings.Add(json, Core_Global_Main.CorePreferences.GetStyleFormatter(style));
			}

			int i;

			#region Finding max row and column in buffer

			// Starting at MinValue and clamping to 0 afterwards means an empty buffer still yields
			// a 1x1 value array and maxRow = maxCol = 0 for the caller.
			maxRow = Int32.MinValue;
			maxCol = Int32.MinValue;

			for (i = 0; i <= (core.BufIO.GetValuesCount() - 1); i++)
			{
				if (cancel.IsCancellationRequested) return;
				var val = core.BufIO.GetValue(i);
				if (val.Row > maxRow)
					maxRow = val.Row;
				if (val.Col > maxCol)
					maxCol = val.Col;
			}

			maxRow = (Math.Max(0, maxRow));
			maxCol = (Math.Max(0, maxCol));
			#endregion

			// Values are collected here and written to the sheet in a single assignment at the
			// end, so cancelling before that point writes no values, although number formats set
			// inside the loop remain.
			var tableValues = new object[maxRow + 1, maxCol + 1];

			for (i = 0; i <= (core.BufIO.GetValuesCount() - 1); i++)
			{
				if (cancel.IsCancellationRequested) return;
				var recVal = core.BufIO.GetValue(i);
				// Starts as 0, so a cell type other than float, int or string writes 0 into the
				// table.
				dynamic val = 0;
				switch (recVal.CellType)
				{
					case TOutCellType.otFloat:
						val = recVal.ValueFloat;
						if (!double.IsNaN((double)val) && recVal.ValueString.Contains("style"))
						{
							string format;
							// A JSON string with no matching style leaves format null, and the
							// cell keeps its current number format.
							styleStrings.TryGetValue(recVal.ValueString, out format);
							if (!string.IsNullOrEmpty(format))
							{
								sheet.Cells[recVal.Row + 1, recVal.Col + 1].NumberFormat = format;
							}
						}
						break;
					case TOutCellType.otInt:
						val = recVal.ValueInt;
						break;
					case TOutCellType.otString:
						val = recVal.ValueString;
						break;
					default:
						break;
				}

				if (recVal.CellType == TOutCellType.otFloat || recVal.CellType == TOutCellType.otInt)
				{
					// A NaN numeric value becomes the localized "N_A" text, right-aligned so it
					// lines up with the numbers around it.
					if (double.IsNaN((double)val))
					{
						tableValues[recVal.Row, recVal.Col] = LocalizationHelper.GetLocalizedString("N_A");
						sheet.Cells[recVal.Row + 1, recVal.Col + 1].SetHorizontalAlignment(TXLHorzAlign.haRight);
						continue;
					}
				}

				tableValues[recVal.Row, recVal.Col] = val;
			}

			if (maxCol == Int32.MinValue || maxRow == Int32.MaxValue) return;
			// Covers rows 1..maxRow+1 and columns 1..maxCol+1, matching the value array's
			// dimensions exactly.
			var range = sheet.Range[1, 1, maxRow + 1, maxCol + 1];
			range.Value = tableValues;
		}

		/// <summary>
		/// Parsing formatting operations for cells from core to a worksheet.
		/// </summary>
		public void SetFormat(TStatPlusCore core, Worksheet sheet, CancellationToken cancel)
		{
			// The sheet-wide font is set first because opFontSize below is an offset from this
			// base size rather than an absolute size.
			sheet.Range.Font.FontName = PreferencesHelper.FontName;
			sheet.Range.Font.Size = PreferencesHelper.FontSize;

			for (var i = 0; i <= (core.BufIO.GetParamsCount() - 1); i++)
			{
				if (cancel.IsCancellationRequested) return;
				var recVal = core.BufIO.GetParam(i);
				var range = sheet.Cells[recVal.Row + 1, recVal.Col + 1];

				switch (recVal.WParam)
				{
					case TOutCellParam.opClearCell:
						range.ClearContents();
						break;
					case TOutCellParam.opFreeze:
						range.Freeze();
						break;
					case TOutCellParam.opLeftLine:
						var border = range.GetBorder(TXLSide.xlsLeft);
						border.Style = UnpackColorPointer(recVal.Value);
						break;
					case TOutCellParam.opTopLine:
						border = range.GetBorder(TXLSide.xlsTop);
						border.Style = UnpackColorPointer(recVal.Value);
						break;
					case TOutCellParam.opBottomLine:
						border = range.GetBorder(TXLSide.xlsBottom);
						border.Style = UnpackColorPointer(recVal.Value);
						break;
					case TOutCellParam.opRightLine:
						border = range.GetBorder(TXLSide.xlsRight);
						border.Style = UnpackColorPointer(recVal.Value);
						break;
					case TOutCellParam.opMergeRow:
						// Merges Value columns counting the start cell; for Col 0 and Value 3 the
						// range is columns 1 through 3.
						sheet.Range[recVal.Row + 1, recVal.Col + 1, recVal.Row + 1, (int)(recVal.Col + recVal.Value)].Merge();
						break;
					case TOutCellParam.opMergeCol:
						// Same as the row merge but downward: Row 2 and Value 2 merges rows 3
						// through 4.
						sheet.Range[recVal.Row + 1, recVal.Col + 1, (int)(recVal.Row + recVal.Value), recVal.Col + 1].Merge();
						break;
					case TOutCellParam.opFillColor:
						range.Interior.Color = (TColor)(int)(recVal.Value);
						break;
					case TOutCellParam.opFontColor:
						range.Font.Color = (TColor)(int)(recVal.Value);
						break;
					case TOutCellParam.opFontSize:
						// For a base size of 10 and Value 2 the cell gets size 12; negative values
						// shrink it.
						range.Font.Size = PreferencesHelper.FontSize + (int)(recVal.Value);
						break;
					case TOutCellParam.opFontStyle:
						var font = range.Font;
						// Value is a bit set: 1 bold, 2 italic, 4 underline, so 5 gives bold
						// underlined text.
						font.Bold = ((recVal.Value & 1) != 0);
						font.Italic = ((recVal.Value & 2) != 0);
						font.Underline = ((recVal.Value & 4) != 0);
						break;
					case TOutCellParam.opAlignHorz:
						range.SetHorizontalAlignment((TXLHorzAlign)((byte)recVal.Value));
						break;
					case TOutCellParam.opAlignVert:
						range.SetVerticalAlignment((TXLVertAlign)((byte)recVal.Value));
						break;
					case TOutCellParam.opUsePercentStyle:
						// Appends to whatever format the cell already has, such as one set by
						// Parse, and does nothing when PercentStyle is false.
						if (PercentStyle) range.NumberFormat += "%";
						break;
				}
			}
		}

		/// <summary>
		/// Zero means no border; otherwise the packed value carries both line style and color.
		/// </summary>
		public static TXLSideBorder UnpackColorPointer(long aData)
		{
			TXLSideBorder result = new TXLSideBorder();
			if (aData == 0)
			{
				result.Color = TColor.clNone;
				result.Line = TXLSideLine.xlsNone;
			}
			else
			{
				// Only the low 32 bits are used; the mask keeps bits 29 and 30 and shifts them
				// down to a line value from 0 to 3. For 0x200000FF the line is 1 and the color,
				// which is everything except those two bits, is 0xFF.
				result.Line = (TXLSideLine)((byte)(((int)aData & 1610612736) >> 29));
				result.Color = (TColor)((int)aData & -1610612737);
			}
			return result;
		}

		/// <summary>
		/// Parsing chart information from core to a worksheet.
		/// </summary>
		public void ParseCharts(TStatPlusCore core, string name, int? sheetNum, Worksheet sheet, CancellationToken cancel)
		{
			// Nothing is placed, and lastColumnUsed is left unchanged, when the buffer holds no
			// charts.
			var chartsCount = core.BufIO.GetChartsCount();

			if (chartsCount == 0) return;
			// Moves helper columns past the sheet's used area when that area already extends
			// beyond the current position, with a gap of two columns.
			if (sheet.UsedRange.ColumnsCount > lastColumnUsed)
			{
				lastColumnUsed = sheet.UsedRange.ColumnsCount + 2;
			}

			for (int j = 0; j <= (chartsCount - 1); j++)
			{
				if (cancel.IsCancellationRequested) return;
				var recCoreChart = core.BufIO.GetChart(j);
				IChart chart = sheet.CreateChart(0, 0, 0, 0);

				if (recCoreChart.ChartSeries.Length > 0)
				{
					// Removes the default series the new chart may have so that only the core's
					// series remain.
					while (chart.SeriesCollection().Count > 0)
						chart.SeriesCollection().Item(0).Delete();
				}

				var left = sheet.Cells.GetItem(recCoreChart.Position.X + 1, recCoreChart.Position.Y + 1).Left;
				var top = sheet.Cells.GetItem(recCoreChart.Position.X + 1, recCoreChart.Position.Y + 1).Top;
				// Width and height are the distance from the anchor cell's edge to the edge of the
				// cell Size cells away, so Size counts cells, not pixels.
				var right = sheet.Cells.GetItem(recCoreChart.Position.X + 1 + recCoreChart.Size.X, recCoreChart.Position.Y + 1).Left;
				var bottom = sheet.Cells.GetItem(recCoreChart.Position.X + 1, recCoreChart.Position.Y + 1 + recCoreChart.Size.Y).Top;

				chart.Width = right - left;
				chart.Height = bottom - top;
				chart.Left = left;
				chart.Top = top;

				if (!String.IsNullOrEmpty(recCoreChart.Title))
				{
					chart.HasTitle = true;
					chart.Title = recCoreChart.Title;
					chart.FontSize = 12;
				}

				chart.HasLegend = recCoreChart.LegendVisible;

				if (recCoreChart.CategoryLabels.Length > 0)
				{
					// Labels go into a hidden helper column and advance lastColumnUsed before any
					// series data is written.
					this.CategoryLabelsRange = writeArrayStringToColumn(recCoreChart.CategoryLabels, ref lastColumnUsed, sheet);
				}
				
				this.ParseSeries(chart, recCoreChart, sheet, cancel);

				// Axes are written after the series exist and use the shared CategoryLabelsRange
				// field.
				chart.WriteAxes(recCoreChart, CategoryLabelsRange);
				chart.FinalizeChart();
			}
		}
		
		private IRange writeArrayDoubleToColumn(double[] arr, ref int Column, Worksheet sheet)
		{
			var rowCount = arr.Length;
			var retArray = new object[rowCount, 1];
			// Data always starts at row 2 in column Column+1: with Column 200 and three values it
			// fills rows 2 to 4 of column 201 and leaves Column at 201.
			var range = sheet.Range[2, Column + 1, rowCount + 1, Column + 1];

			for (var i = 0; i < rowCount; i++)
			{
				if (!double.IsNaN(arr[i]))
				{
					// NaN entries stay null, so the chart sees empty cells instead of numbers.
					retArray[i, 0] = arr[i];
				}
			}
			range.Value = retArray;
			range.HideColumn(true);
			Column = Column + 1;
			return range;
		}

		private IRange writeArrayStringToColumn(string[] arr, ref int Column, Worksheet sheet)
		{
			var rowCount = arr.Length;
			var retArray = new object[rowCount, 1];
			var range = sheet.Range[2, Column + 1, rowCount + 1, Column + 1];
			
			for (var i = 0; i < rowCount; i++)
			{
				retArray[i, 0] = arr[i];
			}
			range.Value = retArray;
			range.HideColumn(true);
			Column = Column + 1;
			return range;
		}

		private void ParseSeries(IChart chart, TBufChartRec recCoreChart, Worksheet sheet, CancellationToken cancel)
		{
			// Creates all series up front so the type and style passes below can index them in the
			// same order as the core series.
			var series = recCoreChart.ChartSeries.Select(x => chart.SeriesCollection().NewSeries()).ToList();

			for (int k = 0; k < recCoreChart.ChartSeries.Length; k++)
			{
				if (cancel.IsCancellationRequested) return;
				var n = recCoreChart.ChartSeries[k].ValuesY.Length;

				if (n > 0)
				{
					series[k].YValuesRange = writeArrayDoubleToColumn(recCoreChart.ChartSeries[k].ValuesY, ref lastColumnUsed, sheet);

					// X values are written only when the X array has the same length as Y;
					// otherwise the series gets no X range.
					if (recCoreChart.ChartSeries[k].ValuesX.Length > 0 && n == recCoreChart.ChartSeries[k].ValuesX.Length)
					{
						series[k].XValuesRange = writeArrayDoubleToColumn(recCoreChart.ChartSeries[k].ValuesX, ref lastColumnUsed, sheet);

						if (!StatPlusApp.Application.SupportsCombinedChart && recCoreChart.ChartSeries[k].SeriesClass == TSeriesClass.scBar && CategoryLabelsRange != null)
						{
							// Without combined-chart support, a bar series is plotted against the
							// category labels instead of its numeric X values.
							series[k].XValuesRange = CategoryLabelsRange;
						}
					}
				}
			}
			// Types and axis groups are assigned before styles, since the style pass configures a
			// series whose chart type is already set.
			SetSeriesType(chart, recCoreChart.ChartSeries, series, cancel);
			for (int k = 0; k < recCoreChart.ChartSeries.Length; k++)
			{
				if (cancel.IsCancellationRequested) return;
				SetSeriesStyle(chart, series[k], recCoreChart.ChartSeries[k]);
			}
		}
		/// <summary>
		/// Set the type and the axis group of each series
		/// </summary>
		private void SetSeriesType(IChart chart, TCoreChartSeries[] chartSeriesArray, List<ISeries> series, CancellationToken cancel)
		{
			// Records, per series type, the axis group most recently given to a series of that
			// type.
			var axisGroups = new Dictionary<QuabeZoCoreSeriesClassExtended, AxisGroup>();

			var seriesTypes = GetSeriesTypes(chartSeriesArray);
			for (var index = 0; index < chartSeriesArray.Length; index++)
			{
				var type = seriesTypes[index];
				series[index].SetSeriesType(type);

				series[index].AxisGroup = GetAxisForSeriesClass(axisGroups, type);
				axisGroups[type] = series[index].AxisGroup;
			}
		}

		private QuabeZoCoreSeriesClassExtended[] GetSeriesTypes(TCoreChartSeries[] chartSeriesArray)
		{
			var seriesTypes = chartSeriesArray.Select(series => GetSeriesClass(series)).ToArray();

			// When any bar series is present, every scatter-line series is switched to the
			// combined bar/scatter type.
			bool containsBarChartSeries = seriesTypes.Any(s => s == QuabeZoCoreSeriesClassExtended.Bar);
			if (containsBarChartSeries)
			{
				for (int i = 0; i < seriesTypes.Length; i++)
				{
					if (QuabeZoCoreSeriesClassHelper.IsScatterLine(seriesTypes[i]))
					{
						seriesTypes[i] = QuabeZoCoreSeriesClassExtended.BarXYScatterLine;
					}
				}
			}
			return seriesTypes;
		}

		/// <summary>
		/// Searches the already used series classes for one that cannot share an axis with the current series class type.
		/// If one is found the axis opposite to its axis is returned - otherwise the primary axis is returned.
		/// </summary>
		public AxisGroup GetAxisForSeriesClass(Dictionary<QuabeZoCoreSeriesClassExtended, AxisGroup> types, QuabeZoCoreSeriesClassExtended type)
		{
			// Returns on the first incompatible type found, so the result depends on the
			// dictionary's iteration order. For example, if a Bar series is on the primary axis
			// and CanBeOnSameAxis reports false for Bar and Line, a Line series gets the opposite
			// axis.
			foreach (var seriesClass in types)
			{
				if (QuabeZoCoreSeriesClassHelper.CanBeOnSameAxis(type, seriesClass.Key))
				{
					continue;
				}

				return AxisGroupHelper.GetOpposite(seriesClass.Value);
			}
			return AxisGroup.Primary;
		}

		private QuabeZoCoreSeriesClassExtended GetSeriesClass(TCoreChartSeries chartSeries)
		{
			// The checks run in order: bar first, then no X values gives a line, and ssNoLines
			// wins over ssNoPoints when both flags are set.
			if (chartSeries.SeriesClass == TSeriesClass.scBar)
			{
				return QuabeZoCoreSeriesClassExtended.Bar;
			}
			if (chartSeries.ValuesX == null || chartSeries.ValuesX.Length == 0)
			{
				return QuabeZoCoreSeriesClassExtended.Line;
			}

			if ((chartSeries.StylesScatter & TScatterStyle.ssNoLines) == TScatterStyle.ssNoLines)
			{
				return QuabeZoCoreSeriesClassExtended.XYScatterPointsWithoutLines;
			}
			if ((chartSeries.StylesScatter & TScatterStyle.ssNoPoints) == TScatterStyle.ssNoPoints)
			{
				return QuabeZoCoreSeriesClassExtended.XYScatterLinesNoMarkers;
			}
			return QuabeZoCoreSeriesClassExtended.XYScatterLinesWithMarkers;
		}

		/// <summary>
		/// Set the appearance style (color etc) of a series
		/// </summary>
		private void SetSeriesStyle(IChart chart, ISeries series, TCoreChartSeries chartSeries)
		{
			// A flag that is absent leaves the series' existing Smooth and large-marker settings
			// untouched.
			if ((chartSeries.StylesScatter & TScatterStyle.ssSmooth) == TScatterStyle.ssSmooth)
			{
				series.Smooth = true;
			}
			if ((chartSeries.StylesScatter & TScatterStyle.ssNoLines) != TScatterStyle.ssNoLines)
			{
				// Dashing applies only when lines are drawn.
				series.IsDashed = (chartSeries.StylesScatter & TScatterStyle.ssDashed) == TScatterStyle.ssDashed;
			}
			if ((chartSeries.StylesScatter & TScatterStyle.ssLargeMarker) == TScatterStyle.ssLargeMarker)
			{
				series.IsMarkerLarge = true;
			}
			series.SetMarkerStyle(chartSeries.StyleMarkers);
			series.Name = chartSeries.Title;
			series.Color = chartSeries.Color;
			series.ApplyCoreSeriesParams(chartSeries);

			// Set series bar widths
			if (chartSeries.SeriesClass == TSeriesClass.scBar)
			{
				// The gap width belongs to the first chart group, so when there are several bar
				// series the last one styled sets it: StyleSizeParam 30 gives a gap of 70.
				IChartGroup chartGroup = chart.ChartGroups().Item(1);
				chartGroup.GapWidth = 100 - chartSeries.StyleSizeParam;
			}
		}
	}
}
