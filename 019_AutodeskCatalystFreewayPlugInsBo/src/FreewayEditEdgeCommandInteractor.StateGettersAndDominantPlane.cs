/*
 * Part of the EditEdge interactor that fetches the command's states by id, refreshes the
 * curve-network and grab-handle displays from the current request, builds quad display geometry,
 * and tracks the dominant plane used to constrain edits. The getters return null when a state is
 * missing or has another type, so callers check before use. The dominant-plane methods act only
 * when the edit-input mode option selects the dominant plane. Each of them calls SetConstrainPlane
 * and then CreateRelevantPlaneNode, and records the new plane in mDominatePlane and refreshes the
 * triad only when node creation succeeds. DeleteRelevantPlaneNode removes that node and clears the
 * stored plane.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.Components;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
#endregion

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    ///   Interactor for EditEdge command
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        #region Command states getter

        /// <summary>
        /// Looks the state up as a SelectionCommandState and then casts it with as, so the result
        /// is null both when the id is not registered and when the stored state is not a
        /// GlyphableSelectionCommandStateRbC.
        /// </summary>
        private GlyphableSelectionCommandStateRbC GetPlaneSelectionState()
        {
            return GetCommandState<SelectionCommandState>(IDS_EDIT_EDGE_PLANE_SEL_STATE) as GlyphableSelectionCommandStateRbC;
        }

        private GlyphableSelectionCommandStateRbC GetG2EdgeSelectionState()
        {
            return GetCommandState<SelectionCommandState>(IDS_EDIT_EDGE_G2MERGE_STATE) as GlyphableSelectionCommandStateRbC;
        }

        /// <summary>
        /// Manipulator state holding the grab handles of the edited edge; the twin state below
        /// holds those of the mirrored twin edge, and UpdateGrabHandles fills both.
        /// </summary>
        private PointManipulatorsCommandState GetPointManipCommandState()
        {
            return GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
        }

        private PointManipulatorsCommandState GetTwinPointManipCommandState()
        {
            return GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
        }

        private AliasCurveNetworkCommandState GetCurveNetworkState()
        {
            return GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
        }

        private CurveEvaluationCommandState GetCurveEvalCommandState()
        {
            return GetCommandState<CurveEvaluationCommandState>(IDS_EDIT_EDGE_CURVE_EVALUATION_STATE);
        }

        private GlyphableOptionCommandState GetEditInputModeCommandState()
        {
            return GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE);
        }

        private GlyphableOptionCommandState GetCurvePointTypeCommandState()
        {
            return GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_CURVE_POINT_TYPE_STATE);
        }

        private GlyphableOptionCommandState GetG2MergeOptionCommandState()
        {
            return GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_G2MERGE_OPTIONSTATE);
        }

        /// <summary>
        /// Unlike the other getters, this one takes no id: it scans mCommandStates in order and
        /// returns the first TransformationCommandState it finds, or null if there is none.
        /// </summary>
        private TransformationCommandState GetTransformationCommandState()
        {
            foreach (FreewayCommandState state in mCommandStates)
            {
                if (state is TransformationCommandState)
                {
                    return state as TransformationCommandState;
                }
            }
            return null;
        }

        private GlyphableToggleOptionCommandState GetTriadSwitchCommandState()
        {
            return GetCommandState<GlyphableToggleOptionCommandState>(IDS_EDIT_EDGE_TRIAD_SWITCH_STATE);
        }

        private PercentagePosCommandState GetPercentageCommandState()
        {
            return GetCommandState<PercentagePosCommandState>(IDS_EDIT_EDGE_PERCENTAGE_STATE);
        }

        private TriadEditInputPosCommandState GetTriadEditInputPosCommandState()
        {
            return GetCommandState<TriadEditInputPosCommandState>(IDS_EDIT_EDGE_TRIAD_INPUT_STATE);
        }

        private GlyphableToggleOptionCommandState GetStraightenCommandState()
        {
            return GetCommandState<GlyphableToggleOptionCommandState>(IDS_EDIT_EDGE_STRAIGHTEN_STATE);
        }
        #endregion

        #region Input box

        /// <summary>
        /// Hands the screen point and percent on unchanged; does nothing when no percentage state
        /// is registered.
        /// </summary>
        private void ShowPercentInputBox(Point sceenPoint, double percent)
        {
            PercentagePosCommandState state = GetPercentageCommandState();
            if (state != null)
                state.Show( sceenPoint, percent);
        }
        #endregion

        #region Private helper methods
        /// <summary>
        /// To test whether the user have selected anything before entering this command
        /// </summary>
        private bool HasSelectedItemWhenEnterCmd()
        {
            // Only edges count, so a selection holding nothing but other objects gives false; a
            // missing document or selection set also gives false.
            if (Application.ActiveDocument != null && Application.ActiveDocument.SelectionSet != null)
            {
                FreewaySelectionSet selectionSet = Application.ActiveDocument.SelectionSet as FreewaySelectionSet;
                foreach (PathedObject path in selectionSet)
                {
                    // The first Edge found ends the search, so one selected edge among any number
                    // of other objects is enough.
                    Edge edge = path.Object as Edge;
                    if (edge != null)
                        return true;
                }
            }    
            return false;
        }

        /// <summary>
        /// bodyUpdated picks between a full refresh of the network and a per-curve refresh of only
        /// the edges the request reports as changed; either way all curve handles are rebuilt at
        /// the end. Exceptions thrown anywhere in the block are caught and discarded, so the caller
        /// carries on.
        /// </summary>
        private void UpdateCurveNetwork(bool bodyUpdated)
        {
            try
            {
                AliasCurveNetworkCommandState editState = GetCurveNetworkState();
                if (editState != null)
                {
                    // The controller is set again on every call, before any refresh, so the state
                    // works against the request's current controller.
                    editState.SetCurveNetController((FICurveNetController)mRequest.GetCurveNetController());
                    if (bodyUpdated)
                        editState.OnBodyUpdated();
                    else
                    {
                        List<TagIdType> curveIds = null;
                        // curveIds starts as null and a null result is treated as no changed
                        // curves, so only the handles are updated.
                        mRequest.GetChangedEdges(ref curveIds);
                        if (curveIds != null)
                        {
                            foreach (TagIdType tagId in curveIds)
                            {
                                editState.OnCurveChanged(tagId);
                            }
                        }
                    }
                    editState.UpdateAllCurveHandles();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing unless the request data is move-point data. For each edge it maps the
        /// stored id through mSelEntsTracker to its current id, asks the request for the edge's
        /// points and their states, transforms the points by mXformMat and passes both arrays to
        /// the matching manipulator state.
        /// </summary>
        private void UpdateGrabHandles()
        {
            // update grab handles
            FIEditEdgeMovePointRequestData data = mEditEdgeRequestData as FIEditEdgeMovePointRequestData;
            if (data == null) return;
            ValueType[] Points = null;
            int[] PointsState = null;
            TagIdType editEdge = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            // When the request returns false, the edited edge's handles are left as they were.
            if (mRequest.GetEdgePoints(editEdge, ref Points, ref PointsState))
            {
                // transform to ucs
                Transform(Points, mXformMat);

                PointManipulatorsCommandState cmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                cmdState.UpdateGrabHandles(Points, PointsState);
            }

            // Resetting the refs makes the twin query start empty, so points of the edited edge
            // can never be passed to the twin manipulators.
            Points = null;
            PointsState = null;
            // Twin handles are updated only when mMirrorType is 0 and a twin edge id is set.
            if (mMirrorType == 0 &&
                mTwinEditEdgeId != null)
            {
                TagIdType editTwinEdge = mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId);
                if (mRequest.GetEdgePoints(editTwinEdge, ref Points, ref PointsState))
                {
                    // transform to ucs
                    Transform(Points, mXformMat);

                    PointManipulatorsCommandState cmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
                    cmdState.UpdateGrabHandles(Points, PointsState);
                }
            }
        }
        #endregion

        #region Helper functions
        /// <summary>
        ///   Create a quadrilateral from four points, lifted along the normal.
        /// </summary>
        public static Geometry CreateGeometry(IStorageProvider node, double lift, Point3d p1, Point3d p2, Point3d p3, Point3d p4, Vector3d normal, bool bReversed)
        {
            // vLift is the normal scaled to length lift: for normal (0,0,2) and lift 0.5, vLift is
            // (0,0,0.5) and every corner moves up 0.5 along z. The unnormalized normal itself is
            // still what goes into the vertex normals.
            Vector3d normalRev = -normal;
            Vector3d vLift = normal;
            vLift.normalize();
            vLift *= lift;

            p1 = p1 + vLift;
            p2 = p2 + vLift;
            p3 = p3 + vLift;
            p4 = p4 + vLift;

            // The reversed branch lists the corners in the opposite order and uses the negated
            // normal, so winding and shading flip together.
            if (!bReversed)
            {
                // the four quadrilateral vertices are p1, p2, p3, p4
                Triangles triangles = new Triangles(node, TriangleFormat.ePositionNormal);
                // Twelve floats give four vertices of three coordinates each, narrowed from double
                // to float.
                triangles.Positions = new float[]{(float)p1.x, (float)p1.y, (float)p1.z,
                                            (float)p2.x, (float)p2.y, (float)p2.z,
                                            (float)p3.x, (float)p3.y, (float)p3.z,
                                            (float)p4.x, (float)p4.y, (float)p4.z};

                // Every vertex gets the same normal, so the quad shades as one flat face.
                triangles.Normals = new float[]{(float)normal.x, (float)normal.y, (float)normal.z,
                                                (float)normal.x, (float)normal.y, (float)normal.z,
                                                (float)normal.x, (float)normal.y, (float)normal.z,
                                                (float)normal.x, (float)normal.y, (float)normal.z};

                // set the primitive count
                triangles.PrimitiveCount = 2;

                // set the index to each point
                triangles.Indices = new Int32[]{ 0, 1, 2,
                                                 3, 0 };

                return triangles;
            }
            else
            {
                // the four quadrilateral vertices are p4, p3, p2, p1
                Triangles triangles = new Triangles(node, TriangleFormat.ePositionNormal);
                triangles.Positions = new float[]{(float)p4.x, (float)p4.y, (float)p4.z,
                                            (float)p3.x, (float)p3.y, (float)p3.z,
                                            (float)p2.x, (float)p2.y, (float)p2.z,
                                            (float)p1.x, (float)p1.y, (float)p1.z};

                triangles.Normals = new float[]{(float)normalRev.x, (float)normalRev.y, (float)normalRev.z,
                                                (float)normalRev.x, (float)normalRev.y, (float)normalRev.z,
                                                (float)normalRev.x, (float)normalRev.y, (float)normalRev.z,
                                                (float)normalRev.x, (float)normalRev.y, (float)normalRev.z};

                // set the primitive count
                triangles.PrimitiveCount = 2;

                // set the index to each point
                triangles.Indices = new Int32[]{ 0, 1, 2,
                                                 3, 0 };

                return triangles;
            }
        }

        /// <summary>
        ///   Create a boundary which consists of four points
        /// </summary>
        public static Geometry CreateBoundary(IStorageProvider node, Point3d p1, Point3d p2, Point3d p3, Point3d p4)
        {
            // Unlike CreateGeometry, no lift is applied, so the outline lies exactly on the four
            // given points.
            Lines lines = new Lines(node, LineFormat.ePosition);
            lines.Positions = new float[]{(float)p1.x, (float)p1.y, (float)p1.z,
                                          (float)p2.x, (float)p2.y, (float)p2.z,
                                          (float)p3.x, (float)p3.y, (float)p3.z,
                                          (float)p4.x, (float)p4.y, (float)p4.z};
            lines.PrimitiveCount = 4;
            // Five indices for four primitives end on index 0, so the last segment goes from p4
            // back to p1 and closes the loop.
            lines.Indices = new Int32[]{ 0, 1, 2, 3, 0 };
            return lines;
        }

        /// <summary>
        /// Returns whether the face contains only a (circular) curve in its boundary.
        /// </summary>
        /// <param name="faceId">The face to test.</param>
        /// <param name="circ">The circular edge segment, if any.</param>
        private static bool IsFaceACircularDisc(TagIdType faceId, out CircArc3d circ)
        {
            // circ stays null on every false return.
            circ = null;

            List<TagIdType> edges = new List<TagIdType>();
            FIBodyUtility.GetAllEdges(faceId, ref edges, false);
            // A disc face is bounded by exactly one edge; a face with zero edges or with two or
            // more is rejected.
            if (edges.Count != 1)
                return false;

            if (FIBodyUtility.IsEdgeCircular(edges[0]))
            {
                // Because of the as cast, circ can still be null after a true return when the
                // segment is not a CircArc3d.
                circ = FIBodyUtility.GetEdgeSegment(edges[0]) as CircArc3d;
                return true;
            }

            return false;
        }

        private bool IsInDominatePlaneMode()
        {
            GlyphableOptionCommandState curState = GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE);
            // True only when the edit-input mode state exists and its selected option equals the
            // dominant-plane resource string.
            return (curState != null && curState.SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE);
        }

        /// <summary>
        /// Steps from the current mDominatePlane to the next default plane and accepts it only when
        /// it is a FreewayWorkPlane. The constraint plane is set and mEditEdgeRequestData cleared
        /// before the node is built, so both happen even when node creation fails. mDominatePlane
        /// and the triad change only on success.
        /// </summary>
        private void SwitchToNextDefaultDominatePlane()
        {
            if (IsInDominatePlaneMode() == false)
                return;

            PathedObject newDominatePlane = CommandsUtil.GetNextDefaultDominatePlane(mDominatePlane);
            if (newDominatePlane != null &&
                newDominatePlane.Object is FreewayWorkPlane)
            {
                FreewayWorkPlane workPlane = newDominatePlane.Object as FreewayWorkPlane;
                BoundedPlane plane = workPlane.Location;
                SetConstrainPlane(plane);

                mEditEdgeRequestData = null;
                // create new one for current dominate plane
                if (CreateRelevantPlaneNode(plane))
                {
                    mDominatePlane = newDominatePlane;
                    RefreshTriad();
                }
            }
        }

        /// <summary>
        /// Reads the current dominant plane and returns early when it is the stored one, unless
        /// forceUpdate is true. When no usable plane is found, nothing changes and the existing
        /// plane node is kept.
        /// </summary>
        private void UpdateDominatePlane(bool forceUpdate)
        {
            if (IsInDominatePlaneMode() == false)
                return;

            BoundedPlane plane = null;
            PathedObject curDominatePlane = CommandsUtil.GetDominatePlane(null);
            if (null != curDominatePlane)
            {
                if (mDominatePlane != null && mDominatePlane == curDominatePlane &&
                    !forceUpdate)
                    return;

                // A face is used only when its surface is a Plane or FIBodyUtility reports it
                // planar by either check; its plane is then rebuilt from the face id. A non-planar
                // face leaves plane null.
                if (curDominatePlane.Object is Face)
                {
                    Face face = (Face)curDominatePlane.Object;
                    FreewayProviderInformationForFace faceInfo = face.ProviderInformation as FreewayProviderInformationForFace;
                    Plane geoPlane = face.Surface as Plane;

                    if (((geoPlane != null) ||
                        (FIBodyUtility.IsFacePlanar(faceInfo.mFaceID)) || FIBodyUtility.IsFacePlanarBS3(faceInfo.mFaceID)))
                    {
                        plane = FIBodyUtility.GetPlaneInfo(faceInfo.mFaceID);
                    }

                }
                else if (curDominatePlane.Object is FreewayWorkPlane)
                {
                    // A work plane supplies its bounded plane directly through Location.
                    FreewayWorkPlane plane2 = (FreewayWorkPlane)curDominatePlane.Object;
                    plane = plane2.Location;
                }
            }

            if (plane != null)
            {
                SetConstrainPlane(plane);
                // As in SwitchToNextDefaultDominatePlane, the constraint is applied first, and the
                // plane is remembered and the triad refreshed only when the node was created.
                if (CreateRelevantPlaneNode(plane))
                {
                    mDominatePlane = curDominatePlane;
                    RefreshTriad();
                }
            }
        }

        /// <summary>
        /// Removes the plane node from the top node of the active model sheet's scene when one
        /// exists.
        /// </summary>
        private void DeleteRelevantPlaneNode()
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (null != mRelevantPlaneNode)
            {
                
                doc.ActiveModelSheet.Scene.TopNode.RemoveNode(mRelevantPlaneNode);
                mRelevantPlaneNode = null;
            }
            // mDominatePlane is cleared even when no node existed, so the next UpdateDominatePlane
            // cannot take its early return and rebuilds the plane.
            mDominatePlane = null;
        }
        #endregion
    }
}
