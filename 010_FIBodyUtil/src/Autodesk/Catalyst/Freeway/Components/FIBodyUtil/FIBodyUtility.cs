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
    }
}
