using DWFToolkit;

/// <summary>
/// Model scene of a DWF package: the package content it reads and the import context it reads it with.
/// </summary>
unsafe class CDWFModelScene
{
    /// <summary>
    /// Binds the scene to its content and import context; both stay owned by the caller.
    /// </summary>
    public void Initialize(CHoopsImporterContext* hoopsImporterContext, DWFContent* pContent)
    {
        m_pHoopsImporterContext = hoopsImporterContext;
        m_pSceneContent = pContent;
    }

    private CHoopsImporterContext* m_pHoopsImporterContext = null;
    private DWFContent* m_pSceneContent = null;
}
