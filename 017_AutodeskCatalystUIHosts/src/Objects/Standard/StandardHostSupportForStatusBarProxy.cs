/*
 * Keeps the native status bar pointer given at construction and sets it to null on Dispose; it
 * does nothing else.
 */
using System;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native status bar.
    /// </summary>
    internal unsafe class StandardHostSupportForStatusBarProxy : IDisposable
    {
        private CStandardHostStatusBar* m_pStatusBar;

        internal StandardHostSupportForStatusBarProxy(CStandardHostStatusBar* pStatusBar)
        {
            m_pStatusBar = pStatusBar;
        }

        public void Dispose()
        {
            m_pStatusBar = null;
        }
    }
}
