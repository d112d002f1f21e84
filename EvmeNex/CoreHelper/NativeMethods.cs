/*
 * Declares kernel32 entry points to load an unmanaged DLL, find an exported function by name in
 * the returned module handle, and free that handle again.
 */
using System;
using System.Runtime.InteropServices;

namespace EvmeNex.CoreHelper
{
    // for working with unmanaged libraries
    static class NativeMethods
    {

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);


        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

    }
}
