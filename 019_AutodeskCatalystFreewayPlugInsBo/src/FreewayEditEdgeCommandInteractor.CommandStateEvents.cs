/*
 * Turns command-state events from point manipulators, the triad transformation, nested
 * transactions, percentage input and triad text input into edits of the edge being edited, and
 * also reacts to settings, camera and temp-graphics changes. The main handler picks a branch by
 * the runtime type of the event arguments. Triad transformation events are turned back into
 * point-manipulator events, with the point moved through mXformMat, and then go down the same
 * OnPointManipulatorPositionChanged path as a direct drag. Fields such as mEditingPointManipState,
 * mSelectedGrabHandleID, mSelectedPoint, mIsfirstModifying and mHaveModifying carry drag state
 * from one event to the next, so the order of events matters: a Completed rearms the first-modify
 * flag for the next drag. Model edits reach the document by setting request data on mRequest and
 * then either processing the request directly or calling CommitStep.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;

using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Components.Framework.Objects;

using CmPnt = Autodesk.Catalyst.Components.Core.Math.Point3d;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Handles the Spline/Edit Edge command.
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor , IContextPageDisplayer
    {      
        /// <summary>
        /// MovePointManipulatorCommandState changed command state event handler.
        /// </summary>
        /// <param name="sender">The event origin.</param>
        /// <param name="cmdEventArgs">The event arguments.</param>
        protected override void OnOtherCommandStateEventInvoked(object sender, CommandStateEventArgs cmdEventArgs)
        {
            // Each recognised argument type is handled in its own block that ends in a return, so
            // one block at most runs per event. Argument types that match no block fall through to
            // the end and change nothing.
            PointManipulatorsCommandStateEventArgs eventArgs = cmdEventArgs as PointManipulatorsCommandStateEventArgs;
            if (eventArgs != null)
            {
                PointManipulatorsCommandState editingPointManipState = sender as PointManipulatorsCommandState;
                if (editingPointManipState == null) return;

                ModelDocument modelDoc = Application.ActiveDocument as ModelDocument;
                if (modelDoc != null)
                {
                    // The camera projection is compared with the cached mOldIsOrthoMode. Only when
                    // the projection actually switches are the controller camera and the lock node
                    // positions refreshed, so repeated events in the same projection do no extra
                    // work.
                    bool isCurrentOrthoMode = modelDoc.ActiveModelSheet.ActiveCamera.Projection == CameraProjection.Orthographic;
                    if (mOldIsOrthoMode != isCurrentOrthoMode)
                    {
                        mOldIsOrthoMode = isCurrentOrthoMode;
                        UpdateCameraForController();
                        UpdateLockNodePosition();
                    }
                }
                switch (eventArgs.mModificationState)
                {
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointAdded:
                        {
                            // The manipulator state that raised the event is stored here. Later
                            // triad transformation events build their synthetic point events
                            // against this stored state rather than against the sender.
                            mEditingPointManipState = editingPointManipState;
                            mbEdgeChanged = true;
                            OnNewPointManipulatorAdded(editingPointManipState, eventArgs, false);

                            // The triad is started at the new point only when the triad switch is
                            // on and the percentage input is not active, so it does not appear
                            // while a percentage is being typed.
                            if (mTriadSwitchOn && !GetPercentageCommandState().Active)
                            {
                                StartTransformModifier(eventArgs.mCurrentPosition);

                            }
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointDeleted:
                        {
                            mbEdgeChanged = true;
                            OnPointManipulatorDeleted(editingPointManipState, eventArgs);
                        }
                        break;
                    // Begun, Modifiying and Completed all set mbDragStarted and forward to the
                    // same position-change handler. Begun also hides the glyphs, but only when no
                    // triad is showing.
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.Begun:
                        {
                            mbDragStarted = true;
                            OnPointManipulatorPositionChanged(editingPointManipState, eventArgs);
                            if (!mbTriadShowing)
                            {
                                HideGlyphs();
                            }
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.Modifiying:
                        {
                            mbDragStarted = true;
                            OnPointManipulatorPositionChanged(editingPointManipState, eventArgs);
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed:
                        {
                            mbDragStarted = true;
                            OnPointManipulatorPositionChanged(editingPointManipState, eventArgs);
                            if (!mbTriadShowing)
                            {
                                // At the end of a plain drag, with no triad showing, the glyph is
                                // moved to the final position so it sits on the released point.
                                UpdateGlyphPosition(eventArgs.mCurrentPosition);
                            }
                            break;
                        }
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.ShowCurPntPercent:
                        {
                            // This flag marks that a point is being inserted. The rest of this
                            // case only runs while the curve-network selection state is active.
                            this.m_bInsertingPoint = true;
                            AliasCurveNetworkCommandState theState = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
                            if (theState.Active)
                            {
                                // When the triad is on screen it is stopped and the
                                // point-manipulator modifier is reactivated, so that the
                                // manipulator and not the triad receives the insertion input.
                                if (mTriadSwitchOn && mbTriadShowing)
                                {
                                    StopTransformModifier();
                                    editingPointManipState.ActivateModifier();
                                }

                                TagIdType aliasUid = eventArgs.mEdgeId;
                                // The approximate percentage along the edge is worked out from the
                                // start and current positions. The edge direction is reversed
                                // first when the request reports that this curve needs reversing.
                                double percentage = GetApproximateCurvePercentage(aliasUid, eventArgs.mStartPosition, eventArgs.mCurrentPosition, mRequest.NeedCurveReverse(aliasUid));
                                Point2d position = ((ModelDocument)base.Document).DefaultModelWindow.WorldToDevice(eventArgs.mCurrentPosition);
                                // The device coordinates are truncated to whole pixels and then
                                // turned into screen coordinates through the MDI child window. For
                                // example, device (120.7, 45.2) becomes client (120, 45) before
                                // PointToScreen offsets it by the window's screen origin.
                                System.Drawing.Point drawingPosition = new System.Drawing.Point((int)position.x, (int)position.y);
                                System.Drawing.Point screenPos = ((Window)((ModelDocument)base.Document).DefaultModelWindow).MDIChild.PointToScreen(drawingPosition);
                            
                                ShowPercentInputBox(screenPos, percentage);

                                if (mTriadSwitchOn)
                                {
                                    HideGlyphs();
                                }

                                // The three selection prompts are emptied while the percentage box
                                // is shown. HideCurPntPercent restores them from resources.
                                GetEdgeSelectionState().Prompt = string.Empty;
                                GetG2EdgeSelectionState().Prompt = string.Empty;
                                GetPlaneSelectionState().Prompt = string.Empty;
                            }
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.HideCurPntPercent:
                        {
                            // Hiding the percentage box ends the insertion and puts the three
                            // selection prompts back.
                            m_bInsertingPoint = false;
                            PercentagePosCommandState state = GetPercentageCommandState();
                            if (state != null)
                            {
                                state.Hide();
                            }
                            GetEdgeSelectionState().Prompt = Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_SELECT_EDGE_PROMPT;
                            GetG2EdgeSelectionState().Prompt = Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_SEL_PROMPT;
                            GetPlaneSelectionState().Prompt = Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_SELECT_PLANE_PROMPT;

                            // If the triad switch is on but no triad is showing, the selected
                            // handle index is snapped again with a 1e-05 tolerance and the triad
                            // is restarted at that handle. A handle position equal to the origin
                            // within Tol.defaultTol is treated as no position, and the triad then
                            // stays off.
                            if (mTriadSwitchOn && !mbTriadShowing)
                            {
                                mSelectedGrabHandleID = CorrectEditPointIndex(mSelectedGrabHandleID, 1e-05);

                                CmPnt grabHandlePoint = mEditingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);

                                if (!grabHandlePoint.isEqualTo(CmPnt.kOrigin, Tol.defaultTol))
                                {
                                    StartTransformModifier(grabHandlePoint);
                                    UpdateGlyphPosition(grabHandlePoint);
                                }
                            }
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.StartTransform:
                        {
                            // The handle and point are recorded before the triad starts.
                            // Transformation events read mSelectedPoint and mSelectedGrabHandleID
                            // to compute where the handle has moved.
                            mSelectedGrabHandleID = eventArgs.mHandleId;
                            mSelectedPoint = eventArgs.mCurrentPosition;

                            StartTransformModifier(eventArgs.mCurrentPosition);
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.StopTransform:
                        {
                            StopTransformModifier();
                            // The origin and -1 act as "nothing selected" values.
                            // ResumeTransformModifier checks for -1, and other paths compare
                            // positions against the origin.
                            mSelectedPoint = CmPnt.kOrigin;
                            mSelectedGrabHandleID = -1;
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.SelecetPoint:
                        {
                            // Selecting a point stores the state, the point and the handle, runs
                            // OnSelectPoint, and then moves the glyph. PointActivated below does
                            // the same but leaves out OnSelectPoint.
                            mEditingPointManipState = editingPointManipState;
                            mSelectedPoint = eventArgs.mCurrentPosition;
                            mSelectedGrabHandleID = eventArgs.mHandleId;

                            OnSelectPoint(eventArgs.mCurrentPosition);
                            UpdateGlyphPosition(eventArgs.mCurrentPosition);
                        }
                        break;
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointActivated:
                        {
                            mEditingPointManipState = editingPointManipState;
                            mSelectedGrabHandleID = eventArgs.mHandleId;
                            mSelectedPoint = eventArgs.mCurrentPosition;
                            UpdateGlyphPosition(eventArgs.mCurrentPosition);
                        }
                        break;
                    default:
                        {
                            // Any other manipulator state drops the pending request data, so stale
                            // data from an earlier step is not reused.
                            mEditEdgeRequestData = null;
                            break;
                        }
                }
                return;
            }

            TransformationCommandStateEventArgs transitionCmdEvent = cmdEventArgs as TransformationCommandStateEventArgs;
            if (transitionCmdEvent != null)
            {
                GetTransformationCommandState();
                // pntNpc starts as the selected point mapped by the inverse of mXformMat. Later it
                // is mapped by mXformMat times the relative movement, which applies the triad
                // movement in mXformMat's frame. Worked example: with mXformMat as the identity
                // and a movement of (0,0,5), a selected point (1,2,3) becomes (1,2,8).
                Autodesk.Catalyst.Components.Core.Math.Matrix3d commandStateMat = mXformMat * GetTransformationCommandState().RelativeMovementTransformation;
                CmPnt pntNpc = mXformMat.GetInverse() * mSelectedPoint;
                bool bNeedSendMessage = false;

                // When the triad's typed input is changing, the move goes straight to
                // MovePointForEditChanging instead of producing synthetic manipulator events.
                bool bIsInputEditChanging = GetTransformationCommandState().IsInputEditChanging();
                switch (transitionCmdEvent.mModificationState)
                {
                    case TransformationCommandStateEventArgs.TransformationState.Modifiying:
                        {
                            if (!bIsInputEditChanging)
                            {
                                // The first Modifiying of a drag does not move anything. It sends
                                // a Begun event at the unmoved selected point, clears the flag and
                                // hides the triad text box. Completed sets the flag again for the
                                // next drag.
                                if (mIsfirstModifying)
                                {
                                    //the first start position

                                    eventArgs = new PointManipulatorsCommandStateEventArgs(
                                        PointManipulatorsCommandStateEventArgs.PointManipulatorState.Begun,
                                        mSelectedGrabHandleID, mSelectedPoint, mEditingPointManipState.GetAttachedEdgeId());

                                    mIsfirstModifying = false;
                                    bNeedSendMessage = true;

                                    //Reset the triad edit text box.
                                    TriadEditInputPosCommandState triadInputPosCmdState = GetTriadEditInputPosCommandState();
                                    if (triadInputPosCmdState != null)
                                    {
                                        triadInputPosCmdState.Hide();
                                    }
                                    TriadEditInputOn = false;
                                    
                                }
                                else
                                {
                                    pntNpc = commandStateMat * pntNpc;
                                    // A later Modifiying is sent only when the movement changes
                                    // something. An identity matrix, or a result equal to the
                                    // selected point within tolerance, clears the request data and
                                    // sends nothing.
                                    if (commandStateMat.isIdentity() || mSelectedPoint.isEqualTo(pntNpc, Tol.defaultTol))
                                    {
                                        mEditEdgeRequestData = null;
                                    }
                                    else
                                    {
                                        eventArgs = new PointManipulatorsCommandStateEventArgs(
                                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.Modifiying,
                                            mSelectedGrabHandleID, pntNpc, mEditingPointManipState.GetAttachedEdgeId());

                                        bNeedSendMessage = true;
                                        // This flag records that real movement happened during the
                                        // drag. The Completed handling below reads it to tell a
                                        // drag apart from a bare press and release.
                                        mHaveModifying = true;//Since someone restart the modifiy.
                                    }
                                }
                            }
                            else
                            {
                                pntNpc = commandStateMat * pntNpc;
                                MovePointForEditChanging(pntNpc, mEditingPointManipState);
                            }
                        }
                        break;
                    case TransformationCommandStateEventArgs.TransformationState.Completed:
                        {
                            if (!bIsInputEditChanging)
                            {
                                {
                                    // Completed sends the transformed end point as a Completed
                                    // event and rearms mIsfirstModifying, so the next triad drag
                                    // again begins with a Begun.
                                    pntNpc = commandStateMat * pntNpc;
                                    eventArgs = new PointManipulatorsCommandStateEventArgs(
                                        PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed,
                                        mSelectedGrabHandleID, pntNpc, mEditingPointManipState.GetAttachedEdgeId());

                                    mIsfirstModifying = true;

                                    bNeedSendMessage = true;
                                }
                            }
                            else
                            {
                                mEditEdgeRequestData = null;
                            }
                            break;
                        }
                    case TransformationCommandStateEventArgs.TransformationState.ActiveModifierComponentChanged:
                        {
                            // Only a non-null active component is remembered. A change to no
                            // component therefore leaves the last known component in place.
                            if (GetTransformationCommandState().ActiveModifierComponent() != null)
                            {
                                mLastActiveModifierComponent = GetTransformationCommandState().ActiveModifierComponent();
                            }
                        }
                        break;
                    default:
                        mEditEdgeRequestData = null;
                        break;
                }
                // Synthetic events are forwarded only when one was built and typed input is not in
                // progress. The typed-input path has already edited the model through
                // MovePointForEditChanging.
                if (bNeedSendMessage && !bIsInputEditChanging)
                {
                    // A Completed with no moving Modifiying in between is a click without
                    // movement. The handle is snapped again and the triad restarted at its real
                    // position, and the early return skips OnPointManipulatorPositionChanged, so
                    // the edge gets no Completed edit.
                    if (TransformationCommandStateEventArgs.TransformationState.Completed == transitionCmdEvent.mModificationState && !mHaveModifying)
                    {
                        //We only have start and finish messages without moving in end position changing.
                        mbDragStarted = true;
                        // Of the transformation states, only Completed builds a Completed event
                        // here. The inner check confirms that the event about to be used matches
                        // that state.
                        if (eventArgs.mModificationState == PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed)//defensive code
                        {
                            mSelectedGrabHandleID = CorrectEditPointIndex(mSelectedGrabHandleID, 1e-05);

                            CmPnt grabHandlePoint = mEditingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);
                            if (!grabHandlePoint.isEqualTo(CmPnt.kOrigin, Tol.defaultTol))
                            {
                                StartTransformModifier(grabHandlePoint);
                                UpdateGlyphPosition(grabHandlePoint);

                                mSelectedPoint = grabHandlePoint;
                            }
                        }

                        return;
                    }

                    if (TransformationCommandStateEventArgs.TransformationState.Completed == transitionCmdEvent.mModificationState)
                    {
                        // The movement flag is cleared at the end of each real drag, so the next
                        // drag's Completed is judged on its own movement.
                        mHaveModifying = false;
                    }

                    mbDragStarted = true;
                    // The attached edge id is captured before the change. Comparing it afterwards
                    // shows whether the position change left the manipulator attached to a
                    // different edge id.
                    TagIdType oldEdgeID = mEditingPointManipState.GetAttachedEdgeId();
                    OnPointManipulatorPositionChanged(mEditingPointManipState, eventArgs);

                    if (eventArgs.mModificationState == PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed)
                    {
                        // When the edge id changed, the triad is moved to the modifier's active
                        // handle, and the handle id is looked up from that point. If that position
                        // is the origin, the stored handle is reused when the point count is
                        // unchanged; otherwise the triad is stopped. A missing modifier also stops
                        // the triad.
                        if (oldEdgeID != mEditingPointManipState.GetAttachedEdgeId())
                        {
                            if (mEditingPointManipState.PointManipulatorModifier != null)
                            {
                                CmPnt selectedPoint = mEditingPointManipState.PointManipulatorModifier.GetActiveHandlePosition;

                                if (!selectedPoint.isEqualTo(CmPnt.kOrigin, Tol.defaultTol))
                                {
                                    mSelectedGrabHandleID = mEditingPointManipState.GetHandleIdByPoint(selectedPoint);
                                    mSelectedPoint = selectedPoint;
                                    StartTransformModifier(selectedPoint);
                                }
                                else
                                {
                                    if (!mRequest.IsPointNumChanged())
                                    {
                                        //Fix some problems in undo and delete point . 
                                        mSelectedPoint = mEditingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);
                                        StartTransformModifier(mSelectedPoint);
                                    }
                                    else
                                    {
                                        StopTransformModifier();
                                    }
                                }
                            }
                            else
                            {
                                StopTransformModifier();
                            }
                        }
                        else
                        {
                            // On the same edge, the triad is restarted only when the handle's
                            // actual position differs from the requested point. The triad then
                            // follows wherever the handle ended up after the edit.
                            CmPnt point = mEditingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);

                            if (!pntNpc.isEqualTo(point, Tol.defaultTol))
                            {
                                StartTransformModifier(point);
                            }
                        }
                    }
                }

                return;
            }

            NestedTransactionCommandStateEventArgs transactionCmdState = cmdEventArgs as NestedTransactionCommandStateEventArgs;
            if (transactionCmdState != null)
            {
                // Nested transaction events are consumed here with no further action. The internal
                // undo and redo state identifiers are checked by name and also return.
                NestedTransactionState transactionState = sender as NestedTransactionState;

                //When the RemoveAllCurveHandles is called, there will be a extra excute.
                if (IDS_EDIT_EDGE_INTERNAL_TRANSACTION_UNDO_STATE == transactionState.UniqueIdentifier)
                {
                    return;
                }

                if (IDS_EDIT_EDGE_INTERNAL_TRANSACTION_REDO_STATE == transactionState.UniqueIdentifier)
                {
                    return;
                }
                return ;
            }

            PercentagePosCommandStateEventArgs percentageEventArgs = cmdEventArgs as PercentagePosCommandStateEventArgs;
            if (percentageEventArgs != null)
            {
                // A changed value only previews the point, while a committed value adds it. Any
                // other percentage state is ignored.
                if (PercentagePosCommandStateEventArgs.PercentagePosState.ValueChanged == percentageEventArgs.mPercentagePosState)
                {
                    OnPercentageValueChanged(percentageEventArgs.mPercent);
                }
                else if (PercentagePosCommandStateEventArgs.PercentagePosState.ValueCommit == percentageEventArgs.mPercentagePosState)
                {
                    OnPercentageValueCommit(percentageEventArgs.mPercent);
                }
                return ;
            }
            TriadEditInputPosCommandStateEventArgs triadInputEvent = cmdEventArgs as TriadEditInputPosCommandStateEventArgs;
            if (triadInputEvent != null)
            {
                // Only distance changes from the triad text input are acted on. The offset and
                // axis number go to OnTriadInputValueChanged.
                if (TriadEditInputPosCommandStateEventArgs.TriadEditInputPosState.MoveDistanceValueChanged == triadInputEvent.mTriadEditInputPosState)
                {
                    OnTriadInputValueChanged(triadInputEvent.mOffset, triadInputEvent.mWhichAxisOffset);
                }
                return ;
            }           
        }
        
        /// <summary>
        /// Moves the point in two steps for typed triad input. First a kStart request at the
        /// modifier's current handle position is processed right away through the active document.
        /// Then a kDone request at currentPtn is committed through CommitStep. Both points are
        /// mapped by the inverse of mXformMat before being sent. The state is expected to have a
        /// modifier, and the active document is expected to be a FreewayDocument.
        /// </summary>
        private void MovePointForEditChanging(CmPnt currentPtn, PointManipulatorsCommandState pntManipstate)
        {
            PointManipModifier modifier = pntManipstate.PointManipulatorModifier;
            EditEdgeMovePointState state = EditEdgeMovePointState.kStart;

            mEditEdgeRequestData = new FIEditEdgeMovePointRequestData(
                state,
                mSelectedGrabHandleID,
                mXformMat.GetInverse() * modifier.CurrentPosition(mSelectedGrabHandleID),
                modifier.AttachedEdgeId);

            //first change points
            mbDragStarted = true;
            // mbDragging and mbDragLastStep bracket the two steps. mbDragLastStep goes true only
            // after the start step has been processed, and mbDragStarted is cleared after the
            // commit.
            mbDragging = true;
            mbDragLastStep = false;

            mRequest.SetRequestData(mEditEdgeRequestData);
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            FreewayStatus status = new FreewayStatus();
            doc.ProcessChangeRequest(mRequest, ref status);

            mbDragLastStep = true;
            //second finish the change
            state = EditEdgeMovePointState.kDone;

            mEditEdgeRequestData = new FIEditEdgeMovePointRequestData(
                state,
                mSelectedGrabHandleID,
                mXformMat.GetInverse() * currentPtn,
                modifier.AttachedEdgeId);

            mRequest.SetRequestData(mEditEdgeRequestData);
            base.CommitStep();

            mbDragStarted = false;
        }

        /// <summary>
        /// Finds the point at the given percentage along the attached edge with EvalByLength and
        /// maps it through mXformMat. The input box is then moved next to that point on screen, and
        /// the point is shown as a preview manipulator only, so nothing is added to the edge.
        /// </summary>
        private void OnPercentageValueChanged(double value)
        {
            CmPnt newPnt = CmPnt.kOrigin;
            mRequest.EvalByLength( mEditingPointManipState.GetAttachedEdgeId(), value, ref newPnt);
            newPnt = mXformMat * newPnt;
            Point2d eventArgsCurrentPosition = ((ModelDocument)base.Application.ActiveDocument).DefaultModelWindow.WorldToDevice(newPnt);
            System.Drawing.Point drawingPosition = new System.Drawing.Point((int)eventArgsCurrentPosition.x, (int)eventArgsCurrentPosition.y);
            System.Drawing.Point screenPos = ((Window)((ModelDocument)base.Application.ActiveDocument).DefaultModelWindow).MDIChild.PointToScreen(drawingPosition);
            ShowPercentInputBox(screenPos, value);
            mEditingPointManipState.AddPreviewManipulator(newPnt);
        }

        /// <summary>
        /// Uses the same evaluation and screen placement as the preview. Instead of a preview, it
        /// fires the state's add-point event for the evaluated point, which inserts a real point.
        /// </summary>
        private void OnPercentageValueCommit(double value)
        {
            CmPnt newPnt = CmPnt.kOrigin;
            mRequest.EvalByLength(mEditingPointManipState.GetAttachedEdgeId(), value, ref newPnt);
            newPnt = mXformMat * newPnt;
            Point2d eventArgsCurrentPosition = ((ModelDocument)base.Application.ActiveDocument).DefaultModelWindow.WorldToDevice(newPnt);
            System.Drawing.Point drawingPosition = new System.Drawing.Point((int)eventArgsCurrentPosition.x, (int)eventArgsCurrentPosition.y);
            System.Drawing.Point screenPos = ((Window)((ModelDocument)base.Application.ActiveDocument).DefaultModelWindow).MDIChild.PointToScreen(drawingPosition);
            ShowPercentInputBox(screenPos, value);

            mEditingPointManipState.FireCMDStateAddPointEvent(newPnt);
        }

        /// <summary>
        /// Adds the typed offset to one coordinate of the selected point: axis 1 is x, 2 is y and 3
        /// is z. For example, (1,2,3) with axis 2 and 0.5 gives (1,2.5,3). Any other axis number
        /// leaves the coordinates unchanged but still stops the triad and moves the handle.
        /// </summary>
        private void OnTriadInputValueChanged(double value, int whichArix)
        {
            CmPnt newPnt = mSelectedPoint;

            if (1 == whichArix)
            {
                newPnt.x = newPnt.x + value;
            }
            else if (2 == whichArix)
            {
                newPnt.y = newPnt.y + value;
            }
            else if (3 == whichArix)
            {
                newPnt.z = newPnt.z + value;
            }

            StopTransformModifier();
            mEditingPointManipState.MovePoint(mSelectedGrabHandleID, newPnt);
        }

        protected override void OnDeactivateTempGraphics()
        {
            // Leaving temp graphics removes the relevant plane node, and entering them rebuilds
            // the dominant plane without forcing.
            DeleteRelevantPlaneNode();
        }

        protected override void OnActivateTempGraphics()
        {
            UpdateDominatePlane(false);
        }

        /// <summary>
        /// Only acts on BodyModificationSettings. A change in symmetry is pushed into the request
        /// and may split a body, then the mirror plane and twin graphics are added or removed. The
        /// curvature comb, lock graphics and, when allowed, grab handle data are refreshed even
        /// when symmetry did not change.
        /// </summary>
        protected override void OnSettingChanged(FrameworkSettings settings)
        {
            BodyModificationSettings bodyModifySetting = settings as BodyModificationSettings;
            if (bodyModifySetting != null)
            {
                if (mRequest.IsSymmetryOn() != bodyModifySetting.SymmetryEnabled)
                {
                    mRequest.RespectSymmetry(bodyModifySetting.SymmetryEnabled);

                    #region Remove self intersections
                    // Turning symmetry on while an edge is being edited looks up its mirrored
                    // edge. When the reported side is 0 and that edge has periodic faces
                    // connected, a split-body request is committed before symmetry editing goes
                    // on.
                    if ((mEditEdgeId != null) && (bodyModifySetting.SymmetryEnabled))
                    {
                        int side = -1;
                        TagIdType mirrorEdgeId = null;
                        mRequest.GetMirroredEdge(mEditEdgeId, ref mirrorEdgeId, ref side);

                        if ((side == 0) &&
                            (FIAliasUtility.HasPeriodicFacesConnected(mirrorEdgeId)))
                        {
                            mEditEdgeRequestData = new FIEditEdgeSplitBodyRequestData(
                                mirrorEdgeId, null, mEditBodyId);
                            mRequest.SetRequestData(mEditEdgeRequestData);
                            // mbEdgeChanged is set only for the length of this commit, and the
                            // request data is cleared afterwards, so the split is not repeated by
                            // a later step.
                            mbEdgeChanged = true;
                            base.CommitStep();
                            mbEdgeChanged = false;
                            mEditEdgeRequestData = null;

                            // The edited edge is unselected and selected again so the request
                            // picks it up after the split.
                            mRequest.UnselectEdge(mEditEdgeId);
                            mRequest.SelectEdge(mEditEdgeId);
                        }
                    }
                    #endregion Remove self intersections

                    // Turning symmetry off clears the mirror plane graphics, both mirror lock-node
                    // sets and the twin graphics. This only happens when a mirror plane exists, so
                    // turning it off twice is harmless.
                    if (!mRequest.IsSymmetryOn())
                    {
                        if (mMirrorPlane != null)
                        {
                            mMirrorPlane.ClearGraphics();
                            mMirrorPlane = null;

                            RemoveMirrorLockNode(m_cnnMirrorEdgesForStart, m_cnnEdgesForStart);
                            RemoveMirrorLockNode(m_cnnMirrorEdgesForEnd, m_cnnEdgesForEnd);
                            RemoveTwinGraphics();
                        }
                    }

                    if (mRequest.IsSymmetryOn() && mEditBodyId != null)
                    {
                        ShowMirrorPlane();
                        CreateTwinGraphics();
                    }

                }
                DisplayCurvatureComb();
                UpdateLockGraphics(mEditEdgeId, mTwinEditEdgeId);
                bool lockModeEnabled = IsLockModeEnabled();
                // Grab handle data is updated only when lock mode is off and a selection tracker
                // exists.
                if (lockModeEnabled == false && mSelEntsTracker != null)
                {
                    UpdateGrabHandleData();
                }
            }
        }

        protected override void OnCameraEventChange(CameraEventContext context)
        {
            // Every camera change recomputes the dominant plane. The controller camera is updated
            // only once, when the camera operation ends.
            UpdateDominatePlane(false);
        }

        protected override void OnCameraEventOperationEnd(CameraEventContext context)
        {
            UpdateCameraForController();
        }

        public override void OnSuspend()
        {
            base.OnSuspend();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Puts the triad back on the stored handle after it was stopped. The position is read from
        /// the editing state, and the triad starts only when the handle id is not the -1 "none"
        /// value. Nothing happens when no editing state has been stored.
        /// </summary>
        private void ResumeTransformModifier()
        {
            PointManipulatorsCommandState editingPointManipState = mEditingPointManipState;
            if (editingPointManipState != null)
            {
                mSelectedPoint = editingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);

                if (-1 != mSelectedGrabHandleID )
                {
                    StartTransformModifier(mSelectedPoint);
                }
            }
        }

        /// <summary>
        /// Filters selection for G2 merging. It returns false when there is no selection or pathed
        /// object, and true for objects that are not edges, for edges without this provider
        /// information, and while no edit edge is set. Otherwise the curve-net controller decides,
        /// using G2MergeOption.
        /// </summary>
        private bool IsG2EdgePermitted(SelectionEventQueryContext context)
        {
            if (context == null || context.Selection == null || context.Selection.PathedObject == null)
                return false;

            Edge edge = context.Selection.PathedObject.Object as Edge;
            if (edge == null)
            {
                return true;
            }
            bool isPermit = true;
            FreewayProviderInformationForEdge theProvider = edge.ProviderInformation as FreewayProviderInformationForEdge;
            if (theProvider != null)
            {
                if (mEditEdgeId == null)
                {
                    isPermit = true;
                }
                else
                {
                    isPermit = mRequest.GetCurveNetController().ValidForG2Merge(mEditEdgeId, theProvider.mEdgeID, G2MergeOption);
                }
            }
            return isPermit;
        }

        /// <summary>
        /// Checks the selection states in a fixed order: edge, then G2 edge, then plane. It returns
        /// the first active one, or null when none is active.
        /// </summary>
        private SelectionCommandState GetActiveSelectionCmdState()
        {
            SelectionCommandState state = GetEdgeSelectionState();
            if (state.Active)
            {
                return state;
            }

            state = GetG2EdgeSelectionState();
            if (state.Active)
            {
                return state;
            }

            state = GetPlaneSelectionState();
            if (state.Active)
            {
                return state;
            }

            return null;
        }

        /// <summary>
        /// Deactivates both manipulator states, clears lock nodes, removes every curve handle and
        /// redraws. Any exception thrown during this cleanup is caught and dropped, so callers
        /// never get one from here.
        /// </summary>
        private void CleanGraphicsOnError()
        {
            try
            {
                GetPointManipCommandState().DeactivateCommandState(true);
                GetTwinPointManipCommandState().DeactivateCommandState(true);
                ClearLockNodes();
                GetCurveNetworkState().RemoveAllCurveHandles(true);
                base.Application.ActiveDocument.Draw();
            }
            catch (Exception)
            {
            }
        }

        private bool IsLockModeEnabled()
        {
            bool lockModeEnabled = false;
            // Lock mode counts as off when the settings entry is missing or is not a
            // BodyModificationSettings.
            BodyModificationSettings setting = base.Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            if (setting != null)
            {
                lockModeEnabled = setting.LockModeEnabled;
            }
            return lockModeEnabled;
        }

        /// <summary>
        /// Builds the hold-curve list from lock nodes that are both checked and visible. Each key
        /// is mapped to its current tag id through mLockEntitiesTracker. Nodes are skipped when
        /// there is no tracker or the lookup gives null, and the list, which may be empty, is then
        /// handed to the controller.
        /// </summary>
        private void SetHoldEdges()
        {
            if (mRequest == null)
                return;

            List<TagIdType> holdEdges = new List<TagIdType>();

            foreach (KeyValuePair<TagIdType, CurveLockSignCommandState> lockNode in m_lockNodes)
            {
                if (lockNode.Value.IsChecked && lockNode.Value.Visible)
                {
                    TagIdType edgeId = null;
                    if (mLockEntitiesTracker != null)
                    {
                        edgeId = mLockEntitiesTracker.GetUpdatedTagId(lockNode.Key);
                    }

                    if (edgeId != null)
                    {
                        holdEdges.Add(edgeId);
                    }
                }
            }

            mRequest.GetCurveNetController().SetHoldCurves(holdEdges);
        }

        /// <summary>
        /// Stores the plane as mWorldPlane and gives the same plane to both the main and the twin
        /// manipulator states. Passing null clears the constraint on all three.
        /// </summary>
        private void SetConstrainPlane(BoundedPlane plane)
        {
            bool bClearTwinPlane = (plane == null);

            mWorldPlane = plane;
            GetPointManipCommandState().Plane = (bClearTwinPlane) ? null : plane;
            GetTwinPointManipCommandState().Plane = (bClearTwinPlane) ? null : plane;
        }

        /// <summary>
        /// The registered selection state is cast with as, so this returns null when that state is
        /// not a GlyphableSelectionCommandStateRbC.
        /// </summary>
        private GlyphableSelectionCommandStateRbC GetEdgeSelectionState()
        {
            return GetCommandState<SelectionCommandState>(IDS_EDIT_EDGE_SEL_STATE) as GlyphableSelectionCommandStateRbC;
        }
    }
}
