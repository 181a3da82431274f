/*
 * Routes keyboard, option and selection-state events of the edge-editing interactor into its
 * shared editing state. Selecting an edge stores the occurrence transform in mXformMat and passes
 * the edge to the edge or G2 selection routines. Unselecting it clears grab handles, lock and
 * curvature displays and the edit body and edge fields, while plane selection forces the plane
 * input mode. Option and toggle changes are dispatched by each state's unique identifier. Flags
 * such as mbDragStarted, mbEdgeChanged and mbSwitchToNextState decide whether a request is valid
 * and which selection state activates next.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        #region override
        override protected bool ValidateInputsForRequest(bool preview)
        {
            // A request counts as valid once a drag has begun or an edge change has been flagged,
            // for example by the straighten toggle, which sets mbEdgeChanged before calling
            // OnCurveStraightened.
            return (mbDragStarted || mbEdgeChanged);
        }

        /// <summary>
        /// Space is forwarded to the manipulator state as its alt-key release, and Tab release
        /// cycles the default dominate plane; both are skipped when an earlier handler marked the
        /// event handled, but the base handler always runs afterwards.
        /// </summary>
        override protected void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            // pass it to the state machine 
            if (!context.Handled && context.KeyEventArgs.KeyCode == Keys.Space)
            {
                PointManipulatorsCommandState manipCommandState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                manipCommandState.OnAltKeyUp();
            }

            if (!context.Handled && context.KeyEventArgs.KeyCode == Keys.Tab)
            {
                SwitchToNextDefaultDominatePlane();
            }

            base.KeyboardEvents_OnKeyboardEventKeyUp(context);
        }

        override protected void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // Pairs with the key-up handler: Space pressed is reported to the manipulator state as
            // an alt-key press, so holding Space acts like holding alt during manipulation.
            if (!context.Handled && context.KeyEventArgs.KeyCode == Keys.Space)
            {
                PointManipulatorsCommandState manipCommandState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                manipCommandState.OnAltKeyDown();
            }

            base.keyboardEvents_OnKeyboardEventKeyDown(context);
        }

        private void resolveClutchKeyIssueWhenDrag()
        {
            // This is a work-around for the defect posted in 3DCAT-2426.
            // When user started an edge editing by mouse down, then pressed the clutch key (ctrl or shift),
            // then the clutch key would not have any effect.
            // This is because the clutch key handling was using the ClutchManager (C++/C# layer) while
            // the edge editing using the VMCore (C++) functionality to perform the curve editing.
            // In addition, some display functionality need to be adapted, e.g. the soft solution would display,
            // or the length lock signs would not be displayed.
            // Therefore, a quick resolution is to end the current editing operation when clutch key pressed,
            // then start a new editing operation using the state (i.e. clutch key state and mouse state) at the moment.
            if ((mEditingPointManipState != null) && mbDragging)
            {
                // mTriadSwitchOn is cached in OnPostCommandStatesActivation, so the restart is
                // done only for plain grab-handle dragging, not while the triad transform modifier
                // is in use.
                if (!mTriadSwitchOn)
                {
                    int iActiveHandleId = mEditingPointManipState.GetActiveHandleId();
                    Point3d ptGrab0handle = mEditingPointManipState.GetGrabHandlePosition(iActiveHandleId);
                    TagIdType edgeId = mEditingPointManipState.GetAttachedEdgeId();

                    // The grab position is in world space and is mapped back into the body's local
                    // space with the inverse occurrence transform. For example, with a transform
                    // translating by (10,0,0), a handle at world (12,3,0) is recorded as local
                    // (2,3,0).
                    mEditEdgeRequestData = new FIEditEdgeMovePointRequestData(
                        EditEdgeMovePointState.kEditEdgeMovePoint0, iActiveHandleId,
                        mXformMat.GetInverse() * ptGrab0handle, edgeId);

                    mEditingPointManipState.solveEndBeforeEndDragging(false);
                }
            }
        }

        override protected bool OnShiftKeyDown()
        {
            // The workaround runs before the base handler, so the drag in progress is closed
            // before the base clutch handling processes the key.
            resolveClutchKeyIssueWhenDrag();
            return base.OnShiftKeyDown();
        }

        override protected bool OnCtrlKeyDown()
        {
            resolveClutchKeyIssueWhenDrag();
            return base.OnCtrlKeyDown();
        }
        #endregion

        #region state handler
        private void SelectionHandler(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs)
        {
            // mSelEdgeOnUndoRedo lets any selection state through this branch; if its identifier
            // matches neither edge state, only the transform, pre-select mode and triad steps
            // below run.
            if ((selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) || mSelEdgeOnUndoRedo ||
                (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                var mouseActivation = false;
                // Only a Selected context counts as a mouse activation; an Activated event reaches
                // this handler with mouseActivation false.
                if (selStateEventArgs.mSelectionStateContext ==
                    SelectionCommandStateEventArgs.SelectionStateContext.Selected)
                {
                    mouseActivation = true;
                }

                Selection lastSelection = selStateEventArgs.mLastSelection;
                var pathedObject = lastSelection == null ? null : lastSelection.PathedObject;
                if (pathedObject != null)
                {
                    FreewayOccurrencePath path = new FreewayOccurrencePath(pathedObject);
                    // This net occurrence transform is what the clutch workaround later inverts to
                    // turn world grab positions into local ones.
                    mXformMat = path.NetTransformation;

                    // The cast gives null when the state reports non-edge information, and that
                    // null is passed on to OnEdgeSelectionChanged unchanged.
                    SelectedEdgeInformation selEdgeInfo =
                        selCmdState.GetSelectedEntityInfo(pathedObject) as SelectedEdgeInformation;
                    if (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE)
                    {
                        OnEdgeSelectionChanged(selEdgeInfo);
                    }
                    else if (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE)
                    {
                        OnG2EdgeSelected(selCmdState, selStateEventArgs);
                    }

                    SetInPreSelectMode(false);

                    if (mouseActivation)
                    {
                        GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                    }

                    // The toggle is read live here rather than from mTriadSwitchOn, and when it is
                    // on the transform modifier is started at mSelectedPoint.
                    bool bTriadSwitchOn = ((ToggleOptionCommandState) GetTriadSwitchCommandState()).IsChecked;

                    if (bTriadSwitchOn)
                    {
                        StartTransformModifier(mSelectedPoint);
                    }
                }
            }
            else if (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_PLANE_SEL_STATE)
            {
                GlyphableOptionCommandState editModeCmdState = GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE);
                // The option is written only when it differs, so re-picking a plane while already
                // in plane mode leaves the option untouched.
                if (editModeCmdState != null && editModeCmdState.SelectedOption != Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE)
                {
                    editModeCmdState.SelectedOption = Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE;
                }

                OnPlaneChanged(selCmdState, selStateEventArgs);
            }
        }

        private void UnselectionHandler(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs)
        {
            if ((selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) ||
                (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                // The current edit edge id is kept before mEditEdgeId is cleared at the end of
                // this branch.
                mPreEditEdgeId = mEditEdgeId;

                var manipState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                // Handles are removed from both the main and the twin manipulator states, and the
                // transform modifier is stopped, before the edge is checked; so even a non-edge
                // selection clears them.
                manipState.RemoveAllGrabHandles(false);
                PointManipulatorsCommandState twinManipCmdState = GetTwinPointManipCommandState();
                twinManipCmdState.RemoveAllGrabHandles(false);
                StopTransformModifier();

                Edge edge = ((selStateEventArgs.mLastSelection.PathedObject).Object as Edge);
                // A non-edge selection returns here, before the request is told to unselect and
                // before the edit body and edge fields are cleared.
                if (edge == null)
                    return;

                var edgeID = ((edge.ProviderInformation as FreewayProviderInformationForEdge)).mEdgeID;
                TagIdType updatedEdgeId;
                // A tracked edge id may have been replaced, for example by an edit that renumbered
                // the edge. The newer id is used for the curvature cleanup and UnselectEdge, and
                // the original id is kept when the tracker returns null.
                if (mSelEntsTracker != null && mSelEntsTracker.Contains(edgeID))
                {
                    updatedEdgeId = mSelEntsTracker.GetUpdatedTagId(edgeID);
                    if (updatedEdgeId != null)
                    {
                        edgeID = updatedEdgeId;
                    }
                }

                BodyModificationSettings bodyModificationSettings =
                    Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;

                if (bodyModificationSettings != null)
                {
                    if (bodyModificationSettings.LockModeEnabled)
                    {
                        // Lock nodes are cleared, and curvature components removed, only when the
                        // matching setting is enabled and the settings object is found.
                        ClearLockNodes();
                    }

                    if (bodyModificationSettings.CurvatureDisplayingEnabled)
                    {
                        CurveEvaluationCommandState curveEvaluationCmdState =
                            GetCommandState<CurveEvaluationCommandState>(IDS_EDIT_EDGE_CURVE_EVALUATION_STATE);
                        curveEvaluationCmdState.RemoveCurvatureComponents(edgeID);
                    }
                }

                mRequest.UnselectEdge(edgeID);
                mEditBody = null;
                mEditBodyId = null;
                mEditEdgeId = null;
                mEditEdgeRequestData = null;
            }
            else if (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_PLANE_SEL_STATE)
            {
                // Clearing the plane makes OnPostCommandStatesActivation recompute mPlanePickPoint
                // and lets a resumed edge selection fall back to the dominate-plane mode.
                mWorldPlane = null;
            }
        }

        override protected void OnPostCommandStatesActivation()
        {
            // if user doesn't select a plane, we don't change the plane position 
            if (mWorldPlane == null)
            {
                //	Before the plane is picked, mPlanePickPoint is used to calculate the Dominate plane
                mPlanePickPoint =
                    (Application.ActiveDocument.DefaultWindow as ModelWindow).DeviceToWorld(
                        new Point2d(
                            Application.ActiveDocument.DefaultWindow.Size.Width - 325,
                            Application.ActiveDocument.DefaultWindow.Size.Height - 175));
            }

            // This cached value gates the clutch-key workaround until the next activation.
            mTriadSwitchOn = ((ToggleOptionCommandState) GetTriadSwitchCommandState()).IsChecked;

            // Update the position of the glyph
            UpdateGlyphPositionType();
        }

        override protected bool StartUpAliasServer()
        {
            return FIEditEdgeRequest.StartupAliasServer();
        }

        override protected void OnPreOptionChange(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
            // Every option change is flagged so that it triggers a preview.
            optionCmdStateArgs.eventTriggersPreview = true;
        }

        /// <summary>
        /// Called when the edit mode has been changed by user
        /// </summary>
        /// <param name="sender"> the new value of the option can be retrieved from sender.SelectedOption </param> 
        override protected void OnOptionChanged(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
            // The sender is cast directly, so every option state that reaches this handler must be
            // a GlyphableOptionCommandState or the cast throws; identifiers other than these three
            // are ignored.
            if (IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE == ((GlyphableOptionCommandState) sender).UniqueIdentifier)
            {
                OnEditInputModeChanged(sender);
            }
            else if (IDS_EDIT_EDGE_CURVE_POINT_TYPE_STATE == ((GlyphableOptionCommandState) sender).UniqueIdentifier)
            {
                OnCurvePointTypeChanged(sender);
            }
            else if (IDS_EDIT_EDGE_G2MERGE_OPTIONSTATE == ((GlyphableOptionCommandState) sender).UniqueIdentifier)
            {
                OnG2MergeTypeChanged(sender);
            }
        }

        override protected void OnToggleOptionChanged(ToggleOptionCommandState sender, ToggleOptionCommandStateEventArgs args)
        {
            // The lock sign state is matched by type first, so it never reaches the identifier
            // checks below.
            CurveLockSignCommandState lockModeCmdState = sender as CurveLockSignCommandState;
            if (lockModeCmdState != null)
            {
                OnHoldModeStatusChanged(lockModeCmdState);
            }
            else if (sender.UniqueIdentifier == IDS_EDIT_EDGE_TRIAD_SWITCH_STATE)
            {
                // refresh ribbon status
                var TriadSwitchCommandState = GetTriadSwitchCommandState();
                if (TriadSwitchCommandState != null)
                {
                    TriadSwitchCommandState.UpdateRibbonControl();
                }

                OnTriadSwitchChanged(args);
            }
            else if ((sender.UniqueIdentifier == IDS_EDIT_EDGE_STRAIGHTEN_STATE) && mStraightenEdgeApplicable)
            {
                // The flag is set before straightening, so ValidateInputsForRequest accepts the
                // resulting request; nothing happens when mStraightenEdgeApplicable is false.
                mbEdgeChanged = true;
                OnCurveStraightened(null);
            }
        } 
        #endregion

        #region SelectionCommandState handler
        override protected void OnQueryNextSelectionStateOnCompletion(SelectionCommandState sender,
            QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs)
        {
            // The switch is one-shot: the flag is reset after use, and an mNextStateId matching
            // none of the three states leaves the default next state in place.
            if (mbSwitchToNextState)
            {
                if (mNextStateId == IDS_EDIT_EDGE_PLANE_SEL_STATE)
                {
                    queryNextSelStateArgs.mNextSelStateToActivate = GetPlaneSelectionState();
                }
                else if (mNextStateId == IDS_EDIT_EDGE_SEL_STATE)
                {
                    queryNextSelStateArgs.mNextSelStateToActivate = GetEdgeSelectionState();
                }
                else if (mNextStateId == IDS_EDIT_EDGE_G2MERGE_STATE)
                {
                    queryNextSelStateArgs.mNextSelStateToActivate = GetG2EdgeSelectionState();
                }

                mbSwitchToNextState = false;
            }
        }

        override protected void OnSelectionCommandStateEvent_Activated(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            SelectionHandler(sender, args);
        }

        override protected void OnSelectionEvent_SelectPermitted(SelectionEventQueryContext context)
        {
            SelectionCommandState selCmdState = GetActiveSelectionCmdState();

            if (selCmdState != null)
            {
                // Only the G2 merge state filters candidates here. A rejected edge is marked not
                // permitted and handled, while all other states leave the query as it is.
                if (selCmdState.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE)
                {
                    bool isAccepted = IsG2EdgePermitted(context);
                    if (isAccepted == false)
                    {
                        // this cancel the selection

                        context.IsPermitted = false;
                        context.Handled = true;
                    }
                }
            }
        }

        override protected void OnSelectionCommandStateEvent_Resumed(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            //Select Edge mode with DominatePlane should be switch to DominatePlane mode when no plane selected
            if (sender.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE)
            {
                //In Select Edge mode resume from other state will cause plane not selected if DominatePlane mode has been selected
                GlyphableOptionCommandState editModeCmdState = GetEditInputModeCommandState();
                if (editModeCmdState.SelectedOption == Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE)
                {
                    if (mWorldPlane == null)
                    {
                        editModeCmdState.SelectedOption = Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE;
                    }
                }
            }
        }

        override protected void OnSelectionCommandStateEvent_Selected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // G2-connected edge handling runs before the common selection handler for both edge
            // states.
            if ((sender.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) || (sender.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                HandleG2ConnectedEdgeSelection(sender, args);
            }

            SelectionHandler(sender, args);
        }

        override protected void OnSelectionCommandStateEvent_UnSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // Same order as selection: G2-connected handling first, then the common unselection
            // cleanup.
            if ((sender.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) || (sender.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                HandleG2ConnectedEdgeSelection(sender, args);
            }

            UnselectionHandler(sender, args);
        }

        override protected void OnSelectionCommandStateEvent_PreSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE)
            {
                // The G2 permission result is written straight into the query context, so a
                // permitted edge can still be refused by the external-body check below.
                var secArgs = (args.mSelectionEventContext as SelectionEventQueryContext);
                var isPermitted = IsG2EdgePermitted(secArgs);
                secArgs.IsPermitted = isPermitted;

                if (!isPermitted)
                {
                    // return when the selection is not permitted
                    // when the selection is permitted, the process will continue
                    // to also highlight any G2 connected edge
                    return;
                }
            }

            if ((sender.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) || (sender.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                HandleG2ConnectedEdgeHighlighting(sender, args);
            }

            Edge edge = (args.mLastSelection.PathedObject.Object as Edge);
            // Edges of external bodies are refused for every selection state, after any G2
            // highlighting has already run.
            if ((edge != null) && (((edge.Body as FreewayBody)).BodyType == FreewayBodyType.eFreewayBodyTypeExternalBody))
            {
                SelectionEventQueryContext secArgs = (args.mSelectionEventContext as SelectionEventQueryContext);
                if (secArgs != null)
                {
                    secArgs.IsPermitted = false;
                }
            }
        }

        override protected void OnSelectionCommandStateEvent_UnPreselected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if ((sender.UniqueIdentifier == IDS_EDIT_EDGE_SEL_STATE) || (sender.UniqueIdentifier == IDS_EDIT_EDGE_G2MERGE_STATE))
            {
                // Mirrors the preselection highlighting, so G2-connected highlights are cleared
                // when the pointer leaves the edge.
                HandleG2ConnectedEdgeHighlighting(sender, args);
            }
        }

        override protected void OnSelectionCommandStateEvent_PreselectChanged(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        override protected void OnSelectionCommandStateEvent_SelectionGraphicsQuery(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // The selection graphics come from the neutral-plane scene node built for the last
            // selection.
            args.mSelectionGraphicsNode = GetNeutralPlaneGraphicsSceneNode(args.mLastSelection);
        }

        override protected void OnSelectionCommandStateEvent_Other(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // Any other selection-state event discards the pending move-point data, so a later
            // request cannot reuse a stale handle position.
            mEditEdgeRequestData = null;
        } 
        #endregion
    }
}
