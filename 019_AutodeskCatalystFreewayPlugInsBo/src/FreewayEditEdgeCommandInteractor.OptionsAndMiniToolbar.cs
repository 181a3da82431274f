/*
 * Reacts to option, toggle and triad changes in the edge-editing command, and places a
 * mini-toolbar and lock glyphs in the view. The option handlers update the shared request and the
 * point manipulator states. They then set mbSwitchToNextState and mNextStateId and reactivate a
 * selection state, so the command moves back into that state. Hold-curvature toggles push a lock
 * status into the curve network state; when mLockEntitiesTracker reports a newer tag id, the
 * toggle and m_lockNodes are re-keyed under it. The mini-toolbar is placed by projecting the
 * edited edge (and its symmetric twin) into window points and stepping a toolbar-sized box until
 * it clears them or leaves the viewport. A scene group showing the plane of a selected face or
 * work plane is also built here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;


namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
   /// <summary>
   /// FabCommand Interactor
   /// </summary>
   public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
   {
      #region Implements

      #region IContextPageDisplayer Members

      /// <summary>
      /// Gets the IContextPageDisplayer's Name.
      /// </summary>
      public string PluginName
      {
         get
         {
            // Fixed plug-in name reported through IContextPageDisplayer; it is a literal, not a
            // resource, so it does not change with localisation.
            return "FreewayBodyModificationCommandsPlugIn";
         }
      }

      /// <summary>
      /// Gets the IContextPageDisplayer's Context Page Name.
      /// </summary>
      public string ContextPageName
      {
         get
         {
            // The context page name comes from the resource table, so it follows the resource
            // text.
            return BodyModificationCommandsRes.IDS_EDIT_EDGE_CONTEXTPAGE_NAME;
         }
      }

      #endregion

      #endregion

      #region PointManip
      /// <summary>
      /// Maps the chosen curve point type to shape-point mode (true) or interpolation mode (false).
      /// The mode is set both on the request and on the edge's point manipulator state. The twin
      /// manipulator state follows only when mMirrorType is 0 and symmetry is on.
      /// </summary>
      private void OnCurvePointTypeChanged(OptionsCommandState optCmdState)
      {
         PointManipulatorsCommandState curvePointManipCmdState = this.GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
         PointManipulatorsCommandState twinPointManipCmdState = this.GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE);
         // Only the primary manipulator state is required; a missing twin state just skips the
         // mirrored update further down.
         if (curvePointManipCmdState == null || mRequest == null || optCmdState == null)
         {
            return;
         }
         
         string selOpt = optCmdState.SelectedOption;
         // An option that matches neither resource string leaves every mode as it was, but the
         // state switch below still runs.
         if (selOpt == BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_INTERPOLATION_POINT)
         {
            mRequest.SetShapePointMode(false);
            curvePointManipCmdState.IsShapePointMode = false;
            if (0 == mMirrorType && mRequest.IsSymmetryOn() && null != twinPointManipCmdState)
            {
               twinPointManipCmdState.IsShapePointMode = false;
            }
         }
         else if (selOpt == BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_SHAPE_POINT)
         {
            mRequest.SetShapePointMode(true);
            curvePointManipCmdState.IsShapePointMode = true;
            if (0 == mMirrorType && mRequest.IsSymmetryOn() && null != twinPointManipCmdState)
            {
               twinPointManipCmdState.IsShapePointMode = true;
            }
         }

         // The flag and target id are set before the call so the command re-enters the edge
         // selection state after any option change.
         mbSwitchToNextState = true;
         mNextStateId = this.GetEdgeSelectionState().UniqueIdentifier;
         this.GetEdgeSelectionState().ActivateNextSelectionState();      
      }
      #endregion
      

      #region G2

      /// <summary>
      /// A G2 merge type change updates no data here; it only sends the command back to the G2 edge
      /// selection state, in the same way as the point type handler.
      /// </summary>
      private void OnG2MergeTypeChanged(OptionsCommandState optCmdState)
      {
         mbSwitchToNextState = true;
         mNextStateId = this.GetG2EdgeSelectionState().UniqueIdentifier;
         this.GetG2EdgeSelectionState().ActivateNextSelectionState();
      }

      #endregion

      #region Hold Curvature Type

      private void OnHoldModeStatusChanged(CurveLockSignCommandState toggleCmdState)
      {
         // Nothing happens unless the toggle exists and both the start and end connected-edge
         // lists hold at least one entry.
         if (null == toggleCmdState || m_cnnEdgesForStart.Count == 0 || m_cnnEdgesForEnd.Count == 0)
         {
            return;
         }

         TagIdType relatedEdgeId = toggleCmdState.RelatedEdgeId;
         if (null != relatedEdgeId)
         {
            // While lock mode is disabled, the toggle's glyph and the handle status are both left
            // untouched.
            if (!IsLockModeEnabled())
            {
               return;
            }

            // The glyph pair (normal and highlighted image) is chosen from the new checked state
            // before the lock status itself is applied.
            if (toggleCmdState.IsChecked)
            {
               toggleCmdState.UpdateGlyphImage(FreewayResource.Lock_locked, FreewayResource.Lock_lockedHigh);
            }
            else
            {
               toggleCmdState.UpdateGlyphImage(FreewayResource.Lock_unlocked, FreewayResource.Lock_unlockedHigh);
            }

            // The returned id is either relatedEdgeId or the newer tag the tracker maps it to; the
            // handle has already been moved to that id.
            TagIdType retTagId = UpdateCurveHandleLockStatus(relatedEdgeId, toggleCmdState.IsChecked);
            // in case the current tracking tag id of the monitored edge changed by the item level cnn manager
            if (retTagId != null && retTagId != relatedEdgeId)
            {
               toggleCmdState.RelatedEdgeId = retTagId;
               // The lock node is added under the new id before the old key is removed, so the
               // same command state stays reachable throughout.
               if (m_lockNodes.ContainsKey(relatedEdgeId))
               {
                  m_lockNodes.Add(retTagId, m_lockNodes[relatedEdgeId]);
   
                  if (mLockEntitiesTracker != null)
                  {
                     // Tracking starts for the new id so later GetUpdatedTagId lookups, such as
                     // the one in UpdateLockNodePosition, resolve it.
                     mLockEntitiesTracker.CreateTrackInstEnt(retTagId);
                  }
   
                  m_lockNodes.Remove(relatedEdgeId);   
               }
            }
            
            UpdateGrabHandleData();
         }
      }

      #endregion

      #region Triad

      // Triad
      private void OnTriadSwitchChanged(ToggleOptionCommandStateEventArgs args)
      {
         // When the triad is switched on, the active handle position becomes the selected point
         // and the transform modifier starts there. A position equal to the origin within the
         // default tolerance is skipped, so no triad starts on it.
         if (args.mContextArg == ToggleOptionCommandStateEventArgs.ContextArgs.Checked)
         {
            mTriadSwitchOn = true;

            PointManipulatorsCommandState pointManipCmdState = mEditingPointManipState;            
            if (pointManipCmdState == null || pointManipCmdState.PointManipulatorModifier == null)
            {
               // This return leaves mTriadSwitchOn set to true but skips UpdateGlyphPositionType.
               return;
            }
            
            Point3d grabPos = pointManipCmdState.PointManipulatorModifier.GetActiveHandlePosition;
           
   
            if (!grabPos.isEqualTo(Point3d.kOrigin, Tol.defaultTol))
            {
               mSelectedGrabHandleID = pointManipCmdState.GetHandleIdByPoint(grabPos);
               mSelectedPoint = grabPos;
               // start triad
               StartTransformModifier(grabPos);                   
            }

            UpdateGlyphPositionType();

         }
         else if (args.mContextArg == ToggleOptionCommandStateEventArgs.ContextArgs.Unchecked)
         {
            // When switched off, the input box is hidden, the transform modifier is stopped and
            // both triad flags are cleared. The point manipulator modifier is then reactivated and
            // the glyph is moved back to the active handle.
            mTriadSwitchOn = false;
           
            TriadEditInputPosCommandState editInputCmdState = GetTriadEditInputPosCommandState();
            if (editInputCmdState != null)
            {
               editInputCmdState.Hide();
            }

            StopTransformModifier();
         
            // These setters also push the false value into the primary and twin manipulator
            // states.
            TriadEditInputOn = false;
            TriadShowing = false;

            if (null != this.mEditingPointManipState)
            {
               mEditingPointManipState.ActivateModifier();
               UpdateGlyphPositionType();
               if (null != mEditingPointManipState.PointManipulatorModifier)
               {
                  UpdateGlyphPosition(mEditingPointManipState.PointManipulatorModifier.GetActiveHandlePosition);
               }
            }
         }
      }
      // TriadEditInput
      public bool TriadEditInputOn
      {
         set
         {
            // The value is mirrored into the primary and twin point manipulator states; neither
            // getter result is null-checked here, so both states must exist when this is set.
            mbTriadEditInputOn = value;
            this.GetPointManipCommandState().TriadEditInputOn = mbTriadEditInputOn;
            this.GetTwinPointManipCommandState().TriadEditInputOn = mbTriadEditInputOn;
         }
      }
      public bool TriadShowing
      {
         set
         {
            // Same mirroring as TriadEditInputOn: the stored flag and both manipulator states
            // always hold the same value.
            mbTriadShowing = value;
            this.GetPointManipCommandState().TriadShowing = mbTriadShowing;
            this.GetTwinPointManipCommandState().TriadShowing = mbTriadShowing;
         }
      }
      #endregion

      #region Straighten
      private bool StraightenEdgeApplicable
      {
         set
         {
            // Setting applicability also enables or disables the ribbon toggle and always clears
            // its checked state, whichever value is set.
            mStraightenEdgeApplicable = value;
            GlyphableToggleOptionCommandState straightenCmdState = this.GetStraightenCommandState();
            if (straightenCmdState != null)
            {
               straightenCmdState.Enabled = value;
               straightenCmdState.Checked = false;
               straightenCmdState.UpdateRibbonControl();
            }
         }
      }
      #endregion
      
      #region mini-toolbar
      /// <summary>
      /// Computes the mini-toolbar size in window pixels, falling back to 160 by 26. When all five
      /// glyph bounds are non-empty, the width is the sum of the five widths and the height is the
      /// triad switch glyph's height. For example, five glyphs 24 pixels wide and 26 high give 120
      /// by 26.
      /// </summary>
      private Size GetMiniToolbarSize()
      {
         GlyphableToggleOptionCommandState triadSwitchCmdState = this.GetTriadSwitchCommandState();
         GlyphableOptionCommandState curvePointTypeCmdState = this.GetCurvePointTypeCommandState();
         GlyphableOptionCommandState editInputCmdState = this.GetEditInputModeCommandState();
         GlyphableOptionCommandState g2MergeOptionCmdState = this.GetG2MergeOptionCommandState();
         GlyphableToggleOptionCommandState straightenCmdState = this.GetStraightenCommandState();

         Size  mtSize = new Size(160, 26);
         if (triadSwitchCmdState != null && curvePointTypeCmdState != null &&
                  editInputCmdState != null && straightenCmdState != null)
         {
            Rectangle r1 = triadSwitchCmdState.GlyphBounds;
            Rectangle r2 = curvePointTypeCmdState.GlyphBounds;
            Rectangle r3 = editInputCmdState.GlyphBounds;
            Rectangle r4 = g2MergeOptionCmdState.GlyphBounds;
            Rectangle r5 = straightenCmdState.GlyphBounds;

            if (r1.IsEmpty || r2.IsEmpty || r3.IsEmpty || r4.IsEmpty || r5.IsEmpty)
            {
               return mtSize;
            }

            // Rectangle is a struct, so widening r1 changes only this local copy, not the command
            // state's glyph bounds.
            r1.Width += r2.Width;
            r1.Width += r3.Width;
            r1.Width += r4.Width;
            r1.Width += r5.Width; //Width of Straighten Edge Toggle Button

            mtSize = new Size(r1.Width, r1.Height);

            return mtSize;
         }

         return mtSize;
      }

      /// <summary>
      /// Projects the edge's tessellation into window coordinates and appends it to points. The
      /// tracker's current id is used when it has one, and each point is transformed by xformMat
      /// unless that is the identity. Returns false on null inputs, a missing tessellation or an
      /// empty result.
      /// </summary>
      private bool GetTesselationPoints(TagIdType editEdgeId, Matrix3d xformMat, ref List<Point2d> points)
      {
         if (points == null)
         {
            return false;
         }
         
         if (mRequest == null || editEdgeId == null || mSelEntsTracker == null)
         {
            return false;
         }
         List<List<double>> outTessPts = null;
         TagIdType updatedEdgeId = mSelEntsTracker.GetUpdatedTagId(editEdgeId);
         if (updatedEdgeId == null)
         {
            updatedEdgeId = editEdgeId;
         }
         mRequest.GetCurveNetController().GetCurveTessellation(updatedEdgeId, out outTessPts);
         if (outTessPts == null)
         {
            return false;
         }
         
         FreewayDocument freewayDoc = Application.ActiveDocument as FreewayDocument;
         Autodesk.Catalyst.Components.Display.Scene.View view = freewayDoc.ActiveModelSheet.ActiveCamera.Scene.View;
         foreach (List<double> seg in outTessPts)
         {
            // Each segment is a flat list of x, y, z triples; integer division drops any leftover
            // values, so 10 doubles give 3 points.
            int numPt = seg.Count/3;
            for (int iPt=0; iPt<numPt; iPt++)
            {
               int index = iPt*3;
               Point3d pt3d = new Point3d(seg[index], seg[index+1], seg[index+2]);
               if (!xformMat.isIdentity())
               {
                  pt3d = xformMat * pt3d;
               }
               points.Add(view.WorldToWindow(pt3d));
            }
         }
         if (points.Count == 0)
         {
            return false;
         }

         // IsIntersected boxes each consecutive pair along the axes, so one diagonal pair would
         // claim its whole bounding rectangle. Replacing the second point with 15 evenly spaced
         // ones makes the boxes hug the line. For a 30 pixel line the step is 2, and the last
         // added point lands on the original end.
         if (points.Count == 2)
         {
            Vector2d dir = points[1] - points[0];
            // in case the toolbar will overlap with the line defined by the two points
            // add more points
            int numAddPts = 15;
            double stepLen = dir.length()/numAddPts;
            dir.normalize();
            points.RemoveAt(1);
            for (int iStep=1; iStep<=numAddPts; iStep++)
            {
               Point2d pt = points[0] + iStep*stepLen*dir;
               points.Add(pt);   
            }
         }

         return true;
      }

      /// <summary>
      /// Moves the block's base point away from originPt, not from its current base, by step times
      /// flag, keeping its direction vectors. Even flags move along y and odd flags along x. With
      /// step 5, flags 0 to 4 give offsets of 0, x+5, y+10, x+15 and y+20.
      /// </summary>
      private void UpdateBasePointForMiniToolbar(BoundBlock2d block, Point2d originPt, 
                                       double step, long flag)
      {
         if (block == null)
         {
            return;
         }

         Point2d newPt = originPt;
         if ((flag%2L) == 0L) // flip up and down
         {
            newPt.x = originPt.x;
            newPt.y = newPt.y + step * flag;
         }
         else
         {
            newPt.x = newPt.x + step * flag;
            newPt.y = originPt.y;
         }
         block.set(newPt, block.direction1, block.direction2);
      } 

      /// <summary>
      /// Finds a world position for the mini-toolbar near pos that does not overlap the projected
      /// edit edge or, under symmetry, its distinct twin edge. pos comes back unchanged if either
      /// tessellation fails.
      /// </summary>
      private Point3d GetProperPositionForMiniToolbar(Point3d pos, Matrix3d xformMat)
      {
         List<Point2d> pts = new List<Point2d>();
         bool bSuccess = GetTesselationPoints(mEditEdgeId, xformMat, ref pts);
         if (!bSuccess || pts.Count == 0)
         {
            return pos;
         }

         // in symmetry mode
         bool isSymOn = mRequest.IsSymmetryOn() && (mTwinEditEdgeId != null);
         List<Point2d> twinPts = new List<Point2d>();
         // When the twin id equals the edit edge id, twinPts stays empty and adds nothing to the
         // overlap test.
         if (isSymOn && mEditEdgeId != mTwinEditEdgeId)
         {
            bSuccess = GetTesselationPoints(mTwinEditEdgeId, xformMat, ref twinPts);
            if (!bSuccess || twinPts.Count == 0)
            {
               return pos;
            }
         }
         
         FreewayDocument freewayDoc = Application.ActiveDocument as FreewayDocument;
         Autodesk.Catalyst.Components.Display.Scene.View view = freewayDoc.ActiveModelSheet.ActiveCamera.Scene.View;
         // The toolbar box starts at the projected position and spans the toolbar size along the
         // window axes.
         Point2d bottomLeft = view.WorldToWindow(pos);
         // shift a little bit for the default position
         bottomLeft.set(bottomLeft.x+5.0, bottomLeft.y+5.0);   //5 is magic number, just to make the default Toolbar little away from the selected edge
         Size size = GetMiniToolbarSize();
         Vector2d dir1 = new Vector2d(size.Width, 0);
         Vector2d dir2 = new Vector2d(0, size.Height);
         BoundBlock2d miToolbarBlock = new BoundBlock2d(bottomLeft, dir1, dir2);
                        
         Size vpSize = view.Dimensions;
         long flag = 0L;
         // Flag 0 re-places the box at its start, so the first real move happens on the second
         // pass. The loop ends once the box is clear of both point lists or its base leaves the
         // viewport; in the second case that out-of-view base is still what gets converted.
         while (IsIntersected(miToolbarBlock, pts) || IsIntersected(miToolbarBlock, twinPts))
         {
            UpdateBasePointForMiniToolbar(miToolbarBlock, bottomLeft, 5, flag++);   //5 is magic number, just to let toolbar to move or not
            if (miToolbarBlock.basePoint.x > vpSize.Width || miToolbarBlock.basePoint.y > vpSize.Height || miToolbarBlock.basePoint.x < 0 || miToolbarBlock.basePoint.y < 0)
            {
               break;
            }
         }

         // The final window base point is converted back to world space for the caller.
         Point3d newPos = view.WindowToWorld(miToolbarBlock.basePoint);
         
         return newPos;
      }

      /// <summary>
      /// Axis-aligned overlap test on the blocks' min and max corners, with each side widened by
      /// tol. Touching boxes therefore count as intersecting, while null or empty blocks never
      /// intersect.
      /// </summary>
      private bool IsBlockIntersected(BoundBlock2d block1, BoundBlock2d block2, double tol)
      {
         if (block1 == null || block2 == null || block1.isEmpty() || block2.isEmpty())
         {
            return false;
         }
         Point2d pMin1 = Point2d.kOrigin;
         Point2d pMax1 = Point2d.kOrigin;
         block1.getMinMaxPoints(ref pMin1, ref pMax1);

         Point2d pMin2 = Point2d.kOrigin;
         Point2d pMax2 = Point2d.kOrigin;
         block2.getMinMaxPoints(ref pMin2, ref pMax2);

         if (pMax1.x < pMin2.x -tol || pMin1.x > pMax2.x + tol)
         {
            return false;
         }
         if (pMax1.y < pMin2.y - tol || pMin1.y > pMax2.y + tol)
         {
            return false;
         }
         return true;
      }


      /// <summary>
      /// Builds one box per consecutive point pair, spanning their x and y differences, and reports
      /// the first overlap with block. A list with fewer than two points never intersects.
      /// </summary>
      private bool IsIntersected(BoundBlock2d block, List<Point2d> points)
      {
         if (block.isEmpty() || points == null || points.Count == 0)
         {
            return false;
         }

         for (int i = 0; i < points.Count-1; i++)
         {
            Vector2d dir1 = new Vector2d(points[i+1].x - points[i].x, 0.0);
            Vector2d dir2 = new Vector2d(0.0, points[i+1].y - points[i].y);
            BoundBlock2d block1 = new BoundBlock2d(points[i], dir1, dir2);
            if (IsBlockIntersected(block1, block, 0.000001))
            {
               return true;
            }
         }
         return false;
      }
      #endregion
      
      #region Lock nodes
      /// <summary>
      /// Places each visible lock glyph at the midpoint parameter 0.5 of its edge, using the
      /// tracker's current id. The point is transformed by mXformMat before being handed to the
      /// glyph. Entries with a null key or a hidden state are skipped.
      /// </summary>
      private void UpdateLockNodePosition()
      {
         foreach (KeyValuePair<TagIdType, CurveLockSignCommandState> kvPair in m_lockNodes)
         {
            TagIdType edgeId = kvPair.Key;
            CurveLockSignCommandState cmdState = kvPair.Value;
            if (edgeId == null || !cmdState.Visible)
            {
               continue;
            }
            Point3d pos = new Point3d();
            mRequest.GetCurveNetController().EvalCurvePoint(mLockEntitiesTracker.GetUpdatedTagId(edgeId), 0.5, ref pos);
            Document activeDoc = Application.ActiveDocument;
            pos = mXformMat * pos;
            cmdState.SetGlyph3DPosition = pos;
         }
      }

      private void ClearLockNodes()
      {
         // Each command state is removed and deactivated while the collection is still intact; it
         // is emptied only after the loop.
         foreach (KeyValuePair<TagIdType, CurveLockSignCommandState> kvPair in m_lockNodes)
         {
            RemoveCommandState(kvPair.Value);
            kvPair.Value.DeactivateCommandState(false);
         }
         m_lockNodes.Clear();
         System.GC.Collect();
      }
      #endregion
      
      #region Hold Curvature Type
      /// <summary>
      /// Applies the locked status to the edge's curve handle and returns the id the handle now
      /// lives under. Without a curve network state, the input id is returned and nothing changes.
      /// </summary>
      private TagIdType UpdateCurveHandleLockStatus(TagIdType edgeId, bool flag)
      {
         AliasCurveNetworkCommandState aliasCNStateBase = GetCurveNetworkState();
         if (aliasCNStateBase != null)
         {
            if (mLockEntitiesTracker != null)
            {
               // When the tracked tag changed, the old id's handle is removed and then added again
               // under the new id before its lock status is set. The new id is also returned so the
               // caller can re-key its own state.
               TagIdType retTagId = mLockEntitiesTracker.GetUpdatedTagId(edgeId);
               if (retTagId != null && retTagId != edgeId)
               {
                  aliasCNStateBase.RemoveCurveHandle(edgeId);
                  edgeId = retTagId;   
                  aliasCNStateBase.AddCurveHandle(edgeId);
               }   
            }
            

            // The request's current controller is attached before the status is set; all handles
            // are then refreshed so the change shows.
            aliasCNStateBase.SetCurveNetController(mRequest.GetCurveNetController());
            aliasCNStateBase.SetCurveHandleStatus(edgeId, AliasCurveHandleStatus.Locked, flag);
            aliasCNStateBase.UpdateAllCurveHandles();
         }

         return edgeId;
      }
      #endregion
      
      #region SelectionNet
      /// <summary>
      /// Forwards the pre-select flag to the curve network selection state; does nothing if that
      /// state is absent.
      /// </summary>
      private void SetInPreSelectMode(bool flag)
      {
         AliasCurveNetworkCommandState cnState = this.GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
         if (cnState != null)
         {
            cnState.SetInPreSelectMode(flag);
         }
      }
      
      /// <summary>
      /// Clears the lock status of every curve handle, then refreshes all of them so unlocked
      /// glyphs are redrawn.
      /// </summary>
      private void ResetCurveHandlesLockStatus()
      {
         AliasCurveNetworkCommandState cnState = this.GetCommandState<AliasCurveNetworkCommandState>(IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE);
         if (cnState != null)
         {
            cnState.ResetCurveHandleLockStatus();
            cnState.UpdateAllCurveHandles();
         }
      }
      #endregion
      #region Graphics

      /// <summary>
      /// Builds a scene group that previews the plane of the selected face or work plane, or
      /// returns null when the selection is neither. The group holds two filled plane geometries
      /// (last argument false, then true) and a boundary. It is made non-selectable, with a yellow
      /// material at 25 percent opacity and gray screen-space lines.
      /// </summary>
      private Node GetNeutralPlaneGraphicsSceneNode(Selection selection)
      {
         BoundedPlane planeInfo = null;

         FreewayOccurrencePath fwgOccPath = new FreewayOccurrencePath(selection.PathedObject);  

         Face selectedFace = selection.PathedObject.Object as Face;
         if (null != selectedFace)
         {  
            FreewayProviderInformationForFace entityProviderInfo = selectedFace.ProviderInformation as FreewayProviderInformationForFace;
            planeInfo = FIBodyUtility.GetPlaneInfo(entityProviderInfo.mFaceID);
            // process circular disc
            CircArc3d arc = null;
            // For a circular disc, the plane is rebuilt from point1 moved by the vector from the
            // plane's center to the arc's center, keeping both direction vectors.
            if (IsFaceACircularDisc(entityProviderInfo.mFaceID, out arc))
            {
               Point3d center = planeInfo.point1;
               Vector3d dir = arc.center - planeInfo.Center;
               center = center + dir;
               planeInfo = new BoundedPlane(center, planeInfo.directionU, planeInfo.directionV);
            }
            // Face planes are moved into the assembly position through the occurrence path's net
            // transformation; work plane locations get the same treatment below.
            planeInfo = planeInfo.transformBy(fwgOccPath.NetTransformation) as BoundedPlane;
         }
         WorkPlane workPlane = selection.PathedObject.Object as WorkPlane;
         if (null != workPlane)
         {
            planeInfo = workPlane.Location.transformBy(fwgOccPath.NetTransformation) as BoundedPlane;
         }
         
         if (null == planeInfo)
         {
            return null;
         }

         // hard code the scale value.
         double scaleFactor = workPlane == null ? 0.3 : 1.0;
         Point3d location = planeInfo.Center;
         planeInfo = planeInfo.scaleBy(scaleFactor, location) as BoundedPlane;

         #region graphics data
         Point3d A = planeInfo.point1;
         Point3d B = planeInfo.point2;
         Point3d C = planeInfo.point3;
         Point3d D = planeInfo.point4;
         #endregion

         Node topNode = (this.Document as FreewayDocument).ActiveModelSheet.Scene.TopNode;
         Autodesk.Catalyst.Components.Display.Scene.Group fsGroup = new Autodesk.Catalyst.Components.Display.Scene.Group(topNode._StorageProvider);
         fsGroup.UserData = this;

			Vector3d nor = planeInfo.normal;

         Geometry planeGeom = CreateGeometry(fsGroup._StorageProvider, 0, A, B, C, D, nor, false);
         Autodesk.Catalyst.Components.Display.Scene.Instance inst = new Autodesk.Catalyst.Components.Display.Scene.Instance(planeGeom);
         fsGroup.AddNode(inst);

         planeGeom = CreateGeometry(fsGroup._StorageProvider, 0, A, B, C, D, nor, true);
         inst = new Autodesk.Catalyst.Components.Display.Scene.Instance(planeGeom);
         fsGroup.AddNode(inst);
         // Add surface boundaries graphics
         planeGeom = CreateBoundary(fsGroup._StorageProvider, A, B, C, D);
         inst = new Autodesk.Catalyst.Components.Display.Scene.Instance(planeGeom);
         fsGroup.AddNode(inst);

         // Selectability is turned off for the whole group through its attributes rather than per
         // instance.
         fsGroup.Attributes.SetSelectability(false, 0x75); 
         StdMaterial dataMat = new StdMaterial(fsGroup._StorageProvider);
         AppearanceAttribute dataAA = new AppearanceAttribute(dataMat);
         dataMat.AmbientColor = Color.Yellow;
         dataMat.DiffuseColor = Color.Yellow;
         dataMat.Opacity = 0.25f;
         dataAA.Priority = 0xff;
         fsGroup.Attributes.Add(dataAA);

         // Line
         LineAppearance dataLineApp = new LineAppearance(topNode._StorageProvider);
         dataLineApp.Space = LineAppearance.WeightSpace.Screen;
         dataLineApp.Color = Color.Gray;
         LineAppearanceAttribute dataLineAttrib = new LineAppearanceAttribute(dataLineApp);
         dataLineAttrib.Priority = 0xff;
         fsGroup.Attributes.Add(dataLineAttrib);
         
         return fsGroup;
      }
      #endregion
      
      
   }
}
