using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using aiForm;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
/// <summary>
/// Queries of the freeform kernel about the edges and bodies it models.
/// </summary>
public static class FIAliasUtility
{
    /// <summary>
    /// Adds to edges the chain of edges joined to the edge with curvature continuity, the edge
    /// itself included, and returns how many were added.
    /// </summary>
    public static unsafe int GetG2ContinuousEdges( TagIdType edgeId, ref List<TagIdType> edges )
    {
        EdgeList found = new EdgeList();
        FreeformKernel.GetG2ContinuousEdges( FICurveNetController.Edge( edgeId ), &found );
        for ( int i = 0; i < found.m_nLength; i++ )
        {
            edges.Add( FITagUtil.FIGetEntityTag( found.m_pData[ i ] ) );
        }
        return found.m_nLength;
    }

    /// <summary>
    /// Whether a face with a periodic surface uses the edge; a tag that is not an edge has none.
    /// </summary>
    public static unsafe bool HasPeriodicFacesConnected( TagIdType edgeId )
    {
        EDGE* edge = FICurveNetController.Edge( edgeId );
        return edge != null && FreeformKernel.HasPeriodicFaces( edge );
    }

    /// <summary>
    /// Whether the tag is an edge the freeform kernel models.
    /// </summary>
    public static unsafe bool EdgeExists( TagIdType edgeId )
    {
        EDGE* edge = FICurveNetController.Edge( edgeId );
        return edge != null && FreeformKernel.IsModelled( edge );
    }

    /// <summary>
    /// Whether the body has any edge; a tag that is not a body has none.
    /// </summary>
    public static unsafe bool HasEdges( TagIdType bodyId )
    {
        void* body = FITagUtil.FIGetBodyFromTag( bodyId );
        return body != null && FreeformKernel.EdgeCount( body ) > 0;
    }

    /// <summary>
    /// The corners of the mirror plane through center with the given normal, sized to the body;
    /// the corners are left unchanged when the body has no extent.
    /// </summary>
    public static unsafe bool GetMirrorPlaneBoundary( TagIdType bodyId, Point3d center, Vector3d normal, ref Point3d p, ref Point3d q, ref Point3d r, ref Point3d s )
    {
        awLinear.Point* corners = stackalloc awLinear.Point[ 4 ];
        awLinear.Point c = new awLinear.Point();
        awLinear.Point n = new awLinear.Point();
        c.x = center.x;
        c.y = center.y;
        c.z = center.z;
        n.x = normal.x;
        n.y = normal.y;
        n.z = normal.z;
        if ( !FreeformKernel.GetMirrorPlaneBoundary( FITagUtil.FIGetBodyFromTag( bodyId ), &c, &n, corners ) )
        {
            return false;
        }
        p = new Point3d( corners[ 0 ].x, corners[ 0 ].y, corners[ 0 ].z );
        q = new Point3d( corners[ 1 ].x, corners[ 1 ].y, corners[ 1 ].z );
        r = new Point3d( corners[ 2 ].x, corners[ 2 ].y, corners[ 2 ].z );
        s = new Point3d( corners[ 3 ].x, corners[ 3 ].y, corners[ 3 ].z );
        return true;
    }
}

/// <summary>
/// How two curves are merged into one with curvature continuity.
/// </summary>
public enum G2MergeType
{
    G2Merge_Combine,
    G2Merge_Blend,
    G2Merge_ConstrainedCombine1,
    G2Merge_ConstrainedCombine2
}

/// <summary>
/// The step of a point move that an edit-edge request carries.
/// </summary>
public enum EditEdgeMovePointState
{
    kStart,
    kUpdateState,
    kDone,
    kEditEdgeMovePoint0
}
}
