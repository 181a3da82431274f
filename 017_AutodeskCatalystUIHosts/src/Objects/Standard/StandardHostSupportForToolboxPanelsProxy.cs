using System;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native toolbox panel manager: the host's support for the platform's
    /// toolbox panels, registered with the application service.
    /// </summary>
    internal unsafe class StandardHostSupportForToolboxPanelsProxy : ISupportForToolboxPanels, IDisposable
    {
        private CStandardHostToolBoxPanelsManager* m_pPanelMgr;

        internal StandardHostSupportForToolboxPanelsProxy(CStandardHostToolBoxPanelsManager* pPanelMgr)
        {
            m_pPanelMgr = pPanelMgr;
        }

        internal ApplicationService Support
        {
            get { return StandardHostApplicationProxy.Application.ServiceManager.ApplicationService; }
        }

        internal void UpdatePanels()
        {
            Support.UpdateToolboxPanels();
        }

        public void Dispose()
        {
            m_pPanelMgr = null;
        }
    }
}
