// Stand-in for the platform's managed copies of Win32 structures.
using System;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    public partial struct WINDOWPOS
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
