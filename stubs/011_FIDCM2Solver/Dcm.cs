// Stand-in for the 2D constraint solver (DCM) that FIDCM2Solver drives: the dimension system, its
// geometry and dimension nodes, the enums of its calls, and the calls themselves (add geometry, add
// dimension, evaluate, re-evaluate, undo, fix, status, check). Compiled into FIDCM2Solver; not the real
// API. It solves nothing: a node keeps the application object it was added for and the status set on
// it, and the dimension system counts what it was asked to do.
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;

internal struct dimension_system
{
    public int geometries;
    public int dimensions;
    public int evaluations;
    public int reEvaluations;
    public int undos;
}

internal struct g_node
{
    public int app;
    public int status;
}

internal struct d_node
{
    public int app;
    public int status;
}

internal enum g_node_status
{
    G_UNKNOWN,
}

internal enum d_node_status
{
    D_UNKNOWN,
}

internal enum DCM_g_type
{
    DCM_POINT,
    DCM_LINE,
    DCM_CIRCLE,
    DCM_ELLIPSE,
    DCM_SPLINE,
}

internal enum DCM_d_type
{
    DCM_d_type_aligned_dist,
    DCM_d_type_radial,
    DCM_RADIUS,
}

internal enum DCM_directed_type
{
}

internal enum DCM_diamond_type
{
}

internal enum DCM_offset_side
{
}

internal enum DCM_node_type
{
}

internal enum DCM_solving_mode
{
    DCM_solving_mode_redundant,
    DCM_MINIMUM_MOVE_SOLVE,
}

internal enum DCM_undo_mode
{
    DCM_UNDO_TO_INITIAL,
}

internal enum DCM_check_result
{
    DCM_CHECK_CONSISTENT,
    DCM_CHECK_NOT_CONSISTENT,
    DCM_CHECK_REDUNDANT,
}

internal unsafe partial class Module1
{
    private static dimension_system* System(SolveSet set) { return (dimension_system*)(*(int*)&set); }

    /// <summary>add_g: a node for the geometry.</summary>
    internal static g_node* AddGeometryNode(dimension_system* system, DcmGeometry* geometry)
    {
        g_node* node = (g_node*)@new((uint)sizeof(g_node));
        node->app = (int)geometry;
        system->geometries++;
        return node;
    }

    /// <summary>add_d: a node for a dimension on one geometry.</summary>
    internal static d_node* AddDimensionNode(dimension_system* system, DcmDimension* dimension, uint node1)
    {
        return NewDimensionNode(system, dimension);
    }

    /// <summary>add_d: a node for a dimension between two, three or four geometries.</summary>
    internal static d_node* AddDimensionNode(dimension_system* system, DcmDimension* dimension, uint node1, uint node2)
    {
        return NewDimensionNode(system, dimension);
    }

    internal static d_node* AddDimensionNode(dimension_system* system, DcmDimension* dimension, uint node1, uint node2, uint node3)
    {
        return NewDimensionNode(system, dimension);
    }

    internal static d_node* AddDimensionNode(dimension_system* system, DcmDimension* dimension, uint node1, uint node2, uint node3, uint node4)
    {
        return NewDimensionNode(system, dimension);
    }

    private static d_node* NewDimensionNode(dimension_system* system, DcmDimension* dimension)
    {
        d_node* node = (d_node*)@new((uint)sizeof(d_node));
        node->app = (int)dimension;
        system->dimensions++;
        return node;
    }

    /// <summary>evaluate.</summary>
    internal static void Evaluate(SolveSet set, int geometryCount, int dimensionCount, DCM_solving_mode mode) { System(set)->evaluations++; }

    /// <summary>re_evaluate.</summary>
    internal static void ReEvaluate(SolveSet set, int geometryCount, int dimensionCount, int changedCount, DCM_solving_mode mode) { System(set)->reEvaluations++; }

    /// <summary>undo_evaluation.</summary>
    internal static void UndoEvaluation(SolveSet set, DCM_undo_mode mode) { System(set)->undos++; }

    /// <summary>fix.</summary>
    internal static void FixNode(SolveSet set, g_node* node) { }

    internal static g_node_status NodeStatus(SolveSet set, g_node* node) { return (g_node_status)node->status; }

    internal static d_node_status NodeStatus(SolveSet set, d_node* node) { return (d_node_status)node->status; }

    /// <summary>check: whether a dimension of a type between the nodes would be consistent.</summary>
    internal static DCM_check_result CheckDimension(SolveSet set, DCM_d_type type, g_node* gn1, g_node* gn2, g_node* gn3, g_node* gn4) { return DCM_check_result.DCM_CHECK_CONSISTENT; }
}
