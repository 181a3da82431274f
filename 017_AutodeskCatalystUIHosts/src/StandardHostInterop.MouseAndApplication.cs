using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.UI.Hosts.Objects.Standard;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.UI.Hosts
{
    internal static unsafe partial class StandardHostInterop
    {
        /// <summary>
        /// Mouse key-state flags of the native mouse messages, mapped one to one onto the Windows
        /// Forms mouse buttons.
        /// </summary>
        private const uint MK_LBUTTON = 0x0001;
        private const uint MK_RBUTTON = 0x0002;
        private const uint MK_MBUTTON = 0x0010;
        private const uint MK_XBUTTON1 = 0x0020;
        private const uint MK_XBUTTON2 = 0x0040;

        /// <summary>
        /// Reaches the application proxy through the running native application's interop block;
        /// returns null when there is no application, no interop block or no handle wrapper yet.
        /// </summary>
        internal static StandardHostApplicationProxy GetHostApplicationProxy()
        {
            StandardHostApplicationProxy proxy = null;
            CStandardHostApplication* pApp = (CStandardHostApplication*)Module1.AfxGetApp();
            if (pApp != null)
            {
                CStandardHostApplicationInterop* pInterop = pApp->GetInterop();
                if (pInterop != null && pInterop->m_pDotNetObject != null)
                {
                    proxy = pInterop->m_pDotNetObject->Target;
                }
            }
            return proxy;
        }

        /// <summary>
        /// Converts a date to three native ints, year, month and day, in a block allocated with
        /// AllocHGlobal; the native caller owns the block and frees it with the matching global free.
        /// </summary>
        internal static int* ConvertDateTime(DateTime dateTime)
        {
            int* pDate = (int*)Marshal.AllocHGlobal(3 * sizeof(int));
            pDate[0] = dateTime.Year;
            pDate[1] = dateTime.Month;
            pDate[2] = dateTime.Day;
            return pDate;
        }

        /// <summary>
        /// Builds the mouse event context of a native mouse message: the buttons from the key-state
        /// flags, the point in client coordinates and the wheel delta. The sender is the frame's
        /// managed window, or null when the frame has none.
        /// </summary>
        internal static MouseEventContext BuildMouseEventArgs(CStandardHostChildFrame* pChildFrame, uint nFlags, int zDelta, CPoint point)
        {
            MouseButtons buttons = MouseButtons.None;
            if ((nFlags & MK_LBUTTON) != 0u)
            {
                buttons |= MouseButtons.Left;
            }
            if ((nFlags & MK_RBUTTON) != 0u)
            {
                buttons |= MouseButtons.Right;
            }
            if ((nFlags & MK_MBUTTON) != 0u)
            {
                buttons |= MouseButtons.Middle;
            }
            if ((nFlags & MK_XBUTTON1) != 0u)
            {
                buttons |= MouseButtons.XButton1;
            }
            if ((nFlags & MK_XBUTTON2) != 0u)
            {
                buttons |= MouseButtons.XButton2;
            }
            Window window = GetChildFrameWindow(pChildFrame);
            return new MouseEventContext(StandardHostApplicationProxy.Application, window, new MouseEventArgs(buttons, 0, point.x, point.y, zDelta));
        }
    }
}
