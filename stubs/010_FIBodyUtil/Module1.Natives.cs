// Stand-in for the native functions FIBodyUtil's native half calls and has no body for: the solid
// modelling kernel's queries, the C runtime's allocator and memmove, and the C++ runtime's container and
// exception helpers. The native half keeps pointers in 32-bit ints, so on a 64-bit Linux process the
// allocator hands out memory mapped below 2 GB (asked of mmap); elsewhere it falls back to the process
// heap, which is right for a 32-bit process only; free leaves memory in place. Kernel queries answer from the
// entities as set (see Acis.cs): positions, end vertices, lengths, tangency and curves of edges (a straight
// segment between the ends unless the edge was made from a curve, which is kept), whether an edge is circular
// (and its circle), planar, closed (its ends one vertex) or free (one face uses it), a face's kind, plane,
// cylinder or cone, normal at a point (its plane's, or its cylinder's across the axis), area, edges, loop
// curves, surface and nearest edge, a vertex's edges, a body's faces, volume, first entities and the box of
// its edges' points; the rest return defaults. The bodies the kernel makes (planar sheet, acorn, wire, and
// the copy of a body that the platform's copy-body request asks for through ASM.Api) are built of such
// entities, each registered with the tag stand-in as the tag manager would tag it. A name attribute added to
// an entity is kept so a later find returns it; the allocator really allocates. Not the real API.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using ASM;
using std;

internal unsafe partial class Module1
{
    private static readonly Dictionary<KeyValuePair<long, string>, string> mNameAttributes = new Dictionary<KeyValuePair<long, string>, string>();
    private static readonly Dictionary<long, Curve3d> mEdgeCurves = new Dictionary<long, Curve3d>();

    // C runtime
    internal static void* Malloc(int size) { return AllocateAsmBuffer((uint)size); }
    internal static void Free(void* buffer) { }
    internal static void @delete(void* pointer) { }
    internal static void @delete(void* pointer, void* where) { }
    internal static void* memmove(void* destination, void* source, uint count) { Buffer.MemoryCopy(source, destination, count, count); return destination; }

