/*
 * Lets the user move a point that stays on a fixed plane, shown as a small pickable sphere. The
 * point can be snapped, dragged and dimensioned against up to two picked reference entities.
 * Entity-snap callbacks fill mRefObjects, and UpdateDimension turns its first two entries into HUD
 * dimensions named "Reference0" and "Reference1". Mouse drags, inference-solver updates and
 * dimension edits all move the point: the first two pass their translation through
 * UpdatePointOnPlane, which reads back the lock state of those two named dimensions to allow free
 * motion, motion along one axis, or none. The sphere is built once in
 * CreateGraphicalRepresentation, registered under "PointOnPlane", and later only moved and
 * recoloured.
 */
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using frwScene = Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// PointOnPlaneGrabHandle provides the modifier interaction experience to manipulate a point that is constrained to a plane that
    /// is defined via operands like points, lines, or planes.
    /// </summary>
    internal class PointOnPlaneGrabHandle : FreewayModelInferenceModifierComponent, IDimensionEditEventHandler, ISupportsInteractiveEntitySnap
    {
        /// <summary>
        /// Current handle position; the getter and setter of PointOnPlane keep it and mPlane in
        /// step, while UpdatePointOnPlane moves it directly without rebuilding the plane.
        /// </summary>
        protected Point3d mPointOnPlane;
        /// <summary>
        /// Plane that constrains the point; it is rebuilt through the current point whenever the
        /// position or the normal is set through the properties.
        /// </summary>
        protected Plane mPlane;

        /// <summary>
        /// The reference selections the point is dimensioned from.
        /// </summary>
        private LinkedList<SnappedSelection> mRefObjects = new LinkedList<SnappedSelection>();

        /// <summary>
        /// Builds the plane from the starting point and normal, so that the point lies on the plane
        /// from the start.
        /// </summary>
        internal PointOnPlaneGrabHandle(FreewayModelInferenceModifier modifier, Point3d pointOnPlane, Vector3d planeNormal)
            : base(modifier)
        {
            mPointOnPlane = pointOnPlane;
            mPlane = new Plane(mPointOnPlane, planeNormal);

            UniqueIdentifier = ModifierIdentification.PointOnPlaneGrabHandleId;
        }

        /// <summary>
        /// Setting a new normal tilts the plane about the current point; the point itself does not
        /// move.
        /// </summary>
        internal Vector3d PlaneNormal
        {
            get { return mPlane.normal; }
            set { mPlane = new Plane(mPointOnPlane, value); }
        }

        /// <summary>
        /// Setting the point also rebuilds the plane with the same normal, so the plane keeps
        /// passing through the point even if the new value lies off the old plane.
        /// </summary>
        internal Point3d PointOnPlane
        {
            get { return mPointOnPlane; }
            set
            {
                mPointOnPlane = value;
                mPlane = new Plane(mPointOnPlane, mPlane.normal);
            }
        }

        /// <summary>
        /// CreateDimensionForReference is majority a helper function that was created from the refactoring of the code
        /// </summary>
        private void CreateDimensionForReference(Autodesk.Catalyst.Components.Display.Scene.Group modifierGroup, SnappedSelection sel, string identifier)
        {
            // A null selection stands for a missing reference slot: UpdateDimension passes null
            // when fewer than two references are stored.
            if (sel == null)
            {
                return;
            }

            PathedObject pathedObj = sel.PathedObject;
            FreewayOccurrencePath objectOcc = new FreewayOccurrencePath(pathedObj);
            // centerPoint becomes the far end of the dimension on the reference, and dimDir
            // becomes its measuring direction; each branch below sets both.
            Point3d centerPoint = new Point3d();
            Vector3d dimDir = new Vector3d();
            IStorageObject graphicsStorage = FwModifier.GraphicsCache;

            if (sel.SnapTarget is LineSeg3d)
            {
                LineSeg3d targetLine = sel.SnapTarget as LineSeg3d;
                // (n × d) × n equals d − (d·n)n for a unit normal n, so this is the line direction
                // with its component along the normal removed; e.g. n=(0,0,1), d=(1,0,1)/√2 gives
                // (1,0,0) after normalising.
                Vector3d targetLineNormal = mPlane.normal.crossProduct(targetLine.direction).crossProduct(mPlane.normal);
                targetLineNormal = targetLineNormal.normal();
                // checkLine is the segment's infinite line projected onto the plane, and
                // centerPoint is the foot of the perpendicular dropped from the point onto it.
                Line3d checkLine = new Line3d(mPlane.closestPointTo(targetLine.start, Tol.defaultTol), targetLineNormal);
                centerPoint = checkLine.closestPointTo(mPointOnPlane);
                dimDir = mPointOnPlane - centerPoint;

                // When the point lies on the projected line, the difference is zero, so the
                // in-plane perpendicular to the line (n × d) is used as the measuring direction
                // instead.
                if (dimDir.isZero(Tol.defaultTol))
                {
                    dimDir = PlaneNormal.crossProduct(targetLine.direction).normal();
                }

                // Create the line 
                if (!targetLine.isOn(centerPoint) && graphicsStorage != null)
                {
                    modifierGroup.AddNode(FreewayModifierGraphicsFactory.CreateLine(graphicsStorage as Node,
                        centerPoint,
                        new LineSeg3d(mPlane.closestPointTo(targetLine.start, Tol.defaultTol),
                            mPlane.closestPointTo(targetLine.end, Tol.defaultTol)).closestPointTo(centerPoint),
                        System.Drawing.Color.Black));
                }
            }
            else if (sel.SnapTarget is Line3d)
            {
                // Same projection as for a segment, but an infinite line has no ends, so no
                // connecting line is drawn.
                Line3d targetLine = sel.SnapTarget as Line3d;

                Vector3d targetLineNormal = mPlane.normal.crossProduct(targetLine.direction).crossProduct(mPlane.normal);
                targetLineNormal = targetLineNormal.normal();
                Line3d checkLine = new Line3d(mPlane.closestPointTo(targetLine.pointOnLine, Tol.defaultTol), targetLineNormal);

                centerPoint = checkLine.closestPointTo(mPointOnPlane);
                dimDir = mPointOnPlane - centerPoint;

                if (dimDir.isZero(Tol.defaultTol))
                {
                    // This fallback uses the projected line's direction rather than the raw one;
                    // both give the same in-plane perpendicular after the cross product with the
                    // normal.
                    dimDir = PlaneNormal.crossProduct(checkLine.direction).normal();
                }
            }
            else if (sel.SnapTarget is CircArc3d && sel.SnapType == SnappedSelection.eSnapReferenceType.Perpendicular)
            {
                // For a perpendicular snap to a circle or arc, the distance is measured along the
                // arc's normal to the arc's own plane.
                CircArc3d targetCircleOrArc = sel.SnapTarget as CircArc3d;
                Plane arcPlane = new Plane(targetCircleOrArc.center, targetCircleOrArc.normal);

                // Closest point on the plane of the arc
                centerPoint = arcPlane.closestPointTo(PointOnPlane, Tol.defaultTol);
                dimDir = arcPlane.normal;
            }
            else if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Plane)
            {
                // A plane reference is measured the same way as a perpendicular arc: from its
                // projection along its own normal.
                Autodesk.Catalyst.Components.Core.Math.Plane selPlane = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Plane;

                // Closest point on the selected plane
                centerPoint = selPlane.closestPointTo(PointOnPlane, Tol.defaultTol);
                dimDir = selPlane.normal;
            }
            else if (sel.SnapTarget is CircArc3d && sel.SnapType == SnappedSelection.eSnapReferenceType.Coplanar)
            {
                // A coplanar circle or arc is measured from its centre projected onto the handle's
                // plane; the arc is read from the first stored reference.
                CircArc3d targetCircleOrArc = mRefObjects.First.Value.SnapTarget as CircArc3d;

                // Project the center of the arc onto the plane
                centerPoint = mPlane.closestPointTo(targetCircleOrArc.center, Tol.defaultTol);

                // Do not create the constraint
                if (centerPoint.isEqualTo(PointOnPlane, Tol.defaultTol))
                {
                    DeleteHUDDimension();
                    return;
                }

                dimDir = PointOnPlane - centerPoint;
            }
            else
            {
                // Point references and any other target type produce no dimension.
                return;
            }

            // The dimension runs between the point and centerPoint, laid in the handle's plane,
            // and shows only positive values whatever side the point is on.
            LinearDimensionData dimData = new LinearDimensionData(HUDModifier,
                              PointOnPlane, centerPoint, dimDir);
            dimData.mIgnoreDirection = true;
            dimData.mPositiveValuesOnly = true;
            dimData.mDimensionPlane = mPlane;

            // The identifier is "Reference0" or "Reference1", the same names GetDimensionInfo
            // reads back to find lock states.
            CreateOrUpdateHUDDimension(dimData, identifier);
        }

        /// <summary>
        /// Rebuilds the HUD dimensions from the first two stored references; when the handle is not
        /// active, it only removes them.
        /// </summary>
        public void UpdateDimension(bool deleteAndCreateNew, Autodesk.Catalyst.Components.Display.Scene.Group modifierGroup)
        {
            // Create/update constraints only if active
            if (!Active)
            {
                DeleteHUDDimension();
            }
            else
            {
                // Callers pass true to discard the existing dimensions before rebuilding, for
                // example after the reference list has changed.
                if (deleteAndCreateNew)
                {
                    DeleteHUDDimension();
                }

                // The first reference always maps to "Reference0" and the second to "Reference1",
                // so the order of mRefObjects decides which lock governs which direction in
                // UpdatePointOnPlane.
                SnappedSelection selRef = (mRefObjects.Count > 0) ? mRefObjects.First.Value : null;
                CreateDimensionForReference(modifierGroup, selRef, "Reference0");

                selRef = (mRefObjects.Count > 1) ? mRefObjects.First.Next.Value : null;
                CreateDimensionForReference(modifierGroup, selRef, "Reference1");

                // The dimension graphics are attached to the modifier's graphics cache, used as a
                // scene group.
                AddDisplayDimensionGraphics(FwModifier.GraphicsCache as Autodesk.Catalyst.Components.Display.Scene.Group);
            }
        }

        /// <summary>
        /// Moves the existing sphere to the current point and recolours it; this relies on
        /// CreateGraphicalRepresentation having registered the node as "PointOnPlane".
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Node node = GetNodeForUpdate("PointOnPlane");
            if (node != null)
            {
                // An identity matrix with only a translation places the sphere, which is modelled
                // at the origin, at the point.
                Matrix3d graphicsCenterXForm = new Matrix3d(true);
                graphicsCenterXForm.setTranslation(mPointOnPlane);

                node.Attributes.SetTransform(graphicsCenterXForm,
                                             (byte)frwScene.AttributeFlags.Update |
                                             (byte)frwScene.AttributeFlags.Render |
                                             (byte)frwScene.AttributeFlags.Pick,
                                             true, null);

                UpdateColor(node);
            }

            // The HUD reference point follows the handle only while it is active, matching the
            // dimensions that exist only in that state.
            if (Active)
            {
                UpdateHUDReferencePoint(mPointOnPlane);
            }
        }

        /// <summary>
        /// Builds the handle's sphere once; later moves go through UpdateGraphicalRepresentation,
        /// which finds the node by its "PointOnPlane" key.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Autodesk.Catalyst.Components.Display.Scene.Group topNode)
        {
            // The sphere is centred at the origin with radius 7 and is positioned only through the
            // instance transform, so moving it later means changing only the transform.
            Geometry graphicsCenterGeom = Geometry.CreateSphere(topNode._StorageProvider,
                                                                new Point3d(0, 0, 0), 7);
            // A raised pick priority lets the handle win picks over overlapping geometry of lower
            // priority.
            graphicsCenterGeom.PickPriority = 10;

            Instance graphicsCenter = new Instance(graphicsCenterGeom);
            graphicsCenter.Attributes.SetSelectability(true,
                                                       (byte)frwScene.AttributeFlags.Update |
                                                       (byte)frwScene.AttributeFlags.Render |
                                                       (byte)frwScene.AttributeFlags.Pick);
            // UserData links the scene node back to this handle so that picks on the sphere can be
            // routed to it.
            graphicsCenter.UserData = this;

            Matrix3d graphicsCenterXForm = new Matrix3d(true);
            graphicsCenterXForm.setTranslation(mPointOnPlane);

            graphicsCenter.Attributes.SetTransform(graphicsCenterXForm,
                                       (byte)frwScene.AttributeFlags.Update |
                                       (byte)frwScene.AttributeFlags.Render |
                                       (byte)frwScene.AttributeFlags.Pick,
                                       true, null);

            // The pixel-scaling attribute ties the sphere's displayed size to the view instead of
            // to model units.
            PixelScalingAttribute pixelScaling = new PixelScalingAttribute(1.0f);
            graphicsCenter.Attributes.Add(pixelScaling);

            // Clipping is turned off, so the handle stays visible even when it lies outside the
            // clipping volume.
            graphicsCenter.Attributes.SetClipability(false,
                                                     (byte)frwScene.AttributeFlags.Update |
                                                     (byte)frwScene.AttributeFlags.Render |
                                                     (byte)frwScene.AttributeFlags.Pick);
            if (Modifier.Enabled)
            {
                graphicsCenter.Attributes.SetSelectability(true,
                                           (byte)frwScene.AttributeFlags.Update |
                                           (byte)frwScene.AttributeFlags.Render |
                                           (byte)frwScene.AttributeFlags.Pick);
            }
            // The top depth layer draws the handle over model geometry.
            graphicsCenter.Attributes.SetDepthLayer(0xFF,
                                                    (byte)frwScene.AttributeFlags.Update |
                                                    (byte)frwScene.AttributeFlags.Render |
                                                    (byte)frwScene.AttributeFlags.Pick);

            UpdateColor(graphicsCenter);
            // The node is transient, so it belongs to the modifier's display rather than to stored
            // model data.
            graphicsCenter.Attributes.SetLongevity(LongevityAttribute.Durations.kTransient,
                                (byte)frwScene.AttributeFlags.Update |
                                (byte)frwScene.AttributeFlags.Render |
                                (byte)frwScene.AttributeFlags.Pick);

            topNode.AddNode(graphicsCenter);
            // The key must match the one looked up in UpdateGraphicalRepresentation.
            AddNodeForUpdate("PointOnPlane", graphicsCenter);

            if (Active)
            {
                UpdateHUDReferencePoint(mPointOnPlane);
            }
        }

        /// <summary>
        /// Picks the colour by priority: the base display colour, then the selection colour when
        /// highlighted or active, and finally royal blue whenever any inference is present, which
        /// overrides both.
        /// </summary>
        protected override void UpdateColor(Node node)
        {
            System.Drawing.Color color = mDisplayColor;

            // Highlight the grab handle if its highlighted or it already has a dimension constraint created
            PathedObject pathedObject = new PathedObject(this);
            if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
            {
                color = mSelectionColor;
            }

            if (ModelInferenceEvaluator != null
                && ModelInferenceEvaluator.Inferences != null
                && ModelInferenceEvaluator.Inferences.Count > 0)
            {
                color = System.Drawing.Color.RoyalBlue;
            }

            // A new material is created on every call and applied with the same colour for ambient
            // and diffuse, so the sphere looks flat-coloured.
            StdMaterial material = new StdMaterial(node._StorageProvider);
            AppearanceAttribute appearance = new AppearanceAttribute(material);

            material.AmbientColor = color;
            material.DiffuseColor = color;

            node.Attributes.SetAppearance(material,
                                          (byte)frwScene.AttributeFlags.Update |
                                          (byte)frwScene.AttributeFlags.Render |
                                          (byte)frwScene.AttributeFlags.Pick);
        }

        #region Override Methods
        /// <summary>
        /// Sets up the inference evaluator before base processing starts: snapping within 10 screen
        /// units, and world positions constrained to the plane through the current point.
        /// </summary>
        public override void OnPreBeginInferenceEvaluation()
        {
            ModelInferenceEvaluator.SnappingEnabled = true;
            ModelInferenceEvaluator.ScreenSnapDistance = 10;
            // The plane is rebuilt from the current point rather than reusing mPlane, so it passes
            // through the point even after UpdatePointOnPlane has moved it.
            ModelInferenceEvaluator.ConstrainedWorldPlane = new Plane(mPointOnPlane, mPlane.normal);

            base.OnPreBeginInferenceEvaluation();
        }

        /// <summary>
        /// A zero translation moves nothing, so this call only tests the lock state; the drag is
        /// refused exactly when both reference dimensions are locked.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (UpdatePointOnPlane(Vector3d.kZeroVec))
            {
                base.selectionEvents_OnSelectionEventDragPermitted(context);
            }
            else
            {
                context.IsPermitted = false;
            }
        }

        /// <summary>
        /// The point is moved before the base handler runs, so base processing sees the new
        /// position.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            UpdateDragData(context);
            base.OnDragMove(context);
        }

        /// <summary>
        /// The final mouse position is applied once more, so the release point is not lost.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            UpdateDragData(context);

            base.OnDragEnd(context);
        }

        /// <summary>
        /// Moves the point to the solver's inferred world position, but only when the solver
        /// reports its constraints as satisfied.
        /// </summary>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(Autodesk.Catalyst.Components.Inferencing.Events.InferenceEvaluatorEventContext context)
        {
            Autodesk.Catalyst.Components.Inferencing.Events.InferenceEvaluatorSolverEventContext inferenceSolverEventContext = context as Autodesk.Catalyst.Components.Inferencing.Events.InferenceEvaluatorSolverEventContext;
            if (inferenceSolverEventContext.InferenceSolverContext.Satisfied)
            {
                // The absolute target becomes a relative translation, so that UpdatePointOnPlane
                // can apply its lock rules to it.
                Vector3d translateVec = inferenceSolverEventContext.InferenceSolverContext.WorldPosition - mPointOnPlane;
                if (UpdatePointOnPlane(translateVec))
                {
                    // Marks the event handled only when the move was accepted; when both
                    // dimensions are locked, the event stays unhandled.
                    context.Handled = true;
                }
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Turns the mouse position into a translation on the plane and applies it through
        /// UpdatePointOnPlane.
        /// </summary>
        private void UpdateDragData(DragEventContext context)
        {
            ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow activeWindow = doc.DefaultModelWindow;

            Point2d mouseLoc = new Point2d(context.MouseEventContext.MouseEventArgs.Location);
            // The pick ray through the mouse position is intersected with the plane; when the ray
            // misses the plane, for example when it is parallel to it, no move happens.
            Ray3d viewRay = activeWindow.GetRayFromDevice(mouseLoc, 0.0d);

            Point3d pointOnPlane = new Point3d();
            if (viewRay.intersectWith(mPlane, ref pointOnPlane))
            {
                Vector3d translateVec = Vector3d.kZeroVec;
                // In open-space drag mode the motion is relative: the previous and current mouse
                // positions are both projected onto the plane and their difference is applied, so
                // the handle does not jump to the cursor.
                if (FwModifier.DragOnOpenSpaceEnabled)
                {
                    Ray3d viewRay2 = activeWindow.GetRayFromDevice(FwModifier.OpenSpaceDragPreviousPoint, 0.0d);

                    Point3d prevPointOnPlane = new Point3d();
                    if (viewRay2.intersectWith(mPlane, ref prevPointOnPlane))
                    {
                        // When the previous ray misses the plane, the translation stays zero and
                        // the point does not move.
                        translateVec = pointOnPlane - prevPointOnPlane;
                    }
                }
                else
                {
                    // Otherwise the move is absolute: the point jumps to the plane point under the
                    // cursor.
                    translateVec = pointOnPlane - mPointOnPlane;
                }

                UpdatePointOnPlane(translateVec);
            }
        }

        /// <summary>
        /// Reads the lock flag and the unit direction of a named HUD dimension; it returns false
        /// and the zero vector when the dimension or its underlying display dimension does not
        /// exist.
        /// </summary>
        private void GetDimensionInfo(string dimName, out bool locked, out Vector3d dimDir)
        {
            locked = false;
            dimDir = Vector3d.kZeroVec;

            FreewayHUDDimension hudDim = GetHUDDimension(dimName);
            if (hudDim != null && hudDim.UnderlyingDimension != null)
            {
                FreewayDisplayDimensionLinearPoints displayDim = hudDim.UnderlyingDimension as FreewayDisplayDimensionLinearPoints;
                // The direction runs from Point1 to Point2 of the display dimension, normalised.
                dimDir = displayDim.Point2 - displayDim.Point1;
                dimDir.normalize();
                locked = hudDim.IsLocked;
            }
        }

        /// <summary>
        /// Determines if current change is allowed by HUD dimension constraint(s).
        /// </summary>
        internal override bool IsChangeDisAllowed()
        {
            // Only the lock flags are used here; the directions are read but ignored.
            bool locked = false;
            Vector3d dimDir = Vector3d.kZeroVec;
            GetDimensionInfo("Reference0", out locked, out dimDir);

            bool locked2 = false;
            Vector3d dimDir2 = Vector3d.kZeroVec;
            GetDimensionInfo("Reference1", out locked2, out dimDir2);

            // A change is disallowed only when both reference dimensions are locked, since the
            // point then has no free direction left in the plane; one lock still leaves a sliding
            // direction.
            if (locked)
            {
                if (locked2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies a translation to the point according to the locks, and returns false only when
        /// both dimensions are locked and nothing moves.
        /// </summary>
        internal bool UpdatePointOnPlane(Vector3d translateVec)
        {
            bool isLocked1 = false;
            Vector3d dimDir1 = Vector3d.kZeroVec;
            GetDimensionInfo("Reference0", out isLocked1, out dimDir1);

            bool isLocked2 = false;
            Vector3d dimDir2 = Vector3d.kZeroVec;
            GetDimensionInfo("Reference1", out isLocked2, out dimDir2);

            if (isLocked1)
            {
                if (isLocked2)
                {
                    return false;
                }
            }

            // With no locks the whole translation is applied, including any component off the
            // plane.
            if (!isLocked1 && !isLocked2)
            {
                mPointOnPlane += translateVec;
                return true;
            }

            // A coplanar circle or arc as first reference ignores locks and moves freely.
            if (mRefObjects.Count > 0 && mRefObjects.First.Value.SnapTarget is CircArc3d &&
                mRefObjects.First.Value.SnapType == SnappedSelection.eSnapReferenceType.Coplanar)
            {
                mPointOnPlane += translateVec;
                return true;
            }


            // With only Reference0 locked, the point may slide only along the in-plane direction
            // perpendicular to that dimension; e.g. normal (0,0,1) and dimDir1 (1,0,0) give
            // (0,1,0), so a translation of (3,4,0) moves the point by (0,4,0).
            if (isLocked1)
            {
                Vector3d planeNormal = mPlane.normal;

                dimDir2 = planeNormal.crossProduct(dimDir1);

                dimDir2.normalize();

                // The dot product is the length of the translation's component along the allowed
                // direction; the rest of the translation is discarded.
                double dotProduct = dimDir2.dotProduct(translateVec);

                Vector3d moveVec = dotProduct * dimDir2;
                mPointOnPlane += moveVec;
            }
            else if (isLocked2)
            {
                // The same projection applies when only Reference1 is locked, using normal ×
                // dimDir2 as the allowed direction.
                dimDir1 = mPlane.normal.crossProduct(dimDir2);
                dimDir1.normalize();

                double dotProduct = dimDir1.dotProduct(translateVec);

                Vector3d moveVec = dotProduct * dimDir1;
                mPointOnPlane += moveVec;
            }
            return true;
        }

        internal override void OnDragAbort()
        {
        }

        /// <summary>
        /// PositionToInfer
        /// </summary>
        internal override Point3d PositionToInfer
        {
            // Inference runs from the current point position.
            get { return mPointOnPlane; }
        }

        #endregion

        /// <summary>
        /// Repositions the point to match a value typed into a HUD dimension, then passes the edit
        /// to the shared handler.
        /// </summary>
        public void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            // Edits are applied while a dimension edit is in progress, or for any edit context
            // other than ValueChanged.
            if (HUDModifier.DimensionEditInProgress || ctxt.mEditContext != FreewayHUDDimEditContext.EditContext.ValueChanged)
            {
                FreewayDisplayDimensionLinearPoints modelDimPts = hudDim.UnderlyingDimension as FreewayDisplayDimensionLinearPoints;
                if (modelDimPts != null)
                {
                    // The value is a distance measured from Point2 towards Point1; e.g. p2 =
                    // (0,0,0), p1 = (10,0,0) and a value of 4 place the point at (4,0,0).
                    Point3d p1 = modelDimPts.Point1;
                    Point3d p2 = modelDimPts.Point2;
                    Vector3d dir = p1 - p2;
                    dir.normalize();

                    // Assigning through the property also rebuilds the plane through the new
                    // point.
                    PointOnPlane = p2 + (ctxt.mValue * dir);
                }
                else
                {
                    // Without a display dimension, the dimension data's current position and
                    // increment direction serve as the origin and measuring direction.
                    LinearDimensionData dd = hudDim.DimData as LinearDimensionData;
                    Vector3d dir = dd.mDirectionOfIncrement;
                    dir.normalize();

                    PointOnPlane = dd.mCurrentPos + (ctxt.mValue * dir);
                }

                OnHUDDimensionEdit(hudDim, ctxt);
            }
        }

        #region ISupportsInteractiveEntitySnap

        /// <summary>
        /// Limits snapping to world reference lines, circle-centre points and perpendicular
        /// references, plus root, component and location-reference occurrences.
        /// </summary>
        public SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources)
        {
            return SnappedSelection.eEntityType.WorldRefLine |
                    SnappedSelection.eEntityType.WorldRefCrcPnt |
                    SnappedSelection.eEntityType.WorldRefPerp |
                    SnappedSelection.eEntityType.FreewayOccRoot |
                    SnappedSelection.eEntityType.FreewayOccComponent |
                    SnappedSelection.eEntityType.FreewayOccLocRef;
        }

        /// <summary>
        /// Decides whether a snap candidate may become a reference; targets of types not listed
        /// below are accepted.
        /// </summary>
        public bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            // User-defined snaps are accepted only for line targets.
            if (sel.SnapType == SnappedSelection.eSnapReferenceType.UserDefined && !(sel.SnapTarget is LineSeg3d || sel.SnapTarget is Line3d))
            {
                return false;
            }

            // Filter out the operands that are already chosen for the plane
            List<PathedObject> selectedOperands = new List<PathedObject>();
            foreach (SnappedSelection refObj in mRefObjects)
            {
                selectedOperands.Add(refObj.PathedObject);
            }

            // Points are always accepted because they only move the point and create no dimension.
            if (sel.SnapTarget is Point3d)
            {
                // Points are always valid
            }
            else if (sel.SnapTarget is LineSeg3d)
            {
                // A line already used as a reference cannot be picked again, and perpendicular
                // snaps to lines are rejected.
                if (selectedOperands.Contains(sel.PathedObject))
                {
                    return false;
                }

                if (sel.SnapType == SnappedSelection.eSnapReferenceType.Perpendicular)
                {
                    return false;
                }
            }
            else if (sel.SnapTarget is Line3d)
            {
                if (selectedOperands.Contains(sel.PathedObject))
                {
                    return false;
                }
                if (sel.SnapType == SnappedSelection.eSnapReferenceType.Perpendicular)
                {
                    return false;
                }
            }
            else if (sel.SnapTarget is CircArc3d)
            {
                // An arc whose centre projects onto the point would give a zero-length dimension,
                // so it is rejected.
                CircArc3d circleOrArc = sel.SnapTarget as CircArc3d;
                Point3d checkPoint = mPlane.closestPointTo(circleOrArc.center, Tol.defaultTol);
                // Reject the arc when its center projects onto the point itself
                if (checkPoint.isEqualTo(PointOnPlane, Tol.defaultTol))
                {
                    return false;
                }
            }
            else if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Plane)
            {
                // A plane is accepted only as a perpendicular snap that is not already a
                // reference, matching the plane branch of CreateDimensionForReference.
                if (selectedOperands.Contains(sel.PathedObject))
                {
                    return false;
                }

                if (sel.SnapType != SnappedSelection.eSnapReferenceType.Perpendicular)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Registers a copy of the handle's plane as an inference source for perpendicular and
        /// parallel relations.
        /// </summary>
        public void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
            sources[new Autodesk.Catalyst.Components.Core.Math.Plane(mPlane)] = (SnappedSelection.eSnapReferenceType.Perpendicular
                                                                                | SnappedSelection.eSnapReferenceType.Parallel);
        }

        /// <summary>
        /// Adds extra snap operands for coplanar selections only; any other snap type clears the
        /// list, so no extra operands are offered.
        /// </summary>
        public void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Operand> list)
        {
            if (sel.SnapType != SnappedSelection.eSnapReferenceType.Coplanar)
            {
                list.Clear();
                return;
            }

            // Operand geometry is built in world space and mapped back through the inverse of the
            // occurrence's net transform into the picked occurrence's local space.
            FreewayOccurrencePath objOcc = new FreewayOccurrencePath(sel.PathedObject);
            Matrix3d inverseTransform = objOcc.NetTransformation;
            inverseTransform.invert();

            var modifier = FwModifier as FreewayModelInferenceModifier;
            InferenceEvaluator evaluator = modifier.GetFreewayInferenceEvaluator() as InferenceEvaluator;

            // Add the Line's middle point perpendicular line
            if (sel.SnapTarget is LineSeg3d)
            {
                // The perpendicular to the segment through its midpoint, lying in the plane
                // (direction d × n), is offered as a snap line.
                Line3d line1 = new Line3d((sel.SnapTarget as LineSeg3d).midPoint, (sel.SnapTarget as LineSeg3d).direction.crossProduct(PlaneNormal));
                List<Operand> subList = new List<Operand>();
                OperandLine linePerp = new OperandLine(evaluator, sel.PathedObject, (line1.transformBy(inverseTransform) as Line3d));
                subList.Add(linePerp);

                // Add the intersection point and the coordinate points
                if (mRefObjects.Count > 0 && mRefObjects.Last.Value.SnapTarget is LineSeg3d)
                {
                    Line3d prevLine = new Line3d((mRefObjects.Last.Value.SnapTarget as LineSeg3d).midPoint, (mRefObjects.Last.Value.SnapTarget as LineSeg3d).direction.crossProduct(PlaneNormal));
                    Point3d intersectPoint = new Point3d();
                    if (line1.intersectWith(prevLine, ref intersectPoint, Tol.defaultTol))
                    {
                        OperandIntersectionPoint opIntersectPoints = new OperandIntersectionPoint(
                            evaluator,
                            sel.PathedObject,
                            mRefObjects.Last.Value.PathedObject,
                            inverseTransform * intersectPoint);
                        subList.Add(opIntersectPoints);
                    }
                }
                list.AddRange(subList);

                return;
            }
            if (sel.SnapTarget is CircArc3d)
            {
                CircArc3d circleOrArc = sel.SnapTarget as CircArc3d;

                // For an open arc, the chord line through its end points is offered.
                if (!circleOrArc.isClosed())
                {
                    Line3d line3 = new Line3d(circleOrArc.startPoint, circleOrArc.endPoint);
                    List<Operand> subList = new List<Operand>();
                    OperandLine linePerp = new OperandLine(evaluator, sel.PathedObject, (line3.transformBy(inverseTransform) as Line3d));
                    subList.Add(linePerp);

                    list.AddRange(subList);
                }

                List<Operand> subList2 = new List<Operand>();
                // Lines through the centre along the plane's U and V axes are always offered.
                Line3d line1 = new Line3d(circleOrArc.center, mPlane.directionU);
                OperandLine linePerp1 = new OperandLine(evaluator, sel.PathedObject, (line1.transformBy(inverseTransform) as Line3d));
                subList2.Add(linePerp1);

                if (circleOrArc.isClosed())
                {
                    // For a full circle, the four points at centre ± radius along U and along V
                    // are offered as point operands; e.g. radius 5 gives points 5 units either
                    // side of the centre on each axis.
                    OperandStartPoint op1p = new OperandStartPoint(evaluator, sel.PathedObject, inverseTransform * (circleOrArc.center - (circleOrArc.radius * mPlane.directionU)));
                    subList2.Add(op1p);

                    OperandStartPoint op2p = new OperandStartPoint(evaluator, sel.PathedObject, inverseTransform * (circleOrArc.center + (circleOrArc.radius * mPlane.directionU)));
                    subList2.Add(op2p);
                }

                Line3d line2 = new Line3d(circleOrArc.center, mPlane.directionV);
                OperandLine linePerp2 = new OperandLine(evaluator, sel.PathedObject, (line2.transformBy(inverseTransform) as Line3d));
                subList2.Add(linePerp2);

                if (circleOrArc.isClosed())
                {
                    OperandStartPoint op1p = new OperandStartPoint(evaluator, sel.PathedObject, inverseTransform * (circleOrArc.center - (circleOrArc.radius * mPlane.directionV)));
                    subList2.Add(op1p);

                    OperandStartPoint op2p = new OperandStartPoint(evaluator, sel.PathedObject, inverseTransform * (circleOrArc.center + (circleOrArc.radius * mPlane.directionV)));
                    subList2.Add(op2p);
                }

                list.AddRange(subList2);
            }
        }

        /// <summary>
        /// Stores a confirmed snap selection as a reference and moves the point when needed;
        /// bPreview only picks the event context that is sent.
        /// </summary>
        private void OnEntitySelectEvent(SnappedSelection sel, bool bPreview)
        {
            ModifierComponentEventArgs.ArgContext argContext =
                bPreview ? ModifierComponentEventArgs.ArgContext.PointOnPlaneGrabHandlePreview :
                                              ModifierComponentEventArgs.ArgContext.PointOnPlaneGrabHandleCommit;

            SnappedSelection selRef = (mRefObjects.Count > 0) ? mRefObjects.First.Value : null;

            // If a point is selected, move onto its projection on the plane
            if (sel.SnapTarget is Point3d)
            {
                // Get the vector between the two points
                Vector3d translateVec = mPlane.closestPointTo((Point3d)sel.SnapTarget, Tol.defaultTol) - mPointOnPlane;
                UpdatePointOnPlane(translateVec);

                FireModifierComponentEvent(new ModifierComponentEventArgs(argContext, sel));

                mRefObjects.AddLast(sel);
            }
            else
            {
                // When already coplanar circle/arc exist for a point on plane modifier, 
                // Clear everything and move the required compent, when a line is selected
                if (sel.SnapTarget is CircArc3d)
                {
                    // A parallel or coplanar circle or arc replaces all references and their
                    // dimensions and centres the point on the arc's projected centre; it then
                    // becomes the only reference.
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.Parallel ||
                        sel.SnapType == SnappedSelection.eSnapReferenceType.Coplanar)
                    {
                        mRefObjects.Clear();
                        DeleteHUDDimension();
                        CircArc3d targetCircleOrArc = sel.SnapTarget as CircArc3d;
                        PointOnPlane = mPlane.closestPointTo(targetCircleOrArc.center, Tol.defaultTol);
                        FireModifierComponentEvent(new ModifierComponentEventArgs(argContext, sel));

                        mRefObjects.AddLast(sel);
                        // break the flow so as to not allow to third point selection and to fresh even the perpendicular
                        // events.
                        UpdateGraphics();
                        // Returning here skips the trimming below, so the arc stays the sole
                        // reference until another pick replaces it.
                        return;
                    }
                }

                // Point references give no dimension, so they are dropped before another is kept.
                LinkedListNode<SnappedSelection> refNode = mRefObjects.First;
                // The next node is saved before removal, because Remove detaches the current node
                // and its Next link can no longer be used.
                while (refNode != null)
                {
                    LinkedListNode<SnappedSelection> nextNode = refNode.Next;
                    if (refNode.Value.SnapTarget is Point3d)
                    {
                        mRefObjects.Remove(refNode);
                        DeleteHUDDimension();
                    }
                    refNode = nextNode;
                }
                selRef = (mRefObjects.Count > 0) ? mRefObjects.First.Value : null;

                // At most two non-point references are kept: with two already stored, the oldest
                // is dropped, so the new one becomes "Reference1".
                if (mRefObjects.Count == 2)
                {
                    mRefObjects.RemoveFirst();
                    DeleteHUDDimension();
                }
                else if (selRef != null && selRef.SnapTarget is CircArc3d && selRef.SnapType != SnappedSelection.eSnapReferenceType.Perpendicular)
                {
                    // the second reference could be on the line, then we just want to remove the first one
                    mRefObjects.RemoveFirst();
                    DeleteHUDDimension();
                }
                // Non-point selections are appended without firing a component event, unlike
                // points and coplanar arcs.
                mRefObjects.AddLast(sel);
            }

            UpdateGraphics();
        }

        public void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
        }

        /// <summary>
        /// Entity snapping is not offered during a drag.
        /// </summary>
        public bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
            return false;
        }

        public void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            OnEntitySelectEvent(sel, false);
        }

        /// <summary>
        /// Returns the candidates that are not yet references, or null instead of an empty list
        /// when none remain.
        /// </summary>
        public List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels)
        {
            // Filter out the operands that are already chosen for the plane
            List<PathedObject> selectedOperands = new List<PathedObject>();
            foreach (SnappedSelection refObj in mRefObjects)
            {
                selectedOperands.Add(refObj.PathedObject);
            }

            List<SnappedSelection> returnSels = new List<SnappedSelection>();
            foreach (SnappedSelection sel in curSels)
            {
                if (!selectedOperands.Contains(sel.PathedObject))
                {
                    returnSels.Add(sel);
                }
            }
            return (returnSels.Count == 0) ? null : returnSels;
        }

        public string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            // Points get no prompt; other entities show the prompt for adding a reference.
            if (sel.SnapTarget is Point3d)
            {
                return null;
            }
            else
            {
                return Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_SELECT_TO_ADD;
            }
        }

        /// <summary>
        /// Builds a preview of the dimension a picked line would create, before it is committed.
        /// </summary>
        public void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref List<Node> nodes)
        {
            // Only picks whose underlying object is a Line produce a tooltip.
            if (!(sel.PathedObject.Object is Line))
            {
                return;
            }

            LineSeg3d dimensionLine = null;

            if (sel.SnapTarget is LineSeg3d)
            {
                // A segment is previewed from its end points projected onto the plane.
                dimensionLine = new LineSeg3d(mPlane.closestPointTo((sel.SnapTarget as LineSeg3d).start, Tol.defaultTol),
                                              mPlane.closestPointTo((sel.SnapTarget as LineSeg3d).end, Tol.defaultTol));
            }
            else if (sel.SnapTarget is CircArc3d && sel.SnapType == SnappedSelection.eSnapReferenceType.Perpendicular)
            {
                // A perpendicular circle or arc is previewed as the in-plane diameter through its
                // projected centre, perpendicular to both normals: centre ± radius along n ×
                // arcNormal.
                Point3d centerPoint = mPlane.closestPointTo((sel.SnapTarget as CircArc3d).center, Tol.defaultTol);
                Vector3d dimDir = mPlane.normal.crossProduct((sel.SnapTarget as CircArc3d).normal).normal();
                dimensionLine = new LineSeg3d(
                        centerPoint + dimDir * (sel.SnapTarget as CircArc3d).radius,
                        centerPoint - dimDir * (sel.SnapTarget as CircArc3d).radius);
            }

            // Any other selection has no preview.
            if (dimensionLine == null)
            {
                return;
            }

            Node topNode = FwModifier.ModelDocument.ActiveModelSheet.Scene.TopNode;
            Autodesk.Catalyst.Components.Display.Scene.Group rootGroup = new Autodesk.Catalyst.Components.Display.Scene.Group(topNode._StorageProvider); ;
            rootGroup.UserData = this;

            // The preview group cannot be selected and is drawn on the top depth layer.
            rootGroup.Attributes.SetSelectability(false, (byte)frwScene.AttributeFlags.Render);
            rootGroup.Attributes.SetDepthLayer(0xFF, (byte)frwScene.AttributeFlags.Pick);

            // broken line for the tooltip
            if(sel.SnapType != SnappedSelection.eSnapReferenceType.Coplanar)
            {
                rootGroup.AddNode(FreewayModifierGraphicsFactory.CreateLine(rootGroup, dimensionLine.start, dimensionLine.end, System.Drawing.Color.CadetBlue));
            }            

            // Add the linear dimension
            Line3d dimensionDirLine = new Line3d(mPlane.closestPointTo(dimensionLine.start, Tol.defaultTol), (dimensionLine.end - dimensionLine.start));
            Point3d dimLinePoint = dimensionDirLine.closestPointTo(PointOnPlane);
            FreewayDisplayDimensionLinearPoints dim = new FreewayDisplayDimensionLinearPoints(PointOnPlane, dimLinePoint);
            if (dim.Value != 0)
            {
                rootGroup.AddNode(dim.CreateDisplayNode(rootGroup));
            }
            nodes.Add(rootGroup);
        }

        internal override System.Drawing.Rectangle GetOccupied2DArea()
        {
            // The handle occupies a 5 by 5 device-pixel rectangle whose top-left corner is the
            // point's screen position.
            Point2d modelPt = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mPointOnPlane);
            return new System.Drawing.Rectangle((int)modelPt.x, (int)modelPt.y, 5, 5);
        }
        #endregion
    }
}
