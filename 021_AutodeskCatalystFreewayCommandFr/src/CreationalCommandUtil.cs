/*
 * Static helpers for creational commands, in two groups that share no state. The first group works
 * on selected faces, edges and sketch curves. It tells whether an entity belongs to a sketch body,
 * derives a plane for it, tests whether two selections are coplanar, and tests whether two faces
 * touch. Plane derivation goes through GetPlaneInformationFromFace, which calls
 * GetSketchProfilePlane for sketch faces and otherwise asks FIBodyUtility. The second group walks
 * the component instance tree of a document. It collects unique occurrence paths, filters them by
 * visibility and bodies, groups them by component definition while carrying over an earlier
 * selection, and auto-selects the single profile face in a document.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using System.Linq;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
#endregion

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Has only static methods and no fields, so no call depends on an earlier one.
    /// </summary>
    public class CreationalCommandUtil
    {
        #region Internal Utility methods

        /// <summary>
        /// Returns true only for a Face or Edge whose payload body is a FreewayBody of type Sketch.
        /// Every other entity type, and a null entity, payload or body, gives false.
        /// </summary>
        public static bool IsEntitySketchProfile(Autodesk.Catalyst.Components.Body.Objects.Entity inEntity)
        {
            if (inEntity != null)
            {
                if ((inEntity is Autodesk.Catalyst.Components.Body.Objects.Face) || (inEntity is Autodesk.Catalyst.Components.Body.Objects.Edge))
                {
                    if (inEntity.Payload != null &&
                        inEntity.Payload.Body != null &&
                        (inEntity.Payload.Body as Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayBody).BodyType ==
                        PlugIns.Objects.FreewayBodyType.Sketch)
                    {
                        return true;

                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Uses the Sketch that owns the profile's body and returns that sketch's default world
        /// plane. Returns null when IsEntitySketchProfile rejects the entity, so callers must
        /// handle null.
        /// </summary>
        public static Autodesk.Catalyst.Components.Core.Math.Plane GetSketchProfilePlane(Autodesk.Catalyst.Components.Body.Objects.Entity profile)
        {
            if (IsEntitySketchProfile(profile))
            {
                Sketch parentSketch = profile.Payload.Body.Owner as Sketch;
                Autodesk.Catalyst.Components.Core.Math.Plane returnPlane =
                    SketchCommandData.GetDefaultWorldPlane(parentSketch);
                return returnPlane;
            }
            return null;
        }

        /// <summary>
        /// A sketch-profile face takes its plane from the owning sketch. Any other face is looked
        /// up in FIBodyUtility by faceID, so faceID is only read in that second branch.
        /// </summary>
        public static Autodesk.Catalyst.Components.Core.Math.Plane GetPlaneInformationFromFace(
            Autodesk.Catalyst.Components.Body.Objects.Face selFace, TagIdType faceID)
        {
            Autodesk.Catalyst.Components.Body.Objects.Entity facePatch = selFace;
            Autodesk.Catalyst.Components.Core.Math.Plane retPlane = null;
            if (IsEntitySketchProfile(facePatch))
            {
                retPlane = GetSketchProfilePlane(facePatch);
            }
            else
            {
                TagIdType faceId = faceID;
                BoundedPlane boundedPlane = FIBodyUtility.GetPlaneInfo(faceId);
                // When GetPlaneInfo gives no bounded plane, retPlane stays null and the caller
                // treats the face as having no plane.
                if (boundedPlane != null)
                {
                    retPlane = new Autodesk.Catalyst.Components.Core.Math.Plane(boundedPlane.pointOnPlane,
                                                                                boundedPlane.normal);
                }
            }
            return retPlane;

        }

        /// <summary>
        /// Tests one selection against a known plane. Faces and sketch curves are turned into a
        /// plane and compared whole at the end. Edges are tested directly by their end points and
        /// never set the local plane.
        /// </summary>
        static bool IsSelectionCoplanar(PathedObject tmpSelPO, Autodesk.Catalyst.Components.Core.Math.Plane refPlane)
        {
            // Without a reference plane nothing can be coplanar, so this returns before any
            // geometry is queried.
            if(refPlane ==null){
                return false; 
            }
            bool iscoplanar = false;
            Autodesk.Catalyst.Components.Core.Math.Plane plane = null;
            if (tmpSelPO.Object is Autodesk.Catalyst.Components.Body.Objects.Face)
            {
                var tmpSelFace = tmpSelPO.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                if (tmpSelFace != null && tmpSelFace.HasProviderInformation())
                {
                    var tmpSelfaceP1 = tmpSelFace.ProviderInformation as FreewayProviderInformationForFace;
                    if (tmpSelfaceP1 != null)
                    {
                        plane = GetPlaneInformationFromFace(tmpSelFace, tmpSelfaceP1.mFaceID);
                    }
                }
            }
            else if (tmpSelPO.Object is SketchCurve)
            {
                // The walk up to the owning Sketch is done on a copy made from tmpSelPO, and the
                // sketch's default world plane stands for the curve.
                var tmpSelPOCopy = new PathedObject(tmpSelPO);

                tmpSelPOCopy.PopToFirst(typeof (Sketch));
                Sketch parentSketch = tmpSelPOCopy.Object as Sketch;
                if (parentSketch != null)
                {
                    plane = SketchCommandData.GetDefaultWorldPlane(parentSketch);
                }
            }
            else if (tmpSelPO.Object is Autodesk.Catalyst.Components.Body.Objects.Edge)
            {
                var edge = tmpSelPO.Object as Autodesk.Catalyst.Components.Body.Objects.Edge;
                var tmpSelEdgeP1 =
                    edge.ProviderInformation as FreewayProviderInformationForEdge;

                if (tmpSelEdgeP1 != null)
                {
                    // A straight edge lies in the plane exactly when both of its end points are on
                    // it, so no normal is needed.
                    Boolean isLinear = FIBodyUtility.IsEdgeLinear(tmpSelEdgeP1.mEdgeID);
                    if (isLinear)
                    {
                        iscoplanar = refPlane.isOn(FIBodyUtility.GetEdgeStartPos(tmpSelEdgeP1.mEdgeID)) && refPlane.isOn(FIBodyUtility.GetEdgeEndPos(tmpSelEdgeP1.mEdgeID));
                    }
                    else
                    {
                        // A curved edge counts only if it is planar with a usable normal. Its end
                        // points must lie on refPlane and its normal must be parallel to
                        // refPlane's normal. A non-planar edge, or one with a zero-length normal,
                        // leaves the result false.
                        Vector3d normal = Vector3d.kZeroVec;
                        Boolean isPlanar = FIBodyUtility.IsEdgePlanar(tmpSelEdgeP1.mEdgeID, ref normal);
                        if (isPlanar && !normal.isZeroLength(Tol.defaultTol))
                        {
                            normal.normalize();
                            // Both end points and the parallel normal are required. For a closed
                            // edge such as a full circle, the start and end coincide, so the
                            // normal carries most of the test.
                            if (refPlane.isOn(FIBodyUtility.GetEdgeStartPos(tmpSelEdgeP1.mEdgeID)) && refPlane.isOn(FIBodyUtility.GetEdgeEndPos(tmpSelEdgeP1.mEdgeID))&& normal.isParallelTo(refPlane.normal,Tol.defaultTol))
                            {
                                iscoplanar = true;
                                
                            }
                        }

                    }

                }
            }
            // Reached with a non-null plane only for faces and sketch curves. Their plane must be
            // coplanar with refPlane within the default tolerance.
            if (plane != null && plane.isCoplanarTo(refPlane, Tol.defaultTol))
            {
                iscoplanar = true;
            }
            return iscoplanar;
        }
        


        /// <summary>
        /// Tells whether tmpSelPO is coplanar with refEntityPO. When plane is already known it is
        /// the only reference. Otherwise a reference plane is derived from refEntityPO. A straight
        /// reference edge gives no plane, so the roles are swapped: a plane is derived from
        /// tmpSelPO and refEntityPO is tested against it.
        /// </summary>
        public static bool IsSelectionCoplanar(PathedObject refEntityPO, PathedObject tmpSelPO,ref Autodesk.Catalyst.Components.Core.Math.Plane plane)
        {
            bool iscoplanar = false;
            // A caller that already holds the reference plane skips all derivation from
            // refEntityPO.
            if (plane != null)
            {
                iscoplanar = IsSelectionCoplanar(tmpSelPO, plane);
                return iscoplanar;
            }
            Autodesk.Catalyst.Components.Core.Math.Plane refPlane = null;
            bool found = false;
            
            {
                // A face with provider information takes its plane from
                // GetPlaneInformationFromFace. Without that information refPlane stays null and
                // the check at the end returns false.
                if (refEntityPO.Object is Autodesk.Catalyst.Components.Body.Objects.Face)
                {
                    Autodesk.Catalyst.Components.Body.Objects.Face selFace = null;

                    selFace = refEntityPO.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                    if (selFace != null && selFace.HasProviderInformation())
                    {
                        var selfaceP1 = selFace.ProviderInformation as FreewayProviderInformationForFace;
                        if (selfaceP1 != null)
                        {
                            refPlane = GetPlaneInformationFromFace(selFace, selfaceP1.mFaceID);
                        }
                    }
                }
                else if (refEntityPO.Object is SketchCurve)
                {
                    var selPOCopy = new PathedObject(refEntityPO);
                    selPOCopy.PopToFirst(typeof (Sketch));
                    Sketch parentSketch = selPOCopy.Object as Sketch;
                    if (parentSketch != null)
                    {
                        refPlane = SketchCommandData.GetDefaultWorldPlane(parentSketch);
                    }
                }
                else if (refEntityPO.Object is Autodesk.Catalyst.Components.Body.Objects.Edge)
                {
                    // isCircular holds the result of IsEdgeLinear. A true value marks the
                    // reference edge as giving no plane of its own, which is recorded in found.
                    bool isCircular = false;
                    var selEdge = refEntityPO.Object as Autodesk.Catalyst.Components.Body.Objects.Edge;

                    var selEdgeP1 =
                        selEdge.ProviderInformation as FreewayProviderInformationForEdge;
                    if (selEdgeP1 != null)
                    {
                        isCircular = FIBodyUtility.IsEdgeLinear(selEdgeP1.mEdgeID);
                        if (!isCircular)
                        {
                            Vector3d normal = Vector3d.kZeroVec;
                            Boolean isPlanar = FIBodyUtility.IsEdgePlanar(selEdgeP1.mEdgeID, ref normal);
                            // A curved planar edge gets a plane through its midpoint with the
                            // normalized edge normal. A non-planar curved edge cannot define
                            // coplanarity, so the method returns false.
                            if (isPlanar && !normal.isZeroLength(Tol.defaultTol))
                            {
                                normal.normalize();
                                refPlane = new Autodesk.Catalyst.Components.Core.Math.Plane(
                                    FIBodyUtility.GetEdgeMidPoint(selEdgeP1.mEdgeID), normal);
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            found = true;
                        }

                    }
                    else
                    {
                        // An edge with no Freeway edge provider information cannot be measured, so
                        // the selection is rejected.
                        return false;
                    }
                }
            }
            // Neither a plane nor a straight edge came out of refEntityPO. This covers faces or
            // curves without a plane and any other object type, so there is nothing to compare.
            if (refPlane == null && !found)
            {
                return false;
            }

            // The usual case: tmpSelPO is tested against the plane derived from refEntityPO.
            if (refPlane != null) //non-linear i.e. planar
            {
                iscoplanar = IsSelectionCoplanar(tmpSelPO, refPlane);
                return iscoplanar;
            }
            if (refPlane == null)
            {
                if (found) //found is true for linear or circular edges.
                {
                    //Now we find plane/axis of temporarily selected entity
                    //and check if its coplanar/collinear with with refPlane

                    //reset refPlane to selection obtained now.
                    Autodesk.Catalyst.Components.Core.Math.Plane tmpPlane = null;
                    // The reference is a straight edge. A face or sketch curve in the new
                    // selection supplies tmpPlane, in the same way refPlane was derived above.
                    if (tmpSelPO.Object is Autodesk.Catalyst.Components.Body.Objects.Face)
                    {
                        var tmpSelFace = tmpSelPO.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                        if (tmpSelFace != null && tmpSelFace.HasProviderInformation())
                        {
                            var tmpSelfaceP1 = tmpSelFace.ProviderInformation as FreewayProviderInformationForFace;
                            if (tmpSelfaceP1 != null)
                            {
                                tmpPlane = GetPlaneInformationFromFace(tmpSelFace, tmpSelfaceP1.mFaceID);
                            }
                        }
                    }
                    else if (tmpSelPO.Object is SketchCurve)
                    {
                        var tmpSelPOCopy = new PathedObject(tmpSelPO);
                        tmpSelPOCopy.PopToFirst(typeof (Sketch));
                        Sketch parentSketch = tmpSelPOCopy.Object as Sketch;
                        if (parentSketch != null)
                        {
                            tmpPlane = SketchCommandData.GetDefaultWorldPlane(parentSketch);
                        }
                    }
                    else if (tmpSelPO.Object is Autodesk.Catalyst.Components.Body.Objects.Edge)
                    {
                        bool isCircular = false;
                        var tmpSelEdge = tmpSelPO.Object as Autodesk.Catalyst.Components.Body.Objects.Edge;
                        var tmpSelEdgeP1 =
                            tmpSelEdge.ProviderInformation as FreewayProviderInformationForEdge;


                        if (tmpSelEdgeP1 != null)
                        {
                            // Same split as for the reference edge: when IsEdgeLinear is true the
                            // selection has no plane, and when it is false the edge must be planar
                            // with a nonzero normal.
                            isCircular = FIBodyUtility.IsEdgeLinear(tmpSelEdgeP1.mEdgeID);
                            if (!isCircular)
                            {
                                Vector3d normal = Vector3d.kZeroVec;
                                Boolean isPlanar = FIBodyUtility.IsEdgePlanar(tmpSelEdgeP1.mEdgeID, ref normal);
                                if (isPlanar && !normal.isZeroLength(Tol.defaultTol))
                                {
                                    normal.normalize();
                                    tmpPlane = new Autodesk.Catalyst.Components.Core.Math.Plane(
                                        FIBodyUtility.GetEdgeMidPoint(tmpSelEdgeP1.mEdgeID), normal);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                //if new selection is linear or circular(i.e.have no planar info)
                                //coplanarity is always true.
                                return true;
                            }
                        }
                    }
                    // Roles are reversed here: the straight reference edge is checked against the
                    // plane of the new selection. For example, a reference line whose two end
                    // points lie on the plane of a selected face gives true. A new selection of
                    // any other type leaves tmpPlane null and gives false.
                    if (tmpPlane != null)
                    {
                        iscoplanar = IsSelectionCoplanar(refEntityPO, tmpPlane);
                        return iscoplanar;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return iscoplanar;
        }

        /// <summary>
        /// True only when both objects are faces, each yields a plane, and the planes are coplanar
        /// within the default tolerance. A curved face has no plane, so it always gives false.
        /// </summary>
        public static bool AreFacesCoplanar(PathedObject pathObj1, PathedObject pathObj2)
        {
            bool iscoplanar = false;
            if (pathObj1.Object is Autodesk.Catalyst.Components.Body.Objects.Face
                && pathObj2.Object is Autodesk.Catalyst.Components.Body.Objects.Face)
            {
                var face1 = pathObj1.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                var face2 = pathObj2.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                Autodesk.Catalyst.Components.Core.Math.Plane plane1 = null;
                Autodesk.Catalyst.Components.Core.Math.Plane plane2 = null;
                if (face1 != null && face1.HasProviderInformation())
                {
                    var face1P1 = face1.ProviderInformation as FreewayProviderInformationForFace;
                    if (face1P1 != null)
                    {
                        plane1 = GetPlaneInformationFromFace(face1, face1P1.mFaceID);
                    }
                }
                if (face2 != null && face2.HasProviderInformation())
                {
                    var face2P1 = face2.ProviderInformation as FreewayProviderInformationForFace;
                    if (face2P1 != null)
                    {
                        plane2 = GetPlaneInformationFromFace(face2, face2P1.mFaceID);
                    }
                }
                if (plane1 != null && plane2 != null && plane1.isCoplanarTo(plane2, Tol.defaultTol))
                {
                    iscoplanar = true;
                }
            }
            return iscoplanar;
        }
        /// <summary>
        /// Wraps both pathed objects in FreewayOccurrencePath and compares them with that type's ==
        /// operator. Any exception thrown during the comparison leaves the result false.
        /// </summary>
        public static bool DoPathedObjectBelongToSameCI(PathedObject pObj1, PathedObject pObj2)
        {
            bool samecis = false;
            var pathObj1 = new FreewayOccurrencePath(pObj1);
            var pathObj2 = new FreewayOccurrencePath(pObj2);
            try
            {
                if (pathObj1 == pathObj2)
                {
                    samecis = true;
                }
                else
                {
                    samecis = false;
                }
            }
            catch (Exception e)
            {
                
            }
            return samecis;
        }

        /// <summary>
        /// Two faces count as connected when the measured distance between them is within the
        /// point-equality tolerance. Touching faces qualify, not only faces that share an edge.
        /// </summary>
        public static bool AreFacesConnected(PathedObject pathObj1, PathedObject pathObj2)
        {
            bool isconnected = false;
            if (pathObj1.Object is Autodesk.Catalyst.Components.Body.Objects.Face
                && pathObj2.Object is Autodesk.Catalyst.Components.Body.Objects.Face)
            {
                var face1 = pathObj1.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                var face2 = pathObj2.Object as Autodesk.Catalyst.Components.Body.Objects.Face;
                FreewayProviderInformationForFace facetempP1 = null;
                FreewayProviderInformationForFace newfaceP1 = null;
                // Faces that are not sketch profiles keep the transform built by new
                // Matrix3d(true). A sketch-profile face uses its sketch's Transform, so its
                // distance is measured where the sketch is placed.
                Matrix3d tempTransform = new Matrix3d(true);
                Matrix3d newFaceTransform = new Matrix3d(true);
                if (face1 != null && face1.HasProviderInformation())
                {
                    facetempP1 = face1.ProviderInformation as FreewayProviderInformationForFace;
                    if (IsEntitySketchProfile(face1))
                    {
                        Sketch parentSketch = face1.Payload.Body.Owner as Sketch;
                        tempTransform = parentSketch.Transform;
                    }
                }
                if (face2 != null && face2.HasProviderInformation())
                {
                    newfaceP1 = face2.ProviderInformation as FreewayProviderInformationForFace;
                    if (IsEntitySketchProfile(face2))
                    {
                        Sketch parentSketch = face2.Payload.Body.Owner as Sketch;
                        newFaceTransform = parentSketch.Transform;
                    }
                }
                if (facetempP1 != null && newfaceP1 != null)
                {

                    // Starting at 1e10 means that if GetFaceFaceDistance leaves the value unset,
                    // the tolerance test fails and the faces are reported as not connected.
                    double distance = 1e10;

                    FIBodyUtility.GetFaceFaceDistance(facetempP1.mFaceID, tempTransform, newfaceP1.mFaceID, newFaceTransform,
                        ref distance);
                    // Abs guards against a signed result. For example, a distance of 0 between two
                    // faces sharing an edge passes, while any gap larger than equalPoint fails.
                    if (Math.Abs(distance) < Tol.defaultTol.equalPoint) 
                    {
                        isconnected = true;
                    }
                }
            }
            return isconnected;
        }
        



        #endregion Internal Utility methods

        #region Document, CI, CD related methods

        /// <summary>
        /// Counts the instances that are visible and whose definition holds at least one visible
        /// solid body. It returns true when that count is zero, which includes an empty list.
        /// </summary>
        static public bool NeedNewBodyCreation(List<FreewayOccurrencePath> ciPathList)
        {
            int count = 0;
            {
                foreach (FreewayOccurrencePath path in ciPathList)
                {
                    ComponentInstance declaringInstance = path.Object as ComponentInstance;
                    if(declaringInstance!=null && declaringInstance.Visible)
                    {
                    ComponentDefinition refCd = declaringInstance.Child;
                    if (refCd != null)
                    {
                        var bodyList = refCd.Bodies;
                        // The break stops at the first qualifying body, so each instance adds at
                        // most one to count. Only zero versus non-zero matters.
                        foreach (Body b in bodyList)
                        {
                            // Each body is cast to FreewayBody for IsSolid. Visibility is checked
                            // first, so invisible bodies are never asked.
                            if(b.Visible && (b as FreewayBody).IsSolid())
                            {
                                count++;
                                break;
                            }
                        }
                    }
                    }
                }
            }
            if (count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends to filteredPathList every path whose leaf is visible, whose instance is visible,
        /// and whose definition has at least one visible body. The list is not cleared, so entries
        /// from earlier calls remain.
        /// </summary>
        static public void FilterCIsWithInvisibleBodies(List<FreewayOccurrencePath> ciPathList, ref List<FreewayOccurrencePath> filteredPathList)
        {
            foreach(FreewayOccurrencePath item in ciPathList)
            {
                if(item.IsLeafVisible())
                {
                    ComponentInstance declaringInstance = item.Object as ComponentInstance;
                    if(declaringInstance != null && declaringInstance.Visible)
                    {
                     ComponentDefinition refCd = declaringInstance.Child;
                    if (refCd != null)
                    {
                        var bodyList = refCd.Bodies;
                            int bodyCT = 0;
                            // Only visible bodies are counted; solidity is not checked here,
                            // unlike NeedNewBodyCreation.
                            foreach(Body b in bodyList)
                            {
                                if(b.Visible)
                                {
                                    bodyCT++;
                                }
                            }
                            if (bodyCT > 0)
                            {
                                filteredPathList.Add(item);
                            }
                    }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the root followed by all of its nested instances in depth-first order. Each
        /// instance is then handed to ComponentUtil.RecursivelyFindInstance with the root, a fresh
        /// empty path and the output list gcOccurrenceList.
        /// </summary>
        static void GetRecursivelyPathedInstances(ComponentInstance rootComponentInst,List<FreewayOccurrencePath> gcOccurrenceList)
        {
            var gcComponents = new List<ComponentInstance>
               {
                           rootComponentInst
               };
            GetRecursivelyAllInstances(rootComponentInst, gcComponents);
            foreach (ComponentInstance componentInst in gcComponents)
            {
                var occpath = new FreewayOccurrencePath();
                ComponentUtil.RecursivelyFindInstance(componentInst, rootComponentInst,
                          occpath, gcOccurrenceList);
            }
            return;

        }
        /// <summary>
        /// Adds every instance referenced by the definition of componentInst, descending into each
        /// one right after adding it. An instance referenced from several definitions is added once
        /// per reference.
        /// </summary>
        static void GetRecursivelyAllInstances(ComponentInstance componentInst, List<ComponentInstance> componentInstanceList)
        {
            // A direct cast, so a child that is not a FreewayComponent throws
            // InvalidCastException. A null child skips the walk.
            var componentDef = (FreewayComponent)componentInst.Child;
            if (componentDef != null)
            {
                foreach (ComponentInstance c in componentDef.ReferencedComponentInstances)
                    {
                        componentInstanceList.Add(c);
                        GetRecursivelyAllInstances(c, componentInstanceList);
                    }
            }
            return;
        }

        /// <summary>
        /// Collects occurrence paths of every instance under the active 3D sheet's model and
        /// appends only those not already in uniquePathedCIList. The caller's existing entries also
        /// count as duplicates.
        /// </summary>
        public static void GetUniquePathedComponentInstances(Document doc, List<FreewayOccurrencePath> uniquePathedCIList)
        {
            var uniqueCDReferencedListOfCIs = new Dictionary<ComponentDefinition, List<ComponentInstance>>();

            var activeModelSheet3D = (doc as ModelDocument).ActiveModelSheet as ModelSheet3D;
            // Only a ModelSheet3D has a Model to walk, so any other active sheet leaves the output
            // list untouched.
            if (activeModelSheet3D == null)
            {
                return;
            }
            ComponentDefinition topLevelCD = activeModelSheet3D.Model.ComponentDefinition;
            ComponentInstance rootlevelci = activeModelSheet3D.Model.ComponentInstance;

            var rootCIs = new List<ComponentInstance>();
            rootCIs.Add(rootlevelci);
            uniqueCDReferencedListOfCIs.Add(topLevelCD, rootCIs);
            var gcInstances = new List<FreewayOccurrencePath>();
            GetRecursivelyPathedInstances(rootlevelci, gcInstances);
            foreach (FreewayOccurrencePath gcci in gcInstances)
            {
                bool found = false;
                {
                    foreach (FreewayOccurrencePath path in uniquePathedCIList)
                    {
                        // A duplicate must match both the instance object and its ObjectPath. The
                        // same instance reached along two different paths is kept twice.
                        if (gcci.Object == path.Object &&
                            gcci.ObjectPath == path.ObjectPath)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    uniquePathedCIList.Add(gcci);
                }
            }
            return;
        }

        #endregion Document, CI, CD related methods

        /// <summary>
        /// Returns the first path, in list order, whose instance's definition has any body at all,
        /// visible or not. Returns null when no entry qualifies or the list is empty.
        /// </summary>
        public static FreewayOccurrencePath FindInstanceWithAtLeastOneBody(List<FreewayOccurrencePath> uniquePathedCIList)
        {
            for (int i = 0; i < uniquePathedCIList.Count; i++)
            {
                var ogPath = uniquePathedCIList[i];
                var inst = ogPath.Object as ComponentInstance;
                if(inst!=null)
                {
                    var cd = inst.Child;
                    if (cd.Bodies.Count > 0)
                    {
                        return uniquePathedCIList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Groups the paths by the pair of definition and ObjectPath. It then copies each previous
        /// selection from InputlistCDRefCIsStruct onto the matching new group, and finally empties
        /// the input list.
        /// </summary>
        public static void CreateUniqueCDReferencedStructure(List<FreewayOccurrencePath> uniquePathedCIs, List<UniqueCDReferencedCIsStruct> InputlistCDRefCIsStruct,
                                                       List<UniqueCDReferencedCIsStruct> OutPutListCDRefCIsStruct)
        {
            var cdlist = new List<ComponentDefinition>();
            var cdOGPathIndexmap = new List<List<FreewayOccurrencePath>>();
            foreach (FreewayOccurrencePath item in uniquePathedCIs)
            {
                var cd = (item.Object as ComponentInstance).Child;

                // Groups are stored as parallel lists: cdlist[i] owns cdOGPathIndexmap[i], and the
                // first path of each group is its key for ObjectPath.
                if (!cdlist.Contains(cd))
                {
                    cdlist.Add(cd);
                    var listcimap = new List<FreewayOccurrencePath>();
                    listcimap.Add(item);
                    cdOGPathIndexmap.Add(listcimap);
                }
                else
                {
                    bool found = false;
                    // One definition may own several groups, so every index holding cd is tried.
                    // For example, instances A1 and A2 under one parent share a group, while A3 of
                    // the same definition under another parent starts a second entry for cd.
                    for (int ind = 0; ind < cdlist.Count; ind++)
                    {
                        if (cd == cdlist[ind])
                        {
                            var tmpciList = cdOGPathIndexmap[ind];
                            var testpath = tmpciList[0];
                            if (item.ObjectPath == testpath.ObjectPath)
                            {
                                tmpciList.Add(item);
                                found = true;
                                break;
                            }
                            
                        }
                    }
                    if (!found)
                    {
                        cdlist.Add(cd);
                        var listcimap = new List<FreewayOccurrencePath>();
                        listcimap.Add(item);
                        cdOGPathIndexmap.Add(listcimap);
                    }
                }
            }
            {

                for (int dfltind = 0; dfltind < cdlist.Count; dfltind++)
                {
                    var refCDCIStruct = new UniqueCDReferencedCIsStruct(cdlist[dfltind], cdOGPathIndexmap[dfltind]);
                    OutPutListCDRefCIsStruct.Add(refCDCIStruct);
                }

                // For each new group, the first old group with the same definition and the same
                // first ObjectPath supplies the previous selection. The break stops after that
                // match.
                foreach (var refcdStruct in OutPutListCDRefCIsStruct)
                {
                    if (InputlistCDRefCIsStruct.Count > 0)
                    {
                        foreach (var refLstCDStruct in InputlistCDRefCIsStruct)
                        {
                            if (refcdStruct.ComponentDefinition == refLstCDStruct.ComponentDefinition)
                            {
                                if (refcdStruct.ComponentInstances[0].ObjectPath ==
                                    refLstCDStruct.ComponentInstances[0].ObjectPath)
                                {
                                    FreewayOccurrencePath defaultPathedSelInst =
                                        refLstCDStruct.ComponentInstances[refLstCDStruct.mSelectedComponentIndex];
                                    // The old selected path is looked up in the new group with
                                    // IndexOf. If it is gone, the selection falls back to index 0
                                    // with no default instance; otherwise the old index is
                                    // remapped and the default instance is carried over.
                                    int indexCI = refcdStruct.ComponentInstances.IndexOf(defaultPathedSelInst);
                                    if (indexCI < 0)
                                    {
                                        refcdStruct.mSelectedComponentIndex = 0;
                                        refcdStruct.DefaultSelectedInstance = null;
                                        break;
                                        
                                    }
                                    else
                                    {
                                        refcdStruct.mSelectedComponentIndex = indexCI;
                                        refcdStruct.DefaultSelectedInstance =
                                            refLstCDStruct.DefaultSelectedInstance;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }
                // The input list is emptied after use, so the previous state passed in is consumed
                // by this call.
                InputlistCDRefCIsStruct.Clear();

            }

        }

        /// <summary>
        /// Selects a profile automatically only when the document's profile search reports exactly
        /// one result and that profile body has exactly one face.
        /// </summary>
        public static void AutoSelectProfile(FreewayDocument fdoc)
        {

            if (fdoc != null)
            {
                List<Body> docProfileList = new List<Body>();
                List<FreewayOccurrencePath> docProfilestPaths = new List<FreewayOccurrencePath>();

                int nosokFound = 0;
                // The count and both lists come back through ref parameters. docProfileList[0] and
                // docProfilestPaths[0] are read only when the count is 1.
                ComponentUtil.RecursivelyCollectAllDocumentProfiles(fdoc, ref nosokFound, ref docProfileList, ref docProfilestPaths, true);
                if (nosokFound == 1)
                {
                    var selbody = docProfileList[0];
                    if(selbody.Faces.Count==1)
                    {
                    Face face = null;
                    // The loop keeps the last face it visits. Because the count was checked to be
                    // 1, that is the body's only face.
                    foreach (Face fc in selbody.Faces)
                    {
                        face = fc;
                    }
                    {
                        // The profile's stored path is turned into a scene path that ends at the
                        // face, and that path is what goes into the document's selection set.
                        PathedObject foccPath = FreewayOccurrencePath.ConvertProfileToScenePath(docProfilestPaths[0], face);
                        fdoc.SelectionSet.Add(foccPath);
                    }
                    }
                }

            }
        }
    

}
}
