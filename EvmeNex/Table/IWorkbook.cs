/*
 * Workbook contract that exposes its names, styles, worksheets and defined names, plus an Activate
 * method.
 */
namespace EvmeNex.Table
{
    public interface IWorkbook
    {
        string Name { get; }
        string FullName { get; }
        IStyles Styles { get; }
        IWorksheets Worksheets { get; }
        INamesCollection Names { get; }
        void Activate();
    }
}
