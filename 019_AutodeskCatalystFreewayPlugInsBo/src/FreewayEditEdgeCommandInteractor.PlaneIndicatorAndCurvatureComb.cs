/*
 * Builds and tears down the on-screen helpers for the edge-edit interaction: a yellow outline of
 * four corner brackets showing the axis-aligned edit plane around the edited body, the
 * plane-selection slot in the selection pill, and the curvature comb for the edited edge and its
 * G2-continuous neighbours. It also collects the edges that meet the two outer ends of that G2
 * chain, sorted by which end the grabbed manipulator handle sits on, and refreshes the edit
 * controller's camera. The methods share interactor state: mEditBodyId and mEditEdgeId name what
 * is being edited, and mXformMat maps body-space points into the space the indicator is drawn in,
 * while its inverse maps them back. mRequest supplies the curve-net controller, and
 * mRelevantPlaneNode holds the single current plane indicator. The curvature comb methods read
 * BodyModificationSettings on every call, so a settings change takes effect on the next display or
 * update.
 */
namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Body;
    using Autodesk.Catalyst.Components.Controls;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Inferencing;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Freeway.CommandFramework;
    using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
    using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
    using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
    using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
    using Autodesk.Catalyst.Freeway.Components.FIRequests;
    using Autodesk.Catalyst.Freeway.Components.FITag;
    using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
    using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;
    using Autodesk.Catalyst.Freeway.PlugIns.Settings;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
    using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;

    /// <summary>
    /// Interactor for the EditEdge command.
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        // ---------------------------- Non-Overridden Methods -----------------------------------------//

        // --------------------------- Command State Activation Callback Functions -----------------------//

        /// <summary>
        /// Function to create the visual indicator that represents the edit plane
        /// </summary>
        /// <param name="plane">The plane by which the edges are modified</param>
        /// <returns>True if the indicator is created properly, otherwise false</returns>
        private bool CreateRelevantPlaneNode(BoundedPlane plane)
        {
            // Without a body, an edge and a plane there is nothing to frame, so this returns false
            // and leaves any existing indicator in place.
            if (this.mEditBodyId == null || this.mEditEdgeId == null || null == plane)
            {
                return false;
            }

            // Removes the previous indicator before building a new one, so repeated calls replace
            // the node rather than stack brackets in the scene; mRelevantPlaneNode is overwritten
            // further down.
            this.DeleteRelevantPlaneNode();

            // define the length/width/height of the plane node
            Point3d center = FIBodyUtility.GetBoundingBoxCentre(this.mEditBodyId);
            // The centre and both bounding-box corners go through the same mXformMat, so the
            // brackets are placed and sized in the same space as the centre they surround.
            BoundBlock3d bound = FIBodyUtility.GetBoundingBox(this.mEditBodyId);
            Point3d pmin = new Point3d();
            Point3d pmax = new Point3d();
            bound.getMinMaxPoints(ref pmin, ref pmax);
            center = this.mXformMat * center;
            pmin = this.mXformMat * pmin;
            pmax = this.mXformMat * pmax;
            // Each extent is padded by 20% so the brackets sit just outside the body; for example,
            // an x extent of 10 gives a length of 12.
            double length = System.Math.Abs(pmin.x - pmax.x) * 1.2;
            double width = System.Math.Abs(pmin.y - pmax.y) * 1.2;
            double height = System.Math.Abs(pmin.z - pmax.z) * 1.2;
            // For a flat body one extent is zero, and it is replaced by 20% of the smaller of the
            // other two. For example, length 0, width 12 and height 6 gives length 1.2. Only the
            // first zero extent in the order length, width, height is patched, and a patched value
            // only matters when its axis lies in the chosen plane.
            if (length.Equals(0))
            {
                double min = System.Math.Min(width, height);
                length = min * 0.2;
            }
            else if (width.Equals(0))
            {
                double min = System.Math.Min(length, height);
                width = min * 0.2;
            }
            else if (height.Equals(0))
            {
                double min = System.Math.Min(width, length);
                height = min * 0.2;
            }

            // create the plane node
            double len2 = 0, wid2 = 0;
            // The corners stay at the origin unless a branch below runs. If the normal is parallel
            // to none of the three axes, no bracket is added, but the group still gets its line
            // appearance and is inserted, and the method returns true.
            Point3d pc1 = new Point3d();
            Point3d pc2 = new Point3d();
            Point3d pc3 = new Point3d();
            Point3d pc4 = new Point3d();

            // The indicator hangs under the active sheet's top scene node, and the new group is
            // created with that node's storage provider so its children can share it.
            FreewayDocument window = this.Application.ActiveDocument as FreewayDocument;
            Group sheetNode = window.ActiveModelSheet.Scene.TopNode;
            Group planeNode = new Group(sheetNode._StorageProvider);
            // A normal along X means the plane spans Y and Z, so the bracket half-sizes come from
            // width (Y) and height (Z).
            if (plane.normal.isParallelTo(Vector3d.kAxisX, Tol.defaultTol))
            {
                // YoZ Plane
                len2 = (width / 2);
                // These half-extents place the four corners at plus or minus len2 and wid2 from
                // the transformed centre.
                wid2 = (height / 2);
                // Each bracket arm is a third of the smaller half-extent, so the arms never cross
                // on the short side. For example, len2 = 6 and wid2 = 3 gives arms of length 1.
                double lengthFrac = (len2 > wid2) ? (wid2 / 3) : (len2 / 3);
                // Corner pc1 is at (-Y, +Z). Its arms point toward +Y and -Z, so the L opens
                // toward the centre, and each later corner flips its arm directions the same way.
                pc1 = center - Vector3d.kAxisY * len2 + Vector3d.kAxisZ * wid2;
                Point3d pc1p1 = pc1 + lengthFrac * Vector3d.kAxisY;
                Point3d pc1p2 = pc1 - lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo1 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc1p1, pc1, pc1p2);
                Instance planeInst1 = new Instance(cornerGeo1);
                planeNode.AddNode(planeInst1);

                // Corner pc2 is at (-Y, -Z), with arms toward +Z and +Y.
                pc2 = center - Vector3d.kAxisY * len2 - Vector3d.kAxisZ * wid2;
                Point3d pc2p1 = pc2 + lengthFrac * Vector3d.kAxisZ;
                Point3d pc2p2 = pc2 + lengthFrac * Vector3d.kAxisY;
                Geometry cornerGeo2 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc2p1, pc2, pc2p2);
                Instance planeInst2 = new Instance(cornerGeo2);
                planeNode.AddNode(planeInst2);

                // Corner pc3 is at (+Y, +Z), with arms toward -Y and -Z.
                pc3 = center + Vector3d.kAxisY * len2 + Vector3d.kAxisZ * wid2;
                Point3d pc3p1 = pc3 - lengthFrac * Vector3d.kAxisY;
                Point3d pc3p2 = pc3 - lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo3 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc3p1, pc3, pc3p2);
                Instance planeInst3 = new Instance(cornerGeo3);
                planeNode.AddNode(planeInst3);

                // Corner pc4 is at (+Y, -Z), with arms toward -Y and +Z.
                pc4 = center + Vector3d.kAxisY * len2 - Vector3d.kAxisZ * wid2;
                Point3d pc4p1 = pc4 - lengthFrac * Vector3d.kAxisY;
                Point3d pc4p2 = pc4 + lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo4 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc4p1, pc4, pc4p2);
                Instance planeInst4 = new Instance(cornerGeo4);
                planeNode.AddNode(planeInst4);
            }
            else if (plane.normal.isParallelTo(Vector3d.kAxisY, Tol.defaultTol))
            {
                // XoZ Plane
                len2 = (length / 2);
                // A normal along Y means the plane spans X and Z, so length (X) and height (Z)
                // give the half-sizes; the four corners follow the same sign pattern as the
                // X-normal case.
                wid2 = (height / 2);
                double lengthFrac = (len2 > wid2) ? (wid2 / 3) : (len2 / 3);
                pc1 = center - Vector3d.kAxisX * len2 + Vector3d.kAxisZ * wid2;
                Point3d pc1p1 = pc1 + lengthFrac * Vector3d.kAxisX;
                Point3d pc1p2 = pc1 - lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo1 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc1p1, pc1, pc1p2);
                Instance planeInst1 = new Instance(cornerGeo1);
                planeNode.AddNode(planeInst1);

                pc2 = center - Vector3d.kAxisX * len2 - Vector3d.kAxisZ * wid2;
                Point3d pc2p1 = pc2 + lengthFrac * Vector3d.kAxisZ;
                Point3d pc2p2 = pc2 + lengthFrac * Vector3d.kAxisX;
                Geometry cornerGeo2 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc2p1, pc2, pc2p2);
                Instance planeInst2 = new Instance(cornerGeo2);
                planeNode.AddNode(planeInst2);

                pc3 = center + Vector3d.kAxisX * len2 + Vector3d.kAxisZ * wid2;
                Point3d pc3p1 = pc3 - lengthFrac * Vector3d.kAxisX;
                Point3d pc3p2 = pc3 - lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo3 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc3p1, pc3, pc3p2);
                Instance planeInst3 = new Instance(cornerGeo3);
                planeNode.AddNode(planeInst3);

                pc4 = center + Vector3d.kAxisX * len2 - Vector3d.kAxisZ * wid2;
                Point3d pc4p1 = pc4 - lengthFrac * Vector3d.kAxisX;
                Point3d pc4p2 = pc4 + lengthFrac * Vector3d.kAxisZ;
                Geometry cornerGeo4 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc4p1, pc4, pc4p2);
                Instance planeInst4 = new Instance(cornerGeo4);
                planeNode.AddNode(planeInst4);
            }
            else if (plane.normal.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol))
            {
                // XoY Plane
                len2 = (length / 2);
                // A normal along Z means the plane spans X and Y, so length (X) and width (Y) give
                // the half-sizes; the corner pattern is the same.
                wid2 = (width / 2);
                double lengthFrac = (len2 > wid2) ? (wid2 / 3) : (len2 / 3);
                pc1 = center - Vector3d.kAxisX * len2 + Vector3d.kAxisY * wid2;
                Point3d pc1p1 = pc1 + lengthFrac * Vector3d.kAxisX;
                Point3d pc1p2 = pc1 - lengthFrac * Vector3d.kAxisY;
                Geometry cornerGeo1 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc1p1, pc1, pc1p2);
                Instance planeInst1 = new Instance(cornerGeo1);
                planeNode.AddNode(planeInst1);

                pc2 = center - Vector3d.kAxisX * len2 - Vector3d.kAxisY * wid2;
                Point3d pc2p1 = pc2 + lengthFrac * Vector3d.kAxisY;
                Point3d pc2p2 = pc2 + lengthFrac * Vector3d.kAxisX;
                Geometry cornerGeo2 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc2p1, pc2, pc2p2);
                Instance planeInst2 = new Instance(cornerGeo2);
                planeNode.AddNode(planeInst2);

                pc3 = center + Vector3d.kAxisX * len2 + Vector3d.kAxisY * wid2;
                Point3d pc3p1 = pc3 - lengthFrac * Vector3d.kAxisX;
                Point3d pc3p2 = pc3 - lengthFrac * Vector3d.kAxisY;
                Geometry cornerGeo3 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc3p1, pc3, pc3p2);
                Instance planeInst3 = new Instance(cornerGeo3);
                planeNode.AddNode(planeInst3);

                pc4 = center + Vector3d.kAxisX * len2 - Vector3d.kAxisY * wid2;
                Point3d pc4p1 = pc4 - lengthFrac * Vector3d.kAxisX;
                Point3d pc4p2 = pc4 + lengthFrac * Vector3d.kAxisY;
                Geometry cornerGeo4 = this.CreateCornerLineStrip(planeNode._StorageProvider, pc4p1, pc4, pc4p2);
                Instance planeInst4 = new Instance(cornerGeo4);
                planeNode.AddNode(planeInst4);
            }

            // One appearance attribute on the group styles all four brackets at once: solid yellow
            // lines of weight 2, measured in model space.
            LineAppearance lineApp = new LineAppearance(planeNode._StorageProvider);
            lineApp.Color = Color.Yellow;
            lineApp.Weight = 2;
            lineApp.Space = LineAppearance.WeightSpace.ModelSpace;
            lineApp.Style = LineAppearance.LineStyle.Solid;
            LineAppearanceAttribute lineAtt = new LineAppearanceAttribute(lineApp);
            planeNode.Attributes.Add(lineAtt);

            // The node is kept in mRelevantPlaneNode so DeleteRelevantPlaneNode can find and
            // remove it. The document is redrawn afterwards so the new indicator appears at once.
            this.mRelevantPlaneNode = planeNode;
            sheetNode.AddNode(planeNode);
            (this.Application.ActiveDocument as FreewayDocument).Draw();
            return true;
        }

        /// <summary>
        /// Function to create the corner line strip geometry from the three passed points
        /// </summary>
        /// <param name="node">IStorageProvider of the current sheet</param>
        /// <param name="p1">Point p1 of the corner line strip</param>
        /// <param name="p2">Point p2 of the corner line strip</param>
        /// <param name="p3">Point p3 of the corner line strip</param>
        /// <returns>Corner line strip formed by the three point</returns>
        private Geometry CreateCornerLineStrip(IStorageProvider node, Point3d p1, Point3d p2, Point3d p3)
        {
            // The three points become one line strip with two segments, p1 to p2 and p2 to p3, so
            // p2 is the bracket's corner. Coordinates are narrowed from double to float for the
            // vertex buffer.
            Lines lines = new Lines(node, LineFormat.LineStrip);
            lines.Positions = new float[9] { (float)p1.x, (float)p1.y, (float)p1.z, (float)p2.x, (float)p2.y, (float)p2.z, (float)p3.x, (float)p3.y, (float)p3.z };
            lines.PrimitiveCount = 2;
            lines.Indices = new int[3] { 0, 1, 2 };
            return lines;
        }

        /// <summary>
        /// Function that shows (enables marking of plane selection state and makes it visible) the marker corresponding to plane selection
        /// </summary>
        /// <returns>True if everything goes fine, otherwise false</returns>
        private bool ShowPlaneSelMarker()
        {
            // Enables the plane-selection state and shows its slot in the selection pill. If the
            // state is not registered, nothing changes and the method still returns true.
            GlyphableSelectionCommandStateRbC planeSelState = this.GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_EDIT_EDGE_PLANE_SEL_STATE);
            if (null != planeSelState)
            {
                planeSelState.Enable = true;
                this.SelectionPill.SetSlotVisibility(planeSelState, true);
            }

            return true;
        }

        /// <summary>
        /// Function that hides (disables marking of plane selection state and makes it invisible) the marker corresponding to plane selection
        /// </summary>
        /// <returns>True if everything goes fine, otherwise false</returns>
        private bool HidePlaneSelMarker()
        {
            // Before disabling the state, removes the selection graphics for every object in its
            // selection set, so no highlight stays on screen after the slot is hidden. The
            // graphics are cleared only when the active document is a FreewayDocument, but the
            // state is disabled and hidden either way.
            GlyphableSelectionCommandStateRbC planeSelState = this.GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_EDIT_EDGE_PLANE_SEL_STATE);
            if (null != planeSelState)
            {
                FreewayDocument freewayDoc = this.Application.ActiveDocument as FreewayDocument;
                if (null != freewayDoc)
                {
                    SelectionSet editEdgeSelectionSet = planeSelState.GetSelectionSet();
                    if (null != editEdgeSelectionSet)
                    {
                        foreach (PathedObject pathedObj in editEdgeSelectionSet)
                        {
                            planeSelState.RemoveSelectionGraphics(pathedObj);
                        }
                    }
                }

                planeSelState.Enable = false;
                this.SelectionPill.SetSlotVisibility(planeSelState, false);
            }

            return true;
        }

        /// <summary>
        /// Function that will add all connected edges to the passed lists cnnStartEdges and cnnEndEdges (at start and end of manipualtor position respectively)
        /// </summary>
        /// <param name="ptManipCmdState">Manipulator corresponding to the edge to be edited</param>
        /// <param name="edgeId">The edge whose cnn edges are desired</param>
        /// <param name="cnnStartEdges">Cnn edges at the start position of manipulator</param>
        /// <param name="cnnEndEdges">Cnn edges at the end position of manipulator</param>
        private void GetConnectedEdges(PointManipulatorsCommandState ptManipCmdState, TagIdType edgeId, ref List<TagIdType> cnnStartEdges, ref List<TagIdType> cnnEndEdges)
        {
            // Pre-condition(s)
            if (null == ptManipCmdState || null == edgeId || null == cnnStartEdges || null == cnnEndEdges)
            {
                return;
            }

            // Code
            // get world position of click pt, move 1st manip to this location
            Point3d clickHandlePosInWorld = this.mXformMat.GetInverse() * ptManipCmdState.GetFirstGrabHandlePosition();  // SHEET
            // The edited edge is treated as part of its whole G2-continuous chain. Edges found
            // below are added to the caller's lists without clearing them first, and the work
            // starts only once the handle position has been mapped through the inverse of
            // mXformMat into the space of the vertex positions it is compared with.
            List<TagIdType> g2EdgeIds = new List<TagIdType>();
            FIAliasUtility.GetG2ContinuousEdges(edgeId, ref g2EdgeIds);

            TagIdType edgeStartVtx = null, edgeEndVtx = null;

            // The two outer vertices of the chain are first guessed as the start of the first edge
            // and the end of the last edge. Because edge directions in the chain may disagree, the
            // guesses are then corrected.
            if (g2EdgeIds.Count > 1)
            {
                int tailIdx = g2EdgeIds.Count - 1;
                edgeStartVtx = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[0]);
                edgeEndVtx = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[tailIdx]);

                if (g2EdgeIds.Count == 2)
                {
                    // With two edges, a shared guess means both guesses landed on the joint, so
                    // the far vertices are taken instead. For example, e0 running A to B and e1
                    // running C to A give A and A at first, and then B and C.
                    if (edgeStartVtx == edgeEndVtx)
                    {
                        edgeStartVtx = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[0]);
                        edgeEndVtx = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[tailIdx]);
                    }
                }
                else
                {
                    // With three or more edges, if the first edge's start vertex is also a vertex
                    // of the second edge, it is the inner joint, so the first edge's end vertex
                    // becomes the outer start. The last edge is checked the same way against the
                    // one before it.
                    TagIdType edgeStartVtx1 = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[1]), edgeEndVtx1 = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[1]);
                    if (edgeStartVtx == edgeStartVtx1 || edgeStartVtx == edgeEndVtx1)
                    {
                        edgeStartVtx = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[0]);
                    }

                    edgeStartVtx1 = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[tailIdx - 1]);
                    edgeEndVtx1 = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[tailIdx - 1]);
                    if (edgeEndVtx == edgeStartVtx1 || edgeEndVtx == edgeEndVtx1)
                    {
                        edgeEndVtx = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[tailIdx]);
                    }
                }
            }
            else
            {
                // A single edge gives its own two vertices. This branch reads entry 0, so the
                // chain is expected to contain at least the edited edge itself.
                edgeStartVtx = FIBodyUtility.GetEdgeStartVertex(g2EdgeIds[0]);
                edgeEndVtx = FIBodyUtility.GetEdgeEndVertex(g2EdgeIds[0]);
            }

            if (edgeStartVtx == null || edgeEndVtx == null)
            {
                return;
            }

            Point3d vtxPoint = FIBodyUtility.GetPosFromVertex(edgeStartVtx);
            Point3d vtxPoint1 = FIBodyUtility.GetPosFromVertex(edgeEndVtx);
            // "Start" in the output lists means the end of the chain where the grabbed handle
            // sits. If the handle matches the chain's start vertex, that vertex's edges go to
            // cnnStartEdges; otherwise the two vertices' edges are swapped between the lists.
            bool isVtx1Connected = vtxPoint.isEqualTo(clickHandlePosInWorld, Tol.defaultTol);
            List<TagIdType> edges = new List<TagIdType>();
            FIBodyUtility.GetEdgesFromVertex(edgeStartVtx, ref edges);
            foreach (TagIdType edge in edges)
            {
                // Edges of the chain itself are skipped, so only edges branching off at the outer
                // vertices are collected.
                if (!g2EdgeIds.Contains(edge))
                {
                    if (isVtx1Connected)
                    {
                        cnnStartEdges.Add(edge);
                    }
                    else
                    {
                        cnnEndEdges.Add(edge);
                    }
                }
            }

            // The list is emptied so the end-vertex query does not mix in the start vertex's
            // edges.
            edges.Clear();
            FIBodyUtility.GetEdgesFromVertex(edgeEndVtx, ref edges);
            foreach (TagIdType edge in edges)
            {
                if (!g2EdgeIds.Contains(edge))
                {
                    if (isVtx1Connected)
                    {
                        cnnEndEdges.Add(edge);
                    }
                    else
                    {
                        cnnStartEdges.Add(edge);
                    }
                }
            }
        }

        /// <summary>
        /// Function to update the camera of the controller
        /// </summary>
        private void UpdateCameraForController()
        {
            // The controller's camera is updated from the active sheet and the inverse of
            // mXformMat. The controller is only checked for null here, because the update call
            // itself is static.
            if (null != this.mRequest)
            {
                ModelDocument doc = this.Application.ActiveDocument as ModelDocument;
                if (null != doc)
                {
                    FIEditEdgeController cnc = this.mRequest.GetCurveNetController();
                    if (null != cnc)
                    {
                        Matrix3d m = this.mXformMat;
                        m.invert();
                        FIEditEdgeController.UpdateCamera(doc.ActiveModelSheet, m);
                    }
                }
            }
        }

        /// <summary>
        /// Function that will update the curvature comb depending on the modification of the body
        /// </summary>
        /// <param name="bodyChanged">True if the desired modification has been done, otherwise false</param>
        private void UpdateCurvatureComb(bool bodyChanged)
        {
            // The comb is refreshed only while curvature display is enabled. The current curve-net
            // controller is attached again before each update, so the evaluation state works on
            // the request's present controller.
            BodyModificationSettings bmSettings = this.Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            if (null != bmSettings && bmSettings.CurvatureDisplayingEnabled)
            {
                CurveEvaluationCommandState evalCmdState = this.GetCommandState<CurveEvaluationCommandState>(FreewayEditEdgeCommandInteractor.IDS_EDIT_EDGE_CURVE_EVALUATION_STATE);
                evalCmdState.CurveNetController = (FICurveNetController)this.mRequest.GetCurveNetController();
                evalCmdState.Update(bodyChanged);
            }
        }

        /// <summary>
        /// Function that displays the curvature comb
        /// </summary>
        private void DisplayCurvatureComb()
        {
            // With no edited edge there is no comb to show, and the state is left as it is.
            if (this.mEditEdgeId == null)
            {
                return;
            }

            // for commands interactor, if you want to get a command state, simply use the following. 
            CurveEvaluationCommandState evalCmdState = this.GetCommandState<CurveEvaluationCommandState>(IDS_EDIT_EDGE_CURVE_EVALUATION_STATE);
            BodyModificationSettings bmSettings = this.Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;

            // When the settings are missing or curvature display is off, all comb components are
            // removed and the evaluation state is deactivated, rather than leaving an old comb on
            // screen.
            if (null != bmSettings && bmSettings.CurvatureDisplayingEnabled)
            {
                if (this.mEditEdgeId != null)
                {
                    evalCmdState.DisplayMode = CurvatureDisplayMode.Comb;
                    evalCmdState.CurveNetController = (FICurveNetController)this.mRequest.GetCurveNetController();

                    // Update the settings
                    evalCmdState.Scale = bmSettings.Scale;
                    // Scale and density are copied from the settings on every display call, so
                    // changes made in the settings page show up the next time this runs.
                    evalCmdState.Density = bmSettings.Density;

                    // Add the current edited edge and its G2-continuous neighbors
                    List<TagIdType> edgeIds = new List<TagIdType>();
                    // Body modifications can give the edited edge a new tag id. The tracker maps
                    // the stored id to its current one and falls back to the stored id when it has
                    // no mapping.
                    TagIdType updatedId = null;
                    if (null != this.mSelEntsTracker)
                    {
                        updatedId = this.mSelEntsTracker.GetUpdatedTagId(this.mEditEdgeId);
                        if (null == updatedId)
                        {
                            updatedId = this.mEditEdgeId;
                        }
                    }

                    // The comb is built for the edited edge and every edge G2-continuous with it,
                    // so the whole smooth chain is evaluated together.
                    FIAliasUtility.GetG2ContinuousEdges(updatedId, ref edgeIds);
                    evalCmdState.AddCurvatureComponents(updatedId, edgeIds);
                }
            }
            else
            {
                evalCmdState.RemoveAllComponents();
                evalCmdState.DeactivateCommandState(true);
            }
        }
    }
}
