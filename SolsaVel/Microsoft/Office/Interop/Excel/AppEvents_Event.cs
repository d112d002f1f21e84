// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Application events, raised from the AppEvents source interface (NewWorkbook 1565,
    /// WindowActivate 1556, WindowResize 1554). Over a COM object a handler needs an event sink
    /// (ComAwareEventInfo); a managed host raises them directly.
    /// </summary>
    public interface AppEvents_Event
    {
        event AppEvents_NewWorkbookEventHandler NewWorkbook;
        event AppEvents_WindowActivateEventHandler WindowActivate;
        event AppEvents_WindowResizeEventHandler WindowResize;
    }
}
