// Stands in for the SpreadsheetGear component: the spreadsheet model's public interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SpreadsheetGear
{
    public enum FileFormat { XLSX }
    public enum HAlign { General, Left, Center, Right }
    public enum VAlign { Bottom, Center, Top }
    public enum BordersIndex { EdgeLeft, EdgeTop, EdgeBottom, EdgeRight }
    public enum BorderWeight { None, Hairline, Thin, Medium }
    public enum ReferenceStyle { A1 }
    public enum SheetVisibility { Visible, Hidden }
    public enum UnderlineStyle { None, Single }

    public struct Color
    {
        public byte R, G, B;
        public static Color FromArgb(int r, int g, int b) { return new Color { R = (byte)r, G = (byte)g, B = (byte)b }; }
    }

    public class WorkbookEventArgs : EventArgs
    {
        public IWorkbook Workbook { get; private set; }
        public WorkbookEventArgs(IWorkbook workbook) { Workbook = workbook; }
    }

    public interface IWorkbookSet
    {
        // Exclusive across threads, re-entrant on one thread; ReleaseLock does nothing when this thread holds none.
        void GetLock();
        bool TryGetLock();
        void ReleaseLock();
        bool HasLock { get; }
        IWorkbooks Workbooks { get; }
        // Cells, sheets, formats, names, charts or window settings changed; raised once the changing thread releases the lock.
        event EventHandler Changed;
        // Raised by Workbooks.Add/Open/OpenFromStream and by IWorkbook.Close, on the calling thread.
        event EventHandler<WorkbookEventArgs> WorkbookOpened;
        event EventHandler<WorkbookEventArgs> WorkbookClosed;
    }

    public interface IWorkbooks : IEnumerable<IWorkbook>
    {
        IWorkbook this[string name] { get; }
        IWorkbook this[int index] { get; }
        int Count { get; }
        IWorkbook Add();
        IWorkbook Open(string path);
        IWorkbook OpenFromStream(Stream stream);
        bool Contains(IWorkbook workbook);
    }

    public interface IWorkbook
    {
        string Name { get; }
        string FullName { get; }
        bool IsModified { get; }
        IWorkbookSet WorkbookSet { get; }
        IWorksheets Worksheets { get; }
        IWorksheet ActiveWorksheet { get; }
        INames Names { get; }
        IStyles Styles { get; }
        Stream SaveToStream(FileFormat format);
        void Save();
        void SaveAs(string path, FileFormat format);
        void Close();
    }

    public interface IWorksheets : IEnumerable
    {
        IWorksheet this[string name] { get; }
        IWorksheet this[int index] { get; }
        int Count { get; }
        IWorksheet Add();
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        IWorkbook Workbook { get; }
        IRange UsedRange { get; }
        IRange Cells { get; }
        IRange Range { get; }
        INames Names { get; }
        SheetVisibility Visible { get; set; }
        IWorksheetWindowInfo WindowInfo { get; }
        Shapes.IShapes Shapes { get; }
        void Select();
        void Unprotect(string password);
        void Delete();
    }

    public interface IWorksheetWindowInfo
    {
        int Zoom { get; set; }
        bool FreezePanes { get; set; }
        int SplitColumns { get; set; }
        int SplitRows { get; set; }
        // Selected range of the sheet (A1 at first); IRange.Select sets it.
        IRange Selection { get; set; }
        double ColumnToPoints(int column);
        double RowToPoints(int row);
    }

    public interface IRange : IEnumerable
    {
        IRange this[string address] { get; }
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange Range { get; }
        IWorksheet Worksheet { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        long CellCount { get; }
        IRange Cells { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        IRange EntireColumn { get; }
        IRange EndDown { get; }
        IRange EndUp { get; }
        IRange EndLeft { get; }
        IRange EndRight { get; }
        object Value { get; set; }
        // Value as typed text: numbers parse to double, "=..." is kept as text.
        string Formula { get; set; }
        // Display text of the top-left cell with its number format applied.
        string Text { get; }
        string NumberFormat { get; set; }
        IFont Font { get; }
        IInterior Interior { get; }
        IBorders Borders { get; }
        HAlign HorizontalAlignment { get; set; }
        VAlign VerticalAlignment { get; set; }
        IStyle Style { get; set; }
        IName Name { get; }
        string Address { get; }
        double ColumnWidth { get; set; }
        double RowHeight { get; }
        bool Hidden { get; set; }
        bool MergeCells { get; }
        IRange MergeArea { get; }
        IRange EntireMergeArea { get; }
        void Merge();
        void AutoFit();
        void Select();
        IRange Intersect(IRange other);
        string GetAddress(bool rowAbsolute, bool columnAbsolute, ReferenceStyle referenceStyle, bool external, IRange relativeTo);
    }

    public interface IFont
    {
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Strikethrough { get; set; }
        bool UnderlineDefined { get; }
        UnderlineStyle Underline { get; set; }
        double Size { get; set; }
        string Name { get; set; }
        Color Color { get; set; }
    }

    public interface IInterior
    {
        Color Color { get; set; }
    }

    public interface IBorders
    {
        IBorder this[BordersIndex index] { get; }
    }

    public interface IBorder
    {
        Color Color { get; set; }
        BorderWeight Weight { get; set; }
    }

    public interface IStyles
    {
        int Count { get; }
        IStyle this[int index] { get; }
        IStyle this[string name] { get; }
        IStyle Add(string name);
    }

    public interface IStyle
    {
        string Name { get; }
        bool BuiltIn { get; }
        string NumberFormat { get; set; }
        HAlign HorizontalAlignment { get; set; }
    }

    public interface INames : IEnumerable
    {
        int Count { get; }
        IName this[string name] { get; }
        IName Add(string name, string refersTo);
    }

    public interface IName
    {
        string Name { get; set; }
        string RefersTo { get; }
        IRange RefersToRange { get; }
    }
}
