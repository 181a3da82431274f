/*
 * Helpers that query and adjust a solve set built from sketch geometry. Status and consistency
 * queries first ask the solver directly. When the answer is unknown or not consistent, they run a
 * minimum-move evaluation, ask again, and then undo back to the initial state, so the trial solve
 * is not kept. Geometry lookups go from a sketch object to an integer id held in a
 * SolverGeometries map, and from there to a solver geometry pointer. A separate check decides
 * tangency at a shared curve endpoint, and FixGeometries fixes the node of each mapped geometry it
 * can find or add.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

internal partial class Module1
{
    /// <summary>
    /// Returns false for null input or when the point is neither endpoint of the curve. A point
    /// that is both endpoints returns true at once. Otherwise the result is true if any other curve
    /// using the point has a tangent parallel to this curve's tangent there.
    /// </summary>
    internal static bool IsTangentJoined(SketchCurve gcCurve,
                             SketchPoint gcPoint)
    {
        if (null != gcCurve && null != gcPoint)
        {
            // Endpoints are matched by reference identity, not by position, so a distinct point at
            // the same coordinates does not count.
            bool bFirstPoint =
                ((object)gcPoint == (object)gcCurve.StartPoint 
                                  ? true
                                  : false);
            bool bLastPoint = ((object)gcPoint == (object)gcCurve.EndPoint 
                                                ? true
                                                : false);
            if (bFirstPoint && bLastPoint)
            {
                return true;
            }
            else
                if (bFirstPoint || bLastPoint)
                {
                    Point3d gcPoint3d = gcPoint.Position;
                    Point3d gcTestPoint = gcPoint3d;
                    // Both tangents are taken at the same position, so the parallel test compares
                    // the curves at the shared endpoint.
                    Vector3d tangentVec1 = Module1.GetCurveTangent(gcCurve,
                                                  gcPoint3d);
                    foreach (SketchCurve curve in gcPoint.CurveUses)
                    {
                        // Skips the curve itself, since its tangent would always be parallel to
                        // itself.
                        if ((object)curve != (object)gcCurve)
                        {
                            Vector3d tangentVec2 = 
                                Module1.GetCurveTangent(curve,
                                             gcTestPoint);
                            if (tangentVec2.isParallelTo(tangentVec1, 
                                                          Tol.defaultTol))
                                return true;
                        }
                    }
                }
        }
        return false;
    }

    /// <summary>
    /// A null sketch geometry returns null without consulting the map. Otherwise the id found in
    /// geoms decides the result through the id-based overload.
    /// </summary>
    internal static unsafe DcmGeometry* FindGeometry(SolveSet* c,
                                            SketchGeometry sketchGeom,
                                            SolverGeometries geoms)
    {
        if (null != sketchGeom)
        {
            int id = geoms.FindGeomId(sketchGeom);
            return Module1.FindGeometry(c, id);
        }
        return null;
    }

    /// <summary>
    /// Resolves the id to a geometry pointer first. From there the logic is the same as the pointer
    /// overload, and G_UNKNOWN is returned when no geometry or node is found.
    /// </summary>
    internal static unsafe g_node_status GetStatus(SolveSet* c,
                                             int geomId)
    {
        g_node_status status = g_node_status.G_UNKNOWN;
        DcmGeometry* pGeom = Module1.FindGeometry(c, geomId);
        if (null != pGeom)
        {
            g_node* node = Module1.GetGeometryNode(pGeom);
            if (null != node)
            {
                status = NodeStatus(*c, node);
                if (status == g_node_status.G_UNKNOWN)
                {
                    // The status is still unknown, so a trial minimum-move solve is run to let the
                    // solver classify the node.
                    Evaluate(*c, 0, 0, 
                            DCM_solving_mode.DCM_MINIMUM_MOVE_SOLVE);
                    status = NodeStatus(*c, node);
                    // Rolls the trial solve back so the solve set is left as the caller had it.
                    // The status read just before is kept.
                    UndoEvaluation(*c, 
                            DCM_undo_mode.DCM_UNDO_TO_INITIAL);
                }
            }
        }
        return status;
    }

    internal static unsafe g_node_status GetStatus(SolveSet* c,
                                             DcmGeometry* pGeom)
    {
        g_node_status status = g_node_status.G_UNKNOWN;
        if (null != pGeom)
        {
            g_node* node = Module1.GetGeometryNode(pGeom);
            if (null != node)
            {
                status = NodeStatus(*c, node);
                if (status == g_node_status.G_UNKNOWN)
                {
                    Evaluate(*c, 0, 0, 
                            DCM_solving_mode.DCM_MINIMUM_MOVE_SOLVE);
                    status = NodeStatus(*c, node);
                    UndoEvaluation(*c, 
                            DCM_undo_mode.DCM_UNDO_TO_INITIAL);
                }
            }
        }
        return status;
    }

    /// <summary>
    /// Same query-then-trial-solve pattern as the geometry overloads, applied to a dimension node
    /// and returning D_UNKNOWN when nothing is found.
    /// </summary>
    internal static unsafe d_node_status GetStatus(SolveSet* c,
                                             DcmDimension* pDim)
    {
        d_node_status status = d_node_status.D_UNKNOWN;
        if (null != pDim)
        {
            d_node* dim_node = Module1.GetDimensionNode(pDim);
            if (null != dim_node)
            {
                status = NodeStatus(*c, dim_node);
                if (status == d_node_status.D_UNKNOWN)
                {
                    Evaluate(*c, 0, 0, 
                            DCM_solving_mode.DCM_MINIMUM_MOVE_SOLVE);
                    status = NodeStatus(*c, dim_node);
                    UndoEvaluation(*c, 
                            DCM_undo_mode.DCM_UNDO_TO_INITIAL);
                }
            }
        }
        return status;
    }

    /// <summary>
    /// Only the integer is used. Values 3 and 5 through 9 map to seOverConstrained; every other
    /// value, listed or not, maps to seNone. For example, 7 gives seOverConstrained and 12 gives
    /// seNone.
    /// </summary>
    internal static unsafe SketchSolveErrCode StatusToErrorCode(SolveSet* c,
                                                  int stat)
    {
            switch (stat)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 10:
                    case 11:
                        return SketchSolveErrCode.seNone;
                    case 3:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        return SketchSolveErrCode.seOverConstrained;
                    default:
                        return SketchSolveErrCode.seNone;
                }
    }

    /// <summary>
    /// gn1 must be non-null, otherwise the result is false. The other nodes are passed through as
    /// given.
    /// </summary>
    internal static unsafe bool IsDimensionConsistent(SolveSet* c,
                                    DCM_d_type dt,
                                    g_node* gn1,
                                    g_node* gn2,
                                    g_node* gn3,
                                    g_node* gn4)
    {
        if (null != gn1)
        {
            DCM_check_result stat = CheckDimension(*c, dt, gn1, gn2, gn3, gn4);
            // Only a not-consistent answer triggers the trial solve and recheck. Any other answer
            // is used as is.
            if (stat == DCM_check_result.DCM_CHECK_NOT_CONSISTENT)
            {
                Evaluate(*c, 0, 0, 
                        DCM_solving_mode.DCM_MINIMUM_MOVE_SOLVE);
                stat = CheckDimension(*c, dt, gn1, gn2, gn3, gn4);
                UndoEvaluation(*c, 
                        DCM_undo_mode.DCM_UNDO_TO_INITIAL);
            }
                // Redundant counts as consistent, since it adds no conflict. Every other check
                // result gives false.
                switch (stat)
                    {
                        case DCM_check_result.DCM_CHECK_CONSISTENT:
                        case DCM_check_result.DCM_CHECK_REDUNDANT:
                            return true;
                        default:
                            return false;
                    }
        }
        return false;
    }

    /// <summary>
    /// A null circle passes a null first node, which makes IsDimensionConsistent return false.
    /// </summary>
    internal static unsafe bool IsRadiusConsistent(SolveSet* c,
                                    DcmCircle* pCircGeom)
    {
        return Module1.IsDimensionConsistent(c, DCM_d_type.DCM_RADIUS, 
                              (pCircGeom != null 
                                 ? Module1.GetGeometryNode((DcmGeometry*)pCircGeom)
                                 : null), null, null, null);
    }

    internal static unsafe void FixGeometries(SolveSet* c,
                                    SolverGeometries geoms)
    {
        // Each pair holds a sketch geometry and its id, which FindOrAddGeometry receives together
        // with the map.
        foreach (KeyValuePair<SketchGeometry, int> current in geoms)
        {
            DcmGeometry* pGeom = Module1.FindOrAddGeometry(c,
                                             current.Key,
                                             geoms,
                                             current.Value);
            // Geometries that cannot be found or added, or that have no node, are skipped
            // silently.
            if (null != pGeom)
            {
                g_node* node = Module1.GetGeometryNode(pGeom);
                if (node != null)
                {
                    FixNode(*c, node);
                }
            }
        }
    }
}
