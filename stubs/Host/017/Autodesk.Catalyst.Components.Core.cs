// Stand-in for the platform's core helpers: Win32's window-position structure, as the platform copies
// it from a native WINDOWPOS.
using System;

namespace Autodesk.Catalyst.Components.Core
{
    public static partial class Win32
    {
        public struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }
    }
}
