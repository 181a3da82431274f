// Stand-in for the native standard host (the application, frames, ribbon bar, status bar, toolbox
// panel manager, info centre of the MFC host): each keeps the pointer to its interop block that
// the native host sets when it creates the block.
using Autodesk.Catalyst.UI.Hosts;

public unsafe struct CStandardHostApplication
{
    public CStandardHostApplicationInterop* m_pInterop;

    public CStandardHostApplicationInterop* GetInterop()
    {
        return m_pInterop;
    }
}

public unsafe struct CStandardHostChildFrame
{
    public CStandardHostChildFrameInterop* m_pInterop;

    public CStandardHostChildFrameInterop* GetInterop()
    {
        return m_pInterop;
    }
}

public unsafe struct CStandardHostMainFrame
{
    public CStandardHostMainFrameInterop* m_pInterop;

    public CStandardHostMainFrameInterop* GetInterop()
    {
        return m_pInterop;
    }
}

public unsafe struct CStandardHostRibbonControlBar
{
    public CStandardHostRibbonControlBarInterop* m_pInterop;

    public CStandardHostRibbonControlBarInterop* GetInterop()
    {
        return m_pInterop;
    }
}

public unsafe struct CStandardHostStatusBar
{
    public StandardHostSupportForStatusBarInterop* m_pStatusBarInterop;
}

public unsafe struct CStandardHostToolBoxPanelsManager
{
    public StandardHostSupportForToolboxPanelsInterop* m_pInterop;

    public StandardHostSupportForToolboxPanelsInterop* GetInterop()
    {
        return m_pInterop;
    }
}

public struct CStandardHostInfoCenter
{
}

public enum _StandardHostPanelType
{
}

public enum _StandardHostPanelState
{
    Docked
}
