/*
 * Turns a data field's comma-separated reference text into worksheet ranges clipped to each
 * sheet's used area, and picks a display name for a range. GetFieldRange splits the references and
 * strips line breaks. It quotes any unquoted sheet prefix, resolves each reference through the
 * application, and intersects it with the sheet's used range. It can also split the result into
 * single-column ranges. Any reference that cannot be resolved or clipped raises a localized read
 * error that names it.
 */
using System;
using System.Collections.Generic;
using EvmeNex.Table;

namespace EvmeNex.UIReader.Model
{
	public abstract class FieldRange : Field
	{
		/// <summary>
		/// The name comes from the first cell's value when nameInFirst is set and that value
		/// exists. Otherwise it is the range's Name, or its address text if Name is empty.
		/// isNamedRange is never changed from false here.
		/// </summary>
		protected string GetRangeName(bool nameInFirst, IRange usedRange, out bool isNamedRange)
		{
			isNamedRange = false;
			var firstCell = usedRange.FirstCell();
			string name;
			if (nameInFirst && firstCell != null && firstCell.Value != null)
			{
				name = firstCell.Value.ToString();
			}
			else
			{
				name = usedRange.Name;
				if (String.IsNullOrEmpty(name))
				{
					name = usedRange.GetAddress(false, false, false);
				}
			}
			return name;
		}

		protected List<IRange> GetFieldRange(bool flagSeparateColumns, IWorkbook Primary)
		{
			List<IRange> arr = new List<IRange>();
			List<string> srcCells = RangeStruct.SplitSheetRefs(DataField.ReferenceText, ',', true, true);
			foreach (var srcCell in srcCells)
			{
				string srcRange = srcCell.Trim().Replace("\r", "").Replace("\n", "");

				// The last "!" separates the sheet prefix. For "My Sheet!A1:B5", indexQuot is 8
				// and the result is "'My Sheet'!A1:B5".
				int indexQuot = srcRange.LastIndexOf("!",StringComparison.InvariantCultureIgnoreCase);
				string prefix = "";
				if (indexQuot != -1)
				{
					prefix = srcRange.Substring(0, indexQuot);
					if (!RangeStruct.IsQuoted(prefix))
					{
						srcRange = "'" + srcRange.Insert(indexQuot, "'");
					}
				}

				IRange rangeSrc = StatPlusApp.Application.GetRange(srcRange, Primary);
				if (rangeSrc == null) //null whether area is intersect
				{
					throw new Exception(LocalizationHelper.__("sta.data.read_err.range") + " " + srcRange);
				}

				// Any failure while clipping or splitting is rethrown as the same localized error
				// naming the reference, and the original exception is not kept.
				try
				{
					Worksheet shSrc = rangeSrc.Worksheet;
					// When the sheet has no used range, or the intersection is null, this
					// reference adds nothing to the list.
					IRange rangeSrcNew = shSrc.UsedRange == null ? null : StatPlusApp.Application.Intersect(rangeSrc, shSrc.UsedRange);
					if (rangeSrcNew != null)
					{
						// Example: a clipped range C2:E10 with splitting on becomes C2:C10, D2:D10
						// and E2:E10, each spanning the same rows.
						if (flagSeparateColumns && rangeSrcNew.ColumnsCount > 1)
						{
							var columnCount = rangeSrcNew.ColumnsCount;
							for (var i = 0; i < columnCount; i++)
							{
								var newRange = shSrc.Cells[rangeSrcNew.Row, rangeSrcNew.Column + i, rangeSrcNew.Row + rangeSrcNew.RowsCount - 1, rangeSrcNew.Column + i];
								arr.Add(newRange);
							}
						}
						else
						{
							arr.Add(rangeSrcNew);
						}
					}
				}
				catch
				{
					throw new Exception(LocalizationHelper.__("sta.data.read_err.range") + " " + srcRange);
				}
			}
			return arr;
		}
	}
}
