/*
 * Runs the life cycle of the edge-editing command: OnBegin builds the edit request, sets up the
 * selection, option and curve-network states and then calls Advise, while OnEnd calls UnAdvise
 * first and then tears down handles, planes, lock nodes and trackers. OnCleanUpRequests then
 * disposes the request's curve-net controller and drops the request. Selection callbacks for
 * planes and G2 edges build request data, hand it to mRequest, commit a step and re-sync the edge
 * selection through ReInitializeSelection. The five mini-toolbar glyphs are positioned, hidden and
 * switched between 2D and 3D placement together, following the mTriadSwitchOn and
 * m_bInsertingPoint flags. Grab-handle positions live in the space given by mXformMat, so request
 * points are moved by it when compared with handles and by its inverse when sent back.
 */
namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
    using Autodesk.Catalyst.Freeway.Components.FIRequests;
    using Autodesk.Catalyst.Freeway.Components.FITag;
    using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
    using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
    using Autodesk.Catalyst.Freeway.CommandFramework;
    using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
    using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
    using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
    using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties;
    using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;
    using Autodesk.Catalyst.Freeway.PlugIns.Settings;
    using Autodesk.Catalyst.Freeway.Properties;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
    using Glyph = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
    using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
    #endregion

    /// <summary>
    /// FreewayEditEdgeCommandInteractor is the command interactor class for the EditEdge command
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, CommandFramework.IContextPageDisplayer
    {
        #region Freeform Framework

        #region Properties of FreewayEditEdgeCommandInteractor

        /// <summary>
        /// We need to reinitialize the selection set because the faces / edges 
        /// involved in editing have changed. Otherwise, the state of the 
        /// selection set, including the highlighted faces would be incorrect.
        /// </summary>
        /// <param name="idEditBody"></param>
        private void ReInitializeSelection(TagIdType idEditBody, TagIdType idEditEdge)
        {
            // The document and body casts are not null-checked, so this expects an active
            // FreewayDocument and a body that resolves from idEditBody.
            FreewayDocument lDoc = Application.ActiveDocument as FreewayDocument;
            // Get the body from the ID.
            FreewayBody lBody = lDoc.GetBodyFromTag(idEditBody) as FreewayBody;
            // The edge is looked up again after the edit because the edit may have replaced it. A
            // null edge means the edit produced no such edge, and the graphics are cleared rather
            // than rebuilt.
            Edge lEdge = lBody.GetEdgeFromTag(idEditEdge);
            if (null == lEdge)
            {
                // Can occur if the edit fails.
                CleanGraphicsOnError();
                return;
            }

            // Both the plain edge slot and the G2 edge slot are read, because the edited edge may
            // be held in either selection set.
            GlyphableSelectionCommandStateRbC lCmdEdgeSelect = GetEdgeSelectionState();
            GlyphableSelectionCommandStateRbC lCmdG2EdgeSelect = GetG2EdgeSelectionState();
            if (lCmdEdgeSelect == null)
            {
                return;
            }

            FreewaySelectionSet lSelEdge = lCmdEdgeSelect.GetSelectionSet() as FreewaySelectionSet;
            FreewaySelectionSet lSelG2Edge = lCmdG2EdgeSelect.GetSelectionSet() as FreewaySelectionSet;

            // If neither selection set holds anything, there is no edge to re-select, so the
            // graphics are cleaned up as on a failed edit.
            if (lSelEdge.Count == 0 && lSelG2Edge.Count == 0)
            {
                CleanGraphicsOnError();
                return;
            }

            PathedObject lSelPathedObj = null;
            GlyphableSelectionCommandStateRbC lWorkingCommandState = null;
            // The plain edge selection takes precedence. The G2 selection is used only when the
            // plain set is empty, and only the first selected entry is taken in either case.
            if (lSelEdge.Count > 0)
            {
                lSelPathedObj = lSelEdge[0];
                lWorkingCommandState = lCmdEdgeSelect;
            }
            else
            {
                lSelPathedObj = lSelG2Edge[0];
                lWorkingCommandState = lCmdG2EdgeSelect;
            }

            // The selection set is refreshed before the entity info is read, so the info reflects
            // the edge after the edit rather than before it.
            lWorkingCommandState.UpdateSelectionSet();
            SelectedEdgeInformation lSelectedEdgeInfo = lWorkingCommandState.GetSelectedEntityInfo(lSelPathedObj) as SelectedEdgeInformation;

            // If the tracker records that the selected edge's tag was replaced during the edit,
            // the info is redirected to the new tag and to the edge fetched from the body under
            // that tag. A null updated id leaves the old tag in place.
            if (null != mSelEntsTracker && mSelEntsTracker.Contains(lSelectedEdgeInfo.mEdgeId))
            {
                TagIdType lNewId = mSelEntsTracker.GetUpdatedTagId(lSelectedEdgeInfo.mEdgeId);
                if (null != lNewId)
                {
                    lSelectedEdgeInfo.mEdgeId = lNewId;
                    lSelectedEdgeInfo.mEdge = lBody.GetEdgeFromTag(lNewId);
                }
            }
            // The refreshed info is sent through the normal selection-change path, which rebuilds
            // the editing state for the edge.
            OnEdgeSelectionChanged(lSelectedEdgeInfo);
        }


        /// <summary>
        /// Moves all five mini-toolbar glyphs to a position derived from the active point and shows
        /// them.
        /// </summary>
        private void UpdateGlyphPosition(Point3d activePointpos)
        {
            // While the triad is on and a point is being inserted, the glyphs are left where they
            // are. HideGlyphs removes them from the HUD in exactly this state.
            if (mTriadSwitchOn && m_bInsertingPoint)
            {
                return;
            }
            IGlyphable lGlyphable_EditInput = GetEditInputModeCommandState();
            IGlyphable lGlyphable_Straighen = GetStraightenCommandState();
            IGlyphable lGlyphable_CusvePointType = GetCurvePointTypeCommandState();
            IGlyphable lGlyphable_G2mergeoption = GetG2MergeOptionCommandState();
            IGlyphable lGlyphable_TriadSwitch = GetTriadSwitchCommandState();

            // The raw point is passed through GetProperPositionForMiniToolbar together with
            // mXformMat, and all five glyphs share the adjusted position.
            activePointpos = GetProperPositionForMiniToolbar(activePointpos, mXformMat);

            lGlyphable_EditInput.SetGlyph3DPosition = activePointpos;
            // With the triad on, each glyph is switched to 3D placement and registered with the
            // document's HUD place manager before it is shown. With the triad off, only its 3D
            // position is set.
            if (mTriadSwitchOn)
            {
                lGlyphable_EditInput.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
                HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable_EditInput);
            }
            lGlyphable_EditInput.ShowGlyph();

            lGlyphable_Straighen.SetGlyph3DPosition = activePointpos;
            if (mTriadSwitchOn)
            {
                lGlyphable_Straighen.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
                HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable_Straighen);
            }
            lGlyphable_Straighen.ShowGlyph();

            lGlyphable_CusvePointType.SetGlyph3DPosition = activePointpos;
            if (mTriadSwitchOn)
            {
                lGlyphable_CusvePointType.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
                HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable_CusvePointType);
            }
            lGlyphable_CusvePointType.ShowGlyph();

            lGlyphable_G2mergeoption.SetGlyph3DPosition = activePointpos;
            if (mTriadSwitchOn)
            {
                lGlyphable_G2mergeoption.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
                HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable_G2mergeoption);
            }
            lGlyphable_G2mergeoption.ShowGlyph();

            lGlyphable_TriadSwitch.SetGlyph3DPosition = activePointpos;
            if (mTriadSwitchOn)
            {
                lGlyphable_TriadSwitch.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
                HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable_TriadSwitch);
            }
            lGlyphable_TriadSwitch.ShowGlyph();
        }

        /// <summary>
        /// Applies the current triad switch to all five glyphs: 3D placement when the switch is on,
        /// 2D placement otherwise.
        /// </summary>
        private void UpdateGlyphPositionType()
        {
            Glyph.GlyphPositionTypeEnum lGlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_2D;
            if (mTriadSwitchOn)
            {
                lGlyphPositionType = Glyph.GlyphPositionTypeEnum.GLYPH_POSITION_TYPE_3D;
            }

            // Each glyph is removed from the HUD place manager before its position type changes
            // and is added back afterwards, so it is re-registered under the new type. The same
            // three steps repeat for every glyph.
            IGlyphable lGlyphable = GetEditInputModeCommandState();
            HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable);
            lGlyphable.GlyphPositionType = lGlyphPositionType;
            HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable);

            lGlyphable = GetStraightenCommandState();
            HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable);
            lGlyphable.GlyphPositionType = lGlyphPositionType;
            HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable);

            lGlyphable = GetCurvePointTypeCommandState();
            HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable);
            lGlyphable.GlyphPositionType = lGlyphPositionType;
            HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable);

            lGlyphable = GetG2MergeOptionCommandState();
            HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable);
            lGlyphable.GlyphPositionType = lGlyphPositionType;
            HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable);

            lGlyphable = GetTriadSwitchCommandState();
            HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable);
            lGlyphable.GlyphPositionType = lGlyphPositionType;
            HUDPlaceManager.Instance(Document).AddGlyph(lGlyphable);
        }

        /// <summary>
        /// Hides all five glyphs. They are removed from the HUD place manager only when the triad
        /// is on and a point is being inserted, which is the state in which UpdateGlyphPosition
        /// skips them.
        /// </summary>
        private void HideGlyphs()
        {
            IGlyphable lGlyphable_EditInput = GetEditInputModeCommandState();
            IGlyphable lGlyphable_Straighen = GetStraightenCommandState();
            IGlyphable lGlyphable_CusvePointType = GetCurvePointTypeCommandState();
            IGlyphable lGlyphable_G2mergeoption = GetG2MergeOptionCommandState();
            IGlyphable lGlyphable_TriadSwitch = GetTriadSwitchCommandState();

            lGlyphable_EditInput.HideGlyph();
            lGlyphable_Straighen.HideGlyph();
            lGlyphable_CusvePointType.HideGlyph();
            lGlyphable_G2mergeoption.HideGlyph();
            lGlyphable_TriadSwitch.HideGlyph();
            if (mTriadSwitchOn && m_bInsertingPoint)
            {
                HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable_EditInput);
                HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable_Straighen);
                HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable_CusvePointType);
                HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable_G2mergeoption);
                HUDPlaceManager.Instance(Document).RemoveGlyph(lGlyphable_TriadSwitch);
            }
        }

        /// <summary>
        /// Maps an edit-point index reported by the UI onto the index of the point that actually
        /// sits under the active grab handle. It allows for the UI reporting the mirrored point at
        /// the opposite end of the edge.
        /// </summary>
        private int CorrectEditPointIndex(int ptId, double tol)
        {
            // Negative indices pass through untouched, as do indices whose edge points cannot be
            // fetched or that fall outside the point-id array.
            if (ptId < 0)
            {
                return ptId;
            }

            PointManipulatorsCommandState lState = mEditingPointManipState;

            TagIdType lEditedEdgeTagId = lState.GetAttachedEdgeId();
            ValueType[] lPoints = null;
            int[] lPointIds = null;
            if (!mRequest.GetEdgePoints(lEditedEdgeTagId, ref lPoints, ref lPointIds))
            {
                return ptId;
            }

            if (ptId >= lPointIds.Length)
            {
                return ptId;
            }

            // The fetched points are moved in place by mXformMat so they can be compared with
            // grab-handle positions, which are held in that transformed space.
            Transform(lPoints, mXformMat);
            Point3d lPtCurr = lState.GetGrabHandlePosition(ptId);
            Point3d lPtUi = (Point3d)lPoints[ptId];

            // When the UI's point is farther than tol from the handle, two mirror candidates are
            // tried. For 5 points and ptId 1, the first is index 5 - 1 - 1 = 3; the second is 5 -
            // 1 = 4, tried only when ptId is not 0, since for ptId 0 that would be index 5.
            if (lPtUi.distanceTo(lPtCurr) > tol)
            {
                int iSymmPt = lPointIds.Length - 1 - ptId;
                Point3d lptSysm = (Point3d)lPoints[iSymmPt];
                if (lptSysm.distanceTo(lPtCurr) < tol)
                {
                    return iSymmPt;  //ui give its opposite
                }

                if (ptId != 0)
                {
                    iSymmPt = lPointIds.Length - ptId;
                    lptSysm = (Point3d)lPoints[iSymmPt];
                    if (lptSysm.distanceTo(lPtCurr) < tol)
                    {
                        return iSymmPt;  //ui give its opposite
                    }
                }

                // If no candidate matches, the search repeats with a tolerance ten times larger.
                // Each retry refetches and retransforms the points, and the recursion stops once
                // the tolerance exceeds the distance from the UI's own point to the handle.
                return CorrectEditPointIndex(ptId, tol * 10.0);
            }

            return ptId;
        }

        /// <summary>
        /// Overwrites each entry of the array with the transformed point, so the caller's array is
        /// changed in place. Every entry must unbox to Point3d.
        /// </summary>
        private void Transform(ValueType[] pts, Matrix3d xform)
        {
            for (int i = 0; i < pts.Length; ++i)
            {
                Point3d p = (Point3d)pts[i];
                pts[i] = xform * p;
            }
        }
        #endregion

        #region FreewayFreeformInteractor

        /// <summary>
        /// The request is created before base.OnBegin runs, and the selection state and triad flags
        /// are read after it.
        /// </summary>
        public override void OnBegin()
        {
            FreewayDocument lDoc = Application.ActiveDocument as FreewayDocument;
            FreewayComponent lFreewayCompNode = (Application.ActiveDocument.ActiveSheet as FreewaySheet3D).Freeway3DCreationContext.ActiveComponent;

            // The preview level comes from the user-scope environment variable PatchPreviewFlag
            // and defaults to 2 when it is unset. A value that is not an integer makes
            // Convert.ToInt32 throw.
            String lOverrideValStr = System.Environment.GetEnvironmentVariable("PatchPreviewFlag", EnvironmentVariableTarget.User);

            int lChosenPreviewLevel = lOverrideValStr == null ? 2 :
                Convert.ToInt32(lOverrideValStr);

            mRequest = new FIEditEdgeRequest(lDoc, lFreewayCompNode, true, lChosenPreviewLevel);
            // SMI managed history is turned off for this command.
            mRequest.SetSMIManagedHistory(false);
            // The lock tracker created here is cleared and set to null in OnEnd.
            mLockEntitiesTracker = new EntitiesTracker(lDoc);
            // Records whether an edge was already selected on entry, before base.OnBegin runs. The
            // flag gates the lock-graphics and mini-toolbar refresh below and is reset once that
            // refresh is done.
            mHasEdgeSelectWhenEnterCmd = HasSelectedItemWhenEnterCmd();
            base.OnBegin();

            // Only update lock graphics and move down the mini toolbar.
            if (mHasEdgeSelectWhenEnterCmd)
            {
                UpdateLockGraphics(mEditEdgeId, mTwinEditEdgeId);

                // Both the state and its modifier can be null at this point, because
                // mEditingPointManipState is assigned only further down.
                if (mEditingPointManipState != null
                    && mEditingPointManipState.PointManipulatorModifier != null)
                {
                    // Refresh the position of the mini tool bar.
                    UpdateGlyphPosition(mEditingPointManipState.PointManipulatorModifier.GetActiveHandlePosition);
                }

                mHasEdgeSelectWhenEnterCmd = false;
            }

            // Cached here because OnApply, OnCancel, RefreshTriad and CorrectEditPointIndex all
            // work through this field.
            mEditingPointManipState = GetPointManipCommandState();
            (GetPercentageCommandState() as InputPositionCommandState).ResetHUDController(HUDController);

            // The triad flag is read from the toggle's checked state and drives glyph placement in
            // UpdateGlyphPosition and HideGlyphs.
            mTriadSwitchOn = (GetTriadSwitchCommandState() as ToggleOptionCommandState).IsChecked;

            // Straightening is applicable only when an edge is being edited and the request
            // reports that it can be straightened. With no edit edge, CanEdgeBeStraightened is
            // never called.
            StraightenEdgeApplicable = !(mEditEdgeId == null || !mRequest.CanEdgeBeStraightened());

            // Initialize which selection states are enabled/disabled
            bool lPlaneState = (GetEditInputModeCommandState() as OptionsCommandState).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE;
            // Edge selection is always enabled and visible in the selection pill. The plane slot
            // is enabled and visible only when the edit input mode is set to plane.
            GetEdgeSelectionState().Enable = true;
            GetPlaneSelectionState().Enable = lPlaneState;
            SelectionPill.SetSlotVisibility(GetEdgeSelectionState(), true);
            SelectionPill.SetSlotVisibility(GetPlaneSelectionState(), lPlaneState);
            this.Application.CommandManager.UpdateUI();

            // Limit the selectable state to edges
            GlyphableSelectionCommandStateRbC lEdgeSelectionState = GetEdgeSelectionState();
            lEdgeSelectionState.IconSatisfied = ImageCacheManager.GetImageFromIcon(FreewayResource.Select_Edge_Selected, FreewayResource.Select_Edge_Selected.Size);
            lEdgeSelectionState.IconUnSatisfied = ImageCacheManager.GetImageFromIcon(FreewayResource.Select_Edge_Unselected, FreewayResource.Select_Edge_Unselected.Size);

            // Register curve network modifier with command state machine.
            AliasCurveNetworkCommandState lCommandState = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
            // When the curve-network state exists, it receives modifier data with selection turned
            // off and the request's curve-net controller, so its handles follow the same
            // controller as the edit.
            if (lCommandState != null)
            {
                // Set Modifier Data
                DataForAliasCurveNetworkModifier lNewData = new DataForAliasCurveNetworkModifier();
                lNewData.mSelectable = false; // Modifier selection state should be disabled
                lNewData.CurveNetController = (FICurveNetController)mRequest.GetCurveNetController();
                lCommandState.SetDataForModifier(lNewData);
            }

            GlyphableOptionCommandState lOptState = GetCommandState<GlyphableOptionCommandState>(IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE);
            // Without a world plane, the edit input mode is forced to the dominate-plane option,
            // and it is assigned only when it differs.
            if (mWorldPlane == null && lOptState != null)
            {
                if (lOptState.SelectedOption != BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE)
                {
                    lOptState.SelectedOption = BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE;
                }
            }

            BodyModificationSettings lSettings = Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            // Symmetry follows the stored settings only when the settings object resolves;
            // otherwise the request keeps its own default.
            if (lSettings != null)
            {
                mRequest.RespectSymmetry(lSettings.SymmetryEnabled);
            }

            // Let the derived classes receive events
            Advise();
        }

        /// <summary>
        /// Finishes any pending end-of-drag solve without cancelling it, then optionally checks the
        /// body before the step is accepted.
        /// </summary>
        protected override void OnApply()
        {
            if (mEditingPointManipState != null)
            {
                mEditingPointManipState.solveEndBeforeEndDragging(false);
            }

            // The check runs only when mNeedChecking is set, and mRequest.CheckBody receives 70 as
            // its check level. A failed check marks the command as cancelling, shows the
            // intersected-faces error glyph and undoes and discards the current transaction.
            if (mNeedChecking
                && !mRequest.CheckBody(70))
            {
                mCanceling = true;

                FreewayStatus lStatus = new FreewayStatus();
                lStatus.AddStatusCode(new FreewayErrorCode(FreewayStatusCodes.FWY_ERROR_EDIT_EDGE_FACES_INTERSECTED));
                ((FreewayDocument)Document).ShowErrorGlyph(lStatus);

                this.Application.TransactionManager.UndoAndDiscard(null);
            }
        }

        /// <summary>
        /// UnAdvise runs first, mirroring Advise at the end of OnBegin, so no events arrive while
        /// state is being torn down.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            UnAdvise();

            // If there are any alias handles, clean them up
            AliasCurveNetworkCommandState lAliasState = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
            // Curve handles are removed only when the curve-network modifier is ready.
            if (lAliasState != null && lAliasState.IsModiferReady())
            {
                lAliasState.RemoveAllCurveHandles(true);
            }

            // Remove handles on all edit points
            ((PointManipulatorsCommandState)GetTwinPointManipCommandState()).RemoveAllGrabHandles(true);
            ((PointManipulatorsCommandState)GetPointManipCommandState()).RemoveAllGrabHandles(true);

            // Handles on both the main and the twin point manipulators are removed before the
            // plane node and the mirror plane are cleared.
            DeleteRelevantPlaneNode();

            if (mMirrorPlane != null)
            {
                mMirrorPlane.ClearGraphics();
                mMirrorPlane = null;
            }

            // Clear the plane modifier.
            GetPointManipCommandState().Plane = null;

            // Remove/reset data associated with the triad.
            TriadShowing = false;
            TriadEditInputOn = false;

            // Each lock node's command state is deactivated before the collection is cleared, so
            // none stays active after its entry is gone.
            foreach (KeyValuePair<TagIdType, CurveLockSignCommandState> kvp in m_lockNodes)
            {
                kvp.Value.DeactivateCommandState(false);
            }
            ClearLockNodes();
            // The tracker is cleared and dropped here, so OnBegin must create a new one before it
            // is used again.
            mLockEntitiesTracker.Clear();
            mLockEntitiesTracker = null;

            // Both flags are reset so that a new session starts neither cancelling nor checking.
            mCanceling = false;
            mNeedChecking = false;

            base.OnEnd(reason);
        }
        /// <summary>
        /// Finishes the pending end-of-drag solve in cancel mode, then marks the command as
        /// cancelling.
        /// </summary>
        protected override void OnCancel()
        {
            if (mEditingPointManipState != null)
            {
                mEditingPointManipState.solveEndBeforeEndDragging(true);
            }

            mCanceling = true;
            // When a drag was in progress, a move-point request is sent for the active handle so
            // the edge is updated from the handle's current position.
            if (mbDragStarted == true)
            {
                mbDragStarted = false; //just set it to false! 
                if (mEditingPointManipState != null)
                {
                    int lActivePointIndex = mEditingPointManipState.GetActiveHandleId();
                    Point3d lActivePoint = mEditingPointManipState.GetGrabHandlePosition(lActivePointIndex);
                    TagIdType lActiveCurveId = mEditingPointManipState.GetAttachedEdgeId();

                    // The handle position is converted back by the inverse of mXformMat, so the
                    // request receives the point in its own space. For example, if mXformMat only
                    // scales by 2, a handle at (2, 4, 0) is sent as (1, 2, 0).
                    mEditEdgeRequestData = new FIEditEdgeMovePointRequestData(EditEdgeMovePointState.kEditEdgeMovePoint0,
                                                                             lActivePointIndex, (ValueType)(mXformMat.GetInverse() * lActivePoint), lActiveCurveId);
                    mRequest.SetRequestData(mEditEdgeRequestData);

                    FreewayStatus lStatus = new FreewayStatus();
                    // The UI is updated with a new, empty status object, and the manipulator
                    // states are reset afterwards.
                    mRequest.UpdateUI(lStatus);

                    mEditingPointManipState.resetStates();
                }
            }
        }

        /// <summary>
        /// Disposes the curve-net controller and drops the request. Any method here that
        /// dereferences mRequest must not run after this.
        /// </summary>
        protected override void OnCleanUpRequests()
        {
            ((FICurveNetController)mRequest.GetCurveNetController()).Dispose();
            mRequest = null;
        }

        #endregion

        #region Command State Handlers

        private void OnPlaneChanged(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            // This is basically a callback method which will be called when the object is selected.
            // Based upon the selected edge's id, it will let us set the plane

            FreewaySelectionSet lSel = selCmdState.GetSelectionSet() as FreewaySelectionSet;
            // A non-empty selection sets the constraint plane from its first entry. An empty
            // selection clears the constraint plane.
            if (lSel.Count > 0)
            {
                // Doesn't really matter the picked point, so pick a random one.
                Autodesk.Catalyst.Components.Display.Common.PickItem lPickItem = lSel.GetPickItem(lSel[0]);
                // When the selection carries no pick item, a random pick item on the entity is
                // generated instead. The plane and the stored mPlanePickPoint both come from
                // whichever pick item is used.
                if (lPickItem == null)
                {
                    lPickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(lSel[0]);
                }
                SetConstrainPlane(GetPlane(lSel[0], lPickItem, true));
                mPlanePickPoint = lPickItem.PointWorld;
            }
            else // Deselect all
            {
                SetConstrainPlane(null);
            }

            // Any pending request data is dropped, because it was built against the old plane. The
            // triad is then refreshed against the new constraint.
            mEditEdgeRequestData = null;  // Reset the edit edge request data.
            RefreshTriad();
        }

        /// <summary>
        /// Maps the selected G2 merge option to its merge type. An option matching none of the four
        /// known ones gives Combine.
        /// </summary>
        private G2MergeType G2MergeOption
        {
            get
            {
                G2MergeType lMergeType = G2MergeType.G2Merge_Combine;
                if (((OptionsCommandState)GetG2MergeOptionCommandState()).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_COMBINE)
                {
                    lMergeType = G2MergeType.G2Merge_Combine;
                }
                else if (((OptionsCommandState)GetG2MergeOptionCommandState()).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_BLEND)
                {
                    lMergeType = G2MergeType.G2Merge_Blend;
                }
                else if (((OptionsCommandState)GetG2MergeOptionCommandState()).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_CONSTRAINEDCOMBINE1)
                {
                    lMergeType = G2MergeType.G2Merge_ConstrainedCombine1;
                }
                else if (((OptionsCommandState)GetG2MergeOptionCommandState()).SelectedOption == BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_CONSTRAINEDCOMBINE2)
                {
                    lMergeType = G2MergeType.G2Merge_ConstrainedCombine2;
                }
                return lMergeType;
            }
        }

        /// <summary>
        /// Handles a click on a G2 edge by building a G2 merge request at the picked point and
        /// committing it.
        /// </summary>
        private void OnG2EdgeSelected(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            Selection lS = args.mLastSelection;
            Autodesk.Catalyst.Components.Core.Utility.PathedObject lPathObj = lS != null ? lS.PathedObject : null;
            // A selection event without a pathed object is ignored.
            if (lPathObj == null)
            {
                return;
            }

            SelectedEdgeInformation lSelectedEdgeInfo = selCmdState.GetSelectedEntityInfo(lPathObj) as SelectedEdgeInformation;
            // When no edge is being edited yet, the clicked edge first becomes the edit edge. The
            // merge goes ahead only if the curve-net controller reports that edge's form as G2.
            if (mEditEdgeId == null)
            {
                OnEdgeSelectionChanged(lSelectedEdgeInfo);
                if (((FICurveNetController)mRequest.GetCurveNetController()).GetCurveForm(lSelectedEdgeInfo.mEdgeId)
                    != CurveForm.CF_G2)
                {
                    return;
                }
            }

            // The break point defaults to the origin when the selection carries no pick item.
            Point3d p3G2Break = new Point3d(0, 0, 0);
            if (args.mLastSelection != null)
            {
                ModelSelection lSelG2Break = args.mLastSelection as ModelSelection;
                if (lSelG2Break != null && lSelG2Break.PickItem != null)
                {
                    p3G2Break = lSelG2Break.PickItem.PointWorld;
                }
            }
            else if (args.mSelectionEventContext != null
                     && args.mSelectionEventContext.Selection != null)
            {
                ModelSelection lSelG2Break = args.mSelectionEventContext.Selection as ModelSelection;
                if (lSelG2Break != null && lSelG2Break.PickItem != null)
                {
                    p3G2Break = lSelG2Break.PickItem.PointWorld;
                }
            }

            // The picked world point is moved by the inverse of mXformMat into the request's
            // space, as OnCancel does for handle positions.
            Matrix3d lInvXformMat = mXformMat;
            lInvXformMat.invert();
            p3G2Break = lInvXformMat * p3G2Break;
            Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel.G2MergeType lMergeType = G2MergeOption;

            // set new request.
            mEditEdgeRequestData = new FIEditEdgeG2MergeRequestData(lSelectedEdgeInfo.mEdgeId,
                                                                    lMergeType,
                                                                    (ValueType)p3G2Break);
            // The body check level on the curve-net controller is set to 70 again, the same level
            // OnApply passes to CheckBody.
            mRequest.SetRequestData(mEditEdgeRequestData);

            // need to resume the check level.
            ((FICurveNetController)mRequest.GetCurveNetController()).SetBodyCheckLevel(70);


            // Do the evaluation of the request.
            mbEdgeChanged = true;
            // mbEdgeChanged is true only for the duration of CommitStep, which marks the commit as
            // changing the edge.
            CommitStep();
            mbEdgeChanged = false;
            // The merge may replace the edited edge's tag. The tracker's updated id is used when
            // there is one; otherwise the old id is kept, and the selection is rebuilt on that
            // edge.
            TagIdType lUpdatedEdgeTagId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            if (lUpdatedEdgeTagId == null)
            {
                lUpdatedEdgeTagId = mEditEdgeId;
            }

            ReInitializeSelection(mEditBodyId, lUpdatedEdgeTagId);
            // Preview is disabled right after the merge is committed.
            TemporaryDisablePreview = true;
        }

        #endregion

        /// <summary>
        /// Restarts the transform modifier at the selected grab handle's current position. This
        /// happens only while the transformation state is active, the triad is showing and a point
        /// manipulator state exists.
        /// </summary>
        void RefreshTriad()
        {
            if (GetTransformationCommandState().Active
                && mbTriadShowing == true
                && mEditingPointManipState != null)
            {
                mSelectedPoint = mEditingPointManipState.GetGrabHandlePosition(mSelectedGrabHandleID);
                StartTransformModifier(mSelectedPoint);
            }
        }

        #endregion
    }
}
