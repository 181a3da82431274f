/*
 * Wraps a native curve-evaluation controller and gives it to the curve-net base class as a generic
 * controller pointer. Disposal splits by flag: when e is false it runs full native cleanup, and
 * when true it releases managed resources.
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
public partial class FICurveEvaluationController : FICurveNetController {
	protected unsafe UCCurveEvaluationController* m_ctrl;


	public unsafe override UCCurveNetController* GetController() {
		return (UCCurveNetController*)m_ctrl;
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool e)
	{
	    if ( !e ) {
		// Each branch puts the base disposal in a finally block, so the base class still disposes
		// with the same flag even if the cleanup above throws.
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
