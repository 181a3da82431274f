using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class PointManipulatorsCommandState : FreewayCommandState, IInvokesModifier
    {
        private bool u;
        public PointManipulatorsCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor)
            :base(app, interactor)
        {
        }

        public bool OnlyEndPoint
        {
            set
            {
                mbOnlyEndPoint = value;
            }
        }
        /// @brief TriadShowing set/get
        public bool TriadShowing
        {
            get
            {
                return mbTriadShowing;
            }
            set
            {
                mbTriadShowing = value;
                if (!mbTriadShowing && mSelectedPntGrabHandle != null)
                {
                    mSelectedPntGrabHandle.TriadToggled = false;
                }
            }
        }

        /// @brief TriadEditInput set/get
        public bool TriadEditInputOn
        {
            get
            {
                return mbTriadEditInputOn;
            }
            set
            {
                mbTriadEditInputOn = value;
            }
        }

        /// @brief CurveNetController set
        public FICurveNetController CurveNetController
        {
            set
            {
                mController = value;
            }
        }


        /// @brief set attached edge id
        /// @param edgeId, the edge id
        public void SetAttachedEdgeId(TagIdType edgeId)
        {
            if (mModifier != null)
            {
                mModifier.AttachedEdgeId = edgeId;
            }
        }

        /// @brief get attached edge id
        /// @return the edge id, or null if there is no modifier
        public TagIdType GetAttachedEdgeId()
        {
            if (mModifier != null)
            {
                return mModifier.AttachedEdgeId;
            }

            return null;
        }

        /// @brief Get the active grab handle id
        /// @return The active grab handle id
        public int GetActiveHandleId()
        {
            if (mModifier != null)
            {
                var comp = mModifier.ActiveComponent as PointManipGrabHandle;
                if (comp != null)
                {
                    return comp.Id;
                }
            }

            return (-1);
        }

        /// @brief xform matrix set/get
        public Matrix3d XformMatrix
        {
            get
            {
                return mXformMat;
            }
            set
            {
                mXformMat = value;
            }
        }

        /// @brief StateDisabled set/get
        public bool StateDisabled
        {
            get
            {
                return mbDisableState;
            }
            set
            {
                mbDisableState = value;
                if (value && mModifier != null)
                {
                    mModifier.RemovePreviewManipulator();
                }
            }
        }

        /// @brief check if a point is close to the edge, could be a position for a new grab handle
        /// @param[in] mousePos: the test point
        /// @param[in] point tolerance in pixels
        /// @param[out]ptOut: the cloest point 
        /// @param[out]grabPointId: the close grab handle
        private SelectType GetClosestEdgePointForManipulator(
            Point mousePos, 
            double pixelTol,
            ref Point3d ptOut, 
            ref int grabPointId)
        {
            var doc = mApplication.ActiveDocument as ModelDocument;

            // The mouse position is mapped through mXformMat into the view space used for curve
            // testing, and the hit point is mapped back with XformMatrix further down.
            Point2d vPt = PointManipGrabHandle.GetBahausCompatibleViewPoint(doc, mXformMat, mousePos);
            double pixelSize = doc.ActiveModelSheet.Scene.View.GetPixelSize(Matrix3d.Identity.getTranslation());
            // The tolerance in pixels is turned into model units at the origin. Example: pixel
            // size 0.2 and tolerance 5 give an epsilon of 1.0 model unit for matching an existing
            // handle.
            double epsilon = pixelSize * pixelTol;
            
            Point3d testPtOut = new Point3d();
            bool bIsClose = FIEdgePointManipulator.GetClosestPointToCurve(
                    ref testPtOut,
                    vPt, // 2d projected point to the document window
                    mController,
                    mModifier.AttachedEdgeId,
                    pixelTol);

            if (bIsClose)
            {
                ptOut = XformMatrix * testPtOut;
                // If no handle lies within epsilon, a highlighted handle still counts as an
                // existing-point hit.
                PointManipGrabHandle handle = mModifier.GetCloseGrabHandle(ptOut, epsilon);

                if (handle == null)
                {
                    handle = mModifier.GetHighlightedModifier() as PointManipGrabHandle;
                }

                HighlightSet hits;
                
                // peek 
                hits = doc.HighlightSet;
                // When the only highlighted object is a glyph or a triad part, the click belongs
                // to that object, not to the curve.
                if (hits.Count == 1)
                {
                    GlyphItem glyphItem = hits[0].Object as GlyphItem;
                    if (glyphItem != null)
                    {
                        return SelectType.Unknown;
                    }

                    FreewayTriadOrigin origin = hits[0].Object as FreewayTriadOrigin;
                    if (origin != null)
                    {
                        return SelectType.Unknown;
                    }

                    FreewayTriadAxis axis = hits[0].Object as FreewayTriadAxis;
                    if (axis != null)
                    {
                        return SelectType.Unknown;
                    }
                }


                if (TriadShowing)
                {
                    // A 10x10 pixel box around the cursor; any triad axis in it takes precedence
                    // over the curve while the triad is shown.
                    PickList pickList = doc.ActiveModelSheet.Scene.Pick(mousePos.X + 5, mousePos.Y + 5, mousePos.X - 5, mousePos.Y - 5);
                    
                    if (pickList != null)
                    {
                        foreach (var item in pickList)
                        {
                            FreewayTriadAxis axis = item.PathedObjectScoped.Object as FreewayTriadAxis;
                            if (axis != null)
                            {
                                return SelectType.Unknown;
                            }
                        }
                    }
                }

                if (handle != null)
                {
                    grabPointId = handle.Id;
                    return SelectType.ExistingPoint;
                }
                return SelectType.NewPoint;
            }

            return SelectType.Unknown;
        }

        /// @brief mouse clicked event
        /// @param[in] context, the mouse event context
        /// @details we only do enough work here to select/deselect an edge.
        ///
        /// We react to assure that selection events only trigger on mouse up, rather than mouse down.
        /// We must assume that if the user is in this modifier, they did mouse down somewhere along the loop.
        /// If they then did mouse down at a grabhandle, and then mouse up at a slightly different position,
        /// we want to avoid changing the selection.
        //
        /// (Otherwise, we would be forcing the user to click and again again to see whether the down or up part would
        /// cause a selection change, over either the grab handle or noncurve of the loop.)
        [EventHandlerPriority(byte.MaxValue)]
        private void MouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            if (mbDisableState)
            {
                return;
            }
            // Clicks are ignored while another handler has consumed the event, the state is
            // inactive, or the mouse handlers are not attached.
            if (context.Handled || !Active || !mbListeningToMouseEvents )
            {
                return;
            }

            // In some situation, mouse click is getting invoked after mouse 
            // up was handled as a plane change.
            // Check and return if there is a drag active or 
            // if this click is below a modifiers
            if (mFwInteractor.Application.EventManager.SelectionEvents.IsDragActive ||
                mFwInteractor.CurrentSelChangeAllowMode == FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                return;
            }

            
            if (mModifier != null )
            {   
                // mSelectedEdges is set together with the modifier in CreateModifier and cleared
                // in EndModifier.
                if (mSelectedEdges == null)
                {
                    // sanity check: edges must be set already. 
                    return;
                }

                Point3d ptOut = new Point3d();
                if (mSelectedPntGrabHandle != null)
                {
                    // Clears the triad from the previous selection before the hit test; it is
                    // turned back on below only when a point is selected again with the triad
                    // showing.
                    mSelectedPntGrabHandle.TriadToggled = false;
                }

                int activeId = -1;
                SelectType selectType = GetClosestEdgePointForManipulator(
                    context.MouseEventArgs.Location, 
                    5.0, 
                    ref ptOut, 
                    ref activeId);

                if (selectType == SelectType.NewPoint)
                {
                    // With the triad shown or edit input on, a click on the curve is consumed but
                    // no point is added.
                    if (!mbTriadShowing && !mbTriadEditInputOn)
                    {
                        FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                        PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointAdded, -1, ptOut, mModifier.AttachedEdgeId));
                    }
                    // this is a point on the curve, add handle to the modifier
                    context.Handled = true;
                }
                else if( selectType == SelectType.ExistingPoint)
                {
                    // The cast throws if the id does not map to a PointManipGrabHandle.
                    mSelectedPntGrabHandle = (PointManipGrabHandle)mModifier.GetManipulatorFromId(activeId);

                    mModifier.ActivateModifierComponent(mSelectedPntGrabHandle);

                    FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                        PointManipulatorsCommandStateEventArgs.PointManipulatorState.SelecetPoint, 
                        mSelectedPntGrabHandle.Id,
                        mSelectedPntGrabHandle.CurrentPosition,
                        mModifier.AttachedEdgeId));

                    if (mbTriadShowing || mbTriadEditInputOn)
                    {
                        // A selected point gets its triad when either the triad or edit input is
                        // on.
                        mSelectedPntGrabHandle.TriadToggled = true;
                    }
                }
            }
        }

        /// @brief enable a grab handle
        public void EnableSelectedPntGrabHandle()
        {
            if (mSelectedPntGrabHandle != null)
            {
                mSelectedPntGrabHandle.Draggable = true;
            }
        }

        // it seems like the behavior varies depending on options, ortho on or off, 
        // without change, snap on or off
        public void FireCMDStateAddPointEvent(Point3d pnt)
        {
            FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointAdded, -1, pnt, mModifier.AttachedEdgeId));
        }

        /// @brief move a point using the handel id
        ///
        public void MovePoint(int handleID, Point3d newPos)
        {
            // A programmatic move is reported as a full Begun/Completed pair, like a drag, with
            // Begun carrying the old position, so listeners see the same sequence.
            FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                PointManipulatorsCommandStateEventArgs.PointManipulatorState.Begun, handleID, mModifier.CurrentPosition(handleID), mModifier.AttachedEdgeId));

            FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed, handleID, newPos, mModifier.AttachedEdgeId));

            // The handle is moved only after Completed is fired, so listeners still read the old
            // handle position while handling the events.
            UpdateGrabHandle(newPos, handleID);
        }

        /// @brief CurveTypeGlyphLeftTopPoint set-only
        public Point CurveTypeGlyphLeftTopPoint
        {
            set
            {
                mCurveTypeGlyphLeftTopPoint = value;
            }
        }

        /// @brief CurvePercentage set-only
        public double CurvePercentage
        {
            set
            {
                // only values below 1 % are stored
                if (value < 1.0)
                {
                    mCurvePercentage = value;
                }
            }
        }

        /// @brief mbDragging set/get
        public bool Dragging
        {
            get
            {
                return mbDragging;
            }
            set
            {
                mbDragging = value;
            }
        }

        [EventHandlerPriority(byte.MaxValue)]
        private void MouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            if (mbDisableState)
            {
                return;
            }
            // Consumes a left press while the cursor hovers over the curve, so the press does not
            // reach other handlers and change the selection; the click handler then adds or
            // selects the point.
            if (mbMouseNearEdge && context.MouseEventArgs.Button == MouseButtons.Left)
            {
                context.Handled = true;
            }
        }

        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // In end-point-only mode no preview point or percentage is shown while hovering.
            if( mbOnlyEndPoint)
            {
                return;
            }

            if (mbDisableState)
            {
                return;
            }

            // Hover preview only runs with no button held and no drag in progress.
            if (context.MouseEventArgs.Button != MouseButtons.None || mbDragging)
            {
                return;
            }

            if (mbTriadEditInputOn)
            {
                return;
            }

            if (mModifier != null)
            {
                Point3d ptOut = new Point3d();
                int activeId = -1;

                if (GetClosestEdgePointForManipulator(context.MouseEventArgs.Location, 5.0, ref ptOut, ref activeId) == SelectType.NewPoint)
                {
                    mbMouseNearEdge = true;
                    // get the line distance from the first point.
                    PointManipGrabHandle originPoint = (PointManipGrabHandle)mModifier.GetManipulatorFromId(0);

                    Point3d startPt = originPoint.CurrentPosition;
                    PointManipulatorsCommandStateEventArgs argsPercent = new PointManipulatorsCommandStateEventArgs(
                                                               PointManipulatorsCommandStateEventArgs.PointManipulatorState.ShowCurPntPercent, 
                                                               startPt, 
                                                               ptOut,
                                                               mModifier.AttachedEdgeId);
                    // Hover feedback only; it must not trigger a preview of the command.
                    argsPercent.eventTriggersPreview = false;
                    FireCommandStateEvent(argsPercent);
                    if (!mModifier.Active)
                    {
                        mModifier.Active = true;
                    }
                    
                    mModifier.AddPreviewManipulator(ptOut);
                }
                else
                {
                    // The hide event and preview removal are sent once, on leaving the curve, and
                    // not on every move away from it.
                    if (mbMouseNearEdge)
                    {
                        mbMouseNearEdge = false;
                        PointManipulatorsCommandStateEventArgs argsPercent =
                                                                   new PointManipulatorsCommandStateEventArgs(
                                                                       PointManipulatorsCommandStateEventArgs.
                                                                           PointManipulatorState.HideCurPntPercent);
                       argsPercent.eventTriggersPreview = false;
                       FireCommandStateEvent(argsPercent);

                       mModifier.RemovePreviewManipulator();
                    }
                }
            }
        }
        


        /// @brief create a preview handle
        /// @param[in] pnt, the position of the point
        public void AddPreviewManipulator(Point3d pnt)
        {
            if (mModifier != null)
            {
                mModifier.AddPreviewManipulator(pnt);
            }
        }


        /// @remove a preview handle
        public void RemovePreviewManipulator()
        {
            if (mModifier != null)
            {
                // remove the point handle
                mModifier.RemovePreviewManipulator();
            }
        }



        /// @brief on alt button down
        public void OnAltKeyDown()
        {
            AltKeyDown = true;
        }


        /// @brief on alt button up
        public void OnAltKeyUp()
        {
            AltKeyDown = false;
        }

        /// @brief solve the pending modifer drag no matter if the mouse is active
        /// @param[in] bool canceled
        public void solveEndBeforeEndDragging(bool canceling)
        {
            if (mModifier != null)
            {
                var cmp = mModifier.ActiveComponent as PointManipGrabHandle;
                // Only a drag in progress on a grab handle is finished here. mbDragging is cleared
                // first so the drag end does not run twice.
                if (mbDragging && cmp != null)
                {
                    mbDragging = false;

                    FreewayDocument doc = mApplication.ActiveDocument as FreewayDocument;
                    // A synthetic left-button event at the handle's screen position is built so
                    // OnDragEnd runs as if the mouse was released there.
                    Point2d pnt2d = doc.ActiveModelSheet.ActiveCamera.Window.WorldToDevice(mModifier.CurrentPosition(cmp.Id));

                    if (!mbTriadShowing)
                    {
                        object sender = null;
                        MouseEventArgs args = new MouseEventArgs(
                            MouseButtons.Left, 
                            1, 
                            (int)pnt2d.x, 
                            (int)pnt2d.y, 
                            0);
                        MouseEventContext mouseContext = new MouseEventContext(mApplication, sender, args);
                        cmp.OnDragEnd(new DragEventEndContext(mApplication,
                                                              sender,
                                                              null,
                                                              null,
                                                              mouseContext));
                    }
                    else
                    {
                        // With the triad shown the drag is completed by firing Completed directly,
                        // which a cancel skips.
                        if (!canceling)
                        {
                            FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                                PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed, 
                                cmp.Id, 
                                mModifier.CurrentPosition(cmp.Id),
                                mModifier.AttachedEdgeId));
                        }
                    }
                }
            }
        }

        /// @brief remove all grab handles without remove modifier
        public void RemoveAllGrabHandles(bool bEndModifier)
        {
            if (mModifier != null)
            {
                mModifier.RemoveAllGrabHandles();
            }
            if (bEndModifier)
            {
                EndModifier();
            }

            // Handles are gone, so any recorded drag start no longer applies.
            mbDragStarted = false;
        }

        /// @brief Get grab handle (active pt) position in screen coordinates; this is to
        ///        show the Milestone 1 Edit Freeform modeless input window near the
        ///        active point when either the handle or the toggle icon is clicked, e.g.
        /// @brief Get the screen position of the grabhandle with the given id
        /// @param[in] id the grabhandle id
        /// @return the grabhandle position in screen. Return (0,0) if no handle with given id is found
        public Point GetActiveHandlePos(int id)
        {
            if (mModifier == null)
            {
                return new Point(0, 0);
            }

            PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                // Converts world position to window device pixels, then to screen coordinates, so
                // a window can be placed next to the handle.
                Point2d pt2d = ((ModelDocument)CmdInteractor.Document).DefaultModelWindow.WorldToDevice((handle).CurrentPosition);
                Point pt = new Point((int)pt2d.x, (int)pt2d.y);

                // convert to screeen coordinates and return the position.
                return (((ModelDocument)CmdInteractor.Document).DefaultModelWindow).MDIChild.PointToScreen(pt);
            }

            // default position, do not return null to keep consistency, move this logic to UI layer near where it is used.
            return new Point(0,0);
        }

        /// @brief Get grabhandle position
        public Point3d GetGrabHandlePosition(int id)
        {
            if (mModifier != null)
            {
                PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
                if (handle != null)
                {
                    return handle.CurrentPosition;
                }
            }

            return new Point3d();
        }

        /// @brief Get grabhandle position of first
        public Point3d GetFirstGrabHandlePosition()
        {
            return GetGrabHandlePosition(FirstHandleId);
        }

        /// @brief Get grabhandle position of last
        public Point3d GetLastGrabHandlePosition()
        {
            Point3d pos = new Point3d();
            if (mModifier != null)
            {
                 // Returns the origin when there is no modifier, because LastHandleId is then -1.
                 pos = GetGrabHandlePosition(LastHandleId);
            }
            return pos;
        }

        /// @brief Get Id of the first grabhandle, always 0
        public int FirstHandleId
        {
            get
            {
                return 0;
            }
        }

        /// @brief Get Id of the last grabhandle
        /// Note: grabhandle from 0 to n-1, total n handles 
        public int LastHandleId
        {
            get
            {
                if (mModifier == null)
                {
                    return -1;
                }
                // Ids are assumed contiguous from 0, so the last id is the count minus one; an
                // empty modifier gives -1.
                return mModifier.NumPointManipulators - 1;
            }
        }

        /// @brief activate the grabhandle with specific id
        public void ActivateHandle(int id)
        {
            if (mModifier == null)
            {
                return;
            }
            PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                mModifier.ActivateModifierComponent(handle);
            }
            // Recorded even when no handle has this id; ActivateModifier later reuses it.
            mActivePointHandleID = id;
        }

        /// @brief Set the manipulator data for a specific manipulator
        /// @param[in] id the id of the grabhandle
        /// @param[in] bDraggable set the grabhandle if allow draggable
        /// @param[in] bPickable set the grabhandle if pickable
        public void SetHandleData(int id, bool bDraggable, bool bPickable)
        {
            if (mModifier == null)
            {
                return;
            }
            PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                // bPickable is accepted but never applied here.
                handle.Draggable = bDraggable;
            }
        }

        /// @brief Set the curve id for a modifier should be along
        /// @param[in] id the id of the grabhandle
        public void SetHandleAlongCurve(int id, TagIdType alongCurveId)
        {
            if (mModifier == null)
            {
                return;
            }
            PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                handle.AlongCurveId = alongCurveId;
            }

        }


        /// @brief GetHandleIdByPoint
        public int GetHandleIdByPoint(Point3d pt)
        {
            if (mModifier == null)
            {
                return -1;
            }
            foreach (ModifierComponent modComp in mModifier.ModifierComponents)
            {
                PointManipGrabHandle handle = modComp as PointManipGrabHandle;
                if (handle != null)
                {
                    // Matches the first handle within Tol.defaultTol, so coincident handles
                    // resolve to whichever comes first in ModifierComponents.
                    if (handle.CurrentPosition.isEqualTo(pt, Tol.defaultTol))
                    {
                        return handle.Id;
                    }
                }
            }

            return -1;
        }

        /// @brief Set the first manipulator data
        /// @param[in] bDraggable set the grabhandle if allow draggable
        /// @param[in] bPickable set the grabhandle if pickable
        public void SetFirstHandleData(bool bDraggable, bool bPickable)
        {
            SetHandleData(FirstHandleId, bDraggable, bPickable);
        }

        /// @brief Set the last manipulator data
        /// @param[in] bDraggable set the grabhandle if allow draggable
        /// @param[in] bPickable set the grabhandle if pickable
        public void SetLastHandleData(bool bDraggable, bool bPickable)
        {
            if (mModifier == null)
            {
                return;
            }

            SetHandleData(mModifier.NumPointManipulators - 1, bDraggable, bPickable);
        }

        /// @brief check if a grabhandle with the id at the position
        /// @param[in] pt the test position
        /// @param[in] id grabhanlde id 
        /// @return if the point is a grabhandle
        public bool IsThisGrabHandle(Point3d pt, int id)
        {
            if (mModifier == null)
            {
                return false;
            }
            PointManipGrabHandle handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                if (handle.CurrentPosition.isEqualTo(pt, Tol.defaultTol))
                {
                    return true;
                }
            }
            return false;

        }

        /// @brief check if the first grabhandle is at the position
        /// @param[in] pt the test position
        /// @return if the point is at the first grabhandle
        public bool IsFirstGrabHandle(Point3d pt)
        {
            return IsThisGrabHandle(pt, FirstHandleId);
        }

        /// @brief check if the last grabhandle is at the position
        /// @param[in] pt the test position
        /// @return if the point is at the last grabhandle
        public bool IsLastGrabHandle(Point3d pt)
        {
            // Assumes mModifier is set; there is no null check before NumPointManipulators.
            return IsThisGrabHandle(pt, mModifier.NumPointManipulators - 1);
        }

        /// @brief Create grabhandles inside the modifier
        /// @param[in] points the points the grabhandles should have. Must be Point3d objects
        /// @param[in] id the grabhandle ids. Must be int objects.
        /// @return if the handles were created
        public bool CreateGrabHandles(object[] points, int[] ids)
        {
            // points and ids must have the same length. Empty arrays are not guarded in
            // end-point-only mode, where index 0 is read.
            if (mModifier == null ||(points.Length != ids.Length))
            {
                return false;
            }

            int length = points.Length;
            // Only the first and last points get handles, and neither can be dragged. Note that
            // SetFirstHandleData uses id 0 rather than ids[0].
            if (mbOnlyEndPoint)
            {
                // endpoint only
                Point3d first = (Point3d)points[0];
                mModifier.AddGrabHandle(first, ids[0]);

                Point3d last = (Point3d)points[length - 1];
                mModifier.AddGrabHandle(last, ids[length - 1]);
                SetFirstHandleData(false, true);
                SetHandleData(ids[length - 1], false, true);
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    Point3d pt = (Point3d)points[i];
                    mModifier.AddGrabHandle(pt, ids[i]);
                }
            }

            mModifier.UpdateGraphics();
            return true;
        }

        /// @brief Update the grabhandles according to a set of points
        /// @param[in] points the points the grabhandles should have.Must be Point3d objects
        /// @param[in] ids the handle ids to udpate. Must be int objects.
        /// @details Only the given handles are updated. Other handles remain where they are. 
        ///         This is used to update all other handles when one point's x,y,z has changed.
        public void UpdateGrabHandles(object[] points, int[] ids)
        {
            if (mModifier == null) 
            {
                return;
            }

            int index = 0;
            foreach (var point in points)
            {
                var pt = (Point3d) point;
                var id = ids[index];
                var handle = mModifier.GetManipulatorFromId(id);
                if (handle != null)
                {
                    // Ids with no handle are skipped silently; ids must have at least as many
                    // entries as points.
                    handle.InitialPosition = pt;
                }
                index++;
            }

            mModifier.UpdateGraphics();
        }


        /// @brief Update a grabhandle to a given point
        /// @param[in] point the point the grabhandles should have.  Must be a Point3d object
        /// @param[in] id the handle id to udpate. Must be int object.
        ///
        ///
        public void UpdateGrabHandle(Point3d point, int id)
        {
            if (mModifier == null)
            {
                return;
            }

            var handle = mModifier.GetManipulatorFromId(id);
            if (handle != null)
            {
                handle.InitialPosition = point;
            }

            mModifier.UpdateGraphics();
        }



        /// @brief Insert a grabhandle to a given id position
        /// @param[in] point The point the grabhandle should have
        /// @param[in] id the position of the grabhandle
        public void InsertGrabHandle(Point3d point, int id)
        {
            if (mModifier == null)
            {
                return;
            }

            // Walk from the highest id down so a handle is never renumbered onto an id that is
            // still held by a handle not yet shifted. Example: 4 handles, insert at 1; ids 3,2,1
            // become 4,3,2, leaving 1 free.
            for (int index = mModifier.NumPointManipulators - 1; index >= id; --index)
            {
                AdjustGrabHandleIndex(index, index + 1);
            }

            mModifier.InsertGrabHandle(point, id);

            mModifier.UpdateGraphics();
        }

        /// @brief Remove a grabhandle with given id
        /// @param[in] id the grabhandle id
        public void RemoveGrabHandle(int id)
        {
            if (mModifier == null)
            {
                return;
            }

            mModifier.RemoveGrabHandle(id, false);

            // RemoveGrabHandle has already reduced NumPointManipulators by one, so the old ids run
            // up to that count inclusive. Example: 5 handles, remove id 1; the count is now 4 and
            // ids 2..4 shift down to 1..3.
            for (int index = id + 1; index <= mModifier.NumPointManipulators; ++index)
            {
                AdjustGrabHandleIndex(index, index - 1);
            }

            mModifier.UpdateGraphics();

            mbDragStarted = false;
        }

        public void RemoveGrabHandles(List<int> ids)
        {
            if(( ids == null) || (ids.Count == 0))
            {
                return; 
            }

            // the ids are renumbered after all handles are removed
            Dictionary<int, PointManipGrabHandle> allHandles = new Dictionary<int, PointManipGrabHandle>();

            // Assumes mModifier is set; unlike the other handle methods there is no null check
            // here.
            for (int originalIndex = 0; originalIndex < mModifier.NumPointManipulators; ++originalIndex)
            {
                PointManipGrabHandle handle = mModifier.GetManipulatorFromId(originalIndex);
                allHandles.Add(originalIndex, handle);
            }

            foreach (int id in ids)
            {
                mModifier.RemoveGrabHandle(id, false);
                // A duplicate id in the list calls RemoveGrabHandle twice but is dropped from the
                // dictionary only once.
                allHandles.Remove(id);
            }

            // Survivors are renumbered 0..n-1 in the order they sit in the dictionary. Example:
            // ids 0..4, remove {1,3}; handles 0,2,4 become 0,1,2.
            int newIndex = 0;
            foreach (KeyValuePair<int, PointManipGrabHandle> item in allHandles)
            {
                item.Value.Id = newIndex++;
            }

            mModifier.UpdateGraphics();

            mbDragStarted = false;
        }
        
        /// @brief Set the position of a grabhandle with given id
        /// @param[in] id the grabhandle id
        /// @param[in] pos the new position of grabhandle
        public void SetGrabhandlePosition(int id, Point3d pos)
        {
            if (mModifier == null)
            {
                return;
            }

            var handle = mModifier.GetManipulatorFromId(id);
            if (handle == null)
            {
                return;
            }
            handle.InitialPosition = pos;
            mModifier.UpdateGraphics();
        }


        public void Straighten()
        {
            if (mModifier == null)
            {
                return;
            }

            var currentClickedItem = PointManipulatorModifier.ActiveComponent as PointManipGrabHandle;

            //// Id of the closed point (besides origin) of the rolled back curve 
            //// We will later use this to determie the active handle after striadten is done.
            int closestPtId = 0;

            if (currentClickedItem != null)
            {
                closestPtId = currentClickedItem.Id;
            }

            // Every handle strictly between the first and the last is removed, keeping only the
            // two ends. With two or fewer handles the loop does nothing.
            int lastItem = mModifier.NumPointManipulators - 1;
            for (int i = 1; i < lastItem; ++i)
            {
                mModifier.RemoveGrabHandle(i, false); 
            }

            // adjust the last item
            AdjustGrabHandleIndex(lastItem, FirstHandleId + 1);

            // The clicked handle picks which end stays active: the first half of the old ids keeps
            // the start. Example: 7 handles (last id 6), clicked id 3: 3 <= 3, so id 0 is
            // activated; clicked id 4 activates id 1.
            if (closestPtId <= lastItem / 2)
            {
                this.ActivateHandle(FirstHandleId);
            }
            else
            {
                this.ActivateHandle(1);
            }
            mModifier.UpdateGraphics();

            mbDragStarted = false;
        }


        private void AdjustGrabHandleIndex(int oldId, int newId)
        {
            if (mModifier == null)
            {
                return;
            }

            var handle = mModifier.GetManipulatorFromId(oldId);
            if (handle != null)
            {
                handle.Id = newId;
            }
        }

        /// @brief Plane set
        public BoundedPlane Plane
        {
            set
            {
                mPlane = value;
                if (mModifier != null)
                {
                    // A null bounded plane clears the modifier plane; otherwise only its point and
                    // normal are passed on.
                    mModifier.Plane = (mPlane != null) ?
                        new Plane(mPlane.pointOnPlane, mPlane.normal) : null;
                }
            }
        }

        /// @grief Get the modifier plane
        public Plane GetModifierPlane()
        {
            if (mModifier != null)
            {
                return mModifier.Plane;
            }
            return null;
        }

        /// @brief Return the handle.
        public PointManipModifier PointManipulatorModifier { get { return mModifier; } }

        /// @brief PreviewManipulatorPrompt
        public string PreviewManipulatorPrompt
        {
            set
            {
                mPreviewManipulatorPrompt = value;
            }
        }

        public void resetStates()
        {
            mbDragging = false;
        }

        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            if (mbDisableState)
            {
                return;
            }
            
            PointManipModifier modifier = sender as PointManipModifier;
            // The sender of each event replaces mModifier, so events from another
            // PointManipModifier would repoint this state.
            mModifier = modifier;

            PointManipModifierEventsArgs eventArgs = modifierEventArgs as PointManipModifierEventsArgs;
            
            if (eventArgs != null)
            {
                switch (eventArgs.mContext)
                {
                    case PointManipModifierEventsArgs.ArgContext.Begin:
                        // A new drag resets both flags; Dragging then sets them and DraggingEnd
                        // leaves mbDragStarted set but clears mbDragging.
                        mbDragStarted = false;
                        mbDragging = false;
                        // remember to NULL this on Drag finish
                        mPntManipHandleID = eventArgs.mHandleId;
                        FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.Begun, eventArgs.mHandleId, mModifier.CurrentPosition(eventArgs.mHandleId), mModifier.AttachedEdgeId));
                        break;

                    case PointManipModifierEventsArgs.ArgContext.Dragging:
                        mbDragStarted = true;
                        mbDragging = true;
                        FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.Modifiying, eventArgs.mHandleId, mModifier.CurrentPosition(eventArgs.mHandleId), mModifier.AttachedEdgeId));
                        break;

                    case PointManipModifierEventsArgs.ArgContext.DraggingEnd:
                        mbDragStarted = true;
                        mbDragging = false;
                        FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed, eventArgs.mHandleId, mModifier.CurrentPosition(eventArgs.mHandleId), mModifier.AttachedEdgeId));

                        mPntManipHandleID = -1;
                        break;

                    case PointManipModifierEventsArgs.ArgContext.StartTransform:
                        PointManipulatorsCommandStateEventArgs argsStart = new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.StartTransform,
                        eventArgs.mHandleId, mModifier.CurrentPosition(eventArgs.mHandleId), mModifier.AttachedEdgeId);
                        // Transform start/stop and point activation notify listeners without
                        // triggering a command preview.
                        argsStart.eventTriggersPreview = false;
                        FireCommandStateEvent(argsStart);
                        break;
                    
                    case PointManipModifierEventsArgs.ArgContext.StopTransform:
                        PointManipulatorsCommandStateEventArgs argsStop = new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.StopTransform, 
                            eventArgs.mHandleId, mModifier.CurrentPosition(eventArgs.mHandleId), mModifier.AttachedEdgeId);
                        argsStop.eventTriggersPreview = false;
                        FireCommandStateEvent(argsStop);
                        break;

                    case PointManipModifierEventsArgs.ArgContext.PointActivated:
                        PointManipulatorsCommandStateEventArgs argsInfo = new PointManipulatorsCommandStateEventArgs(
                                PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointActivated, 
                                eventArgs.mHandleId, 
                                mModifier.CurrentPosition(eventArgs.mHandleId),
                                mModifier.AttachedEdgeId);
                        argsInfo.eventTriggersPreview = false;
                        FireCommandStateEvent(argsInfo);
                        mActivePointHandleID = eventArgs.mHandleId;
                        break; 
                }
            }
        }

        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            var doc = mFwInteractor.Document as FreewayDocument;
            // The modifier is created and registered only once; later calls only refresh its
            // matrix and plane.
            if (mModifier == null)
            {
                CreateModifier(doc, dataForModifier);
                mModifier.OnModifierEvent +=
                    OnModifierEvent;
                mModifier.Enabled = true;
                mFwInteractor.Document.Modifiers.Add(mModifier);      // Duplicated when operating from menu
            }
            mModifier.XformMatrix = mXformMat;
            // In end-point-only mode the modifier plane is not set here.
            if (!mbOnlyEndPoint)
            {
                mModifier.Plane = (mPlane != null) ?
                    new Plane(mPlane.pointOnPlane, mPlane.normal) : null;
            }
            // Activation here attaches the mouse and keyboard handlers as a fresh, not resumed,
            // activation.
            if (!mActive)
            {
                Activate(false);
            }
        }

        public bool IsShapePointMode
        {
            get
            {
                return mbIsShapePointMode;
            }
            set
            {
                // The value is stored only when it changes and a modifier exists, so a value set
                // before the modifier exists is dropped.
                if (mbIsShapePointMode != value && mModifier != null)
                {
                    mbIsShapePointMode = value;
                    mModifier.IsShapePointMode = mbIsShapePointMode;
                    mModifier.UpdateGraphics();
                }
            }
        }


        protected void CreateModifier(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            DataForPointManipModifier dataPntManip = dataForModifier as DataForPointManipModifier;
            // Any other data type leaves mModifier null, and SetDataForModifier then throws on the
            // next line.
            if (dataPntManip == null)
            {
                return;
            }

            Edge edge = dataPntManip.RelateEdge;
            EntityProviderInformation entityProviderInformation = edge.ProviderInformation;

            mSelectedEdges = dataPntManip.RelatedEdgeIds;
            mModifier = new PointManipModifier(freewayDocument, this, dataPntManip.HudController);

            // The controller must be set before CreateModifier, since it is copied once here.
            mModifier.Controller = mController;

            mModifier.IsShapePointMode = mbIsShapePointMode;

            CreateGrabHandles(dataForModifier.mEdgePoints, dataForModifier.mEdgePointsId);
        }

        public void UpdateSelectEdges(List<TagIdType> edges)
        {
            mSelectedEdges = edges;
        }

        public bool RetainSelectionOnModifierDragEnd
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public void ActivateModifier()
        {
            if (mActivePointHandleID != -1)
            {
                if (PointManipulatorModifier != null)
                {
                    PointManipulatorModifier.ActivateModifierComponent( PointManipulatorModifier.GetManipulatorFromId(mActivePointHandleID));
                }
            }
        }


        public void ActivateModifierComponent(string modCompId)
        {
        }

        protected void EndModifier()
        {
            if (mModifier == null)
            {
                return;
            }

            // Unregistering and unsubscribing first keeps later modifier events from reaching this
            // state after the fields are reset.
            mFwInteractor.Document.Modifiers.Remove(mModifier);
            mModifier.OnModifierEvent -= OnModifierEvent;
            mModifier.Active = false;

            mModifier = null;
            mXformMat = Matrix3d.Identity;
            mSelectedEdges = null;
            mSelectedPntGrabHandle = null;
        }

        private void SuspendModifier()
        {
            if (mModifier == null)
            {
                return;
            }

            // Exceptions from the modifier during suspend or resume are swallowed so a state
            // change is not aborted.
            try
            {
                mModifier.Enabled = false;
                mModifier.RemovePreviewManipulator();
                mModifier.OnSuspend(true);
            }
            catch (Exception)
            {
            }
        }

        private void ResumeModifier()
        {

            if (mModifier == null)
            {
                return;
            }

            try
            {
                mModifier.Enabled = true;
                mModifier.OnResume();
                mModifier.UpdateGraphics();
            }
            catch (Exception)
            {
            }
        }


        internal override void Activate(bool resuming)
        {
            // The flag keeps handlers from being attached twice across repeated activations.
            if (!mbListeningToMouseEvents)
            {
                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventClick += MouseEvents_OnMouseEventClick;

                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventMove += MouseEvents_OnMouseEventMove;

                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventDown += MouseEvents_OnMouseEventDown;

                mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;

                mbListeningToMouseEvents = true;
            }

            if (resuming)
            {
                // u records whether the last temporary Deactivate ran while this state was active;
                // if it was not, the modifier was never suspended, so resuming must not re-enable
                // it.
                if (!u)
                {
                    return;
                }
                ResumeModifier();
            }
            base.Activate(resuming);
        }

        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == Keys.Delete)
            {
                if (mModifier != null)
                {
                    // The count before the event is compared after listeners run to see whether a
                    // handle was actually deleted.
                    int oldSize = PointManipulatorModifier.NumPointManipulators;
                    PointManipGrabHandle pointGrabHandle = PointManipulatorModifier.ActiveComponent as PointManipGrabHandle;
                    // Delete with no active grab handle fires nothing.
                    if (pointGrabHandle != null)
                    {
                        FireCommandStateEvent(new PointManipulatorsCommandStateEventArgs(
                            PointManipulatorsCommandStateEventArgs.PointManipulatorState.PointDeleted,
                            pointGrabHandle.Id, pointGrabHandle.CurrentPosition, mModifier.AttachedEdgeId));
                    }

                    // seems like mouse can lose capture under certain conditions which means no further events will be handled
                    // until mouse click again. to prevent this, reset mouse capture
                    if (oldSize != PointManipulatorModifier.NumPointManipulators)
                    {
                        // fix the problem of lost control when delete grab handles
                        mModifier.SetModifierActive();
                    }
                }
            }
        }


        internal override void Deactivate(bool temporary)
        {

            // clean up graph change event
            if (mbListeningToMouseEvents)
            {
                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventClick -= MouseEvents_OnMouseEventClick;

                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventMove -= MouseEvents_OnMouseEventMove;

                mFwInteractor.Application.EventManager.MouseEvents.OnMouseEventDown -= MouseEvents_OnMouseEventDown;

                mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;

                mbListeningToMouseEvents = false;
            }

            if (!mActive)
            {
                if (temporary)
                {
                    // Deactivated temporarily while already inactive: nothing was suspended, so
                    // clear u so the next resume skips ResumeModifier.
                    u = false;
                    return;
                }

                // this can happen when users in edit sketch mode which are quit when users clicked something outside of edit sketch mode
                // meaning going back to default/some state.

            }
            base.Deactivate(temporary);
            if (temporary)
            {
                // Set before suspending so that a later Activate(true) knows the modifier must be
                // resumed.
                u = true;
                SuspendModifier();
            }
            else
            {
                // Clean up it immediately when state exited to avoid 
                // cross-threading error when close document
                EndModifier();
            }
        }

        private enum SelectType
        {
            Unknown,
            NewPoint,
            ExistingPoint,
        };

        private bool mbListeningToMouseEvents = false;
        private PointManipModifier mModifier = null;
        private bool mbIsShapePointMode = false;
        private Point mCurveTypeGlyphLeftTopPoint = System.Drawing.Point.Empty;
        private Matrix3d mXformMat = Matrix3d.Identity;
        private BoundedPlane mPlane = null;
        private int mPntManipHandleID = -1;
        private int mActivePointHandleID = -1;

        private List<TagIdType> mSelectedEdges;

        private bool mbDragStarted = false;
        private bool mbDragging = false;
        private string mPreviewManipulatorPrompt;

        private bool AltKeyDown = false;

        private PointManipGrabHandle mSelectedPntGrabHandle;
        private double mCurvePercentage;
        private FICurveNetController mController;

        private bool mbTriadShowing = false;
        private bool mbTriadEditInputOn = false;
        private bool mbMouseNearEdge = false;
        private bool mbDisableState = false;
        private bool mbOnlyEndPoint = false;
    }
}
