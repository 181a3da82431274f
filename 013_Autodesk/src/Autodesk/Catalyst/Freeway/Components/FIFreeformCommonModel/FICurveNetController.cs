using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
/// <summary>
/// The continuity of a curve with its neighbours, as the freeform kernel reports it.
/// </summary>
public enum CurveForm
{
    CF_G2 = 2
}

/// <summary>
/// Managed face of a native curve-net controller: the curves of the edited network are evaluated,
/// tessellated and held through the controller that GetController returns.
/// </summary>
public partial class FICurveNetController : IDisposable
{
    /// <summary>
    /// The native controller behind this object; the subclasses return their own.
    /// </summary>
    public unsafe virtual UCCurveNetController* GetController()
    {
        return null;
    }

    public void Dispose()
    {
        Dispose( true );
        GC.SuppressFinalize( this );
    }

    protected virtual void Dispose(bool e)
    {
    }

    ~FICurveNetController()
    {
        Dispose( false );
    }

    /// <summary>
    /// The point of the edge's curve at a parameter; point is left unchanged when the edge is not in
    /// the network.
    /// </summary>
    public unsafe bool EvalCurvePoint( TagIdType edgeId, double param, ref Point3d point )
    {
        awLinear.Point p = new awLinear.Point();
        if ( !GetController()->EvalCurvePoint( Edge( edgeId ), param, &p ) )
        {
            return false;
        }
        point = new Point3d( p.x, p.y, p.z );
        return true;
    }

    public unsafe bool GetCurveParamDomain( TagIdType edgeId, ref double minParam, ref double maxParam )
    {
        double min = 0.0, max = 0.0;
        if ( !GetController()->GetCurveParamDomain( Edge( edgeId ), &min, &max ) )
        {
            return false;
        }
        minParam = min;
        maxParam = max;
        return true;
    }

    /// <summary>
    /// Position, tangent and curvature vector of the edge's curve at a parameter.
    /// </summary>
    public unsafe bool EvalCurvature( TagIdType edgeId, double param, ref Point3d position, ref Vector3d tangent, ref Vector3d curvature )
    {
        awLinear.Point p = new awLinear.Point();
        awLinear.Point t = new awLinear.Point();
        awLinear.Point c = new awLinear.Point();
        if ( !GetController()->EvalCurvature( Edge( edgeId ), param, &p, &t, &c ) )
        {
            return false;
        }
        position = new Point3d( p.x, p.y, p.z );
        tangent = new Vector3d( t.x, t.y, t.z );
        curvature = new Vector3d( c.x, c.y, c.z );
        return true;
    }

    /// <summary>
    /// The edge's curve as one polyline of x, y, z triples; data is null when it cannot be had.
    /// </summary>
    public unsafe bool GetCurveTessellation( TagIdType edgeId, out List<List<double>> data )
    {
        data = null;
        aiForm.PointList points = new aiForm.PointList();
        if ( !GetController()->GetCurveTessellation( Edge( edgeId ), &points ) )
        {
            return false;
        }
        data = new List<List<double>>();
        data.Add( Flatten( &points ) );
        return true;
    }

    public unsafe CurveForm GetCurveForm( TagIdType edgeId )
    {
        return (CurveForm)GetController()->GetCurveForm( Edge( edgeId ) );
    }

    /// <summary>
    /// How thoroughly the kernel checks the body after each edit.
    /// </summary>
    public unsafe void SetBodyCheckLevel( int level )
    {
        GetController()->SetBodyCheckLevel( level );
    }

    /// <summary>
    /// The edges that must keep their shape while the network is edited; replaces any held before.
    /// </summary>
    public unsafe void SetHoldCurves( List<TagIdType> edgeIds )
    {
        GetController()->ClearHoldCurves();
        foreach ( TagIdType edgeId in edgeIds )
        {
            GetController()->AddHoldCurve( Edge( edgeId ) );
        }
    }

    public unsafe void ClearHoldCurves()
    {
        GetController()->ClearHoldCurves();
    }

    /// <summary>
    /// Adds to edges the edges that meet the edge's curve at its first fit point.
    /// </summary>
    public unsafe void FindEdgesConnectedWithFirstFitPoint( TagIdType edgeId, ref List<TagIdType> edges )
    {
        aiForm.EdgeList found = new aiForm.EdgeList();
        GetController()->FindEdgesConnectedWithFitPoint( Edge( edgeId ), true, &found );
        AddTags( &found, edges );
    }

    /// <summary>
    /// Adds to edges the edges that meet the edge's curve at its last fit point.
    /// </summary>
    public unsafe void FindEdgesConnectedWithLastFitPoint( TagIdType edgeId, ref List<TagIdType> edges )
    {
        aiForm.EdgeList found = new aiForm.EdgeList();
        GetController()->FindEdgesConnectedWithFitPoint( Edge( edgeId ), false, &found );
        AddTags( &found, edges );
    }

    internal static unsafe EDGE* Edge( TagIdType edgeId )
    {
        return (EDGE*)FITagUtil.FIGetEdgeFromTag( edgeId );
    }

    internal static unsafe List<double> Flatten( aiForm.PointList* points )
    {
        List<double> coordinates = new List<double>( points->m_nLength * 3 );
        for ( int i = 0; i < points->m_nLength; i++ )
        {
            coordinates.Add( points->m_pData[ i ].x );
            coordinates.Add( points->m_pData[ i ].y );
            coordinates.Add( points->m_pData[ i ].z );
        }
        return coordinates;
    }

    private static unsafe void AddTags( aiForm.EdgeList* found, List<TagIdType> edges )
    {
        for ( int i = 0; i < found->m_nLength; i++ )
        {
            edges.Add( FITagUtil.FIGetEntityTag( found->m_pData[ i ] ) );
        }
    }
}
}
