using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;
using aiForm;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public partial class FIEdgePointManipulator
{
    /// <summary>
    /// The native manipulator works on the edit-edge controller's curve network, so it shares its
    /// slide-on-curve and snapping rules.
    /// </summary>
    public unsafe FIEdgePointManipulator( FIEditEdgeController context )
    {
        m_pEdgePointManip = EdgePointManip.Create( context.GetEditEdgeController() );
    }

    ~FIEdgePointManipulator()
    {
        Dispose( false );
    }

    protected unsafe virtual void Dispose( bool disposing )
    {
        if ( m_pEdgePointManip != null )
        {
            EdgePointManip.Delete( m_pEdgePointManip );
            m_pEdgePointManip = null;
        }
    }

    /// <summary>
    /// Starts dragging the point with the given index, from a view position, on the attached edge.
    /// </summary>
    public unsafe void StartDrag( int ptIndex, Point2d viewPt, TagIdType attachedEdgeId )
    {
        m_pEdgePointManip->StartDrag( ptIndex, viewPt.x, viewPt.y, FICurveNetController.Edge( attachedEdgeId ) );
    }

    /// <summary>
    /// Moves the dragged point to follow the view position; result takes where the point lands
    /// after sliding and snapping.
    /// </summary>
    public unsafe bool OnDrag( Point2d viewPt, ref Point3d result )
    {
        awLinear.Point p = new awLinear.Point();
        if ( !m_pEdgePointManip->OnDrag( viewPt.x, viewPt.y, &p ) )
        {
            return false;
        }
        result = new Point3d( p.x, p.y, p.z );
        return true;
    }

    public unsafe void EndDrag( Point2d viewPt )
    {
        m_pEdgePointManip->EndDrag( viewPt.x, viewPt.y );
    }

    /// <summary>
    /// The plane the dragged point is kept on while it does not slide along a curve.
    /// </summary>
    public unsafe void SetConstraintPlane( Plane plane )
    {
        awLinear.Point origin = new awLinear.Point();
        awLinear.Point normal = new awLinear.Point();
        origin.x = plane.pointOnPlane.x;
        origin.y = plane.pointOnPlane.y;
        origin.z = plane.pointOnPlane.z;
        normal.x = plane.normal.x;
        normal.y = plane.normal.y;
        normal.z = plane.normal.z;
        m_pEdgePointManip->SetConstraintPlane( &origin, &normal );
    }

    /// <summary>
    /// Adds the curve the point slides along, as a polyline of x, y, z triples; false when there is
    /// none.
    /// </summary>
    public unsafe bool GetAlongCurvePreviewData( List<List<double>> data )
    {
        PointList* curve = m_pEdgePointManip->AlongCurvePreview;
        if ( curve == null || curve->m_nLength == 0 )
        {
            return false;
        }
        data.Add( FICurveNetController.Flatten( curve ) );
        return true;
    }

    /// <summary>
    /// Adds the curve as it was before the drag, as a polyline of x, y, z triples.
    /// </summary>
    public unsafe bool GetOldCurvePreviewData( List<List<double>> data )
    {
        PointList* curve = m_pEdgePointManip->OldCurvePreview;
        if ( curve == null || curve->m_nLength == 0 )
        {
            return false;
        }
        data.Add( FICurveNetController.Flatten( curve ) );
        return true;
    }

    /// <summary>
    /// The frame at a point where the curve meets another in a T junction; false for other points.
    /// </summary>
    public unsafe bool GetTJunctionFrame( int ptIndex, ref Point3d origin, ref Vector3d xAxis, ref Vector3d yAxis, ref Vector3d zAxis )
    {
        awLinear.Point* frame = stackalloc awLinear.Point[ 4 ];
        if ( !m_pEdgePointManip->GetTJunctionFrame( ptIndex, frame ) )
        {
            return false;
        }
        origin = new Point3d( frame[ 0 ].x, frame[ 0 ].y, frame[ 0 ].z );
        xAxis = new Vector3d( frame[ 1 ].x, frame[ 1 ].y, frame[ 1 ].z );
        yAxis = new Vector3d( frame[ 2 ].x, frame[ 2 ].y, frame[ 2 ].z );
        zAxis = new Vector3d( frame[ 3 ].x, frame[ 3 ].y, frame[ 3 ].z );
        return true;
    }

    /// <summary>
    /// The point of the edge's curve nearest to a view position, if it lies within the pixel
    /// tolerance; ptOut is left unchanged otherwise.
    /// </summary>
    public static unsafe bool GetClosestPointToCurve( ref Point3d ptOut, Point2d viewPt, FICurveNetController controller, TagIdType edgeId, double pixelTol )
    {
        if ( controller == null )
        {
            return false;
        }
        awLinear.Point p = new awLinear.Point();
        if ( !EdgePointManip.GetClosestPointToCurve( controller.GetController(), FICurveNetController.Edge( edgeId ), viewPt.x, viewPt.y, pixelTol, &p ) )
        {
            return false;
        }
        ptOut = new Point3d( p.x, p.y, p.z );
        return true;
    }
}
}
