/*
 * Wraps a native transform-edge controller and forwards symmetry on/off requests to it. The one
 * pointer is returned typed as the transform-edge controller and also cast to the curve-net
 * controller the base class uses.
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
public partial class FITransformEdgeController : FICurveNetController {
	protected unsafe UCTransformEdgeController* m_ctrl;


	//–––––––––––––––––––––––––––
	//	RespectSymmetry
	//
	public unsafe void RespectSymmetry(bool onOff)
	{
		
		m_ctrl->RespectSymmetry(onOff);
	}
	
	// get back the object behind the interface
	public unsafe UCTransformEdgeController* GetTransformEdgeController() {
		return m_ctrl;
	}

	public unsafe override UCCurveNetController* GetController() {
		return (UCCurveNetController*)m_ctrl;
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool e)
	{
	    // As in the curve-evaluation controller, e false means native cleanup and e true means
	    // managed release, with base disposal run in finally either way.
	    if ( !e ) {
		try {
		    FullNativeCleanup();
		}
		finally {
		    base.Dispose( false );
		}
	    }
	    else {
		try {
		    ReleaseManagedResources();
		}
		finally {
		    base.Dispose( true );
		}
	    }
	}
}
}
