/*
 * Declares Arc3DData, a holder of arc geometry whose start and end are kept as angle parameters.
 * It also wraps a native end-point manipulator, held in m_pEndPointManip, which must point to a
 * live manipulator before EndDrag forwards the end of a drag to it. Dispose runs Dispose(true) and
 * then suppresses finalization.
 */
using System;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Freeway.Components.FITag;
using aiForm;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Core.Math;
using aiBase;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public class Arc3DData
{
    public Point3d mCenter;
    public Vector3d mNormal;
    public Vector3d mRefVec;
    public double mRadius;
    public double mStartAngParam;
    public double mEndAngParam;

    public Arc3DData( Point3d center, Vector3d normal, Vector3d refVec, double radius, double startAngParam, double endAngParam )
    {
        mCenter = center;
        mNormal = normal;
        mRefVec = refVec;
        mRadius = radius;
        mStartAngParam = startAngParam;
        mEndAngParam = endAngParam;
    }
    public Arc3DData()
    {
    }
}
public partial class FIEndPointManipulator : IDisposable
{
	protected unsafe EndPointManip* m_pEndPointManip;
	private bool m_bIsLine;


	public unsafe void EndDrag()
	{
	    m_pEndPointManip->EndDrag();
	}

	public void Dispose()
    {
        Dispose( true );
        GC.SuppressFinalize( this );
    }

}
}
