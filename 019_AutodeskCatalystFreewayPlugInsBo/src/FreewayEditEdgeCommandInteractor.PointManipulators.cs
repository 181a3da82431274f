/*
 * Handles the point-manipulation side of edge editing. Selecting an edge rebuilds its grab
 * handles, curve handles, curvature display, mirror plane and twin-edge handles. Each add, delete,
 * drag or straighten of a handle is wrapped in an edit-edge request data object, passed to
 * mRequest through SetRequestData and committed with CommitStep. The handlers share state through
 * fields such as mEditEdgeId, mTwinEditEdgeId, mMirrorType, mXformMat and mEditEdgeRequestData.
 * Edge points are transformed by mXformMat before handles are built, and handle positions are
 * multiplied by its inverse before being sent back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using FreewayObjects = Autodesk.Catalyst.Freeway.PlugIns.Objects;
using SelectOther = Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        /// <summary>
        /// Delete all grab handles, Create proper grab handles for selected latest edge ID
        /// </summary>
        private void RefreshGrabHandles()
        {
            // Clear current grab handles
            var ptManipCmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
            // Existing handles are cleared first so the recreated set matches only the edge's
            // current points.
            ptManipCmdState.RemoveAllGrabHandles(false);

            // Prepare new grab handles
            ValueType[] edgePoints = null;
            int[] edgePointsId = null;
            // The tracker maps the stored id to the edge's current id, since the tag can differ
            // after a committed edit; mEditEdgeId itself is left unchanged here.
            var latestEditEdgeId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            if (mRequest.GetEdgePoints(latestEditEdgeId, ref edgePoints, ref edgePointsId))
            {
                // Transform rewrites the point array in place into display space, so the handles
                // are created at transformed positions.
                Transform(edgePoints, mXformMat);
                StraightenEdgeApplicable = mRequest.CanEdgeBeStraightened();
                ptManipCmdState.CreateGrabHandles(edgePoints, edgePointsId);

                // The G2-continuous edge list is recollected only when the tracked id differs from
                // the stored one; otherwise the existing selection list is kept.
                if (latestEditEdgeId != mEditEdgeId)
                {
                    var g2Edges = new List<TagIdType>();
                    FIAliasUtility.GetG2ContinuousEdges(latestEditEdgeId, ref g2Edges);
                    ptManipCmdState.UpdateSelectEdges(g2Edges);
                }
            }

            // Prepare twin edge new grab handles
            if (mRequest.IsSymmetryOn() && mMirrorType == (int)AliasValues.MirrorType.kMirrorTypeSymmetric && mTwinEditEdgeId != default(TagIdType))
            {
                // Twin handles are rebuilt only when symmetry is on, the mirror type is symmetric
                // and a twin id is set; the arrays are reset before being reused for the twin
                // lookup.
                edgePoints = null;
                edgePointsId = null;

                // Clear current grab handles
                var tPtManipCmdState = GetTwinPointManipCommandState();
                tPtManipCmdState.RemoveAllGrabHandles(false);

                // Prepare new grab handles
                var latestTwinEditEdge = mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId);
                if (mRequest.GetEdgePoints(latestTwinEditEdge, ref edgePoints, ref edgePointsId))
                {
                    Transform(edgePoints, mXformMat);
                    tPtManipCmdState.CreateGrabHandles(edgePoints, edgePointsId);
                }

                // This id check is outside the GetEdgePoints branch, so the twin's selected-edge
                // list is refreshed even when no twin points are returned.
                if (latestTwinEditEdge != mTwinEditEdgeId)
                {
                    var g2Edges = new List<TagIdType>();
                    FIAliasUtility.GetG2ContinuousEdges(latestTwinEditEdge, ref g2Edges);
                    tPtManipCmdState.UpdateSelectEdges(g2Edges);
                }
            }
        }

        private void ShowMirrorPlane()
        {
            // The mirror plane is drawn only when the active document is a FreewayDocument and
            // mRequest reports a plane.
            var active_document = Application.ActiveDocument as FreewayDocument;
            if (mRequest.HasMirrorPlane() && active_document != null && active_document != null)
            {
                var top_grp = active_document.ActiveModelSheet.Scene.TopNode;
                Point3d originPt = default(Point3d);
                Vector3d normalVec = default(Vector3d);
                Vector3d vecUVec = default(Vector3d);
                Vector3d vecVVec = default(Vector3d);

                // Origin and normal are passed on to the graphics; the U and V vectors are filled
                // by the call but not used here.
                mRequest.GetMirrorPlane(ref originPt, ref normalVec, ref vecUVec, ref vecVVec);
                // A new graphics object replaces the field; OnEdgeSelectionChanged clears any
                // previous one before calling this.
                mMirrorPlane = new MirrorPlaneGraphics(top_grp, active_document.ActiveModelSheet.Scene.View,
                                        mEditBodyId, originPt, normalVec, mXformMat);
                mMirrorPlane.ShowGraphics();
            }
        }

        /// <summary>
        /// The curve handle is looked up by the edge attached to mEditingPointManipState, not by
        /// attachedEdgeId, which is only forwarded to the percentage query; that state must already
        /// be set by OnEdgeSelectionChanged.
        /// </summary>
        private double GetApproximateCurvePercentage(TagIdType attachedEdgeId, Point3d startPnt, Point3d currentPnt, bool needCurveReverse)
        {
            var curveNetworkStatet = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
            var selectionEdgeId = mEditingPointManipState.GetAttachedEdgeId();
            var curveHandle = curveNetworkStatet.GetCurveHandle(selectionEdgeId);
            // A missing handle is added on demand and fetched again.
            if (null == curveHandle)
            {
                curveNetworkStatet.AddCurveHandle(selectionEdgeId);
                curveHandle = curveNetworkStatet.GetCurveHandle(selectionEdgeId);
            }
            if (null != curveHandle)
            {
                return curveHandle.GetApproximatePercentage(attachedEdgeId, startPnt, currentPnt, needCurveReverse);
            }

            // If the handle still cannot be obtained, 0 is returned as the percentage.
            return 0;
        }

        /// <summary>
        /// Edge selection has changed so the active edge needs to be changed as well and the
        /// communication server notified
        /// </summary>
        /// <param name="selEdgeInfo"></param>
        private void OnEdgeSelectionChanged(SelectedEdgeInformation selEdgeInfo)
        {
            // Both command states are fetched up front because handle removal and configuration
            // below touch the main and twin sets together.
            var ptManipCmdState = GetPointManipCommandState();
            var tPtManipCmdState = GetTwinPointManipCommandState();

            // Nothing is rebuilt unless selection info exists and the server has started.
            if (null != selEdgeInfo && mAliasServerStarted)
            {
                if (!IsEdgeValid(selEdgeInfo.mEdge))
                    return;

                // mEditBody is assigned before the null check, so a non-FreewayBody selection
                // leaves the field null when the method returns.
                mEditBody = selEdgeInfo.mBody as FreewayBody;
                if (null == mEditBody)
                    return;

                // Both handle sets are emptied before any new edge data is gathered, so an early
                // return below leaves no stale handles.
                ptManipCmdState.RemoveAllGrabHandles(true);
                tPtManipCmdState.RemoveAllGrabHandles(true);

                // select new edge, un-hold the previous curve, and hold the latest one
                var editController = mRequest.GetCurveNetController();
                if (null == editController)
                    return;
                editController.ClearHoldCurves();

                var currentDoc = Application.ActiveDocument as FreewayDocument;

                // retrieve the command state to pass to the manipulator
                ptManipCmdState.XformMatrix = mXformMat;
                tPtManipCmdState.XformMatrix = mXformMat;

                var curveNetCmdState = GetCurveNetworkState();
                curveNetCmdState.RemoveAllCurveHandles(false);

                var latestEditBody = selEdgeInfo.mBodyId;
                // The body-change flag must be taken before mEditBodyId is overwritten; it later
                // decides whether the mirror plane is rebuilt.
                var bodyChaned = latestEditBody != mEditBodyId;
                // A fresh tracker replaces the previous one, so ids tracked for an earlier
                // selection are no longer mapped by it.
                mSelEntsTracker = new EntitiesTracker(currentDoc);

                mEditEdgeId = selEdgeInfo.mEdgeId;
                mEditBodyId = latestEditBody;
                mRequest.SetEditBody(mEditBody);

                // The twin is looked up here for the newly selected edge;
                // CreateTwinPointManipGrabHandles looks it up again later.
                if (mRequest.IsSymmetryOn() && mRequest.HasMirrorPlane())
                {
                    mRequest.GetMirroredEdge(mEditEdgeId, ref mTwinEditEdgeId, ref mMirrorType);
                }

                // Handle periodic edges
                var bSplitBody = false;
                TagIdType editEdge = null;
                TagIdType twinEditEdge = null;

                // Edges touching periodic faces trigger a split-body commit; both the selected
                // edge and its symmetric twin are checked and tracked.
                if (FIAliasUtility.HasPeriodicFacesConnected(selEdgeInfo.mEdgeId))
                {
                    bSplitBody = true;
                    mSelEntsTracker.CreateTrackInstEnt(selEdgeInfo.mEdgeId);
                    editEdge = selEdgeInfo.mEdgeId;
                }
                // mMirrorType and mTwinEditEdgeId are those set by the lookup above, or left by an
                // earlier selection when that lookup was skipped.
                if (mMirrorType == (int)AliasValues.MirrorType.kMirrorTypeSymmetric &&
                    FIAliasUtility.HasPeriodicFacesConnected(mTwinEditEdgeId))
                {
                    bSplitBody = true;
                    mSelEntsTracker.CreateTrackInstEnt(mTwinEditEdgeId);
                    // Slot order example: if only the twin is periodic it becomes editEdge and
                    // twinEditEdge stays null; if both are, the selected edge is editEdge and the
                    // twin fills twinEditEdge.
                    if (null == editEdge)
                        editEdge = mTwinEditEdgeId;
                    else
                        twinEditEdge = mTwinEditEdgeId;
                }

                if (bSplitBody)
                {
                    // mbEdgeChanged is raised only around this commit and the request data is
                    // cleared right after, so later steps start without a pending request.
                    mEditEdgeRequestData = new FIEditEdgeSplitBodyRequestData(editEdge, twinEditEdge,
                                                                              selEdgeInfo.mBodyId);
                    mRequest.SetRequestData(mEditEdgeRequestData);
                    mbEdgeChanged = true;
                    CommitStep();
                    mEditEdgeRequestData = null;
                    mbEdgeChanged = false;
                }

                // set the editing body's data to the curve network
                var modifierData = new DataForAliasCurveNetworkModifier();
                // The curve network is set as not selectable while edge handles are shown.
                modifierData.mSelectable = false;
                modifierData.CurveNetController = editController;
                curveNetCmdState.XformMatrix = mXformMat;
                curveNetCmdState.SetDataForModifier(modifierData);

                // retrieve the command state object - CurveEvaluationCommandState.
                var curveEvalCmdState = GetCommandState<CurveEvaluationCommandState>(IDS_EDIT_EDGE_CURVE_EVALUATION_STATE);
                // Evaluation components from the previous edge are cleared and the new transform
                // applied before the curvature comb is drawn later.
                curveEvalCmdState.RemoveAllComponents();
                curveEvalCmdState.XformMatrix = mXformMat;

                ///Select the latest edge, which may generate a singularity hidden curve.
                ///This is an optimization which makes it relatively smooth to generate the
                ///singularity hidden curve in the bevel edge's command.
                mRequest.SelectEdge(mEditEdgeId);
                // The camera is updated right after the edge is selected on the request side,
                // before the handles are configured.
                UpdateCameraForController();

                var relatedEdges = new List<TagIdType>();
                // The G2-continuous edges of the selected edge are passed to the point modifier as
                // related edges.
                FIAliasUtility.GetG2ContinuousEdges(mEditEdgeId, ref relatedEdges);
                mActiveComponent = selEdgeInfo.mComponent;
                mRequest.SetFreewayComponent(mActiveComponent);

                // Shape-point mode is on exactly when the curve point type option is the
                // shape-point option; any other option turns it off.
                mRequest.SetShapePointMode(GetCurvePointTypeCommandState().SelectedOption
                    == BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_SHAPE_POINT);
                // The selected edge's curve handle is marked as Selected.
                curveNetCmdState.SetCurveHandleStatus(mEditEdgeId, AliasCurveHandleStatus.Selected, true);

                ValueType[] edgePoints = null;
                int[] edgePointsId = null;

                // Handles are configured only if the edge returns points; otherwise both handle
                // sets stay empty after the removal above.
                if (mRequest.GetEdgePoints(mEditEdgeId, ref edgePoints, ref edgePointsId))
                {
                    Transform(edgePoints, mXformMat);
                    var modData = new DataForPointManipModifier();
                    modData.RelateEdge = currentDoc.GetEntityFromTag(mEditEdgeId) as Edge;
                    modData.RelatedEdgeIds = relatedEdges;
                    modData.HudController = HUDController;
                    modData.mEdgePoints = edgePoints;
                    modData.mEdgePointsId = edgePointsId;
                    //Update straighten EDGE state
                    StraightenEdgeApplicable = mRequest.CanEdgeBeStraightened();

                    // Create grab handles for editing edge
                    ptManipCmdState.CurveNetController = editController;
                    ptManipCmdState.SetDataForModifier(modData);
                    ptManipCmdState.SetAttachedEdgeId(mEditEdgeId);
                    // Twin handles are built after the main state is configured; this call looks
                    // up the mirrored edge again and sets mTwinEditEdgeId and mMirrorType.
                    CreateTwinPointManipGrabHandles(mEditEdgeId, tPtManipCmdState, curveNetCmdState);

                    // set the upper lip to the current editing point of original grab handles
                    ptManipCmdState.PointManipulatorModifier.CurveManipulator.SetDragPointContext(editController);

                    // -1 means no handle was preselected, so the first handle, index 0, is
                    // activated.
                    if (-1 == mPreSelectedGrabHandleID)
                    {
                        ptManipCmdState.ActivateHandle(0);
                    }
                    else
                    {
                        ptManipCmdState.ActivateHandle(mPreSelectedGrabHandleID);
                    }
                    // Remembering this state lets GetApproximateCurvePercentage find the attached
                    // edge later.
                    mEditingPointManipState = ptManipCmdState;

                    var editInputPosCmdState = GetTriadEditInputPosCommandState();
                    if (null != editInputPosCmdState)
                    {
                        editInputPosCmdState.Hide();
                    }

                    // Any running transform triad is stopped and its flags cleared, since it
                    // belonged to the previous selection.
                    StopTransformModifier();
                    TriadEditInputOn = false;
                    TriadShowing = false;
                }

                // The mirror plane is rebuilt only when the body changed with symmetry on, and is
                // shown only for mirror types from kMirrorTypeFirstId up to but not including
                // kMirrorTypeUserDefined.
                if (bodyChaned && mRequest.IsSymmetryOn())
                {
                    if (null != mMirrorPlane)
                    {
                        mMirrorPlane.ClearGraphics();
                        mMirrorPlane = null;
                    }

                    if (mMirrorType >= (int)AliasValues.MirrorType.kMirrorTypeFirstId &&
                        mMirrorType < (int)AliasValues.MirrorType.kMirrorTypeUserDefined)
                        ShowMirrorPlane();
                }

                // Remove Preselect Edge
                if (mPreEditEdgeId != default(TagIdType))
                {
                    // The previously preselected edge's symmetric twin loses its override style,
                    // and the preselect id is cleared so this runs only once.
                    TagIdType twinEdgeId = null;
                    var mirrorType = -1;
                    mRequest.GetMirroredEdge(mPreEditEdgeId, ref twinEdgeId, ref mirrorType);
                    if (mirrorType == (int)AliasValues.MirrorType.kMirrorTypeSymmetric && twinEdgeId != default(TagIdType))
                    {
                        curveNetCmdState.CancelCurveHandleOverrideStyle(twinEdgeId);
                    }
                    mPreEditEdgeId = null;
                }
                // The curve network is redrawn once all handles and styles for the new edge are in
                // place.
                UpdateCurveNetwork(false);

                //update lock state graphics
                if (!mHasEdgeSelectWhenEnterCmd)
                {
                    // Lock graphics are updated only when no edge was selected at command entry.
                    UpdateLockGraphics(mEditEdgeId, mTwinEditEdgeId);
                }

                // The curvature comb is drawn after the evaluation state was reset above.
                DisplayCurvatureComb();

                // The current input mode is reapplied: dominate-plane recomputes the plane, plane
                // mode keeps the chosen plane, and screen mode removes the constraint plane.
                var editInputModeCmdState = GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE);
                if (null != editInputModeCmdState)
                {
                    if (editInputModeCmdState.SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE)
                    {
                        UpdateDominatePlane(true);
                    }
                    else if (editInputModeCmdState.SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE)
                    {
                        //do nothing
                    }
                    else if (editInputModeCmdState.SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_SCREEN)
                    {
                        SetConstrainPlane(null);
                    }
                }

                // The final edge and twin ids are tracked so RefreshGrabHandles can map them to
                // new ids after later commits.
                if (mEditEdgeId != default(TagIdType))
                {
                    mSelEntsTracker.CreateTrackInstEnt(mEditEdgeId);
                }
                if (mTwinEditEdgeId != default(TagIdType))
                {
                    mSelEntsTracker.CreateTrackInstEnt(mTwinEditEdgeId);
                }

                // The direct cast throws InvalidCastException if the G2 state is another type; the
                // G2 selection slot is then enabled and shown.
                var G2State = (SelectionCommandStateRbC)GetG2EdgeSelectionState();
                G2State.Enable = true;
                SelectionPill.SetSlotVisibility(G2State, true);
            }
            // This reset is reached after the main branch or when it is skipped, but the early
            // returns inside the branch bypass it.
            mEditEdgeRequestData = null;
        }

        /// <summary>
        /// Create gripheadle for twin edge. Out put "TwinEdgeID".
        /// </summary>
        private void CreateTwinPointManipGrabHandles(TagIdType edgeId, PointManipulatorsCommandState twinPointManipCmdState,
                                                     AliasCurveNetworkCommandState curveNetworkCmdState)
        {
            // The mirrored edge is written straight into mTwinEditEdgeId and mMirrorType, which is
            // the output the summary refers to; nothing else is built unless the mirror type is
            // symmetric.
            mRequest.GetMirroredEdge(edgeId, ref mTwinEditEdgeId, ref mMirrorType);
            if (mMirrorType == (int)AliasValues.MirrorType.kMirrorTypeSymmetric)
            {
                ValueType[] edgePoints = null;
                int[] edgePointsId = null;
                // The twin points go through the same display transform as the main edge.
                mRequest.GetEdgePoints(mTwinEditEdgeId, ref edgePoints, ref edgePointsId);
                Transform(edgePoints, mXformMat);
                FreewayDocument currentDoc = Application.ActiveDocument as FreewayDocument;
                var twinAliasCmd = currentDoc.GetEntityFromTag(mTwinEditEdgeId);
                var modData = new DataForPointManipModifier();
                modData.RelateEdge = twinAliasCmd as Edge;
                var relatedEdges = new List<TagIdType>();
                // G2-continuous twin edges serve both as the modifier's related edges and as the
                // curve handles added below.
                FIAliasUtility.GetG2ContinuousEdges(mTwinEditEdgeId, ref relatedEdges);
                modData.RelatedEdgeIds = relatedEdges;
                modData.HudController = HUDController;
                modData.mEdgePoints = edgePoints;
                modData.mEdgePointsId = edgePointsId;

                ///Update straighten EDGE state
                StraightenEdgeApplicable = mRequest.CanEdgeBeStraightened();

                // Create grab handles for twin editing edge
                twinPointManipCmdState.CurveNetController = mRequest.GetCurveNetController();
                twinPointManipCmdState.SetDataForModifier(modData);
                twinPointManipCmdState.SetAttachedEdgeId(mTwinEditEdgeId);

                // The twin's curve handles are added and the twin edge is drawn with a fixed RGB
                // colour and weight 2.0 so it stands out from ordinary handles.
                curveNetworkCmdState.AddCurveHandle(relatedEdges);
                curveNetworkCmdState.OverrideCurveHandleDefaultColor(mTwinEditEdgeId, Color.FromArgb(52, 117, 205));
                curveNetworkCmdState.OverrideCurveHandleDefaultWeight(mTwinEditEdgeId, 2.0f);
            }
        }

        /// <summary>
        /// Gets the location on the curve type glyph for the FreewayEditEdgeCommand.
        /// </summary>
        /// <returns></returns>
        public Rectangle GetCuverTypeGlyphBound()
        {
            // Rectangle.Empty is returned when the curve point type state is missing;
            // OnGetCurveTypeStatePos tests for that value.
            var cmdState = GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_CURVE_POINT_TYPE_STATE);
            if (null != cmdState)
            {
                return cmdState.GlyphBounds;
            }
            return Rectangle.Empty;
        }

        private void OnNewPointManipulatorAdded(PointManipulatorsCommandState state,
            PointManipulatorsCommandStateEventArgs args, bool IsAtEndPoint)
        {
            // A point added at an end is identified by its handle id, one added along the curve by
            // its edge id; in both cases the position is mapped back with the inverse transform.
            if (IsAtEndPoint)
            {
                mEditEdgeRequestData = new FIEditEdgeAddPointRequestData(mXformMat.GetInverse() * args.mCurrentPosition,
                                                                         args.mHandleId);
            }
            else
            {
                mEditEdgeRequestData = new FIEditEdgeAddPointRequestData(mXformMat.GetInverse() * args.mCurrentPosition,
                                                                         args.mEdgeId);
            }
            mRequest.SetRequestData(mEditEdgeRequestData);
            // Each added point is committed at once and the edge-changed flag cleared.
            CommitStep();
            mbEdgeChanged = false;
        }

        private void OnPointManipulatorDeleted(PointManipulatorsCommandState state,
            PointManipulatorsCommandStateEventArgs args)
        {
            ValueType[] edgePoints = null;
            int[] edgePointsId = null;

            // The handle id list is re-read from mRequest so the edge's current end handles can be
            // identified.
            if (mRequest.GetEdgePoints(mEditEdgeId, ref edgePoints, ref edgePointsId))
            {
                var startPoint = edgePointsId[0];
                var endPoint = edgePointsId[edgePointsId.Length - 1];
                // End points cannot be deleted: for handle ids [3, 7, 9], deleting 7 commits a
                // delete request while 3 or 9 are ignored.
                if (startPoint != args.mHandleId && endPoint != args.mHandleId)
                {
                    mEditEdgeRequestData = new FIEditEdgeDeletePointRequestData(args.mHandleId, args.mEdgeId);
                    mRequest.SetRequestData(mEditEdgeRequestData);
                    CommitStep();
                    mbEdgeChanged = false;
                }
            }
            // A showing triad is stopped even when no deletion was committed.
            if (mbTriadShowing)
                StopTransformModifier();
        }

        private void OnPointManipulatorPositionChanged(PointManipulatorsCommandState state,
            PointManipulatorsCommandStateEventArgs args)
        {
            // Intermediate drag events use the update flag; Begun and Completed switch it to start
            // and done.
            var flag = EditEdgeMovePointState.kUpdateState;
            if (args.mModificationState == PointManipulatorsCommandStateEventArgs.PointManipulatorState.Begun)
            {
                flag = EditEdgeMovePointState.kStart;
                // Plane mode without a chosen world plane falls back to dominate-plane mode at
                // drag start.
                if ((GetEditInputModeCommandState()).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE &&
                    mWorldPlane == null)
                {
                    (GetEditInputModeCommandState()).SelectedOption = BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE;
                }
                // Record current time
                mbDragging = true;
                mbDragLastStep = false;
                // Time and position are recorded so the next update can estimate drag speed.
                mLastTime = DateTime.Now;
                mLastPosition = args.mCurrentPosition;
            }
            else if (args.mModificationState == PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed)
            {
                mbDragLastStep = true;
                flag = EditEdgeMovePointState.kDone;
            }
            else
            {
                /// Scale Preview Resilution with Modeling View
                var cam = (Document as FreewayDocument).ActiveModelSheet.ActiveCamera;
                var camRatio = cam.Width;
                var currTime = DateTime.Now;
                var span = currTime - mLastTime;
                var deltaDis = (args.mCurrentPosition - mLastPosition).length();
                double speed = 0;
                // A zero tick span skips the division; speed then stays 0 and the resolution is
                // left unchanged.
                if (span.Ticks > 0)
                {
                    speed = deltaDis/span.Ticks;
                }
                if (speed > 0)
                {
                    // Example: width 100 and speed 1e-6 give 2*sqrt(2.5e-6/1e-6) ≈ 3.16, truncated
                    // to 3; faster drags lower the result, and it is clamped to 1..6.
                    var result = 2 * Math.Sqrt(camRatio*2.5e-8/speed);
                    var speedRes = result <= 1 ? 1 : (result >= 6 ? 6 : (int) result);
                    mRequest.SetPreviewResolution(speedRes);
                }
                mLastPosition = args.mCurrentPosition;
                mLastTime = currTime;
            }

            // Every phase sends a move request so the preview follows the drag, but only the
            // Completed phase commits it.
            mEditEdgeRequestData = new FIEditEdgeMovePointRequestData(flag, args.mHandleId,
                              mXformMat.GetInverse() * args.mCurrentPosition, args.mEdgeId);
            mRequest.SetRequestData(mEditEdgeRequestData);
            if (args.mModificationState == PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed)
            {
                CommitStep();
                mbDragStarted = false;
            }
        }

        /// <summary>
        /// Advise and UnAdvise add and remove the same hover handlers, so they must be called in
        /// pairs to avoid duplicate or leftover subscriptions.
        /// </summary>
        private void Advise()
        {
            MouseEvents evt = Application.EventManager.MouseEvents;
            evt.OnMouseEventHoverBegin += mouseEvents_OnMouseHoverBegin;
            evt.OnMouseEventHoverEnd += mouseEvents_OnMouseHoverEnd;
        }

        private void UnAdvise()
        {
            MouseEvents evt = Application.EventManager.MouseEvents;
            evt.OnMouseEventHoverBegin -= mouseEvents_OnMouseHoverBegin;
            evt.OnMouseEventHoverEnd -= mouseEvents_OnMouseHoverEnd;
        }

        private void mouseEvents_OnMouseHoverBegin(MouseEventContext context)
        {
            // Resetting the timestamp on hover changes starts the next speed sample from this
            // moment rather than an older time.
            mLastTime = DateTime.Now;
            return;
        }

        private void mouseEvents_OnMouseHoverEnd(MouseEventContext context)
        {
            // Same reset as the hover-begin handler, so the time between hover changes does not
            // lower the measured drag speed.
            mLastTime = DateTime.Now;
            return;
        }

        private void OnCurveStraightened(PointManipulatorsCommandState ptManipCmdState)
        {
            // The straighten request carries no parameters; it is committed at once and the
            // preview is temporarily disabled afterwards.
            mEditEdgeRequestData = new FIEditEdgeStraightenRequestData();
            mRequest.SetRequestData(mEditEdgeRequestData);
            CommitStep();
            mbEdgeChanged = false;
            TemporaryDisablePreview = true;
        }

        private void OnGetCurveTypeStatePos(PointManipulatorsCommandState ptManipCmdState)
        {
            var glyphBound = GetCuverTypeGlyphBound();
            // The glyph position is updated only when the bounds lookup found a state.
            if (glyphBound != Rectangle.Empty)
            {
                ptManipCmdState.CurveTypeGlyphLeftTopPoint = new Point(glyphBound.Left, glyphBound.Top);
            }
        }

        private void OnEditInputModeChanged(OptionsCommandState optCmdState)
        {
            var selectedOption = optCmdState.SelectedOption;
            // Each mode change sets the switch flag and the next state id before activating that
            // selection state; dominate-plane and screen modes go to edge selection, plane mode to
            // plane selection.
            if (selectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE)
            {
                HidePlaneSelMarker();
                UpdateDominatePlane(false);
                mbSwitchToNextState = true;
                mNextStateId = GetEdgeSelectionState().UniqueIdentifier;
                GetEdgeSelectionState().ActivateNextSelectionState();
            }
            else if (selectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_SCREEN)
            {
                // Screen mode clears the world plane, the constraint plane and any pending request
                // data, removes plane graphics and refreshes the triad.
                mWorldPlane = null;
                HidePlaneSelMarker();
                SetConstrainPlane(null);
                mEditEdgeRequestData = null;
                DeleteRelevantPlaneNode();
                RefreshTriad();

                mbSwitchToNextState = true;
                mNextStateId = GetEdgeSelectionState().UniqueIdentifier;
                GetEdgeSelectionState().ActivateNextSelectionState();
            }
            else if (selectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE)
            {
                // Plane mode resets the world plane and shows the plane marker so a new plane can
                // be picked.
                mWorldPlane = default(BoundedPlane);
                ShowPlaneSelMarker();
                DeleteRelevantPlaneNode();

                mbSwitchToNextState = true;
                mNextStateId = GetPlaneSelectionState().UniqueIdentifier;
                GetPlaneSelectionState().ActivateNextSelectionState();
            }
        }
    }
}
