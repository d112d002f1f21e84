// Stands in for the SpreadsheetGear component: creates workbook sets.
namespace SpreadsheetGear
{
    public static class Factory
    {
        public static IWorkbookSet GetWorkbookSet() { return new Model.WorkbookSet(); }
    }
}
