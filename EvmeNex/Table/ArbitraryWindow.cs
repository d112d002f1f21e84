using System;
using System.Windows.Forms;

namespace EvmeNex.Table
{
    /// <summary>
    /// Any host window given by its handle, usable as the owner of a form.
    /// </summary>
    public class ArbitraryWindow : IWin32Window
    {
        public ArbitraryWindow(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
