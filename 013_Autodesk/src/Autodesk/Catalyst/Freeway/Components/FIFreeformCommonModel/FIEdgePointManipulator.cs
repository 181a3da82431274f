/*
 * Exposes a native edge-point manipulator, held in m_pEdgePointManip, to managed callers. Callers
 * can read its extension line, its preview points and per-point flags, and the class forwards
 * drag-along-curve and constraint-plane commands to it. Arc3DData2 and LineSegData are plain
 * holders of arc and segment geometry, and GetExtensionLine fills a LineSegData. Each query and
 * command dereferences m_pEdgePointManip directly, so it must point to a live manipulator before
 * any call.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Freeway.Components.FITag;
using aiForm;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public class Arc3DData2
{
    public Point3d mCenter;
    public Vector3d mNormal;
    public Vector3d mRefVec;
    public double mRadius;
    public double mStartAng;
    public double mEndAng;

    public Arc3DData2( Point3d center, Vector3d normal, Vector3d refVec, double radius, double startAng, double endAng )
    {
        mCenter = center;
        mNormal = normal;
        mRefVec = refVec;
        mRadius = radius;
        mStartAng = startAng;
        mEndAng = endAng;
    }
    public Arc3DData2()
    {
    }
}
public class LineSegData
{
    public Point3d mStartPt;
    public Point3d mEndPt;

    public LineSegData( Point3d startPt, Point3d endPt )
    {
        mStartPt = startPt;
        mEndPt = endPt;
    }
    public LineSegData()
    {
    }
}

public partial class FIEdgePointManipulator : IDisposable
{
    protected unsafe EdgePointManip* m_pEdgePointManip;

    public unsafe bool GetExtensionLine( ref LineSegData extLine)
    {
        // A null extension line means the manipulator has none; extLine is then left unchanged and
        // false is returned.
        aiForm.LineSeg* internalExt = (m_pEdgePointManip)->ExtensionLine;
        if ( internalExt != null )
        {
            // extLine must be non-null; its existing points are written through set rather than
            // replaced.
            extLine.mStartPt.set( internalExt->start.x, internalExt->start.y, internalExt->start.z );
            extLine.mEndPt.set( internalExt->end.x, internalExt->end.y, internalExt->end.z );
            return true;
        }
        return false;
    }

    public unsafe bool GetPreviewPoints( List<Point3d> points )
    {
        // m_nLength and m_pData come straight from the native array; an empty array returns false
        // and leaves points untouched.
        int ptCount = m_pEdgePointManip->PreviewPts.m_nLength;
        if ( ptCount == 0 )
        {
            return false;
        }
        // Points are appended to whatever the list already holds, so a list of 2 given 3 preview
        // points ends with 5.
        for( int i = 0; i < ptCount; i++ )
        {
            awLinear.Point p = m_pEdgePointManip->PreviewPts.m_pData[ i ];
            Point3d newPt = new Point3d( p.x, p.y, p.z );
            points.Add( newPt );
        }
        return true;
    }

    public unsafe bool IsSlideOnCurve( int ptIndex )
    {
        return m_pEdgePointManip->IsSlideOnCurve( ptIndex );
    }

    public unsafe bool IsSnapped()
    {
        return m_pEdgePointManip->IsSnapped();
    }

public unsafe bool IsShapePoint( int ptIndex )
{
	return m_pEdgePointManip->IsShapePoint( ptIndex );
}
public unsafe bool IsEndPoint( int ptIndex )
{
	return m_pEdgePointManip->IsEndPoint( ptIndex );
}
    public unsafe void SetDragAlongCurve( TagIdType edgeId)
    {
        // A null tag clears dragging along a curve by passing a null edge; otherwise the tag is
        // resolved to its native EDGE first.
        if ( edgeId != null )
        {
            EDGE* edge = (EDGE*)( FITagUtil.FIGetEdgeFromTag( edgeId ) );
            m_pEdgePointManip->SetDragAlongCurve( edge );
        }
        else
        {
            m_pEdgePointManip->SetDragAlongCurve( null );
        }
    }

    public unsafe void ResetConstraintPlane()
    {
        m_pEdgePointManip->ResetConstraintPlane();
    }

    /// <summary>
    /// Explicit disposal runs Dispose(true), then GC.SuppressFinalize keeps the runtime from
    /// finalizing this object afterwards.
    /// </summary>
    public void Dispose()
    {
        Dispose( true );
        GC.SuppressFinalize( this );
    }

}
}
