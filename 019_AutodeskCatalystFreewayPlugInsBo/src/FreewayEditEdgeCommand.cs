/*
 * Supports editing one edge of a freeform body's curve network, along with its mirrored twin when
 * symmetry is on. UpdateConnectedEdges fills four shared lists: the edges meeting the edited edge
 * at its start and at its end, and the same two lists for the mirror. UpdateLockGraphics reads
 * those lists to place lock glyphs in m_lockNodes. UpdateGrabHandleData then reads the checked
 * glyphs to decide which end handles may lock and which slide along a hold edge. Undo and redo
 * reach the interactor either through the transaction manager override or through
 * EditEdgeStepTransaction calling the public overload. That transaction records the body id, the
 * edge id and a clear-selection flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Implements the command interactor for edit edge command.
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        #region Public Methods

        /// <summary>
        /// Refills the four connection lists. The old counts are saved before clearing so a change
        /// can be detected. If a list that had entries now has a different count, the curve-net
        /// results are thrown away and GetConnectedEdges rebuilds both lists from the manipulator
        /// state. For example, 2 start edges before and 3 now triggers the rebuild; 0 before never
        /// does.
        /// </summary>
        private void UpdateConnectedEdges(TagIdType edgeId, TagIdType mirrorEdgeId)
        {
            int cntStartEdges = m_cnnEdgesForStart.Count;
            int cntEndEdges = m_cnnEdgesForEnd.Count;
            int cntMirrorStartEdges = m_cnnMirrorEdgesForStart.Count;
            int cntMirrorEndEdges = m_cnnMirrorEdgesForEnd.Count;

            m_cnnEdgesForStart.Clear();
            m_cnnEdgesForEnd.Clear();
            m_cnnMirrorEdgesForStart.Clear();
            m_cnnMirrorEdgesForEnd.Clear();

            if (edgeId != null)
            {
                // The tracker maps an id that may have changed during editing to its current id. A
                // null result keeps the id that was passed in.
                if (mSelEntsTracker != null)
                {
                    TagIdType newTagId = mSelEntsTracker.GetUpdatedTagId(edgeId);
                    if (newTagId != null)
                    {
                        edgeId = newTagId;
                    }
                }

                mRequest.GetCurveNetController().FindEdgesConnectedWithFirstFitPoint(
                    edgeId, ref m_cnnEdgesForStart);

                mRequest.GetCurveNetController().FindEdgesConnectedWithLastFitPoint(
                    edgeId, ref m_cnnEdgesForEnd);

                // && binds tighter than ||, so each side checks one list. The check only fires
                // when that list had entries before this call.
                if (cntStartEdges > 0 && cntStartEdges != m_cnnEdgesForStart.Count
                    || cntEndEdges > 0 && cntEndEdges != m_cnnEdgesForEnd.Count)
                {
                    m_cnnEdgesForStart.Clear();
                    m_cnnEdgesForEnd.Clear();
                    PointManipulatorsCommandState ptManipCmdState
                        = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                    GetConnectedEdges(ptManipCmdState, edgeId, ref m_cnnEdgesForStart, ref m_cnnEdgesForEnd);
                }
            }

            // When symmetry is off or there is no mirror edge, the mirror lists stay empty because
            // they were cleared above.
            if (mirrorEdgeId != null && mRequest.IsSymmetryOn())
            {
                if (mSelEntsTracker != null)
                {
                    TagIdType newTagId = mSelEntsTracker.GetUpdatedTagId(mirrorEdgeId);
                    if (newTagId != null)
                    {
                        mirrorEdgeId = newTagId;
                    }
                }

                mRequest.GetCurveNetController().FindEdgesConnectedWithFirstFitPoint(
                    mirrorEdgeId, ref m_cnnMirrorEdgesForStart);

                mRequest.GetCurveNetController().FindEdgesConnectedWithLastFitPoint(
                    mirrorEdgeId, ref m_cnnMirrorEdgesForEnd);

                if (cntMirrorStartEdges > 0 && cntMirrorStartEdges != m_cnnMirrorEdgesForStart.Count
                    || cntMirrorEndEdges > 0 && cntMirrorEndEdges != m_cnnMirrorEdgesForEnd.Count)
                {
                    m_cnnMirrorEdgesForStart.Clear();
                    m_cnnMirrorEdgesForEnd.Clear();
                    PointManipulatorsCommandState twinPtManipCmdState
                        = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
                    GetConnectedEdges(twinPtManipCmdState, mirrorEdgeId, ref m_cnnMirrorEdgesForStart, ref m_cnnMirrorEdgesForEnd);
                }
            }
        }

        /// <summary>
        /// Removes curve handles for mirror-side edges that are not also in the primary list, and
        /// drops their lock glyph state if there is any. Edges in both lists keep their graphics.
        /// RemoveCurveHandle runs even when the edge has no lock node.
        /// </summary>
        private void RemoveMirrorLockNode(List<TagIdType> cnnMirrorEdges, List<TagIdType> cnnEdges)
        {
            AliasCurveNetworkCommandState ptCurveNetworkState = GetCurveNetworkState();
            foreach (TagIdType tagId in cnnMirrorEdges)
            {
                if (!cnnEdges.Contains(tagId))
                {
                    if (m_lockNodes.ContainsKey(tagId))
                    {
                        m_lockNodes[tagId].DeactivateCommandState(false);
                        m_lockNodes.Remove(tagId);
                    }
                    ptCurveNetworkState.RemoveCurveHandle(tagId);
                }
            }
        }

        /// <summary>
        /// Undoes what CreateTwinGraphics builds. Mirror type 0 has grab handles on the twin
        /// manipulator; any mirror type has a curve handle. Resetting the id to null and the type
        /// to -1 makes the next CreateTwinGraphics query the mirror again.
        /// </summary>
        private void RemoveTwinGraphics()
        {
            if (mMirrorType == 0)
            {
                GetTwinPointManipCommandState().RemoveAllGrabHandles(true);
            }

            if (mTwinEditEdgeId != null)
            {
                GetCurveNetworkState().RemoveCurveHandle(mTwinEditEdgeId);
            }

            mTwinEditEdgeId = null;
            mMirrorType = -1;
        }

        /// <summary>
        /// The twin id and mirror type are looked up only when no twin is cached. With mirror type
        /// 0, the twin gets its own grab handles. With other types, the twin's G2-continuous chain
        /// is highlighted as curve handles.
        /// </summary>
        private void CreateTwinGraphics()
        {
            ValueType[] edgePoints = null;
            int[] cntPts = null;

            if (mTwinEditEdgeId == null)
            {
                mRequest.GetMirroredEdge(mEditEdgeId, ref mTwinEditEdgeId, ref mMirrorType);
            }

            if (mTwinEditEdgeId != null
                && mRequest.GetEdgePoints(mTwinEditEdgeId, ref edgePoints, ref cntPts))
            {
                // Registering the twin lets later GetUpdatedTagId calls follow its id across
                // edits.
                if (!mSelEntsTracker.Contains(mTwinEditEdgeId))
                {
                    mSelEntsTracker.CreateTrackInstEnt(mTwinEditEdgeId);
                }

                AliasCurveNetworkCommandState curveNetworkState = GetCurveNetworkState();

                if (mMirrorType == 0)
                {
                    // The twin's points go through mXformMat before the grab handles are built
                    // from them, matching the lock glyph positions in UpdateLockGraphics.
                    Transform(edgePoints, mXformMat);
                    bool recreateGrabHandle = GetTwinPointManipCommandState().CreateGrabHandles(edgePoints, cntPts);

                    // When CreateGrabHandles reports false, the handles are rebuilt from the
                    // primary edge instead of from the twin's own points.
                    if (!recreateGrabHandle)
                    {
                        CreateTwinPointManipGrabHandles(mEditEdgeId, GetTwinPointManipCommandState(), curveNetworkState);
                    }
                }
                else
                {
                    List<TagIdType> edges = new List<TagIdType>();
                    FIAliasUtility.GetG2ContinuousEdges(mTwinEditEdgeId, ref edges);
                    curveNetworkState.AddCurveHandle(edges);
                    // The colour and weight overrides apply only to the twin id, not to the other
                    // edges of its chain added just above.
                    curveNetworkState.OverrideCurveHandleDefaultColor(mTwinEditEdgeId, Color.FromArgb(52, 117, 205));
                    curveNetworkState.OverrideCurveHandleDefaultWeight(mTwinEditEdgeId, 2.0f);
                    curveNetworkState.UpdateAllCurveHandles();
                }
            }
        }

        /// <summary>
        /// Appends each source item missing from the target, keeping source order. The target grows
        /// while looping, so duplicates inside the source are also added only once. Contains is a
        /// linear search, so the cost is the product of the two lengths.
        /// </summary>
        private static void AddDistinctItem<T>(ref List<T> targetList, List<T> sourceList)
        {
            foreach (T t in sourceList)
            {
                if (!targetList.Contains(t))
                {
                    targetList.Add(t);
                }
            }
        }

        /// <summary>
        /// Returns without touching anything when both ids are null. Otherwise it clears all lock
        /// state first, then rebuilds glyphs only in lock mode.
        /// </summary>
        private void UpdateLockGraphics(TagIdType edgeId, TagIdType mirrorEdgeId)
        {
            if (edgeId == null && mirrorEdgeId == null)
            {
                return;
            }

            ResetCurveHandlesLockStatus();
            ClearLockNodes();
            mLockEntitiesTracker.Clear();

            bool isLockMode = IsLockModeEnabled();
            // The end-handle flags are the inverse of lock mode: both true when lock mode is off
            // and both false when it is on. The twin manipulator is updated only for mirror type 0
            // with symmetry on.
            GetPointManipCommandState().SetFirstHandleData(!isLockMode, !isLockMode);
            GetPointManipCommandState().SetLastHandleData(!isLockMode, !isLockMode);
            if (mMirrorType == 0 && mRequest.IsSymmetryOn())
            {
                GetTwinPointManipCommandState().SetFirstHandleData(!isLockMode, !isLockMode);
                GetTwinPointManipCommandState().SetLastHandleData(!isLockMode, !isLockMode);
            }
            if (!isLockMode)
            {
                return;
            }

            // The connection lists must be current before they are merged below.
            UpdateConnectedEdges(edgeId, mirrorEdgeId);
            List<TagIdType> allConnectedEdges = new List<TagIdType>();
            AddDistinctItem(ref allConnectedEdges, m_cnnEdgesForStart);
            AddDistinctItem(ref allConnectedEdges, m_cnnEdgesForEnd);
            AddDistinctItem(ref allConnectedEdges, m_cnnMirrorEdgesForStart);
            AddDistinctItem(ref allConnectedEdges, m_cnnMirrorEdgesForEnd);

            // Holds every edge already covered by a glyph through G2 continuity. Only one glyph is
            // made per continuous chain. For example, with connected edges A, B and C, where B is
            // G2-continuous with A, glyphs go on A and C only.
            HashSet<TagIdType> editedEdgesG2Cont = new HashSet<TagIdType>();
            foreach (TagIdType tagId in allConnectedEdges)
            {
                if (!editedEdgesG2Cont.Contains(tagId))
                {
                    Point3d curveMidPoint = new Point3d();
                    FIEditEdgeController fiEditEdgeController = mRequest.GetCurveNetController();
                    // The glyph goes at curve parameter 0.5. It is mapped by mXformMat, the same
                    // matrix whose inverse UpdateGrabHandleData uses to bring handle positions
                    // back.
                    fiEditEdgeController.EvalCurvePoint(tagId, 0.5, ref curveMidPoint);
                    curveMidPoint = mXformMat * curveMidPoint;
                    CurveLockSignCommandState curveLockSignCmdState =
                        new CurveLockSignCommandState(Application, (FreewayCmdInteractor)this,
                            FreewayResource.Lock_locked, FreewayResource.Lock_lockedHigh);
                    curveLockSignCmdState.Checked = true;
                    curveLockSignCmdState.UniqueIdentifier = IDS_EDIT_EDGE_HOLD_EDGE_FLAG;
                    curveLockSignCmdState.GlyphPositionType = Glyph.GlyphPositionTypeEnum.Positioned3D;
                    curveLockSignCmdState.CreateGlyph();
                    curveLockSignCmdState.SetGlyph3DPosition =
                        curveMidPoint;
                    curveLockSignCmdState.HideAtStart = false;
                    curveLockSignCmdState.ShowRibbon = false;
                    curveLockSignCmdState.RelatedEdgeId = tagId;
                    AddCommandState(curveLockSignCmdState);
                    curveLockSignCmdState.ShowGlyph();
                    curveLockSignCmdState.Visible = true;
                    // allConnectedEdges holds each id once, so this loop adds no key twice;
                    // Dictionary.Add would throw on a key already present.
                    m_lockNodes.Add(tagId, curveLockSignCmdState);
                    UpdateCurveHandleLockStatus(tagId, true);

                    // Tracked so that UpdateGrabHandleData can later resolve the hold edge's
                    // current id through mLockEntitiesTracker.
                    mLockEntitiesTracker.CreateTrackInstEnt(tagId);
                    List<TagIdType> g2ContEdges = new List<TagIdType>();
                    // Every edge of this chain is marked as covered, so later edges in
                    // allConnectedEdges from the same chain get no glyph of their own.
                    FIAliasUtility.GetG2ContinuousEdges(tagId, ref g2ContEdges);
                    foreach (TagIdType g2ContTagId in g2ContEdges)
                    {
                        editedEdgesG2Cont.Add(g2ContTagId);
                    }
                }
            }

            SetHoldEdges();
        }

        /// <summary>
        /// Counts the checked lock glyphs at each end of the edge, then sets the manipulator's
        /// handles. The handle at an end may lock only while fewer than two checked edges meet that
        /// end. With exactly one checked edge, the handle slides along that edge; otherwise it
        /// moves freely.
        /// </summary>
        private void UpdateGrabHandleData(TagIdType edgeId, PointManipulatorsCommandState ptManipCmdState,
            Matrix3d mat, List<TagIdType> startCnnEdges, List<TagIdType> endCnnEdges)
        {
            // Find number of start/end points with flag ON in both lists
            int startPtCount = 0;
            int endPtCount = 0;
            foreach (TagIdType tag in startCnnEdges)
            {
                if (m_lockNodes.ContainsKey(tag) && m_lockNodes[tag].IsChecked)
                {
                    ++startPtCount;
                }
            }

            foreach (TagIdType tag in endCnnEdges)
            {
                if (m_lockNodes.ContainsKey(tag) && m_lockNodes[tag].IsChecked)
                {
                    ++endPtCount;
                }
            }

            FIEditEdgeController fiEditEdge = mRequest.GetCurveNetController();
            double minParam = 0.0, maxParam = 0.0;
            // The curve start is evaluated at the lower end of the parameter domain and the curve
            // end at the upper end. Each is compared with the handle positions.
            fiEditEdge.GetCurveParamDomain(edgeId, ref minParam, ref maxParam);
            Point3d startPt = new Point3d();
            fiEditEdge.EvalCurvePoint(edgeId, minParam, ref startPt);
            Point3d endPt = new Point3d();
            fiEditEdge.EvalCurvePoint(edgeId, maxParam, ref endPt);

            int startPointot = ptManipCmdState.FirstHandleId;
            int endPointid = ptManipCmdState.LastHandleId;

            // Handle positions are in display space, so the inverse of mXformMat brings them back
            // to curve space before the comparison.
            Matrix3d invMat = mXformMat.GetInverse();
            Point3d ptManipStartPos = invMat * ptManipCmdState.GetFirstGrabHandlePosition();
            Point3d ptManipEndPos = invMat * ptManipCmdState.GetLastGrabHandlePosition();
            bool bAllowFirstLock = endPtCount < 2;
            bool bAllowLastLock = startPtCount < 2;

            // When the first handle does not sit at the curve start, the manipulator runs opposite
            // to the curve. The flags are then crossed and the two ids swapped, so startPointot
            // always names the handle at the curve start. In both branches the curve-start handle
            // is allowed to lock exactly when startPtCount < 2.
            if (!ptManipStartPos.isEqualTo(startPt, Tol.defaultTol))
            {
                ptManipCmdState.SetFirstHandleData(bAllowFirstLock, bAllowFirstLock);
                ptManipCmdState.SetLastHandleData(bAllowLastLock, bAllowLastLock);
                int nTemp = startPointot;
                startPointot = endPointid;
                endPointid = nTemp;
            }
            else
            {
                ptManipCmdState.SetFirstHandleData(bAllowLastLock, bAllowLastLock);
                ptManipCmdState.SetLastHandleData(bAllowFirstLock, bAllowFirstLock);
            }

            SetHoldEdges();

            // For example, start edges A (checked) and B (unchecked) give a count of 1, so the
            // start handle slides along A. If both are checked, the count is 2 and the handle is
            // released from any curve.
            if (startPtCount == 1)
            {
                // handle connected to recent edges
                TagIdType holdEdgeId = null;
                foreach (TagIdType t in startCnnEdges)
                {
                    if (m_lockNodes.ContainsKey(t) && m_lockNodes[t].IsChecked)
                    {
                        holdEdgeId = t; // this edge is the hold edge and has been checked
                        break;
                    }
                }

                if (holdEdgeId != null)
                {
                    // The lock tracker gives the hold edge's current id, because the id stored in
                    // m_lockNodes may be out of date after edits.
                    ptManipCmdState.SetHandleAlongCurve(startPointot, mLockEntitiesTracker.GetUpdatedTagId(holdEdgeId));
                }
            }
            else
            {
                ptManipCmdState.SetHandleAlongCurve(startPointot, null);
            }

            if (endPtCount == 1)
            {
                // handle connected to recent edges
                TagIdType holdEdgeId = null;
                foreach (TagIdType t in endCnnEdges)
                {
                    if (m_lockNodes.ContainsKey(t) && m_lockNodes[t].IsChecked)
                    {
                        holdEdgeId = t; // this edge is the hold edge and has been checked
                        break;
                    }
                }

                if (holdEdgeId != null)
                {
                    ptManipCmdState.SetHandleAlongCurve(endPointid, mLockEntitiesTracker.GetUpdatedTagId(holdEdgeId));
                }
            }
            else
            {
                ptManipCmdState.SetHandleAlongCurve(endPointid, null);
            }
        }

        /// <summary>
        /// Refreshes the connection lists first, because the overload reads them. It then applies
        /// them to the primary manipulator and, for mirror type 0 with symmetry on, to the twin
        /// manipulator with the mirror lists.
        /// </summary>
        private void UpdateGrabHandleData()
        {
            UpdateConnectedEdges(mEditEdgeId, mTwinEditEdgeId);
            // A null result from the tracker falls back to the stored edge id.
            TagIdType updatedEdgeId = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            if (updatedEdgeId == null)
            {
                updatedEdgeId = mEditEdgeId;
            }
            PointManipulatorsCommandState ptManipCmdState
                = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
            UpdateGrabHandleData(updatedEdgeId, ptManipCmdState, mXformMat,
                m_cnnEdgesForStart, m_cnnEdgesForEnd);

            if (mMirrorType == 0 && mRequest.IsSymmetryOn())
            {
                TagIdType updatedTwinEdgeId = mSelEntsTracker.GetUpdatedTagId(mTwinEditEdgeId);
                if (updatedTwinEdgeId == null)
                {
                    updatedTwinEdgeId = mTwinEditEdgeId;
                }
                PointManipulatorsCommandState twinPtManipCmdState
                    = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
                UpdateGrabHandleData(updatedTwinEdgeId, twinPtManipCmdState, mXformMat,
                    m_cnnMirrorEdgesForStart, m_cnnMirrorEdgesForEnd);
            }
        }

        /// <summary>
        /// Called when the TransactionManager does an Undo or Redo operation.
        /// This overriden function first determines which body the command is operating
        /// on using the first found EditEdgeStepTransaction object in the 
        /// markTransactions collection. We then call into the CE component and
        /// let it know that we have Undone/Redone an operation on the body. 
        /// Finally, we update our InternalEntityTracker.
        /// </summary>
        /// <param name="markTransactions">An array of step-tracer objects representing Undo/Redo step-tracers
        /// in the TransactionManager.
        /// </param>
        protected override void OnTransactionManagerUndoRedo(Transactions markTransactions)
        {
            // Takes the first EditEdgeStepTransaction in the batch and ignores the rest. If there
            // is none, the stored body id and the tracked edge id are used.
            EditEdgeStepTransaction lastStep = null;
            for (int i = 0; i <= markTransactions.Count - 1; i++)
            {
                lastStep = markTransactions.GetAt(i) as EditEdgeStepTransaction;
                if (lastStep != null) break;
            }

            TagIdType idEditBody = mEditBodyId, idEditEdge = mEditEdgeId;
            if (mSelEntsTracker != null)
            {
                idEditEdge = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            }

            bool bEdgeIdMatch = false;
            if (lastStep != null)
            {
                // bEdgeIdMatch is true when the step's edge id differs from the tracked id. In
                // that case ReInitializeSelection below gets the stored mEditEdgeId rather than
                // the step's id.
                bEdgeIdMatch = (lastStep.EditEdgeID != idEditEdge);

                idEditBody = lastStep.EditBodyID;
                idEditEdge = lastStep.EditEdgeID;
            }

            // Base class operations first
            base.OnTransactionManagerUndoRedo(markTransactions);

            if (idEditBody == null || idEditEdge == null)
            {
                return;
            }

            mRequest.OnUndoRedo(idEditBody);

            // The current selected handle is copied into mPreSelectedGrabHandleID only for the
            // duration of ReInitializeSelection, then reset to -1.
            mPreSelectedGrabHandleID = mSelectedGrabHandleID;
            ReInitializeSelection(idEditBody, bEdgeIdMatch ? mEditEdgeId : idEditEdge);
            mPreSelectedGrabHandleID = -1;

            if (mTriadSwitchOn)
            {
                PointManipulatorsCommandState ptManipCmdState = mEditingPointManipState;

                if (ptManipCmdState == null || ptManipCmdState.PointManipulatorModifier == null)
                {
                    StopTransformModifier();
                    return;
                }

                // A handle position equal to the origin within default tolerance is treated as no
                // active handle, and the transform modifier is stopped.
                Point3d activePt = ptManipCmdState.PointManipulatorModifier.GetActiveHandlePosition;
                if (!activePt.isEqualTo(Point3d.kOrigin, Tol.defaultTol))
                {
                    mSelectedGrabHandleID = ptManipCmdState.GetHandleIdByPoint(activePt);
                    mSelectedPoint = activePt;

                    StartTransformModifier(activePt);
                }
                else
                {
                    StopTransformModifier();
                }
            }
        }

        /// <summary>
        /// Called when the step is undo/redo. This has to be called from the command bridge 
        /// since, there is no way to get to this command's functions to do this. The step value
        /// passed could not be used maybe because of some timing issue. So, need to go back
        /// to the step transaction's UndoRedo functions and handle it accordingly.
        /// </summary>
        /// <param name="markTransaction">The transaction mark that is being undone/redone.
        /// </param>
        public void OnTransactionManagerUndoRedo(Transaction markTransaction)
        {
            // Ignored while cancelling, without a request, or for any transaction that is not an
            // edit-edge step.
            if (mCanceling || mRequest == null)
                return;

            EditEdgeStepTransaction editEdgeTxn = markTransaction as EditEdgeStepTransaction;
            if (editEdgeTxn == null)
                return;

            // These fallbacks are overwritten by the transaction's own ids, since editEdgeTxn is
            // non-null from here on.
            TagIdType idEditBody = mEditBodyId, idEditEdge = mEditEdgeId;
            if (mSelEntsTracker != null)
            {
                idEditEdge = mSelEntsTracker.GetUpdatedTagId(mEditEdgeId);
            }

            if (editEdgeTxn != null)
            {
                idEditBody = editEdgeTxn.EditBodyID;
                idEditEdge = editEdgeTxn.EditEdgeID;
            }

            if (idEditBody == null || idEditEdge == null)
            {
                return;
            }

            mRequest.OnUndoRedo(idEditBody);

            // Steps built with the clear flag clear the selection and edge graphics instead of
            // re-initializing the selection.
            if (editEdgeTxn != null && editEdgeTxn.ClearSelection)
            {
                SelectionSet theSelSet = GetEdgeSelectionState().GetSelectionSet();
                PathedObject pathedObj = theSelSet.Count > 0 ? theSelSet[0] : null;
                SelectedEdgeInformation oEdgeSelInfo = (pathedObj == null
                    ? null
                    : GetEdgeSelectionState().GetSelectedEntityInfo(pathedObj)) as SelectedEdgeInformation;

                // Before clearing, the selected edge info is moved to the edge's current id and
                // edge object so the selection info matches the current body.
                if (oEdgeSelInfo != null && mSelEntsTracker != null && mSelEntsTracker.Contains(oEdgeSelInfo.mEdgeId))
                {
                    // Update edge id for createFlag edit edge, ex. undo creation of edit edge command
                    var doc = Application.ActiveDocument as FreewayDocument;
                    var freewayBody = doc.GetBodyFromTag(idEditBody) as FreewayBody;
                    TagIdType tagId = mSelEntsTracker.GetUpdatedTagId(oEdgeSelInfo.mEdgeId);
                    if (tagId != null)
                    {
                        oEdgeSelInfo.mEdgeId = tagId;
                        oEdgeSelInfo.mEdge = freewayBody.GetEdgeFromTag(tagId);
                    }
                }

                ((SelectionSet)GetEdgeSelectionState().GetSelectionSet()).Clear();

                mPreEditEdgeId = null;
                AliasCurveNetworkCommandState curveNetworkState
                    = GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
                // Curve handles are removed only when the network modifier reports ready.
                if (curveNetworkState != null && curveNetworkState.IsModiferReady())
                {
                    curveNetworkState.RemoveAllCurveHandles(true);
                }
                StraightenEdgeApplicable = false;

                StopTransformModifier();
            }
            else
            {
                mPreSelectedGrabHandleID = mSelectedGrabHandleID;
                ReInitializeSelection(idEditBody, idEditEdge);
                mPreSelectedGrabHandleID = -1;
            }
        }
        #endregion
    }

    /// <summary>
    /// Class definition for edit edge command.
    /// </summary>
    public class FreewayEditEdgeCommand : FreewayCommand
    {
        #region Construction & Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">The application.</param>
        public FreewayEditEdgeCommand(Application application) : 
            base(application) 
        {
        }

        #endregion
                
        /// <summary>
        /// Unique identifier for the command
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands.EditEdgeCommand;
            }
        }
        
        /// <summary>
        /// Factory method that creates command state.
        /// </summary>
        /// <returns>Command state.</returns>
        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // ActiveDocument is cast with as, so a document that is not a FreewayDocument reaches
            // the interactor as null.
            return new FreewayEditEdgeCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        /// <summary>
        /// Called by the constructor to set the command type.
        /// </summary>
        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }



        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            // Delegates to the interactor's static criteria so the command and interactor share
            // one definition.
            return FreewayEditEdgeCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }
    
    }
}

//-----------------------------------------------------------------------------

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// The transaction class that represents the step where the edit edge operation took place.
    /// </summary>
    class EditEdgeStepTransaction : FreewayTransaction
    {
        #region Private Fields

        private TagIdType mEditEdgeID;
        private TagIdType mEditBodyID;
        /// <summary>
        /// When null, Undo and Redo do nothing.
        /// </summary>
        private FreewayEditEdgeCommandInteractor mInteractor = null;
        /// <summary>
        /// Stays false with the four-argument constructor, so those steps re-initialize the
        /// selection on undo and redo.
        /// </summary>
        private bool mClearSelection;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">The document to which this transaction belongs.</param>
        /// <param name="idEditBody">The ID of the body that has been edited.</param>
        /// <param name="idEditEdge">The ID of the edge which has been edited.</param>
        /// <param name="interactor">The command interactor class.</param>
        public EditEdgeStepTransaction(FreewayDocument doc, TagIdType idEditBody,
            TagIdType idEditEdge, FreewayEditEdgeCommandInteractor interactor) :
            base(doc, false)
        {
            mEditBodyID = idEditBody;
            mEditEdgeID = idEditEdge;
            mInteractor = interactor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">The document to which this transaction belongs.</param>
        /// <param name="idEditBody">The ID of the body that has been edited.</param>
        /// <param name="idEditEdge">The ID of the edge which has been edited.</param>
        /// <param name="interactor">The command interactor class.</param>
        /// <param name="clearSelection">True if the selection is cleared on undo/redo.</param>
        public EditEdgeStepTransaction(FreewayDocument doc, TagIdType idEditBody,
            TagIdType idEditEdge, FreewayEditEdgeCommandInteractor interactor, bool clearSelection) :
            base(doc, false)
        {
            mEditBodyID = idEditBody;
            mEditEdgeID = idEditEdge;
            mInteractor = interactor;
            mClearSelection = clearSelection;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The Body ID to which this transaction belongs.
        /// </summary>
        public TagIdType EditBodyID
        {
            get { return mEditBodyID; }
        }

        /// <summary>
        /// The Edge ID to which this transaction belongs.
        /// </summary>
        public TagIdType EditEdgeID
        {
            get { return mEditEdgeID; }
        }

        public bool ClearSelection
        {
            get { return mClearSelection; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This function overrides the base class' Undo function. It simply calls back
        /// into the command interactor's OnTransactionManagerUndoRedo function, passing
        /// itself as a callback.
        /// </summary>
        public override void Undo()
        {
            // Undo and Redo make the same call; the handler reads only the stored ids and the
            // flag, not the direction.
            if (mInteractor != null)
            {
                mInteractor.OnTransactionManagerUndoRedo(this);
            }
        }

        /// <summary>
        /// This function overrides the base class' Redo function. It simply calls back
        /// into the command interactor's OnTransactionManagerUndoRedo function, passing
        /// itself as a callback.
        /// </summary>
        public override void Redo()
        {
            if (mInteractor != null)
            {
                mInteractor.OnTransactionManagerUndoRedo(this);
            }
        }


        /// <summary>
        /// This function returns the size of our used data structures in bytes.
        /// </summary>
        public override uint Size
        {
            get
            {
                // A fixed value, independent of the ids held.
                return 64;
            }
        }

        #endregion

    }
}
