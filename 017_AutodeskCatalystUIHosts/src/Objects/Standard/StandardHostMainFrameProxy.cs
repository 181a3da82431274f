using System;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native main frame: owns the platform window of the main frame.
    /// </summary>
    internal unsafe class StandardHostMainFrameProxy : IDisposable
    {
        private CStandardHostMainFrame* m_pMainFrame;
        private Window mWindow;

        internal StandardHostMainFrameProxy(CStandardHostMainFrame* pMainFrame)
        {
            m_pMainFrame = pMainFrame;
            mWindow = new Window(StandardHostApplicationProxy.Application);
        }

        internal Window Window
        {
            get { return mWindow; }
        }

        public void Dispose()
        {
            mWindow = null;
            m_pMainFrame = null;
        }
    }
}
