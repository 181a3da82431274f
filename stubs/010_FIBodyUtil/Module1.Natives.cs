// Stand-in for the native functions FIBodyUtil's native half calls and has no body for: the solid
// modelling kernel's queries, the C runtime's allocator and memmove, and the C++ runtime's container and
// exception helpers. The native half keeps pointers in 32-bit ints, so on a 64-bit Linux process the
// allocator hands out memory mapped below 2 GB (asked of mmap); elsewhere it falls back to the process
// heap, which is right for a 32-bit process only; free leaves memory in place. Kernel queries return defaults,
// except that an edge's and a vertex's positions, an edge's length, tangency, faces, midpoint and nearest
// point, and a face's planarity, plane, normal, edges and reblend fillet radius are read from the entity as set, and a name
// attribute added to an entity is kept so a later find returns it; the allocator really allocates. Not the
// real API.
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

    // C runtime
    internal static void* Malloc(int size) { return AllocateAsmBuffer((uint)size); }
    internal static void asr(void* buffer) { }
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
    internal static void DestroyCurve3d(AcGeCurve3d* curve) { }
    internal static void DestroySet(SetNodeAllocator* set) { }
    internal static void DestroySetCountHolder(SetCountHolder* holder) { }
    internal static void DestroyTree(TreeNodeAllocator* tree) { }
    internal static void FreeGcHandle(NodeAddress* address) { }
    internal static void ReserveDd(DdVector* vector, uint count) { }
    internal static void ReserveDoubles(DoubleRangeAllocator* vector, uint count) { }
    internal static void ReservePoints(Point3dRangeAllocator* vector, uint count) { }
    internal static void ReservePositions(DynamicArray* vector, uint count) { }
    internal static AcGeCurve3d** aip(uint count, AcGeCurve3d** hint) { return (AcGeCurve3d**)AllocateAsmBuffer(count * 4u); }
    internal static char* aiq(uint count, char* hint) { return (char*)AllocateAsmBuffer(count * 2u); }
    internal static void aiy(SetNodeAllocator* self, SetIterator* result, SetSizeHolder where, fo._Node* node) { }
    internal static void ajh(SetCountHolder* self) { }
    internal static fo._Node* ajz(fp* self, SetNodePointer* value) { return null; }
    internal static void alj(dg* value) { }
    internal static position* alw(al first, al last, position* destination, PositionAllocator* allocator, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static AcGePoint3d* alz(AcGePoint3d* first, AcGePoint3d* last, AcGePoint3d* destination, Point3dAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static ElementRecord* amc(ElementRecord* first, ElementRecord* last, ElementRecord* destination, ElementAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static position* ame(position* first, position* last, position* destination, PositionAllocator* allocator, int unused, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static void uc(ElementRecord* target, ElementRecord* source) { }
    internal static void ud(ElementRecord* record) { }

    // Solid modelling kernel
    internal static double SPAresabs() { return 1e-6; }
    internal static BODY* make_empty_body() { return (BODY*)AllocateAsmBuffer((uint)sizeof(BODY)); }
    internal static void heal_body(BODY* body) { }
    internal static bool double_sided_body(BODY* body) { return false; }
    internal static double body_volume(BODY* body) { return 0.0; }
    internal static bool body_is_solid(ENTITY* body) { return false; }
    internal static bool body_is_closed(ENTITY* body) { return false; }
    internal static bool is_non_manifold(ENTITY* entity) { return false; }
    internal static bool entity_belongs_to_same_body_(ENTITY* first, ENTITY* second) { return false; }
    internal static bool edge_is_linear_(EDGE* edge) { return false; }
    internal static bool edge_is_circle_(EDGE* edge) { return false; }
    internal static bool edge_is_ellipse_(EDGE* edge) { return false; }
    internal static bool edge_is_tangent_(EDGE* edge) { return edge->tangent; }
    internal static bool edge_is_convex_(EDGE* edge) { return false; }
    internal static bool edge_is_concave_(EDGE* edge) { return false; }
    internal static bool edge_is_closed_(EDGE* edge) { return false; }
    internal static bool edge_is_intcurve_(EDGE* edge) { return false; }
    internal static bool edge_is_free_edge_(EDGE* edge) { return false; }
    internal static VERTEX* edge_get_start_vertex_(EDGE* edge) { return null; }
    internal static VERTEX* edge_get_end_vertex_(EDGE* edge) { return null; }
    internal static double edge_length(EDGE* edge) { return edge->length; }
    internal static void edge_start_pos_(EDGE* edge, position* pos) { *pos = edge->start; }
    internal static void edge_end_pos_(EDGE* edge, position* pos) { *pos = edge->end; }
    internal static void edge_mid_pos_(EDGE* edge, position* pos)
    {
        pos->x = (edge->start.x + edge->end.x) / 2;
        pos->y = (edge->start.y + edge->end.y) / 2;
        pos->z = (edge->start.z + edge->end.z) / 2;
    }
    internal static bool edge_tangent_at_(EDGE* edge, FACE* face, position* pos, vector* tangent) { return false; }
    internal static void edge_plane_normal_(EDGE* edge, vector* normal) { }
    internal static bool edge_eval_curvature_(EDGE* edge, double param, position* pos, vector* tangent, vector* curvature) { return false; }
    internal static bool edge_is_planar_(EDGE* edge, vector* normal) { return false; }
    internal static bool edge_circle_definition_(EDGE* edge, position* center, vector* normal, double* radius) { return false; }
    /// <summary>The point of the segment between the edge's ends nearest to the position.</summary>
    internal static void edge_closest_point_(EDGE* edge, position* pos, position* closest)
    {
        Point3d start = new Point3d(edge->start.x, edge->start.y, edge->start.z);
        Point3d end = new Point3d(edge->end.x, edge->end.y, edge->end.z);
        Point3d point = new LineSeg3d(start, end).closestPointTo(new Point3d(pos->x, pos->y, pos->z));
        closest->x = point.x;
        closest->y = point.y;
        closest->z = point.z;
    }
    internal static void edge_get_faces_(EDGE* edge, ENTITY_LIST* faces) { for (int i = 0; i < edge->faceCount; i++) AddToList(faces, edge->faces[i]); }
    internal static void edge_connected_free_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void edge_smooth_connected_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void edge_inner_loop_edges_(EDGE* edge, ENTITY_LIST* edges) { }
    internal static void vertex_pos_(VERTEX* vertex, position* pos) { *pos = vertex->position; }
    internal static void vertex_get_edges_(VERTEX* vertex, ENTITY_LIST* edges) { }
    internal static bool face_plane_info_(FACE* face, position* root, vector* normal)
    {
        if (face->plane)
        {
            *root = face->root;
            *normal = face->normal;
        }
        return face->plane;
    }
    internal static void face_normal_at_(FACE* face, position* pos, vector* normal) { *normal = face->normal; }
    internal static void face_normal_axis_(FACE* face, position* pos, position* foot, vector* normal) { }
    internal static void face_cone_axis_(FACE* face, position* root, vector* axis) { }
    internal static bool face_cylinder_definition_(FACE* face, position* root, vector* axis, double* radius, bool* reversed) { return false; }
    internal static bool face_sphere_definition_(FACE* face, position* center, double* radius) { return false; }
    internal static EDGE* face_nearest_edge_(FACE* face, position* pos, position* nearest) { return null; }
    internal static bool face_nearest_external_loop_point_(FACE* face, position* pos, position* nearest) { return false; }
    internal static void face_get_edges_(FACE* face, bool externalLoopOnly, ENTITY_LIST* edges) { for (int i = 0; i < face->edgeCount; i++) AddToList(edges, face->edges[i]); }
    internal static void face_coplanar_faces_(FACE* face, ENTITY_LIST* faces) { }
    internal static BODY* face_get_body_(FACE* face) { return null; }
    internal static double face_area(FACE* face) { return 0.0; }
    internal static double face_perimeter(FACE* face) { return 0.0; }
    internal static void body_get_faces_(BODY* body, ENTITY_LIST* faces) { }
    internal static bool body_mirror_plane_(BODY* body, position* root, vector* normal) { return false; }
    internal static void body_bounding_box_(BODY* body, BoundingBox* box) { }
    internal static ENTITY* body_first_edge_(BODY* body) { return null; }
    internal static ENTITY* body_first_face_(BODY* body) { return null; }
    internal static ENTITY* body_first_vertex_(BODY* body) { return null; }
    internal static BODY* make_planar_sheet_body_(position* root, vector* normal, double width, double height) { return (BODY*)AllocateAsmBuffer((uint)sizeof(BODY)); }
    internal static BODY* make_acorn_body_(position* pos) { return (BODY*)AllocateAsmBuffer((uint)sizeof(BODY)); }
    internal static int entity_list_count_(ENTITY_LIST* list) { return list->count; }
    internal static ENTITY* entity_list_at_(ENTITY_LIST* list, int index) { return (ENTITY*)list->items[index]; }

    private static void AddToList(ENTITY_LIST* list, long entity) { list->items[list->count++] = entity; }
    internal static Curve3d _FIGetEdgeCurve(EDGE* edge) { return null; }
    internal static Surface _FIGetFaceSurface(FACE* face) { return null; }
    internal static bool _FIGetFaceFaceDistance(FACE* face1, Matrix3d transform1, FACE* face2, Matrix3d transform2, double* distance) { return false; }
    internal static void _FIGetCombinedFacesBoundaryCurves(List<TagIdType> sketchFaceIds, Matrix3d sketchTransform, List<TagIdType> cutFaceIds, List<List<Curve3d>> allBoundaryCurves) { }
    internal static BODY* _FIMakeWireBody(Curve3d curve) { return (BODY*)AllocateAsmBuffer((uint)sizeof(BODY)); }
    internal static bool face_is_cyl_(FACE* face) { return false; }
    internal static bool face_is_cone_(FACE* face) { return false; }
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
    internal static void _FIGetFaceEdgeCurves(FACE* face, bool externalLoopOnly, List<List<Curve3d>> allLoopCurves, bool includeSeams, Dictionary<Curve3d, TagIdType> curveIdDict) { }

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
