/*
 * Holds a native edit-edge controller pointer taken from an FIEditEdgeController and hands it back
 * on request. The constructor sets nothing, so unmanaged pointer fields start null, and
 * GetEditEdgeController returns null until SetDragPointContext has run. The other methods have
 * empty bodies or return true without reading or changing any state.
 */
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Freeway.Components.FITag;
using aiForm;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public class FICurveManipulator
{
	protected unsafe CurveManip* m_curveManip;
	            // Edit Edge Controller related

    private unsafe UCEditEdgeController*        m_pUCEditEdgeController;
    private unsafe EditEdgeController* m_editEdgeController;

	public FICurveManipulator()
	{
	}

	public unsafe void SetDragPointContext(FIEditEdgeController context)
    {
		// Stores the context's native controller pointer, not the context object itself.
		m_pUCEditEdgeController = context.GetEditEdgeController();
    }  
	public void EndCurvePointManips()
	{
	    
	}

	public void SetPointHoldEntities()
    {
    }
	public unsafe UCEditEdgeController* GetEditEdgeController() {
		return m_pUCEditEdgeController;
	}

	//––––––––––––––––––––––––––––––––––––––
	//	SetEditCurve
	//
	public bool SetEditCurve()
	{
	    // Reports success unconditionally; no curve is recorded.
	    return true;
	}

    //––––––––––––––––––––––––––––––––––––––
    //  InitShapeEdgeContext
    //
    private bool InitShapeEdgeContext()
    {
        return true;
    }

}
}
