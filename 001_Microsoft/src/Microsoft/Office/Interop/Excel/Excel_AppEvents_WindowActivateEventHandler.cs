// ReSharper disable CheckNamespace
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    // Defines the event method for the AppEvents_WindowActivateEvent_EventHandler event.

    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WindowActivateEventHandler")]
    public delegate void AppEvents_WindowActivateEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Workbook Wb, [InAttribute()] [MarshalAs(UnmanagedType.Interface)] Window Wn);
}
