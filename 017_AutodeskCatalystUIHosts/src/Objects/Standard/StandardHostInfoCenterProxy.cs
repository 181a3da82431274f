using System;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native info centre: creates the platform info centre in its parent window.
    /// </summary>
    internal unsafe class StandardHostInfoCenterProxy : IDisposable
    {
        private CStandardHostInfoCenter* m_pInfoCenter;
        private InfoCenter mInfoCenter;

        internal StandardHostInfoCenterProxy(CStandardHostInfoCenter* pInfoCenter)
        {
            m_pInfoCenter = pInfoCenter;
        }

        internal void InitializeInfoCenter(HWND__* hParent)
        {
            mInfoCenter = new InfoCenter(new IntPtr(hParent));
        }

        internal HWND__* GetInfoCenterHwnd()
        {
            return (HWND__*)mInfoCenter.Handle.ToPointer();
        }

        public void Dispose()
        {
            mInfoCenter = null;
            m_pInfoCenter = null;
        }
    }
}
