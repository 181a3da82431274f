/*
 * Initializes the animation importer through its model-scene base with the importer context and
 * content, then keeps both pointers in its own fields, which stay null until Initialize runs.
 */
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Model;
using DWFToolkit;
using DWFCore;

unsafe class CDWFAnimationImporter : CDWFModelScene
{
    public void Initialize(CHoopsImporterContext* hoopsImporterContext, DWFContent* pContent)
    {
        base.Initialize(hoopsImporterContext, pContent);

        m_pContent = pContent;
        m_HoopsImporterContext = hoopsImporterContext;
    }

    private CHoopsImporterContext* m_HoopsImporterContext = null;
    private DWFContent* m_pContent = null;
}
