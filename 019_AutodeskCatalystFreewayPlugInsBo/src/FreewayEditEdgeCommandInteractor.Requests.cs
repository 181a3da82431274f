/*
 * Sends edge-edit requests (move, add or delete point, straighten, split body, G2 merge) to the
 * active document, then brings the on-screen grab handles, curve network, curvature comb and lock
 * nodes back in line with the edited edge. ExecuteRequest runs either a preview pass or a commit
 * pass, and both hand off to PostExecuteRequest, except a committed split. PostExecuteRequest
 * picks a per-operation handler by the runtime type of mEditEdgeRequestData, so that field must
 * still hold the request when it runs; it is cleared only afterwards. Edge points returned by
 * mRequest are mapped through mXformMat for display, while triad data is built through its
 * inverse. The triad region starts and stops the transform modifier and remembers the last active
 * axis between runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst;
using Autodesk.Catalyst.Freeway;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects; 
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu;
using Autodesk.Catalyst.Components.Adorners;
using Adorners = Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;


namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        #region Triad Manipulation

        /// <summary>
        /// Rebuilds the triad at the given display-space position, oriented to the point
        /// manipulator's modifier plane when there is one, and reactivates the axis last used.
        /// </summary>
        private void StartTransformModifier(Point3d currentPosition)
        {
            GlyphableSelectionCommandStateRbC selState = GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_EDIT_EDGE_SEL_STATE);

            FreewaySelectionSet activeSelection = selState.GetSelectionSet() as FreewaySelectionSet;
            // With nothing selected no triad is created and the showing flag is left as it was.
            if (activeSelection.Count == 0 )
                return;

            // Only the first selected item, with its pick information, drives the triad.
            ModelSelection ms = new ModelSelection(new DefaultSelectionContext(), activeSelection[0], activeSelection.GetPickItem(activeSelection[0]));

            DataForTriadModifier dataModifier = new DataForTriadModifier(ms);

            dataModifier.mEnableDimensions = true;
            dataModifier.mEnableInferencing = true;

            dataModifier.m_bAllowReorientation = false;
            dataModifier.m_bHideComponentsWhileDragging = true;
            // All three axis components snap against the current reference planes while dragging.
            dataModifier.mModifierComponentInferenceType[Components.FreewayInterfaces.Names.ModifierIdentification.FreewayTriadAxisXId] = InferenceType.CURRENT_REFERENCE_PLANES;
            dataModifier.mModifierComponentInferenceType[Components.FreewayInterfaces.Names.ModifierIdentification.FreewayTriadAxisYId] = InferenceType.CURRENT_REFERENCE_PLANES;
            dataModifier.mModifierComponentInferenceType[Components.FreewayInterfaces.Names.ModifierIdentification.FreewayTriadAxisZId] = InferenceType.CURRENT_REFERENCE_PLANES;

            // The inverse of mXformMat takes the display-space position and plane vectors back
            // into the space the triad data is built in; every vector below goes through the same
            // matrix.
            Matrix3d xform = mXformMat.GetInverse();

            dataModifier.m_Origin = xform * currentPosition;

            PointManipulatorsCommandState ptManipCmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
            Plane modifierPlane = ptManipCmdState.GetModifierPlane();
            // The plane normal becomes the triad's z axis and a vector perpendicular to it becomes
            // x; y is then z × x, which with x × y = z makes a right-handed frame. All three are
            // renormalised because the matrix may scale them.
            if (modifierPlane != null)
            {
                Vector3d yVect, zVect;
                zVect = (xform * modifierPlane.normal).normal();
                yVect = (xform * modifierPlane.normal.perpVector()).normal();
                dataModifier.m_xVect = yVect;
                dataModifier.m_yVect = zVect.crossProduct(yVect).normal();
                dataModifier.m_zVect = zVect;
            }
            else
            {
                // Without a modifier plane the triad falls back to the world axes.
                dataModifier.m_xVect = new Vector3d(1, 0, 0);
                dataModifier.m_yVect = new Vector3d(0, 1, 0);
                dataModifier.m_zVect = new Vector3d(0, 0, 1);
            }
            dataModifier.m_SelectableComponents = Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.FreewayTriadModifier.ModifierComponentType.All; // selectable in all directions except scale TRI-47337
            dataModifier.m_VisibleModifiers = Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.FreewayTriadModifier.ModifierComponentType.All; 

            // A triad that is already up is deactivated first, so the new data replaces the old
            // instead of stacking on it.
            if (mbTriadShowing)
                GetTransformationCommandState().DeactivateCommandState(false);

            GetTransformationCommandState().SetDataForModifier(dataModifier);
            
            // The first start activates the Z axis; later starts restore the component
            // StopTransformModifier saved.
            if (mLastActiveModifierComponent == null)
                GetTransformationCommandState().ActivateModifierComponent(Components.FreewayInterfaces.Names.ModifierIdentification.FreewayTriadAxisZId);
            else
                GetTransformationCommandState().ActivateModifierComponent(mLastActiveModifierComponent);

            // Setting this marks the triad as up, so StopTransformModifier will tear it down next
            // time.
            TriadShowing = true;
        }

        /// <summary>
        /// Hides the triad, if it is showing, and remembers which axis was active so the next
        /// StartTransformModifier can restore it.
        /// </summary>
        private void StopTransformModifier()
        {
            if (!mbTriadShowing)
                return;

            TransformationCommandState transCmdState = GetTransformationCommandState();
            if (transCmdState != null)
            {
                // The active component is read before deactivation, and a null one does not
                // overwrite the remembered axis.
                if (transCmdState.ActiveModifierComponent() != null)
                    mLastActiveModifierComponent = transCmdState.ActiveModifierComponent();

                transCmdState.DeactivateCommandState(false);

                TriadShowing = false;

                // Redraws the document so the hidden triad disappears at once.
                Document.Draw();
            }
        }

        /// <summary>
        /// Handles a picked point only when the triad switch is on: it shows the numeric position
        /// input beside the point, starts the triad there and hides the percentage input.
        /// </summary>
        private void OnSelectPoint(Point3d selectedPntPosition)
        {
            if (mTriadSwitchOn)
            {
                //triad input position
                ModelDocument md = Application.ActiveDocument as ModelDocument;

                // World to device to screen: the device coordinates are truncated to whole pixels,
                // for example (120.7, 88.2) becomes (120, 88), before conversion to screen space.
                Point2d pt2d = md.DefaultModelWindow.WorldToDevice(selectedPntPosition);
                System.Drawing.Point pt = new System.Drawing.Point((int)(pt2d.x), (int)(pt2d.y));
                System.Drawing.Point triadPos =  md.DefaultModelWindow.MDIChild.PointToScreen(pt);
                // Shifting 55 pixels to the right puts the input box next to the picked point
                // instead of over it.
                triadPos = new System.Drawing.Point(triadPos.X + 55, triadPos.Y);
                TriadEditInputPosCommandState posCmdState = GetTriadEditInputPosCommandState();
               
                if (posCmdState != null)
                {
                    posCmdState.Show(triadPos);
                }
                StartTransformModifier(selectedPntPosition);
                GetPercentageCommandState().Hide();
            }
        }
        
        #endregion
        /// <summary>
        /// Runs the pending edit. A commit (preview false) processes the request already held by
        /// mRequest inside an EditEdgeStepTransaction and then clears the request data. A preview
        /// pass needs both an edited edge and request data; it attaches the data, processes it and
        /// refreshes the graphics.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            #region pre process

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            // Preview is reset on every call; only the move-point preview branch turns it back on.
            mRequest.Preview = false;

            if (!preview)
            {
                // A committed move ends any drag shown by the point manipulators.
                if (mEditingPointManipState != null && mEditEdgeRequestData is FIEditEdgeMovePointRequestData)
                {
                    mEditingPointManipState.Dragging = false;
                }

                mRequest.AddBody(mEditBodyId, mEditBody);

                bool noTransaction = false;

                // A split-body request is the only kind passed to EditEdgeStepTransaction with
                // noTransaction set to true.
                if (mEditEdgeRequestData is FIEditEdgeSplitBodyRequestData)
                {
                    noTransaction = true;
                }

                // The transaction object is not kept; it is built with the document, body, edge
                // and this interactor before the request is processed.
                new EditEdgeStepTransaction(doc, mEditBodyId, mEditEdgeId, this, noTransaction);

                doc.ProcessChangeRequest(mRequest, ref status);

                // A split can replace the edited edge, so its id is refreshed from the tracker.
                // When the tracker has no newer id, the old one is kept.
                if (mEditEdgeRequestData is FIEditEdgeSplitBodyRequestData)
                {
                    TagIdType newId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
                    if (newId != null)
                        mEditEdgeId = newId;
                }
                else
                {
                    // Other commits refresh handles and graphics, then re-highlight the first edge
                    // of the plain edge selection, or of the G2 edge selection if the plain one is
                    // empty.
                    PostExecuteRequest(status);

                    PathedObject edge = null;
                    if (GetEdgeSelectionState().GetSelectionSet().Count > 0)
                    {
                        edge = GetEdgeSelectionState().GetSelectionSet()[0];
                    }
                    else if (GetG2EdgeSelectionState().GetSelectionSet().Count > 0)
                    {
                        edge = GetG2EdgeSelectionState().GetSelectionSet()[0];
                    }
                    if (edge != null)
                        AddAdornersBySeedEdge(Application.ActiveDocument as FreewayDocument, edge, Adorners.HighlightAdornerStyles.EditedEdge);
                }
                //clear request data
                mRequest.SetRequestData(null);
                // Clearing both copies of the request data stops a later call from reapplying it.
                // mNeedChecking asks for a check after every commit.
                mEditEdgeRequestData = null;
                mNeedChecking = true;
            }
            else 
            {
                if (mEditEdgeId != null)
                {
                    if (mEditEdgeRequestData != null)
                    {
                        FIEditEdgeMovePointRequestData dragMoveData = mEditEdgeRequestData as FIEditEdgeMovePointRequestData;
                        // Only a move-point request in its start or update state runs as a real
                        // preview. Any other state, and any other request type, is processed with
                        // Preview false.
                        if (dragMoveData != null && (dragMoveData.mState == EditEdgeMovePointState.kStart || dragMoveData.mState == EditEdgeMovePointState.kUpdateState))
                        {
                            mRequest.Preview = true;
                        }
                        if (dragMoveData != null && mEditingPointManipState != null)
                        {
                            // Manipulators show dragging only during the update state, so a start
                            // or end step leaves them not dragging.
                            mEditingPointManipState.Dragging = (dragMoveData.mState == EditEdgeMovePointState.kUpdateState);
                        }
                        mRequest.AddBody(mEditBodyId, mEditBody);
                        mRequest.SetRequestData(mEditEdgeRequestData);
                       
                        doc.ProcessChangeRequest(mRequest, ref status);
                      
                        // The request is pointed at the edge's current id, since processing can
                        // give the edited edge a new tag id.
                        if (mSelEntsTracker != null && mEditEdgeId != null)
                        {
                            mRequest.UpdateEdge(mSelEntsTracker.GetUpdatedTagId(mEditEdgeId));
                        }
                        PostExecuteRequest(status);
                        //clear request data
                        mRequest.SetRequestData(null);
                        mEditEdgeRequestData = null;
                        // Non-move requests get one more full curve network refresh after their
                        // data is cleared. Moves rely on the refresh in PostExecuteRequest, which
                        // skips the full update while dragging.
                        if (dragMoveData == null)
                        {
                            UpdateCurveNetwork(true);
                        }
                    }
                }
            }
            #endregion pre process
        }

        /// <summary>
        /// Refreshes every display that depends on the edited edge after a request. It picks the
        /// twin manipulator set for symmetry, sets the shape-point mode, refreshes the curve
        /// network, comb, lock nodes and held edges, and then, if no error was reported, runs the
        /// handler for the request type and resyncs the grab handles.
        /// </summary>
        private void PostExecuteRequest(FreewayStatus status)
        {
            PointManipulatorsCommandState ptManipCmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);

            PointManipulatorsCommandState twinPointManipCmdState = null;
            if (mRequest.IsSymmetryOn())
            {
                // With edit-point mirroring the twin edge has its own manipulator state. With
                // control-point mirroring both edges share one state, so twin and primary are the
                // same object, which DeletePointPostExecuteRequest checks for.
                if (mMirrorType == (int)MirrorBehavior.EditPoint)
                {
                    twinPointManipCmdState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
                }
                else if (mMirrorType == (int)MirrorBehavior.ConrolPoint)
                {
                    twinPointManipCmdState = ptManipCmdState;
                }
            }
            bool isMergePostOp = mEditEdgeRequestData is FIEditEdgeG2MergeRequestData;
            if (!isMergePostOp)
            {
                string curvePointOption = GetCurvePointTypeCommandState().SelectedOption;
                // An empty option or the interpolation-point option turns shape-point mode off;
                // any other option turns it on for both manipulator sets. G2 merges leave the mode
                // unchanged.
                if (curvePointOption == "" || curvePointOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_INTERPOLATION_POINT)
                {
                    ptManipCmdState.IsShapePointMode = false;
                    if (twinPointManipCmdState != null)
                    {
                        twinPointManipCmdState.IsShapePointMode = false;
                    }
                }
                else
                {
                    ptManipCmdState.IsShapePointMode = true;
                    if (twinPointManipCmdState != null)
                    {
                        twinPointManipCmdState.IsShapePointMode = true;
                    }
                }
            }

            //when skip preview and dragging, need to check something
            if (mbDragging && mbDragLastStep)
            {
                mbDragLastStep = false;
                mbDragging = false;
            }

            UpdateCurveNetwork(!mbDragging);
            UpdateCurvatureComb(true);
            UpdateLockNodePosition();
            SetHoldEdges();
            
            bool draggMove = false;
            // These refreshes run even when the request failed, but handle bookkeeping is skipped
            // on error.
            if (status.IsError())
                return;
            if (mEditEdgeRequestData != null)
            {
                FIEditEdgeAddPointRequestData addPointRequestData = mEditEdgeRequestData as FIEditEdgeAddPointRequestData;
                // Committed requests other than add-point and G2 merge have their selected handle
                // index corrected against the new point layout, with a tolerance of 1e-05.
                if (!mRequest.Preview && addPointRequestData == null && !isMergePostOp)
                {
                    mSelectedGrabHandleID = this.CorrectEditPointIndex(mSelectedGrabHandleID, 1e-05);
                }
                if (addPointRequestData != null)
                {
                    InsertPointPostExecuteRequest(addPointRequestData, ptManipCmdState, twinPointManipCmdState);
                }
                else if (mEditEdgeRequestData is FIEditEdgeDeletePointRequestData)
                {
                    DeletePointPostExecuteRequest(mEditEdgeRequestData as FIEditEdgeDeletePointRequestData, ptManipCmdState, twinPointManipCmdState);
                }
                else if (mEditEdgeRequestData is FIEditEdgeMovePointRequestData)
                {
                    draggMove = true;
                    DragPointPostExecuteRequest(mEditEdgeRequestData as FIEditEdgeMovePointRequestData, ptManipCmdState, twinPointManipCmdState);
                }
                else if (mEditEdgeRequestData is FIEditEdgeStraightenRequestData)
                {
                    StraightenCurvePostExecuteRequest(ptManipCmdState, twinPointManipCmdState);
                }

                // Returns false when handles had to be rebuilt from the edge points, which changes
                // how the active handle is picked below.
                bool updateSuccessful = UpdateMismatchedPointGrabHandles(ptManipCmdState, twinPointManipCmdState);
                if (addPointRequestData != null && mSelEntsTracker != null)
                {
                    //when add point on symmetry mirror curve, active grabhandle should be updated.
                    mSelectedGrabHandleID = updateSuccessful ? addPointRequestData.mIdxOfNewPointAdded : mEditingPointManipState.LastHandleId - addPointRequestData.mIdxOfNewPointAdded;
                    mEditingPointManipState.ActivateHandle(mSelectedGrabHandleID);
                }
                else if (! mTriadSwitchOn)
                {
                    // With the triad switch off, the previously selected handle is reactivated.
                    // With it on, the triad owns the selection.
                    mEditingPointManipState.ActivateHandle(mSelectedGrabHandleID);
                }
            }

            // Whether straightening is offered is recomputed after every request that gets this
            // far, because edits change the edge's shape.
            StraightenEdgeApplicable = mRequest.CanEdgeBeStraightened();

            if (draggMove)
            {
                // Only move requests get the extra grab-handle update, after the point positions
                // were set by DragPointPostExecuteRequest.
                UpdateGrabHandles();
            }
        }
       
        /// <summary>
        /// Checks whether the manipulator handles still match the edited edge, and the twin edge
        /// under symmetry, by comparing only the first and last handle with the edge's end points
        /// within the default tolerance. On a mismatch it rebuilds all handles from the edge's
        /// points. It returns false only if it reaches its end after a rebuild; every early return
        /// reports true.
        /// </summary>
        private bool UpdateMismatchedPointGrabHandles(PointManipulatorsCommandState ptManipCmdState,
                                                        PointManipulatorsCommandState twinPointManipCmdState)
        {
            // While dragging, handle positions are set point by point elsewhere, so no check is
            // made.
            if (mbDragging)
            {
                return true;
            }
            bool updateSuccessful = true;
            if (ptManipCmdState != null)
            {
                TagIdType newEditEdgeId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
                ValueType[] pointList = null;
                int[] editPointIndex = null;

                // A vanished edge or unreadable points clear the edit graphics instead of
                // rebuilding.
                if (newEditEdgeId == null ||
                    !mRequest.GetEdgePoints(newEditEdgeId, ref pointList, ref editPointIndex))
                {
                    this.CleanGraphicsOnError();
                    return true;
                }
                // Edge points come back untransformed and are mapped through mXformMat before they
                // are compared with display-space handles.
                Transform(pointList, mXformMat);
                Point3d firstGrabHandlePosition = ptManipCmdState.GetFirstGrabHandlePosition();
                Point3d lastGrabHandlePosition = ptManipCmdState.GetLastGrabHandlePosition();
                bool ptsEqual = firstGrabHandlePosition.isEqualTo((Point3d)pointList[0], Tol.defaultTol) &&
                                lastGrabHandlePosition.isEqualTo((Point3d)pointList[pointList.Length - 1], Tol.defaultTol);
                if (!ptsEqual)
                {
                    // Handles are rebuilt wholesale, so counts and indices match the new point
                    // list. UpdateGrabHandleData then refreshes the data kept for them.
                    ptManipCmdState.RemoveAllGrabHandles(false);
                    ptManipCmdState.CreateGrabHandles(pointList, editPointIndex);
                    UpdateGrabHandleData();
                    updateSuccessful = false;
                }
                
                // The twin edge is checked only when symmetry is on and a twin edge is tracked.
                if (mTwinEditEdgeId == null || !mRequest.IsSymmetryOn())
                    return true;

                TagIdType newTwinEditEdgeId = mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId);
                if (twinPointManipCmdState == null || newTwinEditEdgeId == null)
                    return true;

                ValueType[] twinPointList = null;
                int[] selIndex = null;
                if (!mRequest.GetEdgePoints(newTwinEditEdgeId, ref twinPointList, ref selIndex))
                {
                    this.CleanGraphicsOnError();
                    return true;
                }
                Transform(twinPointList, mXformMat);

                firstGrabHandlePosition = twinPointManipCmdState.GetFirstGrabHandlePosition();
                lastGrabHandlePosition = twinPointManipCmdState.GetLastGrabHandlePosition();
                ptsEqual = firstGrabHandlePosition.isEqualTo((Point3d)twinPointList[0], Tol.defaultTol) &&
                               lastGrabHandlePosition.isEqualTo((Point3d)twinPointList[twinPointList.Length - 1], Tol.defaultTol);
                if (!ptsEqual)
                {
                    twinPointManipCmdState.RemoveAllGrabHandles(false);
                    twinPointManipCmdState.CreateGrabHandles(twinPointList, selIndex);
                    UpdateGrabHandleData();
                    updateSuccessful = false;
                }
            }
            return updateSuccessful;
        }
        /// <summary>
        /// Restores the manipulator after a failed request. If the edge's points can no longer be
        /// read, the manipulator and curve network states are deactivated and lock nodes cleared.
        /// Otherwise the handles are rebuilt from the edge's current points, read through
        /// mEditEdgeId as stored.
        /// </summary>
        private void PostRequestErrorHandler(PointManipulatorsCommandState ptManipCmdState, PointManipulatorsCommandState twinPointManipCmdState)
        {
            ValueType[] pointList = null;
            int[] selIndex = null;
            if (!mRequest.GetEdgePoints(mEditEdgeId, ref pointList, ref selIndex))
            {
                ptManipCmdState.DeactivateCommandState(true);
                AliasCurveNetworkCommandState alias = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
                if (alias != null)
                {
                    alias.DeactivateCommandState(true);
                }
                ClearLockNodes();
            }
            else
            {
                ptManipCmdState.RemoveAllGrabHandles(false);
                Transform(pointList, mXformMat);
                ptManipCmdState.CreateGrabHandles(pointList, selIndex);
                UpdateGrabHandleData();
            }

        }
        /// <summary>
        /// Moves handles to match a dragged point when the point count is unchanged, mirroring the
        /// move onto the other edge under symmetry; if the count changed, all handles are
        /// refreshed.
        /// </summary>
        private void DragPointPostExecuteRequest(FIEditEdgeMovePointRequestData reqData, PointManipulatorsCommandState ptManipCmdState, PointManipulatorsCommandState twinPointManipCmdState)
        {
            if (reqData == null)
                return;

            if (!mRequest.IsPointNumChanged())
            {
                // The new position arrives untransformed and is mapped into display space for the
                // handle.
                object updatedPoint = this.mXformMat * (Point3d)reqData.mNewPosition;
                TagIdType twinEdgeId = null;
                ValueType twinNewPosition = new Point3d();
                int twinPointIndex = -1;
                // Each id is taken from the tracker when it has a newer one, otherwise the stored
                // id is used.
                TagIdType editTagId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
                if (editTagId == null)
                    editTagId = mEditEdgeId;
                TagIdType twinEditTagId = mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId);
                if (twinEditTagId == null)
                    twinEditTagId = mTwinEditEdgeId;
                TagIdType attachedEdgeId = mSelEntsTracker.GetUpdatedTagId(reqData.mAttachedEdgeId);
                if (attachedEdgeId == null)
                    attachedEdgeId = reqData.mAttachedEdgeId;
                // The dragged point is on the edited edge: its handle moves, and the mirrored
                // point's handle on the twin set moves to the position GetMirroredPoint reports.
                if (attachedEdgeId == editTagId && editTagId != null)
                {
                    ptManipCmdState.SetGrabhandlePosition(reqData.mEditPointId, (Point3d)updatedPoint);
                    if (twinPointManipCmdState != null)
                    {
                        bool hasMirror = mRequest.GetMirroredPoint(editTagId, reqData.mEditPointId, ref twinEdgeId,
                            ref twinNewPosition, ref twinPointIndex);
                        if (hasMirror)
                        {
                            twinPointManipCmdState.SetGrabhandlePosition(twinPointIndex, mXformMat * (Point3d)twinNewPosition);
                        }
                    }
                }
                else if (attachedEdgeId == twinEditTagId && twinEditTagId != null)
                {
                    twinPointManipCmdState.SetGrabhandlePosition(reqData.mEditPointId, (Point3d)updatedPoint);
                    bool hasMirror = mRequest.GetMirroredPoint(twinEditTagId, reqData.mEditPointId, ref twinEdgeId,
                        ref twinNewPosition, ref twinPointIndex);
                    if (hasMirror)
                    {
                        ptManipCmdState.SetGrabhandlePosition(twinPointIndex, mXformMat * (Point3d)twinNewPosition);
                    }
                }
                else
                {
                    // Edited edge is a G2 edge inside edited surface, need to get all G2 edges in this sequence to highlight
                    if (attachedEdgeId != editTagId && editTagId != null)
                    {
                        List<TagIdType> connectedEdges = new List<TagIdType>();
                        FIAliasUtility.GetG2ContinuousEdges(editTagId, ref connectedEdges);
                        ptManipCmdState.UpdateSelectEdges(connectedEdges);
                    }
                    else if (attachedEdgeId != twinEditTagId && twinEditTagId != null)
                    {
                        List<TagIdType> connectedTwinEdges = new List<TagIdType>();
                        FIAliasUtility.GetG2ContinuousEdges(twinEditTagId, ref connectedTwinEdges);
                        twinPointManipCmdState.UpdateSelectEdges(connectedTwinEdges);
                    }
                }
            }
            else //Number changed
            {
                // Points were added or removed, so index-based updates would be wrong and all
                // handles are rebuilt.
                RefreshGrabHandles();
            }
        }
       
        /// <summary>
        /// Inserts a handle for a newly added point and, under symmetry, one for its mirrored
        /// point. An index of -1 means no point was added and nothing changes.
        /// </summary>
        private void InsertPointPostExecuteRequest(FIEditEdgeAddPointRequestData reqData,
                                                    PointManipulatorsCommandState ptManipCmdState,
                                                    PointManipulatorsCommandState twinPointManipCmdState)
        {
            if (reqData == null || reqData.mIdxOfNewPointAdded == -1)
                return;
            TagIdType twinEdgeId = null;
            ValueType twinNewPointPosition = null;
            int twinPointIndex = -1;
            object updatedPoint = mXformMat * (Point3d)reqData.mNewPointPosition;
            if (mRequest.IsSymmetryOn())
            {
                // With control-point mirroring both points live in one handle set. A mirror at the
                // same index gets only one handle; otherwise the lower index is inserted first, so
                // the higher insert lands at its final position. For example, new index 2 and
                // mirror 6 insert at 2 and then at 6.
                if (mMirrorType == (int)MirrorBehavior.ConrolPoint)
                {
                    bool hasMirror = mRequest.GetMirroredPoint(mSelEntsTracker.GetUpdatedTagId(mEditEdgeId), reqData.mIdxOfNewPointAdded, ref twinEdgeId,
                                                                ref twinNewPointPosition, ref twinPointIndex);
                   if (hasMirror)
                   {
                       if (twinPointIndex == reqData.mIdxOfNewPointAdded)
                       {
                           ptManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
                           
                       }
                       else if (twinPointIndex > reqData.mIdxOfNewPointAdded)
                       {
                           ptManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
                           ptManipCmdState.InsertGrabHandle(mXformMat * (Point3d)twinNewPointPosition, twinPointIndex);
                       }
                       else
                       {
                           ptManipCmdState.InsertGrabHandle(mXformMat * (Point3d)twinNewPointPosition, twinPointIndex);
                           ptManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
                       }
                       
                   }
                }
                else if (mEditEdgeId != null && reqData.mEdgeId == mSelEntsTracker.GetUpdatedTagId(mEditEdgeId))
                {
                    ptManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
                    if (twinPointManipCmdState != null)
                    {
                        bool hasMirror = mRequest.GetMirroredPoint(mSelEntsTracker.GetUpdatedTagId(mEditEdgeId), reqData.mIdxOfNewPointAdded, ref twinEdgeId,
                                                                    ref twinNewPointPosition, ref twinPointIndex);
                        if (hasMirror)
                        {
                            twinPointManipCmdState.InsertGrabHandle(mXformMat * (Point3d)twinNewPointPosition, twinPointIndex);
                        }
                    }
                } 
                else if (mTwinEditEdgeId != null && reqData.mEdgeId == mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId))
                {
                    twinPointManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
                    if (ptManipCmdState != null)
                    {
                        bool hasMirror = mRequest.GetMirroredPoint(mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId), reqData.mIdxOfNewPointAdded, ref twinEdgeId, ref twinNewPointPosition, ref twinPointIndex);
                        if (hasMirror)
                        {
                            ptManipCmdState.InsertGrabHandle(mXformMat * (Point3d)twinNewPointPosition, twinPointIndex);
                        }
                    }
                }
            }
            else
            {
                // Without symmetry only the primary set gets the new handle.
                ptManipCmdState.InsertGrabHandle((Point3d)updatedPoint, reqData.mIdxOfNewPointAdded);
            }
        }

        /// <summary>
        /// Removes the handles of deleted points. An index of -1 means that point, or its twin, was
        /// not deleted.
        /// </summary>
        private void DeletePointPostExecuteRequest(FIEditEdgeDeletePointRequestData reqData,
                                                    PointManipulatorsCommandState ptManipCmdState,
                                                    PointManipulatorsCommandState twinPointManipCmdState)
        {
            if (reqData == null)
                return;
            // Separate handle sets, or no twin set, are updated one by one. A shared set, as with
            // control-point mirroring, gets both removals in one call with a list of indices.
            if (ptManipCmdState != twinPointManipCmdState)
            {
                if (reqData.mIdxOfPointToBeDeleted != -1 )
                    ptManipCmdState.RemoveGrabHandle(reqData.mIdxOfPointToBeDeleted);
                if (twinPointManipCmdState != null && reqData.mIdxOfTwinPointToBeDeleted != -1)
                    twinPointManipCmdState.RemoveGrabHandle(reqData.mIdxOfTwinPointToBeDeleted);
            }
            else
            {
                List<int> removedIds = new List<int>();
                if (reqData.mIdxOfPointToBeDeleted != -1 )
                    removedIds.Add(reqData.mIdxOfPointToBeDeleted);
                if (reqData.mIdxOfTwinPointToBeDeleted != -1)
                    removedIds.Add(reqData.mIdxOfTwinPointToBeDeleted);

                ptManipCmdState.RemoveGrabHandles(removedIds);
            } 
        }

        /// <summary>
        /// Rebuilds the handles after straightening, which can change the point layout. Handle 0 is
        /// reactivated if it was selected before; otherwise handle 1 is. The triad is then
        /// refreshed to follow the active handle.
        /// </summary>
        private void StraightenCurvePostExecuteRequest(PointManipulatorsCommandState ptManipCmdState, PointManipulatorsCommandState twinPointManipCmdState)
        {
            int origSelectedGrabHandleID = mSelectedGrabHandleID;
            RefreshGrabHandles();
            UpdateCurveNetwork(true);
            
            if (origSelectedGrabHandleID == 0)
                ptManipCmdState.ActivateHandle(0);
            else 
                ptManipCmdState.ActivateHandle(1);

            RefreshTriad();
        }
    }
}
