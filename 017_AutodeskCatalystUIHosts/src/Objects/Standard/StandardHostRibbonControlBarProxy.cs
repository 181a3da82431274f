using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native ribbon control bar: creates the platform ribbon control with the
    /// bar window and hands it the bar's size and dock state.
    /// </summary>
    internal unsafe class StandardHostRibbonControlBarProxy : IDisposable
    {
        private CStandardHostRibbonControlBar* m_pRibbonControlBar;
        private RibbonControl mRibbonControl;

        internal StandardHostRibbonControlBarProxy(CStandardHostRibbonControlBar* pRibbonControlBar)
        {
            m_pRibbonControlBar = pRibbonControlBar;
        }

        /// <summary>
        /// Returns 0 so the native bar window goes on being created.
        /// </summary>
        internal int OnCreate(tagCREATESTRUCTW* lpCreateStruct)
        {
            mRibbonControl = new RibbonControl();
            return 0;
        }

        internal void OnSize(uint nType, int cx, int cy)
        {
            mRibbonControl.Width = cx;
            mRibbonControl.Height = cy;
        }

        internal void OnDestroy()
        {
            mRibbonControl = null;
        }

        internal void MainFrameMoved()
        {
            mRibbonControl.UpdateLayout();
        }

        internal RibbonControl GetRibbonControl()
        {
            return mRibbonControl;
        }

        internal ThemeSetting GetCurrentTheme()
        {
            return StandardHostApplicationProxy.Application.Theme;
        }

        internal void SetDockState(uint nDock)
        {
            mRibbonControl.DockState = nDock;
        }

        public void Dispose()
        {
            mRibbonControl = null;
            m_pRibbonControlBar = null;
        }
    }
}
