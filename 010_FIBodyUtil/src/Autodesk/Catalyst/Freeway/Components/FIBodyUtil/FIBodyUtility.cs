using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.Components.FIBodyUtil
{
    /// <summary>
    /// Provides static methods to support the information query activities for BREP
    /// </summary>
    public class FIBodyUtility
    {
        #region Information query for BREP

        /// <summary>
        /// Checks whether a given id is a currently valid edge id.
        /// </summary>
        /// <param name="edgeID"> The specified DB id</param>
        public static unsafe bool IsEdge(TagIdType edgeID)
        {
            // The edge lookup returns null for any tag that does not currently resolve to an edge,
            // so a null pointer is the only test used here.
            void* p_edge = FITagUtil.FIGetEdgeFromTag(edgeID);
            return (p_edge != null);
        }

        /// <summary>
        /// Determine if an edge is linear.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the edge is linear</returns>
        public static unsafe bool IsEdgeLinear(TagIdType edgeID)
        {
            // The tag is not checked first, so an invalid tag passes a null EDGE pointer straight
            // to the native query. The same holds for every edge query below that casts the lookup
            // result directly.
            return Module1.edge_is_linear_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine if an edge is circular.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns> Return whether the edge is circular</returns>
        public static unsafe bool IsEdgeCircular(TagIdType edgeID)
        {
            return Module1.edge_is_circle_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine if an edge is elliptical.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns> Return whether the edge is elliptical</returns>
        public static unsafe bool IsEdgeElliptical(TagIdType edgeID)
        {
            return Module1.edge_is_ellipse_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine if an edge is tangent
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the edge is tangent</returns>
        public static unsafe bool IsEdgeTangent(TagIdType edgeID)
        {
            return Module1.edge_is_tangent_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine whether an edge is convex.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the specified edge is convex</returns>
        public static unsafe bool IsEdgeConvex(TagIdType edgeID)
        {
            return Module1.edge_is_convex_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine whether an edge is concave.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the specified edge is concave</returns>
        public static unsafe bool IsEdgeConcave(TagIdType edgeID)
        {
            return Module1.edge_is_concave_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine whether an edge containing points is closed
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the edge is closed</returns>
        public static unsafe bool IsEdgeClosed(TagIdType edgeID)
        {
            return Module1.edge_is_closed_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine whether an edge is true curve or not
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Return whether the edge geometry is an intcurve.</returns>
        public static unsafe bool IsEdgeIntcurve(TagIdType edgeID)
        {
            return Module1.edge_is_intcurve_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Checks whether the edge is valid.
        /// </summary>
        /// <param name="edgeID"> The specified DB id</param>
        /// <returns>Return true if the specified edge ID is valid else false.</returns>
        public static unsafe bool IsEdgeValid(TagIdType edgeID)
        {
            // This is the same test as IsEdge and does not check edgeID for null beforehand,
            // unlike IsFaceValid.
            return (null != FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Determine whether an edge is a free edge
        /// </summary>
        /// <param name="edgeID" type="TagIdType">The specified DB id</param>
        /// <returns>Return whether the edge is free edge</returns>
        public static unsafe bool IsEdgeFreeEdge(TagIdType edgeID)
        {
            return Module1.edge_is_free_edge_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Get the start vertex of the given edge.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Returns the tag id of the vertex else if zero.</returns>
        public static unsafe TagIdType GetEdgeStartVertex(TagIdType edgeID)
        {
            // A null vertex pointer is turned into a null tag, so callers must test the result for
            // null before they use it.
            VERTEX* start_vertex = Module1.edge_get_start_vertex_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
            if (start_vertex != null)
            {
                return FITagUtil.FIGetEntityTag(start_vertex);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get the end vertex of the given edge.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>Returns the tag id of the vertex else if zero.</returns>
        public static unsafe TagIdType GetEdgeEndVertex(TagIdType edgeID)
        {
            // This follows the same rule as GetEdgeStartVertex: when no end vertex exists, the
            // result is a null tag and not an exception.
            VERTEX* end_vertex = Module1.edge_get_end_vertex_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
            if (end_vertex != null)
            { return FITagUtil.FIGetEntityTag(end_vertex); }
            else { return null; }
        }

        /// <summary>
        /// Checks whether a given id is a currently valid face id.
        /// </summary>
        /// <param name="faceID"> The specified DB id</param>
        /// <returns>Return true if the specified face ID is valid else false.</returns>
        public static unsafe bool IsFace(TagIdType faceID)
        {
            void* p_face = FITagUtil.FIGetFaceFromTag(faceID);
            return (p_face != null);
        }

        /// <summary>
        /// Checks whether the specified face is of cylindrical type
        /// </summary>
        /// <param name="faceID">the face to be tested</param>
        /// <returns>true if the face is cylindrical, false otherwise</returns>
        public static unsafe bool IsFaceCylindrical(TagIdType faceID)
        {
            // An invalid face tag gives a null FACE pointer to the native query. The face type
            // checks below do the same.
            return Module1.face_is_cyl_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is of conical type
        /// </summary>
        /// <returns>trus if the fase is conical, false otherwise</returns>
        public static unsafe bool IsFaceConical(TagIdType faceID)
        {
            return Module1.face_is_cone_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is of Planar type
        /// </summary>
        /// <returns>true if the face is planar, false otherwise</returns>
        public static unsafe bool IsFacePlanar(TagIdType faceID)
        {
            return Module1.face_is_plane_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is a planar face with a bspline surface
        /// </summary>
        /// <returns>true if the face is planar with a bspline surface and false otherwise</returns>
        public static unsafe bool IsFacePlanarBS3(TagIdType faceID)
        {
            return Module1.face_is_plane_bs3_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is of spline type
        /// </summary>
        /// <returns>true if the face is a splin face, false otherwise</returns>
        public static unsafe bool IsFaceSpline(TagIdType faceID)
        {
            return Module1.face_is_spline_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Determine whether a face is fillet face or not
        /// </summary>
        /// <param name="faceID">The specified DB id</param>
        /// <returns>Return whether the face is fillet type</returns>
        public static unsafe bool IsFilletFace(TagIdType faceID)
        {
            return Module1.face_is_fillet_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is of Spherical type
        /// </summary>
        /// <returns>true if the face is spherical, false otherwise</returns>
        public static unsafe bool IsFaceSpherical(TagIdType faceID)
        {
            return Module1.face_is_sphere_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether the specified face is of Toroidal type
        /// </summary>
        /// <returns>true if the face is toroidal, false otherwise</returns>
        public static unsafe bool IsFaceToroidal(TagIdType faceID)
        {
            return Module1.face_is_torus_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Checks whether a given id is a currently valid face id.
        /// </summary>
        /// <param name="faceID"> The specified DB id</param>
        /// <returns>Return true if the specified face ID is valid else false.</returns>
        public static unsafe bool IsFaceValid(TagIdType faceID)
        {
            // A null tag is rejected here before the lookup, so the lookup is never called with
            // null. IsFace has no such guard.
            if (faceID == null)
            {
                return false;
            }

            return (null != FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Determine whether a face is a Reblend type of fillet face.
        /// So we can compute the fillet's radius
        /// </summary>
        /// <param name="faceID">The specified DB id</param>
        /// <returns>Return whether the face is Reblend fillet </returns>
        public static unsafe bool IsReblendFilletFace(TagIdType faceID)
        {
            // Callers should confirm this is true before they read the radius or convexity,
            // because those calls are given the face with no type check.
            return Module1.face_is_fillet_reblend_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Get the radius of a Reblend type of fillet face
        /// </summary>
        /// <param name="faceID">The specified DB id </param>
        /// <returns>Return the double of Reblend fillet's radius</returns>
        public static unsafe double GetReblendFilletFaceRadius(TagIdType faceID)
        {
            // The radius is returned exactly as the native call gives it. This method neither
            // checks that the face is a Reblend fillet nor checks the tag.
            return Module1.face_get_fillet_reblend_radius_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Get the convex of a Reblend type of fillet face
        /// </summary>
        /// <param name="faceID"> The specified DB id </param>
        /// <returns>Return the convexity of the face</returns>
        public static unsafe int GetReblendFaceConvexity(TagIdType faceID)
        {
            return Module1.face_get_fillet_reblend_convexity_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Determines whether two Edges have same body or not
        /// </summary>
        /// <param name="edgeID1">The first edge needs to be identified whether they belong to the same body or not </param>
        /// <param name="edgeID2">The second edge needs to be identified whether they belong to the same body or not </param>
        /// <returns>Returns true if the two edges belong to same body else false</returns>
        public static unsafe bool DoEdgesBelongToSameBody(TagIdType edgeID1, TagIdType edgeID2)
        {
            // Both tags are looked up as edges. A tag for any other kind of entity resolves to
            // null, and that null is passed on as it is.
            return Module1.entity_belongs_to_same_body_((ENTITY*)FITagUtil.FIGetEdgeFromTag(edgeID1), (ENTITY*)FITagUtil.FIGetEdgeFromTag(edgeID2));
        }

        /// <summary>
        /// Determines whether two Faces belong to same body or not
        /// </summary>
        /// <param name="faceID1">The first face needs to be identified whether they belong to the same body or not </param>
        /// <param name="faceID2">The second face needs to be identified whether they belong to the same body or not </param>
        /// <returns>Returns true if the two Faces belong to same body else false</returns>
        public static unsafe bool DoFacesBelongToSameBody(TagIdType faceID1, TagIdType faceID2)
        {
            return Module1.entity_belongs_to_same_body_((ENTITY*)FITagUtil.FIGetFaceFromTag(faceID1), (ENTITY*)FITagUtil.FIGetFaceFromTag(faceID2));
        }

        /// <summary>
        /// Get the 3D curves of the face's edges. Depend on externalLoopOnly paramter, it can return the whole loops
        /// or external loop only.
        /// </summary>
        /// <param name="faceId"> The specified DB id of </param>
        /// <param name="curveIdDict"> The dictionary for record the correspondence between curve and certin edge, for restoring </param>
        public static unsafe void GetFaceEdgeCurves(TagIdType faceId, bool externalLoopOnly
            , List<List<Autodesk.Catalyst.Components.Core.Math.Curve3d>> allLoopCurves
            ,Dictionary<Autodesk.Catalyst.Components.Core.Math.Curve3d, TagIdType> curveIdDict)
        {
            // The true argument is fixed at this point. allLoopCurves and curveIdDict are filled
            // by the native call, so the caller must supply them already created.
            Module1._FIGetFaceEdgeCurves((FACE*)FITagUtil.FIGetFaceFromTag(faceId), externalLoopOnly, allLoopCurves, true, curveIdDict);
        }

        /// <summary>
        /// Checks whether the given face ids are connected
        /// </summary>
        /// <param name="faceId1">The DB id of the face to checked for</param>
        /// <param name="faceId2">The DB id of the face to checked for</param>
        /// <returns>Returns true if the specified faces are connected else false.</returns>
        public static unsafe bool IsFacesConnected(TagIdType faceId1, TagIdType faceId2)
        {
            // The final false is fixed, so callers cannot choose the other mode of the
            // connectivity test.
            return Module1.faces_are_connected((FACE*)FITagUtil.FIGetFaceFromTag(faceId1), (FACE*)FITagUtil.FIGetFaceFromTag(faceId2), false);
        }

        /// <summary>
        /// Heal body
        /// </summary>
        /// <param name="bodyID">The specified DB id</param>
        public static unsafe void HealBody(void* bodyID)
        {
            // This method takes a raw BODY pointer and not a tag, so the caller must pass a
            // pointer that is already resolved and still alive.
            Module1.heal_body((BODY*)bodyID);
        }

        /// <summary>
        /// Allocates an empty body and returns its DB id.
        /// </summary>
        /// <param name="tagDatabase">The tag database.</param>
        /// <returns>Returns the DB id of the allocated empty body.</returns>
        public static unsafe TagIdType MakeEmptyBody(FINameTagDatabase tagDatabase)
        {
            // The body must be registered with the tag database before its tag is read, so that
            // the returned tag resolves through that database.
            BODY* body = Module1.make_empty_body();
            FIBody fiBody = new FIBody(body);
            FINameTagManager.TagSatInBody(tagDatabase, fiBody);
            return FITagUtil.FIGetEntityTag(body);
        }
        #endregion Information query for BREP

        #region attribute
        public static unsafe void AddGenericNameAttribute(TagIdType entity, string name, string value)
        {
            // The tag is tried as a body, then a face, then an edge, then a vertex. The first
            // lookup that succeeds is used. If none succeeds, the call does nothing.
            ENTITY* p_entity = (ENTITY*)FITagUtil.FIGetBodyFromTag(entity);
            if (null == p_entity)
            {
                p_entity = (ENTITY*)FITagUtil.FIGetFaceFromTag(entity);
                if (null == p_entity)
                {
                    p_entity = (ENTITY*)FITagUtil.FIGetEdgeFromTag(entity);
                    if (null == p_entity)
                    {
                        p_entity = (ENTITY*)FITagUtil.FIGetVertexFromTag(entity);
                    }
                }
            }

            if (null != p_entity)
            {
                // The ANSI copies of name and value are taken from unmanaged memory with
                // StringToHGlobalAnsi, and this method never passes them to FreeHGlobal.
                IntPtr pName = Marshal.StringToHGlobalAnsi(name);
                sbyte* psName = (sbyte*)pName.ToPointer();

                IntPtr pValue = Marshal.StringToHGlobalAnsi(value);
                sbyte* psValue = (sbyte*)pValue.ToPointer();

                Module1.entity_satgen_name_add(p_entity, psName, psValue);
            }
        }

        /// <summary>
        /// Finds generic name attribute value for entity.
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="name">Attribute name</param>
        /// <param name="value">Returned value</param>
        public static unsafe bool FindGenericNameAttribute(TagIdType entity, string name, ref string value)
        {
            // The resolution order is the same as in AddGenericNameAttribute: body, then face,
            // then edge, then vertex.
            ENTITY* p_entity = (ENTITY*)FITagUtil.FIGetBodyFromTag(entity);

            if (null == p_entity)
            {
                p_entity = (ENTITY*)FITagUtil.FIGetFaceFromTag(entity);
                if (null == p_entity)
                {
                    p_entity = (ENTITY*)FITagUtil.FIGetEdgeFromTag(entity);
                    if (null == p_entity)
                    {
                        p_entity = (ENTITY*)FITagUtil.FIGetVertexFromTag(entity);
                    }
                }
            }

            bool found = false;
            if (null != p_entity)
            {
                IntPtr pName = Marshal.StringToHGlobalAnsi(name);
                sbyte* psName = (sbyte*)pName.ToPointer();
                // This buffer holds 260 bytes and its size is never given to the native find, so
                // any stored value must fit within it, including its terminator.
                sbyte* psValue = (sbyte*)Module1.Malloc(260 * sizeof(sbyte));
                found = Module1.entity_satgen_name_find(p_entity, psName, psValue);
                // value is left unchanged when the attribute is not found or the tag does not
                // resolve, and in both cases the method returns false.
                if (found)
                {
                    value = new string(psValue);
                }
            }
            return found;
        }

        /// <summary>
        /// Returns SPAresabs global value.
        /// </summary>
        public static double GetResabs()
        {
            // This is the absolute tolerance of the native modeller. Use it when comparing lengths
            // or distances that the queries above return.
            return Module1.SPAresabs();
        }
        #endregion attribute

        #region Body Functions

        /// <summary>
        /// Determines if the specified body is double sided
        /// </summary>
        /// <param name="bodyID">The specified DB id</param>
        /// <returns>Returns true if body is closed and is double sided
        /// False if body has no faces or is open or is single sided </returns>
        public static unsafe bool IsBodyDoubleSided(TagIdType bodyID)
        {
            BODY* pBody = (BODY*)FITagUtil.FIGetBodyFromTag(bodyID);

            // An unresolved tag returns false and never reaches the native call, so false can also
            // mean "not a body".
            if (pBody != null)
            {
                return Module1.double_sided_body(pBody);
            }

            return false;
        }

        public static unsafe double GetBodyVolume(TagIdType bodyID)
        {
            // There is no null check here. A tag that is not a body sends a null pointer to the
            // volume computation.
            return Module1.body_volume((BODY*)FITagUtil.FIGetBodyFromTag(bodyID));
        }

        /// <summary>
        /// Indicate if body is valid.
        /// </summary>
        /// <param name="tag">The specified DB id</param>
        /// <returns>Returns true if the specified body is valid else false.</returns>
        public static unsafe bool IsBody(TagIdType tag)
        {
            return (null != FITagUtil.FIGetBodyFromTag(tag));
        }

        /// <summary>
        /// Determine if a tag is vertex.
        /// </summary>
        /// <param name="tag"> The specified DB id</param>
        /// <returns>Returns true if the specified tag is valid else false.</returns>
        public static unsafe bool IsVertex(TagIdType tag)
        {
            return (null != FITagUtil.FIGetVertexFromTag(tag));
        }

        /// <summary>
        /// Determine if body is solid
        /// </summary>
        /// <param name="tag">The specified DB id</param>
        /// <returns>Return true if the body is solid else false.</returns>
        public static unsafe bool IsSolidBody(TagIdType tag)
        {
            BODY* pBody = (BODY*)FITagUtil.FIGetBodyFromTag(tag);
            if (pBody != null)
            {
                return Module1.body_is_solid((ENTITY*)pBody);
            }
            return false;
        }

        /// <summary>
        /// Checks whether the specified entity is Non-Manifold or not
        /// </summary>
        /// <param name="tag">ID of a entity in Body</param>
        /// <returns>Returns true if the specified body is Non-Manifold else false.</returns>
        public static unsafe bool IsNonManifold(TagIdType tag)
        {
            // Any body, face, edge or vertex tag is accepted. A tag that resolves to none of them
            // is reported as manifold, that is false, and not as an error.
            ENTITY* pBody = (ENTITY*)FITagUtil.FIGetBodyFromTag(tag);
            if (pBody == null)
            {
                pBody = (ENTITY*)FITagUtil.FIGetFaceFromTag(tag);
                if (pBody == null)
                {
                    pBody = (ENTITY*)FITagUtil.FIGetEdgeFromTag(tag);
                    if (pBody == null)
                    {
                        pBody = (ENTITY*)FITagUtil.FIGetVertexFromTag(tag);
                        if (pBody == null)
                        {
                            return false;
                        }
                    }
                }
            }
            return Module1.is_non_manifold(pBody);
        }

        /// <summary>
        /// Checks whether the body is Open or NonClosed
        /// </summary>
        /// <param name="tag">ID of a entity in Body</param>
        /// <returns>Returns true if the specified body is closed else false.</returns>
        public static unsafe bool IsClosedBody(TagIdType tag)
        {
            BODY* b = (BODY*)FITagUtil.FIGetBodyFromTag(tag);
            if (null != b)
            {
                return Module1.body_is_closed((ENTITY*)b);
            }
            return false;
        }
        #endregion

        #region Edge Advanced

        public static unsafe bool ComputeEdgeLength(TagIdType tag, ref double len)
        {
            bool res = true;
            // The tag is resolved twice, once for the test and once for the use. len is written
            // only when the result is true, so on false it keeps the caller's value.
            if (null != FITagUtil.FIGetEdgeFromTag(tag))
            {
                ENTITY *edge = (ENTITY*)FITagUtil.FIGetEdgeFromTag(tag);
                len = Module1.edge_length((EDGE *)edge);
            }
            else
            {
                res = false;
            }

            return res;
        }
        #endregion Edge Advanced

        #region Face Advanced

        public static unsafe int GetCircularPatternId(TagIdType faceID)
        {
            ENTITY* face = (ENTITY*)FITagUtil.FIGetFaceFromTag(faceID);
            if (face != null)
            {
                // -1 is returned only for a tag that does not resolve to a face. Any other value
                // comes from the native pattern query.
                return Module1.get_circular_pattern_id(face);
            }
            return -1;
        }


        public static unsafe int GetRectangularPatternId(TagIdType faceID)
        {
            ENTITY* face = (ENTITY*)FITagUtil.FIGetFaceFromTag(faceID);
            if (face != null)
            {
                // This follows the same rule as GetCircularPatternId: -1 means the tag is not a
                // face.
                return Module1.get_rect_pattern_id(face);
            }
            return -1;
        }
        #endregion

        #region Geometry queries

        /// <summary>
        /// Get the start position of an edge.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        public static unsafe Point3d GetEdgeStartPos(TagIdType edgeID)
        {
            ASM.position pos = new ASM.position();
            Module1.edge_start_pos_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &pos);
            return new Point3d(pos.x, pos.y, pos.z);
        }

        /// <summary>
        /// Get the end position of an edge.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        public static unsafe Point3d GetEdgeEndPos(TagIdType edgeID)
        {
            ASM.position pos = new ASM.position();
            Module1.edge_end_pos_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &pos);
            return new Point3d(pos.x, pos.y, pos.z);
        }

        /// <summary>
        /// Get the point at the middle of an edge's parameter range.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        public static unsafe Point3d GetEdgeMidPoint(TagIdType edgeID)
        {
            ASM.position pos = new ASM.position();
            Module1.edge_mid_pos_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &pos);
            return new Point3d(pos.x, pos.y, pos.z);
        }

        /// <summary>
        /// Get the geometry of an edge as a 3d curve.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>The curve, or null when the edge has none</returns>
        public static unsafe Curve3d GetEdgeSegment(TagIdType edgeID)
        {
            return Module1._FIGetEdgeCurve((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID));
        }

        /// <summary>
        /// Get the tangent of an edge at a point, oriented by the face that uses it.
        /// </summary>
        /// <param name="edgeID">The specified DB id of the edge</param>
        /// <param name="faceID">The specified DB id of a face of the edge</param>
        /// <param name="point">The point on the edge</param>
        /// <param name="tangent">Returned tangent</param>
        public static unsafe bool GetEdgeTangent(TagIdType edgeID, TagIdType faceID, Point3d point, ref Vector3d tangent)
        {
            ASM.position pos = ToPosition(point);
            ASM.vector dir = new ASM.vector();
            bool found = Module1.edge_tangent_at_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), (FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &dir);
            if (found)
            {
                tangent = new Vector3d(dir.x, dir.y, dir.z);
            }
            return found;
        }

        /// <summary>
        /// Get the normal of the plane a planar edge lies in.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        public static unsafe Vector3d GetEdgeNormalVector(TagIdType edgeID)
        {
            ASM.vector normal = new ASM.vector();
            Module1.edge_plane_normal_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &normal);
            return new Vector3d(normal.x, normal.y, normal.z);
        }

        /// <summary>
        /// Evaluate an edge at a parameter: position, tangent and curvature vector.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <param name="param">The parameter on the edge</param>
        public static unsafe bool GetEdgeCurvature(TagIdType edgeID, double param, ref Point3d position, ref Vector3d tangent, ref Vector3d curvature)
        {
            ASM.position pos = new ASM.position();
            ASM.vector dir = new ASM.vector();
            ASM.vector curv = new ASM.vector();
            bool found = Module1.edge_eval_curvature_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), param, &pos, &dir, &curv);
            if (found)
            {
                position = new Point3d(pos.x, pos.y, pos.z);
                tangent = new Vector3d(dir.x, dir.y, dir.z);
                curvature = new Vector3d(curv.x, curv.y, curv.z);
            }
            return found;
        }

        /// <summary>
        /// Determine whether an edge lies in a plane, and give that plane's normal.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <param name="normal">Returned normal of the plane, when the edge is planar</param>
        public static unsafe bool IsEdgePlanar(TagIdType edgeID, ref Vector3d normal)
        {
            ASM.vector dir = new ASM.vector();
            bool planar = Module1.edge_is_planar_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &dir);
            if (planar)
            {
                normal = new Vector3d(dir.x, dir.y, dir.z);
            }
            return planar;
        }

        /// <summary>
        /// Get the centre, normal and radius of a circular edge.
        /// </summary>
        /// <param name="edgeID">The specified DB id</param>
        /// <returns>False when the edge is not circular; the values are then left as they were</returns>
        public static unsafe bool GetCircularEdgeDefinition(TagIdType edgeID, ref Point3d center, ref Vector3d normal, ref double radius)
        {
            ASM.position pos = new ASM.position();
            ASM.vector dir = new ASM.vector();
            double r = 0.0;
            bool found = Module1.edge_circle_definition_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &pos, &dir, &r);
            if (found)
            {
                center = new Point3d(pos.x, pos.y, pos.z);
                normal = new Vector3d(dir.x, dir.y, dir.z);
                radius = r;
            }
            return found;
        }

        /// <summary>
        /// Get the point of an edge closest to a given point.
        /// </summary>
        public static unsafe Point3d CalculateClosestPoint(Point3d point, TagIdType edgeID)
        {
            ASM.position pos = ToPosition(point);
            ASM.position closest = new ASM.position();
            Module1.edge_closest_point_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &pos, &closest);
            return new Point3d(closest.x, closest.y, closest.z);
        }

        /// <summary>
        /// Get the position of a vertex.
        /// </summary>
        /// <param name="vertexID">The specified DB id</param>
        public static unsafe Point3d GetPosFromVertex(TagIdType vertexID)
        {
            ASM.position pos = new ASM.position();
            Module1.vertex_pos_((VERTEX*)FITagUtil.FIGetVertexFromTag(vertexID), &pos);
            return new Point3d(pos.x, pos.y, pos.z);
        }

        /// <summary>
        /// Get the plane of a planar face.
        /// </summary>
        /// <param name="faceID">The specified DB id</param>
        /// <returns>The plane through the face's root point with its normal, or null when the face is not planar</returns>
        public static unsafe BoundedPlane GetPlaneInfo(TagIdType faceID)
        {
            ASM.position root = new ASM.position();
            ASM.vector normal = new ASM.vector();
            if (!Module1.face_plane_info_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &root, &normal))
            {
                return null;
            }
            return new BoundedPlane(new Point3d(root.x, root.y, root.z), new Vector3d(normal.x, normal.y, normal.z));
        }

        /// <summary>
        /// Get the normal of a face at a point, as the face is oriented.
        /// </summary>
        public static unsafe Vector3d GetFaceNormalVector(TagIdType faceID, Point3d point)
        {
            ASM.position pos = ToPosition(point);
            ASM.vector normal = new ASM.vector();
            Module1.face_normal_at_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &normal);
            return new Vector3d(normal.x, normal.y, normal.z);
        }

        /// <summary>
        /// Get the normal line of a face through the point on the face nearest to the given one.
        /// </summary>
        public static unsafe Line3d GetNormalAxisInfo(TagIdType faceID, Point3d point)
        {
            ASM.position pos = ToPosition(point);
            ASM.position foot = new ASM.position();
            ASM.vector normal = new ASM.vector();
            Module1.face_normal_axis_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &foot, &normal);
            return new Line3d(new Point3d(foot.x, foot.y, foot.z), new Vector3d(normal.x, normal.y, normal.z));
        }

        /// <summary>
        /// Get the axis direction of a conical face.
        /// </summary>
        public static unsafe Vector3d GetConeAxis(TagIdType faceID)
        {
            ASM.position root = new ASM.position();
            ASM.vector axis = new ASM.vector();
            Module1.face_cone_axis_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &root, &axis);
            return new Vector3d(axis.x, axis.y, axis.z);
        }

        /// <summary>
        /// Get the centre of the base of a conical face.
        /// </summary>
        public static unsafe Point3d GetConeBasePoint(TagIdType faceID)
        {
            ASM.position root = new ASM.position();
            ASM.vector axis = new ASM.vector();
            Module1.face_cone_axis_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &root, &axis);
            return new Point3d(root.x, root.y, root.z);
        }

        /// <summary>
        /// Get the radius and axis of a cylindrical face, and whether its normal points inwards.
        /// </summary>
        /// <returns>False when the face is not cylindrical; the values are then left as they were</returns>
        public static unsafe bool GetCylinderInfo(TagIdType faceID, ref double radius, ref Point3d axisPoint, ref Vector3d axis, ref bool normalFlipped)
        {
            ASM.position root = new ASM.position();
            ASM.vector dir = new ASM.vector();
            double r = 0.0;
            bool reversed = false;
            bool found = Module1.face_cylinder_definition_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &root, &dir, &r, &reversed);
            if (found)
            {
                radius = r;
                axisPoint = new Point3d(root.x, root.y, root.z);
                axis = new Vector3d(dir.x, dir.y, dir.z);
                normalFlipped = reversed;
            }
            return found;
        }

        /// <summary>
        /// Get the centre and radius of a spherical face.
        /// </summary>
        /// <returns>False when the face is not spherical; the values are then left as they were</returns>
        public static unsafe bool GetSphereDefinition(TagIdType faceID, ref Point3d center, ref double radius)
        {
            ASM.position pos = new ASM.position();
            double r = 0.0;
            bool found = Module1.face_sphere_definition_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &r);
            if (found)
            {
                center = new Point3d(pos.x, pos.y, pos.z);
                radius = r;
            }
            return found;
        }

        /// <summary>
        /// Get the surface of a face.
        /// </summary>
        /// <returns>The surface, or null when it has no analytic form</returns>
        public static unsafe Surface GetSurface(TagIdType faceID)
        {
            return Module1._FIGetFaceSurface((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
        }

        /// <summary>
        /// Get the nearest edge of a face to a point, and the nearest point on it.
        /// </summary>
        public static unsafe TagIdType GetNearestEdge(TagIdType faceID, Point3d point, ref Point3d pointOnEdge)
        {
            ASM.position pos = ToPosition(point);
            ASM.position nearest = new ASM.position();
            EDGE* edge = Module1.face_nearest_edge_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &nearest);
            if (edge == null)
            {
                return null;
            }
            pointOnEdge = new Point3d(nearest.x, nearest.y, nearest.z);
            return FITagUtil.FIGetEntityTag(edge);
        }

        /// <summary>
        /// Get the point nearest to the given one on the edges of a face's external loop.
        /// </summary>
        public static unsafe bool GetPointOnNearestExternalLoopEdge(TagIdType faceID, Point3d point, ref Point3d nearestPoint)
        {
            ASM.position pos = ToPosition(point);
            ASM.position nearest = new ASM.position();
            bool found = Module1.face_nearest_external_loop_point_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &pos, &nearest);
            if (found)
            {
                nearestPoint = new Point3d(nearest.x, nearest.y, nearest.z);
            }
            return found;
        }

        /// <summary>
        /// Get the distance between two faces, each placed by its transformation.
        /// </summary>
        /// <param name="distance">Returned distance; left as it was when the faces cannot be measured</param>
        public static unsafe void GetFaceFaceDistance(TagIdType faceID1, Matrix3d transform1, TagIdType faceID2, Matrix3d transform2, ref double distance)
        {
            double value = distance;
            if (Module1._FIGetFaceFaceDistance((FACE*)FITagUtil.FIGetFaceFromTag(faceID1), transform1, (FACE*)FITagUtil.FIGetFaceFromTag(faceID2), transform2, &value))
            {
                distance = value;
            }
        }

        /// <summary>
        /// Get the boundary loops of a set of faces merged into one region: sketch faces placed by the sketch
        /// transformation, and cut faces as they are.
        /// </summary>
        public static unsafe void GetCombinedFacesBoundaryCurves(List<TagIdType> sketchFaceIds, Matrix3d sketchTransform, List<TagIdType> cutFaceIds
            , List<List<Curve3d>> allBoundaryCurves)
        {
            Module1._FIGetCombinedFacesBoundaryCurves(sketchFaceIds, sketchTransform, cutFaceIds, allBoundaryCurves);
        }

        /// <summary>
        /// Get the mirror plane of a symmetric body.
        /// </summary>
        /// <returns>The plane, or null when the body has none</returns>
        public static unsafe BoundedPlane GetMirrorPlane(TagIdType bodyID)
        {
            ASM.position root = new ASM.position();
            ASM.vector normal = new ASM.vector();
            if (!Module1.body_mirror_plane_((BODY*)FITagUtil.FIGetBodyFromTag(bodyID), &root, &normal))
            {
                return null;
            }
            return new BoundedPlane(new Point3d(root.x, root.y, root.z), new Vector3d(normal.x, normal.y, normal.z));
        }

        /// <summary>
        /// Get the bounding box of a body.
        /// </summary>
        public static unsafe BoundBlock3d GetBoundingBox(TagIdType bodyID)
        {
            BoundingBox box = new BoundingBox();
            Module1.ResetBox(&box);
            Module1.body_bounding_box_((BODY*)FITagUtil.FIGetBodyFromTag(bodyID), &box);
            ASM.position min = new ASM.position();
            ASM.position max = new ASM.position();
            Module1.BoxMinPoint(&box, &min);
            Module1.BoxMaxPoint(&box, &max);
            return new BoundBlock3d(new Point3d(min.x, min.y, min.z), new Point3d(max.x, max.y, max.z));
        }

        /// <summary>
        /// Get the centre of the bounding box of a body.
        /// </summary>
        public static unsafe Point3d GetBoundingBoxCentre(TagIdType bodyID)
        {
            BoundingBox box = new BoundingBox();
            Module1.ResetBox(&box);
            Module1.body_bounding_box_((BODY*)FITagUtil.FIGetBodyFromTag(bodyID), &box);
            ASM.position center = new ASM.position();
            Module1.BoxCenter(&box, &center);
            return new Point3d(center.x, center.y, center.z);
        }

        /// <summary>
        /// Compute the area of a face.
        /// </summary>
        /// <param name="area">Returned area; written only when the result is true</param>
        public static unsafe bool ComputeFaceArea(TagIdType faceID, ref double area)
        {
            FACE* face = (FACE*)FITagUtil.FIGetFaceFromTag(faceID);
            if (null == face)
            {
                return false;
            }
            area = Module1.face_area(face);
            return true;
        }

        /// <summary>
        /// Compute the perimeter of a face, the length of all its loops.
        /// </summary>
        /// <returns>The perimeter, or zero for a tag that is not a face</returns>
        public static unsafe double ComputeFacePerimeter(TagIdType faceID)
        {
            FACE* face = (FACE*)FITagUtil.FIGetFaceFromTag(faceID);
            if (null == face)
            {
                return 0.0;
            }
            return Module1.face_perimeter(face);
        }
        #endregion Geometry queries

        #region Topology queries

        /// <summary>
        /// Get the faces that use an edge.
        /// </summary>
        /// <param name="faces">The list the faces are added to</param>
        public static unsafe void GetFacesFromEdge(TagIdType edgeID, ref List<TagIdType> faces)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.edge_get_faces_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &list);
            AddTags(&list, faces);
        }

        /// <summary>
        /// Get the faces of a body.
        /// </summary>
        public static unsafe void GetFacesFromBody(TagIdType bodyID, ref List<TagIdType> faces)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.body_get_faces_((BODY*)FITagUtil.FIGetBodyFromTag(bodyID), &list);
            AddTags(&list, faces);
        }

        /// <summary>
        /// Get the edges of a face's loops.
        /// </summary>
        public static unsafe void GetEdgesFromFace(TagIdType faceID, ref List<TagIdType> edges)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.face_get_edges_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), false, &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the edges of a face, of its external loop only or of all its loops.
        /// </summary>
        public static unsafe void GetAllEdges(TagIdType faceID, ref List<TagIdType> edges, bool externalLoopOnly)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.face_get_edges_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), externalLoopOnly, &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the edges that meet at a vertex.
        /// </summary>
        public static unsafe void GetEdgesFromVertex(TagIdType vertexID, ref List<TagIdType> edges)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.vertex_get_edges_((VERTEX*)FITagUtil.FIGetVertexFromTag(vertexID), &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the chain of free edges connected to a free edge, the edge itself included.
        /// </summary>
        public static unsafe void GetConnectedFreeEdges(TagIdType edgeID, ref List<TagIdType> edges)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.edge_connected_free_edges_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the chain of edges connected to an edge with tangent continuity.
        /// </summary>
        public static unsafe void GetSmoothConnectedEdges(TagIdType edgeID, ref List<TagIdType> edges)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.edge_smooth_connected_edges_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the edges of the inner loop an edge belongs to.
        /// </summary>
        public static unsafe void GetConnectedEdgesBelongInnerLoop(TagIdType edgeID, ref List<TagIdType> edges)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.edge_inner_loop_edges_((EDGE*)FITagUtil.FIGetEdgeFromTag(edgeID), &list);
            AddTags(&list, edges);
        }

        /// <summary>
        /// Get the faces adjacent to a planar face that lie in its plane.
        /// </summary>
        public static unsafe void GetCopanarFacesFromFace(TagIdType faceID, ref List<TagIdType> faces)
        {
            ENTITY_LIST list = new ENTITY_LIST();
            Module1.face_coplanar_faces_((FACE*)FITagUtil.FIGetFaceFromTag(faceID), &list);
            AddTags(&list, faces);
        }

        /// <summary>
        /// Get the body a face belongs to.
        /// </summary>
        /// <returns>The tag of the body, or null for a tag that is not a face</returns>
        public static unsafe TagIdType GetBodyFromFace(TagIdType faceID)
        {
            BODY* body = Module1.face_get_body_((FACE*)FITagUtil.FIGetFaceFromTag(faceID));
            if (body != null)
            {
                return FITagUtil.FIGetEntityTag(body);
            }
            return null;
        }

        /// <summary>
        /// Determine whether a body has exactly one face.
        /// </summary>
        public static unsafe bool HasSingleFace(TagIdType bodyID)
        {
            List<TagIdType> faces = new List<TagIdType>();
            GetFacesFromBody(bodyID, ref faces);
            return faces.Count == 1;
        }

        /// <summary>
        /// Make a wire body of a curve, tag it in the database and return the tag of its edge.
        /// </summary>
        public static unsafe TagIdType GetCurveTag(FINameTagDatabase tagDatabase, Curve3d curve)
        {
            BODY* body = Module1._FIMakeWireBody(curve);
            FINameTagManager.TagSatInBody(tagDatabase, new FIBody(body));
            return FITagUtil.FIGetEntityTag(Module1.body_first_edge_(body));
        }

        /// <summary>
        /// Make a sheet body of a rectangle of the plane, tag it in the database and return the tag of its face.
        /// </summary>
        public static unsafe TagIdType MakePlaneTag(FINameTagDatabase tagDatabase, BoundedPlane plane, double width, double height)
        {
            ASM.position root = ToPosition(plane.pointOnPlane);
            ASM.vector normal = new ASM.vector();
            normal.x = plane.normal.x;
            normal.y = plane.normal.y;
            normal.z = plane.normal.z;
            BODY* body = Module1.make_planar_sheet_body_(&root, &normal, width, height);
            FINameTagManager.TagSatInBody(tagDatabase, new FIBody(body));
            return FITagUtil.FIGetEntityTag(Module1.body_first_face_(body));
        }

        /// <summary>
        /// Make an acorn body at a point, tag it in the database and return the tag of its vertex.
        /// </summary>
        public static unsafe TagIdType MakeVertexTag(FINameTagDatabase tagDatabase, Point3d point)
        {
            ASM.position pos = ToPosition(point);
            BODY* body = Module1.make_acorn_body_(&pos);
            FINameTagManager.TagSatInBody(tagDatabase, new FIBody(body));
            return FITagUtil.FIGetEntityTag(Module1.body_first_vertex_(body));
        }

        /// <summary>
        /// Add the tags of the listed entities to a list; entities without a tag are left out.
        /// </summary>
        private static unsafe void AddTags(ENTITY_LIST* list, List<TagIdType> tags)
        {
            int count = Module1.entity_list_count_(list);
            for (int i = 0; i < count; i++)
            {
                TagIdType tag = FITagUtil.FIGetEntityTag(Module1.entity_list_at_(list, i));
                if (tag != null)
                {
                    tags.Add(tag);
                }
            }
        }

        private static ASM.position ToPosition(Point3d point)
        {
            ASM.position pos = new ASM.position();
            pos.x = point.x;
            pos.y = point.y;
            pos.z = point.z;
            return pos;
        }
        #endregion Topology queries
    }
}
