// Stand-in for the platform's core helpers. Win32: there is no Windows message queue here, so no
// message is ever waiting; not the real API.
using System;

namespace Autodesk.Catalyst.Components.Core
{
    public static partial class Win32
    {
        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public int wParam;
            public int lParam;
        }

        public static class User32
        {
            public static IntPtr GetActiveWindow() { return IntPtr.Zero; }

            public static bool PeekMessage(ref MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg) { return false; }
        }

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