    // C++ runtime
    internal static void __ExceptionPtrCopy(_Exception_ptr* target, _Exception_ptr* source) { }
    internal static void ResetException(std.exception* error) { }
    internal static void ResetErrorInfo(error_info* info) { }
    internal static void ReleaseLocaleFacet(std.locale.facet* facet) { }
    internal static void ReleaseContainerBase(_Container_base0* container) { }
    internal static void AssignSubstring(StringStorage* target, StringStorage* right, uint offset, uint count) { }
    internal static void CopyElementRecord(ElementRecord* target, ElementRecord* value) { }
    internal static void DestroyCurve3d(AcGeCurve3d* curve) { lock (mFitCurves) { mFitCurves.Remove((long)curve); } }
    internal static void DestroySet(SetNodeAllocator* set) { }
    internal static void DestroySetCountHolder(SetCountHolder* holder) { }
    internal static void DestroyTree(TreeNodeAllocator* tree) { }
    internal static void FreeGcHandle(NodeAddress* address) { }
    internal static void ReserveDd(DdVector* vector, uint count) { }
    internal static void ReserveDoubles(DoubleRangeAllocator* vector, uint count) { }
    internal static void ReservePoints(Point3dRangeAllocator* vector, uint count) { }
    internal static void ReservePositions(DynamicArray* vector, uint count) { }
    internal static AcGeCurve3d** AllocateCurveStorage(uint count, AcGeCurve3d** hint) { return (AcGeCurve3d**)AllocateAsmBuffer(count * 4u); }
    internal static char* AllocateCharStorage(uint count, char* hint) { return (char*)AllocateAsmBuffer(count * 2u); }
    internal static void LinkSetNode(SetNodeAllocator* self, SetIterator* result, SetSizeHolder where, fo._Node* node) { }
    internal static void ResetCountHolder(SetCountHolder* self) { }
    internal static fo._Node* BuildSetNode(fp* self, SetNodePointer* value) { return null; }
    internal static void ReleaseValueMember(dg* value) { }
    internal static position* MovePositionRangeTagged(al first, al last, position* destination, PositionAllocator* allocator, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static AcGePoint3d* MovePoint3dRangeTagged(AcGePoint3d* first, AcGePoint3d* last, AcGePoint3d* destination, Point3dAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static ElementRecord* MoveElementRangeTagged(ElementRecord* first, ElementRecord* last, ElementRecord* destination, ElementAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static position* MovePositionRangeTagged(position* first, position* last, position* destination, PositionAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static void ConstructElementRecord(ElementRecord* target, ElementRecord* source) { }
    internal static void DestroyElementRecord(ElementRecord* record) { }

    // Solid modelling kernel
    internal static double SPAresabs() { return 1e-6; }
    internal static BODY* make_empty_body() { return (BODY*)AllocateAsmBuffer((uint)sizeof(BODY)); }
    internal static void heal_body(BODY* body) { }
    internal static bool double_sided_body(BODY* body) { return false; }
    internal static double body_volume(BODY* body) { return body == null ? 0.0 : body->volume; }
    internal static bool body_is_solid(ENTITY* body) { return false; }
    internal static bool body_is_closed(ENTITY* body) { return false; }
    internal static bool is_non_manifold(ENTITY* entity) { return false; }
    internal static bool entity_belongs_to_same_body_(ENTITY* first, ENTITY* second) { return false; }
    internal static bool edge_is_linear_(EDGE* edge) { return edge != null && EdgeCurve(edge) is LinearEnt3d; }
    internal static bool edge_is_circle_(EDGE* edge) { return edge != null && EdgeCurve(edge) is CircArc3d; }
    internal static bool edge_is_ellipse_(EDGE* edge) { return false; }
    internal static bool edge_is_tangent_(EDGE* edge) { return edge->tangent; }
    internal static bool edge_is_convex_(EDGE* edge) { return false; }
    internal static bool edge_is_concave_(EDGE* edge) { return false; }
    /// <summary>Closed when its two ends are one vertex.</summary>
    internal static bool edge_is_closed_(EDGE* edge) { return edge != null && edge->startVertex != 0 && edge->startVertex == edge->endVertex; }
    internal static bool edge_is_intcurve_(EDGE* edge) { return false; }
    /// <summary>Free when one face alone uses it.</summary>
    internal static bool edge_is_free_edge_(EDGE* edge) { return edge != null && edge->faceCount == 1; }
    internal static VERTEX* edge_get_start_vertex_(EDGE* edge) { return edge == null ? null : (VERTEX*)edge->startVertex; }
    internal static VERTEX* edge_get_end_vertex_(EDGE* edge) { return edge == null ? null : (VERTEX*)edge->endVertex; }
    internal static double edge_length(EDGE* edge) { return edge->length; }
    internal static void edge_start_pos_(EDGE* edge, position* pos) { *pos = edge->start; }
    internal static void edge_end_pos_(EDGE* edge, position* pos) { *pos = edge->end; }
    internal static void edge_mid_pos_(EDGE* edge, position* pos)
    {
        pos->x = (edge->start.x + edge->end.x) / 2;
        pos->y = (edge->start.y + edge->end.y) / 2;
        pos->z = (edge->start.z + edge->end.z) / 2;
    }
    /// <summary>The unit tangent of the edge's curve at the point of it nearest to the position.</summary>
    internal static bool edge_tangent_at_(EDGE* edge, FACE* face, position* pos, vector* tangent)
    {
        if (edge == null)
        {
            return false;
        }
        Curve3d curve = EdgeCurve(edge);
        List<Vector3d> derivatives;
        LinearEnt3d line = curve as LinearEnt3d;
        if (line != null)
        {
            derivatives = new List<Vector3d> { line.direction };
        }
        else
        {
            curve.evalPoint(curve.paramOf(new Point3d(pos->x, pos->y, pos->z)), 1, out derivatives);
        }
        if (derivatives[0].isZeroLength(Tol.defaultTol))
        {
            return false;
        }
        *tangent = ToVector(derivatives[0].normal());
        return true;
    }
    internal static void edge_plane_normal_(EDGE* edge, vector* normal) { }
    internal static bool edge_eval_curvature_(EDGE* edge, double param, position* pos, vector* tangent, vector* curvature) { return false; }
    /// <summary>
    /// Planar when the edge's curve is not straight and its points (17 along it) lie in the plane through its
    /// start and the points a third and two thirds along; the normal is that plane's.
    /// </summary>
    internal static bool edge_is_planar_(EDGE* edge, vector* normal)
    {
        Curve3d curve = EdgeCurve(edge);
        if (curve is LinearEnt3d)
        {
            return false;
        }
        double lower = curve.interval.lower, length = curve.interval.upper - lower;
        Point3d start = curve.evalPoint(lower);
        Vector3d direction = (curve.evalPoint(lower + length / 3) - start).crossProduct(curve.evalPoint(lower + 2 * length / 3) - start);
        if (direction.isZeroLength(Tol.defaultTol))
        {
            return false;
        }
        direction = direction.normal();
        for (int i = 0; i <= 16; i++)
        {
            if (System.Math.Abs((curve.evalPoint(lower + i * length / 16) - start).dotProduct(direction)) > SPAresabs())
            {
                return false;
            }
        }
        *normal = ToVector(direction);
        return true;
    }
    /// <summary>The centre, normal and radius of the edge's curve when it is a circle or an arc of one.</summary>
    internal static bool edge_circle_definition_(EDGE* edge, position* center, vector* normal, double* radius)
    {
        CircArc3d circle = EdgeCurve(edge) as CircArc3d;
        if (circle != null)
        {
            *center = ToPosition(circle.center);
            *normal = ToVector(circle.normal);
            *radius = circle.radius;
        }
        return circle != null;
    }
    /// <summary>The point of the edge's curve nearest to the position.</summary>
    internal static void edge_closest_point_(EDGE* edge, position* pos, position* closest)
    {
        *closest = ToPosition(EdgeCurve(edge).closestPointTo(new Point3d(pos->x, pos->y, pos->z)));
    }
    internal static void edge_get_faces_(EDGE* edge, ENTITY_LIST* faces) { for (int i = 0; i < edge->faceCount; i++) AddToList(faces, edge->faces[i]); }
    internal static void edge_connected_free_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void edge_smooth_connected_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void edge_inner_loop_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void vertex_pos_(VERTEX* vertex, position* pos) { *pos = vertex->position; }
    internal static void vertex_get_edges_(VERTEX* vertex, ENTITY_LIST* edges) { for (int i = 0; vertex != null && i < vertex->edgeCount; i++) AddToList(edges, vertex->edges[i]); }
    internal static bool face_plane_info_(FACE* face, position* root, vector* normal)
    {
        if (face->plane)
        {
            *root = face->root;
            *normal = face->normal;
        }
        return face->plane;
    }
    /// <summary>The face's normal at the point of its plane or cylinder nearest to the position (see face_normal_axis_).</summary>
    internal static void face_normal_at_(FACE* face, position* pos, vector* normal)
    {
        position foot;
        face_normal_axis_(face, pos, &foot, normal);
    }
    /// <summary>
    /// The foot of the position on the face's plane or cylinder and the face's normal there (outwards from the
    /// axis unless the cylinder is reversed); on other faces the position itself and the face's normal.
    /// </summary>
    internal static void face_normal_axis_(FACE* face, position* pos, position* foot, vector* normal)
    {
        Point3d point = new Point3d(pos->x, pos->y, pos->z);
        Point3d root = new Point3d(face->root.x, face->root.y, face->root.z);
        Vector3d direction = new Vector3d(face->normal.x, face->normal.y, face->normal.z);
        if (face->plane)
        {
            point = point - direction.normal() * (point - root).dotProduct(direction.normal());
        }
        else if (face->cylinder)
        {
            Vector3d axis = new Vector3d(face->axis.x, face->axis.y, face->axis.z).normal();
            Point3d onAxis = root + axis * (point - root).dotProduct(axis);
            direction = (point - onAxis).normal();
            point = onAxis + direction * face->radius;
            if (face->reversed)
            {
                direction = -direction;
            }
        }
        *foot = ToPosition(point);
        *normal = ToVector(direction);
    }
    internal static void face_cone_axis_(FACE* face, position* root, vector* axis)
    {
        *root = face->root;
        *axis = face->axis;
    }
    internal static bool face_cylinder_definition_(FACE* face, position* root, vector* axis, double* radius, bool* reversed)
    {
        if (face->cylinder)
        {
            *root = face->root;
            *axis = face->axis;
            *radius = face->radius;
            *reversed = face->reversed;
        }
        return face->cylinder;
    }
    internal static bool face_sphere_definition_(FACE* face, position* center, double* radius) { return false; }
    /// <summary>The edge of the face nearest to the position, and its point nearest to it; null for a face without edges.</summary>
    internal static EDGE* face_nearest_edge_(FACE* face, position* pos, position* nearest)
    {
        EDGE* found = null;
        double distance = double.MaxValue;
        for (int i = 0; i < face->edgeCount; i++)
        {
            position closest;
            edge_closest_point_((EDGE*)face->edges[i], pos, &closest);
            double d = new Point3d(closest.x, closest.y, closest.z).distanceTo(new Point3d(pos->x, pos->y, pos->z));
            if (d < distance)
            {
                distance = d;
                found = (EDGE*)face->edges[i];
                *nearest = closest;
            }
        }
        return found;
    }
    internal static bool face_nearest_external_loop_point_(FACE* face, position* pos, position* nearest) { return face_nearest_edge_(face, pos, nearest) != null; }
    internal static void face_get_edges_(FACE* face, bool externalLoopOnly, ENTITY_LIST* edges) { for (int i = 0; i < face->edgeCount; i++) AddToList(edges, face->edges[i]); }
    internal static void face_coplanar_faces_(FACE* face, ENTITY_LIST* faces) { }
    internal static BODY* face_get_body_(FACE* face) { return face == null ? null : (BODY*)face->body; }
    internal static double face_area(FACE* face) { return face->area; }
    internal static double face_perimeter(FACE* face)
    {
        double perimeter = 0.0;
        for (int i = 0; i < face->edgeCount; i++)
        {
            perimeter += ((EDGE*)face->edges[i])->length;
        }
        return perimeter;
    }
    internal static void body_get_faces_(BODY* body, ENTITY_LIST* faces) { for (int i = 0; body != null && i < body->faceCount; i++) AddToList(faces, body->faces[i]); }
    internal static bool body_mirror_plane_(BODY* body, position* root, vector* normal) { return false; }
    /// <summary>
    /// Widens the box (six doubles: x min, x max, ... ; empty while a min is over its max) to the points of the
    /// body's edges, those of its faces and its wire edge, and to its acorn vertex.
    /// </summary>
    internal static void body_bounding_box_(BODY* body, BoundingBox* box)
    {
        if (body == null)
        {
            return;
        }
        for (int i = 0; i < body->faceCount; i++)
        {
            FACE* face = (FACE*)body->faces[i];
            for (int j = 0; j < face->edgeCount; j++)
            {
                ExtendBox(box, EdgeCurve((EDGE*)face->edges[j]).boundBlock());
            }
        }
        if (body->edge != 0)
        {
            ExtendBox(box, EdgeCurve((EDGE*)body->edge).boundBlock());
        }
        if (body->vertex != 0)
        {
            Point3d point = new Point3d(((VERTEX*)body->vertex)->position.x, ((VERTEX*)body->vertex)->position.y, ((VERTEX*)body->vertex)->position.z);
            ExtendBox(box, new BoundBlock3d(point, point));
        }
    }
    internal static ENTITY* body_first_edge_(BODY* body)
    {
        if (body->edge != 0)
        {
            return (ENTITY*)body->edge;
        }
        return body->faceCount > 0 && ((FACE*)body->faces[0])->edgeCount > 0 ? (ENTITY*)((FACE*)body->faces[0])->edges[0] : null;
    }
    internal static ENTITY* body_first_face_(BODY* body) { return body->faceCount > 0 ? (ENTITY*)body->faces[0] : null; }
    internal static ENTITY* body_first_vertex_(BODY* body)
    {
        if (body->vertex != 0)
        {
            return (ENTITY*)body->vertex;
        }
        EDGE* edge = (EDGE*)body_first_edge_(body);
        return edge != null ? (ENTITY*)edge->startVertex : null;
    }
    /// <summary>A sheet body of one planar face, a width by height rectangle about the root, bounded by four edges.</summary>
    internal static BODY* make_planar_sheet_body_(position* root, vector* normal, double width, double height)
    {
        BODY* body = (BODY*)AllocateAsmBuffer((uint)sizeof(BODY));
        FACE* face = (FACE*)AllocateAsmBuffer((uint)sizeof(FACE));
        face->plane = true;
        face->root = *root;
        face->normal = *normal;
        face->area = width * height;
        face->body = (long)body;
        Vector3d direction = new Vector3d(normal->x, normal->y, normal->z).normal();
        Vector3d u = direction.perpVector().normal() * (width / 2);
        Vector3d v = direction.crossProduct(u).normal() * (height / 2);
        Point3d centre = new Point3d(root->x, root->y, root->z);
        Point3d[] corners = { centre - u - v, centre + u - v, centre + u + v, centre - u + v };
        VERTEX* first = MakeVertex(corners[0]);
        VERTEX* start = first;
        for (int i = 0; i < 4; i++)
        {
            VERTEX* end = i < 3 ? MakeVertex(corners[i + 1]) : first;
            EDGE* edge = MakeEdge(start, end, new LineSeg3d(corners[i], corners[(i + 1) % 4]));
            edge->faces[edge->faceCount++] = (long)face;
            face->edges[face->edgeCount++] = (long)edge;
            FITagUtil.Register(TagEntityKind.Vertex, start);
            FITagUtil.Register(TagEntityKind.Edge, edge);
            start = end;
        }
        body->faces[body->faceCount++] = (long)face;
        FITagUtil.Register(TagEntityKind.Face, face);
        return body;
    }
    /// <summary>A body of one vertex at the position.</summary>
    internal static BODY* make_acorn_body_(position* pos)
    {
        BODY* body = (BODY*)AllocateAsmBuffer((uint)sizeof(BODY));
        VERTEX* vertex = MakeVertex(new Point3d(pos->x, pos->y, pos->z));
        body->vertex = (long)vertex;
        FITagUtil.Register(TagEntityKind.Vertex, vertex);
        return body;
    }
    /// <summary>
    /// A copy of the body: new faces, edges and vertices with the geometry of the body's own (an edge keeps its
    /// curve), linked as those are, each registered with the tag stand-in; null for no body.
    /// </summary>
    internal static BODY* copy_body_(BODY* body)
    {
        if (body == null)
        {
            return null;
        }
        Dictionary<long, long> copies = new Dictionary<long, long>();
        BODY* copy = (BODY*)Copy(copies, (long)body, sizeof(BODY));
        for (int i = 0; i < copy->faceCount; i++)
        {
            FACE* face = (FACE*)Copy(copies, copy->faces[i], sizeof(FACE));
            copy->faces[i] = (long)face;
            face->body = (long)copy;
            for (int j = 0; j < face->edgeCount; j++)
            {
                face->edges[j] = (long)CopyEdge(copies, (EDGE*)face->edges[j]);
            }
            FITagUtil.Register(TagEntityKind.Face, face);
        }
        copy->edge = body->edge == 0 ? 0 : (long)CopyEdge(copies, (EDGE*)body->edge);
        copy->vertex = body->vertex == 0 ? 0 : (long)CopyVertex(copies, (VERTEX*)body->vertex);
        return copy;
    }

    /// <summary>The copy of the entity made so far, or a new one with its fields (size bytes) copied.</summary>
    private static void* Copy(Dictionary<long, long> copies, long entity, int size)
    {
        long copy;
        if (!copies.TryGetValue(entity, out copy))
        {
            copy = (long)AllocateAsmBuffer((uint)size);
            Buffer.MemoryCopy((void*)entity, (void*)copy, size, size);
            copies[entity] = copy;
        }
        return (void*)copy;
    }

    /// <summary>The copy of the edge, with its curve, the copies of its vertices and of its faces.</summary>
    private static EDGE* CopyEdge(Dictionary<long, long> copies, EDGE* edge)
    {
        if (copies.ContainsKey((long)edge))
        {
            return (EDGE*)copies[(long)edge];
        }
        EDGE* copy = (EDGE*)Copy(copies, (long)edge, sizeof(EDGE));
        lock (mEdgeCurves)
        {
            Curve3d curve;
            if (mEdgeCurves.TryGetValue((long)edge, out curve))
            {
                mEdgeCurves[(long)copy] = curve;
            }
        }
        for (int i = 0; i < copy->faceCount; i++)
        {
            copy->faces[i] = (long)Copy(copies, copy->faces[i], sizeof(FACE));
        }
        copy->startVertex = copy->startVertex == 0 ? 0 : (long)CopyVertex(copies, (VERTEX*)copy->startVertex);
        copy->endVertex = copy->endVertex == 0 ? 0 : (long)CopyVertex(copies, (VERTEX*)copy->endVertex);
        FITagUtil.Register(TagEntityKind.Edge, copy);
        return copy;
    }

    /// <summary>The copy of the vertex, with the copies of its edges.</summary>
    private static VERTEX* CopyVertex(Dictionary<long, long> copies, VERTEX* vertex)
    {
        if (copies.ContainsKey((long)vertex))
        {
            return (VERTEX*)copies[(long)vertex];
        }
        VERTEX* copy = (VERTEX*)Copy(copies, (long)vertex, sizeof(VERTEX));
        for (int i = 0; i < copy->edgeCount; i++)
        {
            copy->edges[i] = (long)CopyEdge(copies, (EDGE*)copy->edges[i]);
        }
        FITagUtil.Register(TagEntityKind.Vertex, copy);
        return copy;
    }
    internal static int entity_list_count_(ENTITY_LIST* list) { return list->count; }
    internal static ENTITY* entity_list_at_(ENTITY_LIST* list, int index) { return (ENTITY*)list->items[index]; }

    private static void AddToList(ENTITY_LIST* list, long entity) { list->items[list->count++] = entity; }
    internal static Curve3d _FIGetEdgeCurve(EDGE* edge) { return edge == null ? null : EdgeCurve(edge); }
    /// <summary>The face's plane or cylinder; null for other faces.</summary>
    internal static Surface _FIGetFaceSurface(FACE* face)
    {
        if (face->plane)
        {
            return new Plane(new Point3d(face->root.x, face->root.y, face->root.z), new Vector3d(face->normal.x, face->normal.y, face->normal.z));
        }
        if (face->cylinder)
        {
            return new Cylinder(face->radius, new Point3d(face->root.x, face->root.y, face->root.z), new Vector3d(face->axis.x, face->axis.y, face->axis.z));
        }
        return null;
    }
    internal static bool _FIGetFaceFaceDistance(FACE* face1, Matrix3d transform1, FACE* face2, Matrix3d transform2, double* distance) { return false; }
    internal static void _FIGetCombinedFacesBoundaryCurves(List<TagIdType> sketchFaceIds, Matrix3d sketchTransform, List<TagIdType> cutFaceIds, List<List<Curve3d>> allBoundaryCurves) { }
    /// <summary>A body of one edge along the curve, between a vertex at each end (one for a closed curve).</summary>
    internal static BODY* _FIMakeWireBody(Curve3d curve)
    {
        BODY* body = (BODY*)AllocateAsmBuffer((uint)sizeof(BODY));
        VERTEX* start = MakeVertex(curve.evalPoint(curve.interval.lower));
        VERTEX* end = curve.isClosed() ? start : MakeVertex(curve.evalPoint(curve.interval.upper));
        EDGE* edge = MakeEdge(start, end, curve);
        body->edge = (long)edge;
        FITagUtil.Register(TagEntityKind.Vertex, start);
        FITagUtil.Register(TagEntityKind.Vertex, end);
        FITagUtil.Register(TagEntityKind.Edge, edge);
        return body;
    }
    internal static bool face_is_cyl_(FACE* face) { return face != null && face->cylinder; }
    internal static bool face_is_cone_(FACE* face) { return face != null && face->cone; }
    internal static bool face_is_plane_(FACE* face) { return face->plane; }
    internal static bool face_is_plane_bs3_(FACE* face) { return false; }
    internal static bool face_is_spline_(FACE* face) { return false; }
    internal static bool face_is_fillet_(FACE* face) { return false; }
    internal static bool face_is_sphere_(FACE* face) { return false; }
    internal static bool face_is_torus_(FACE* face) { return false; }
    internal static bool face_is_fillet_reblend_(FACE* face) { return face->reblend; }
    internal static double face_get_fillet_reblend_radius_(FACE* face) { return face->radius; }
    internal static int face_get_fillet_reblend_convexity_(FACE* face) { return 0; }
    internal static bool faces_are_connected(FACE* first, FACE* second, bool internalOnly) { return false; }
    internal static int get_circular_pattern_id(ENTITY* face) { return 0; }
    internal static int get_rect_pattern_id(ENTITY* face) { return 0; }
    /// <summary>The curves of the face's edges as one loop, each recorded with its edge's tag.</summary>
    internal static void _FIGetFaceEdgeCurves(FACE* face, bool externalLoopOnly, List<List<Curve3d>> allLoopCurves, bool includeSeams, Dictionary<Curve3d, TagIdType> curveIdDict)
    {
        List<Curve3d> loop = new List<Curve3d>();
        for (int i = 0; i < face->edgeCount; i++)
        {
            Curve3d curve = EdgeCurve((EDGE*)face->edges[i]);
            loop.Add(curve);
            curveIdDict[curve] = FITagUtil.FIGetEntityTag((void*)face->edges[i]);
        }
        if (loop.Count > 0)
        {
            allLoopCurves.Add(loop);
        }
    }

    /// <summary>The curve an edge was made from, or else the straight segment between its ends.</summary>
    private static Curve3d EdgeCurve(EDGE* edge)
    {
        Curve3d curve;
        lock (mEdgeCurves)
        {
            if (mEdgeCurves.TryGetValue((long)edge, out curve))
            {
                return curve;
            }
        }
        return new LineSeg3d(new Point3d(edge->start.x, edge->start.y, edge->start.z), new Point3d(edge->end.x, edge->end.y, edge->end.z));
    }

    private static VERTEX* MakeVertex(Point3d point)
    {
        VERTEX* vertex = (VERTEX*)AllocateAsmBuffer((uint)sizeof(VERTEX));
        vertex->position = ToPosition(point);
        return vertex;
    }

    /// <summary>An edge between the vertices along the curve (kept unless straight), its length summed along 64 spans.</summary>
    private static EDGE* MakeEdge(VERTEX* start, VERTEX* end, Curve3d curve)
    {
        EDGE* edge = (EDGE*)AllocateAsmBuffer((uint)sizeof(EDGE));
        edge->start = start->position;
        edge->end = end->position;
        edge->startVertex = (long)start;
        edge->endVertex = (long)end;
        start->edges[start->edgeCount++] = (long)edge;
        if (end != start)
        {
            end->edges[end->edgeCount++] = (long)edge;
        }
        double step = (curve.interval.upper - curve.interval.lower) / 64;
        for (int i = 0; i < 64; i++)
        {
            edge->length += curve.evalPoint(curve.interval.lower + i * step).distanceTo(curve.evalPoint(curve.interval.lower + (i + 1) * step));
        }
        if (!(curve is LineSeg3d))
        {
            lock (mEdgeCurves)
            {
                mEdgeCurves[(long)edge] = curve;
            }
        }
        return edge;
    }

    private static void ExtendBox(BoundingBox* box, BoundBlock3d block)
    {
        double* c = (double*)box;
        Point3d min = new Point3d(), max = new Point3d();
        block.getMinMaxPoints(ref min, ref max);
        bool empty = c[0] > c[1];
        c[0] = empty ? min.x : System.Math.Min(c[0], min.x);
        c[1] = empty ? max.x : System.Math.Max(c[1], max.x);
        c[2] = empty ? min.y : System.Math.Min(c[2], min.y);
        c[3] = empty ? max.y : System.Math.Max(c[3], max.y);
        c[4] = empty ? min.z : System.Math.Min(c[4], min.z);
        c[5] = empty ? max.z : System.Math.Max(c[5], max.z);
    }

    private static position ToPosition(Point3d point)
    {
        position pos = new position();
        pos.x = point.x;
        pos.y = point.y;
        pos.z = point.z;
        return pos;
    }

    private static vector ToVector(Vector3d direction)
    {
        vector result = new vector();
        result.x = direction.x;
        result.y = direction.y;
        result.z = direction.z;
        return result;
    }

    internal static void entity_satgen_name_add(ENTITY* entity, sbyte* name, sbyte* value)
    {
        lock (mNameAttributes)
        {
            mNameAttributes[new KeyValuePair<long, string>((long)entity, new string(name))] = new string(value);
        }
    }

    internal static bool entity_satgen_name_find(ENTITY* entity, sbyte* name, sbyte* value)
    {
        string found;
        lock (mNameAttributes)
        {
            if (!mNameAttributes.TryGetValue(new KeyValuePair<long, string>((long)entity, new string(name)), out found))
            {
                return false;
            }
        }
        byte[] bytes = System.Text.Encoding.Default.GetBytes(found);
        Marshal.Copy(bytes, 0, (IntPtr)value, bytes.Length);
        value[bytes.Length] = 0;
        return true;
    }
}

namespace ASM
{
    /// <summary>The kernel's calls that the platform's requests make, not FIBodyUtil.</summary>
    public static unsafe class Api
    {
        /// <summary>A copy of the body, made as the kernel's other bodies are (see Module1.copy_body_).</summary>
        public static void* CopyBody(void* body) { return Module1.copy_body_((BODY*)body); }
    }
}
