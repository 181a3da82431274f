using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of a native document child frame: owns the platform window shown in the frame.
    /// </summary>
    internal unsafe class StandardHostChildFrameProxy : IDisposable
    {
        private CStandardHostChildFrame* m_pChildFrame;
        private Window mWindow;
        private bool mIsClosing;

        internal StandardHostChildFrameProxy(CStandardHostChildFrame* pChildFrame)
        {
            m_pChildFrame = pChildFrame;
            mWindow = new Window(StandardHostApplicationProxy.Application);
        }

        internal Window Window
        {
            get { return mWindow; }
        }

        /// <summary>
        /// True from an accepted close request on.
        /// </summary>
        internal bool IsClosing
        {
            get { return mIsClosing; }
        }

        /// <summary>
        /// The window's cursor, or the default arrow when the window sets none.
        /// </summary>
        internal Cursor Cursor
        {
            get { return mWindow.Cursor ?? Cursors.Default; }
        }

        /// <summary>
        /// Fires the window-closing event; the frame may close unless a listener cancels it.
        /// </summary>
        internal bool OnClose()
        {
            WindowEventContext context = new WindowEventContext(mWindow);
            mWindow.Application.EventManager.WindowEvents.FireWindowClosing(context);
            mIsClosing = !context.Cancel;
            return mIsClosing;
        }

        internal Bitmap CreateImage(int nWidth, int nHeight)
        {
            return mWindow.CreateImage(nWidth, nHeight);
        }

        internal void SizeInPlaceTextBox(int nType, int cx, int cy)
        {
            mWindow.SizeInPlaceTextBox(nType, cx, cy);
        }

        public void Dispose()
        {
            mWindow = null;
            m_pChildFrame = null;
        }
    }
}
