/*
 * Lets the user set a circle's diameter by dragging, by typing into a HUD diameter dimension, or
 * by snapping to planar and cylindrical surfaces. The component keeps the center, axis, derived
 * plane and radius, plus a point mSegPt whose direction from the center decides where
 * PositionToInfer, and with it the dimension, sits on the circle. A drag projects the mouse onto
 * the circle plane and sets the radius from it, ignoring values below mMinRadius. The solver hook
 * rounds the radius to snap-bar steps, and the world-position handler applies the snapped number,
 * clamped to the snap-bar minimum. The circle is drawn as a transient instance built at the origin
 * and translated to the center; it is registered under "circleDiaNode" and updated in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    class CircleDiaDefiner : FreewayModelInferenceModifierComponent, IDimensionEditEventHandler, ISupportsInteractiveEntitySnap, IImplementsInferenceUserDefinedSolver
    {
        private Point3d mCircleCenter;
        private Vector3d mAxisDirection;
        private Plane mCirclePlane;
        private double mRadius;
        /// <summary>
        /// Radius captured in OnDragBegin; open-space drags add or subtract from it instead of
        /// measuring from the center.
        /// </summary>
        private double mDragBeginRadius;
        /// <summary>
        /// Drags that would make the radius smaller than this are ignored, and it is also the
        /// radius of the MatchRadius snap cylinder. It stays 0 until MinRadius is set.
        /// </summary>
        private double mMinRadius;
        /// <summary>
        /// Stored and returned only through DraggedDistance; nothing shown in this class reads it.
        /// </summary>
        private double mDraggedDistance;
        /// <summary>
        /// Only the direction from the center to this point is used; RecalculateSegmentPoint moves
        /// it onto the circle.
        /// </summary>
        private Point3d mSegPt = Point3d.kOrigin;

        #region Construction
        /// <summary>
        /// The plane is derived from center and axis before RecalculateSegmentPoint runs, since
        /// that method places the segment point along the plane's U direction.
        /// </summary>
        internal CircleDiaDefiner(FreewayModelInferenceModifier modifier, Point3d center, Vector3d axis, double radius)
            : base(modifier)
        {
            mCircleCenter = center;
            mAxisDirection = axis;
            mRadius = radius;
            mDragBeginRadius = mRadius;

            mCirclePlane = new Plane(mCircleCenter, mAxisDirection);
            this.RecalculateSegmentPoint();

            UniqueIdentifier = ModifierIdentification.CircleDiaDefinerId;
        }
        #endregion / Construction

        #region Properties

        /// <summary>
        /// Stored as a radius, so setting a diameter of 10 stores 5.
        /// </summary>
        internal double Diameter
        {
            get { return mRadius * 2; }
            set { mRadius = value / 2; }
        }

        internal double MinRadius
        {
            set { mMinRadius = value; }
        }

        /// <summary>
        /// Rebuilds the plane so drags and snaps use the new center; mSegPt is not moved.
        /// </summary>
        internal Point3d Center
        {
            get { return mCircleCenter; }
            set { mCircleCenter = value;
                  mCirclePlane = new Plane(mCircleCenter, mAxisDirection); }
        }

        /// <summary>
        /// Removes the existing HUD dimension; UpdateDimension builds a new arc from the current
        /// axis.
        /// </summary>
        internal Vector3d Axis
        {
            get { return mAxisDirection; }
            set 
            { 
                mAxisDirection = value;
                mCirclePlane = new Plane(mCircleCenter, mAxisDirection);
                DeleteHUDDimension();
            }
        }
        #endregion / Properties

        /// <summary>
        /// Calculate a point on the circle
        /// </summary>
        internal void RecalculateSegmentPoint()
        {
            Plane plane = new Plane(this.Center, this.Axis);
            Vector3d direction = plane.directionU;
            direction.normalize();
            // Diameter / 2 equals mRadius. For example, center (0,0,0), U direction (1,0,0) and
            // radius 5 give (5,0,0).
            mSegPt = this.Center + direction * this.Diameter / 2;
        }

        #region HUD Dimension

        /// <summary>
        /// Builds a diameter dimension from an arc at the current center, axis and radius, anchored
        /// at PositionToInfer. It then moves the HUD reference point there and adds the dimension
        /// graphics under topNode.
        /// </summary>
        internal void UpdateDimension(Group topNode)
        {
            CircArc3d arc = new CircArc3d(Center, mAxisDirection, mRadius);

            DiameterDimensionData dimData = new DiameterDimensionData(this.HUDModifier, this.PositionToInfer, arc);
            dimData.mAttachEditBoxToPrompt = true;  //Register with prompt manager

            this.CreateOrUpdateHUDDimension(dimData);
            this.UpdateHUDReferencePoint(this.PositionToInfer);
            this.AddDisplayDimensionGraphics(topNode);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Reuses the node registered by CreateGraphicalRepresentation. It swaps in freshly built
        /// circle geometry and re-applies the translation, so radius, axis and center changes all
        /// appear. The color is refreshed even when the node is not an Instance.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Node node = GetNodeForUpdate("circleDiaNode");

            if (node != null)
            {
                // The circle is built around the origin; the translation transform below places it
                // at the center.
                Geometry geom = Geometry.CreateCircle((FwModifier.GraphicsCache as Node)._StorageProvider, Point3d.kOrigin, this.mAxisDirection,
                                                      mCirclePlane.directionU, mRadius, 100, 0, Math.PI * 2);
                geom.PickPriority = (byte)PickType.WORKPLANE_CURVE;

                Instance instance = node as Instance;
                if (instance != null)
                {
                    instance.Geometry = geom;

                    Matrix3d xform = new Matrix3d(true);
                    xform.setTranslation(this.mCircleCenter);

                    node.Attributes.SetTransform(xform, (byte)(PassType.NORMAL | PassType.XRAY | PassType.SHADOW), true);
                }

                UpdateColor(node);
            }
        }

        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // With a zero radius nothing is created, so no "circleDiaNode" is registered for
            // UpdateGraphicalRepresentation to find.
            if (mRadius == 0.0) return;

            Geometry geom = Geometry.CreateCircle(topNode._StorageProvider, new Point3d(0.0, 0.0, 0.0), 
                                                  mAxisDirection, mCirclePlane.directionU, mRadius, 100, 0, Math.PI * 2);
            geom.PickPriority = (byte)PickType.WORKPLANE_CURVE;
            Instance instance = new Instance(geom);

            instance.Attributes.SetSelectability(true, (byte)(PassType.NORMAL | PassType.XRAY | PassType.SHADOW));
            instance.Attributes.SetDepthLayer((byte)(DepthLayers.WORKPLANE), 
                                              (byte)(PassType.HIDDENLINE | PassType.REFLECTION));
            // Links the picked instance back to this component.
            instance.UserData = this;

            Matrix3d xform = new Matrix3d(true);
            xform.setTranslation(this.mCircleCenter);

            instance.Attributes.SetTransform(xform, (byte)(PassType.NORMAL | PassType.XRAY | PassType.SHADOW), true);

            UpdateColor(instance);

            instance.Attributes.SetLongevity(Attributes.LongevityAttribute.Durations.TRANSIENT, (byte)(PassType.NORMAL | PassType.XRAY | PassType.SHADOW));
            topNode.AddNode(instance);
            // The key must match the one looked up in UpdateGraphicalRepresentation.
            AddNodeForUpdate("circleDiaNode", instance);
        }

        /// <summary>
        /// Uses the selection color while this component is in the document's highlight set or is
        /// active, and the display color otherwise. The line is always solid with weight 5.
        /// </summary>
        protected override void UpdateColor(Node node)
        {
            Color drawColor = this.mDisplayColor;

            Autodesk.Catalyst.Components.Core.Utility.PathedObject dobjPathedObj = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(this);

            if (this.Modifier.Document.HighlightSet.Contains(dobjPathedObj) || Active)
            {
                drawColor = this.mSelectionColor;
            }

            Autodesk.Catalyst.Components.Display.Common.LineAppearance appearance = new Autodesk.Catalyst.Components.Display.Common.LineAppearance(node._StorageProvider);
            appearance.Style = Autodesk.Catalyst.Components.Display.Common.LineAppearance.LineStyle.SOLID;
            appearance.Weight = 5.0f;
            appearance.Color = drawColor;
            node.Attributes.SetLineAppearance(appearance, (byte)(PassType.NORMAL | PassType.XRAY | PassType.SHADOW));
        }
        #endregion

        #region Drag Event Handler 

        /// <summary>
        /// Casts a ray from the mouse position and intersects it with the circle plane; if the ray
        /// misses the plane, nothing changes. In open-space mode the radius is the drag-begin
        /// radius plus or minus the on-plane distance from the drag-begin point, with the sign set
        /// by whether the cursor is farther from the center than that point. For example, a begin
        /// radius of 4 and a cursor 2 units further out gives 6. If the drag-begin ray misses the
        /// plane, the candidate radius stays 0.
        /// </summary>
        private void UpdateDragData(DragEventContext context)
        {
            var doc = Modifier.Application.ActiveDocument as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;
            var win = doc.DefaultModelWindow;

            var devPoint = new Point2d(context.MouseEventContext.MouseEventArgs.Location);
            Ray3d pickRay = win.GetRayFromDevice(devPoint);

            Point3d candidatePoint = new Point3d();
            if (pickRay.intersectWith(mCirclePlane, ref candidatePoint))
            {
                double distanceDiff = 0.0;

                if (FwModifier.DragOnOpenSpaceEnabled)
                {
                    Ray3d dragBeginRay = win.GetRayFromDevice(FwModifier.OpenSpaceDragBeginPoint);
                    Point3d dragBeginPoint = new Point3d();
                    double openSpaceDistanceDiff = 0.0;
                    if (dragBeginRay.intersectWith(mCirclePlane, ref dragBeginPoint))
                    {
                        openSpaceDistanceDiff = candidatePoint.distanceTo(dragBeginPoint);
                        //candidatePoint is moving away from the mCirclePlane origional point 
                        if (mCircleCenter.distanceTo(candidatePoint) > mCircleCenter.distanceTo(dragBeginPoint))
                        {
                            distanceDiff = mDragBeginRadius + openSpaceDistanceDiff;
                        }
                        else
                        {
                            distanceDiff = mDragBeginRadius - openSpaceDistanceDiff;
                        }
                    }
                }
                else
                {
                    distanceDiff = mCircleCenter.distanceTo(candidatePoint);
                }

                // A radius below the minimum is dropped, and both mRadius and mSegPt keep their
                // previous values.
                if (distanceDiff < mMinRadius)
                {
                    return;
                }

                mRadius = distanceDiff;
                // The cursor point becomes mSegPt in both modes, so the dimension follows the
                // cursor's direction around the circle.
                mSegPt = candidatePoint;
            }
        }

        /// <summary>
        /// Turns snapping on with a 10-pixel screen distance and magnetic snap off. It constrains
        /// picks to the circle's plane and snaps relative to the center, and all of this is set
        /// before the base handler runs.
        /// </summary>
        public override void OnPreBeginInferenceEvaluation()
        {
            ModelInferenceEvaluator.SnappingEnabled = true;
            ModelInferenceEvaluator.ScreenSnapDistance = 10.0;
            ModelInferenceEvaluator.MagneticSnapEnabled = false;
            
            //Restrict the drag plane to circle's plane
            ModelInferenceEvaluator.ConstrainedWorldPlane = new Plane(this.Center, mAxisDirection);
            //Define snapping reference point
            ModelInferenceEvaluator.SnappingReference = this.Center;
            base.OnPreBeginInferenceEvaluation();
        }

        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            // Recorded after the base handler and before any move, so open-space drags measure
            // from the radius at drag start.
            mDragBeginRadius = mRadius;
        }

        public override void OnDragMove(DragEventContext context)
        {
            // The radius is updated before the base handler runs, so that handler sees the new
            // value.
            UpdateDragData(context);
            base.OnDragMove(context);
        }

        /// <summary>
        /// Both values are scaled by the same FT_DECIMAL-to-INCH factor. A snap value of zero,
        /// within tolerance, yields the smallest division; otherwise the smaller of the two wins.
        /// For example, a snap of 0.5 and a division of 0.25 give 0.25 before scaling.
        /// </summary>
        private double GetMinRadiusFromSnapBar()
        {
            double snapValue = SnapBarManager.GetCurrentWorldSnapValue();
            snapValue *= FwModifier.Document.Units.GetLengthUnitConversionFactor(
                            Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.FT_DECIMAL,
                            Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.INCH);
            double smallestDivisionVal = SnapBarManager.GetSmallestDivisionValue();
            smallestDivisionVal *= FwModifier.Document.Units.GetLengthUnitConversionFactor(
                                        Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.FT_DECIMAL,
                                        Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.INCH);

            if (Tol.defaultTol.isEqual(snapValue, 0.0))
            {
                return smallestDivisionVal;
            }

            return Math.Min(snapValue, smallestDivisionVal);
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            // Applies the final mouse position before the base handler fires the end event.
            UpdateDragData(context);
            base.OnDragEnd(context); // fire event
        }

        /// <summary>
        /// An aborted drag leaves mRadius at its last dragged value.
        /// </summary>
        internal override void OnDragAbort()
        {
        }
        #endregion

        #region Value
        /// <summary>
        /// A point on the circle at the current radius, in the direction of mSegPt. For example,
        /// center (0,0,0), mSegPt (0,3,0) and radius 5 give (0,5,0). If mSegPt coincides with the
        /// center, the plane's U direction is used instead.
        /// </summary>
        internal override Point3d PositionToInfer
        {
            get
            {
                Vector3d direction = mSegPt - mCircleCenter;
                if(direction.isZero(Tol.defaultTol))
                {
                    direction = mCirclePlane.directionU;
                }
                direction.normalize();
                return mCircleCenter + direction * mRadius;
            }
        }
        #endregion / Value

        /// <summary>
        /// The typed value is treated as a diameter. mSegPt is moved onto the new circle, along the
        /// current inferred direction during a drag and along the plane's U direction otherwise.
        /// The dimension is redrawn only when the HUD modifier shows it, and the base edit handler
        /// runs last.
        /// </summary>
        public void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            Diameter = ctxt.mValue;
            
            var direction = Vector3d.kAxisZ;
            if (DragBegun)
            {
                direction = PositionToInfer - mCircleCenter;
            }
            else
            {
                direction = mCirclePlane.directionU;
            }
            direction.normalize();
            Point3d position = mCircleCenter + Diameter / 2 * direction;
            mSegPt = position;

            if ((this.FwModifier as FreewayHUDModifier).DisplayDim == true)
            {
                UpdateDimension(this.FwModifier.GraphicsCache as Group);
            }

            OnHUDDimensionEdit(hudDim, ctxt);
        }

        /// <summary>
        /// Takes a vector perpendicular to the axis, rotates it by 60.0 about the axis, and puts a
        /// point on the circle in that direction. It then projects that point to the device and
        /// returns a 5x5 rectangle there.
        /// </summary>
        internal override System.Drawing.Rectangle GetOccupied2DArea()
        {
            Vector3d perpVec = mAxisDirection.perpVector();
            Vector3d direction = perpVec.rotateBy(60.0, mAxisDirection);
            direction.normalize();
            Point3d offsetPosition = mCircleCenter + Diameter / 2 * direction;

            Point2d windowPos = this.FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(offsetPosition);

            return new Rectangle((int)windowPos.x, (int)windowPos.y, 5, 5);
        }

        #region inference


        /// <summary>
        /// Only planar and cylindrical surfaces are offered as snap targets.
        /// </summary>
        public SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources)
        {
            return SnappedSelection.eEntityType.AnyPlanarSurface |
                   SnappedSelection.eEntityType.AnyCylinderSurface;
        }
            
        /// <summary>
        /// Offers a cylinder of the minimum radius, around the circle's axis, as the snap source
        /// for radius matching.
        /// </summary>
        public void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
            Cylinder minRadiusCylinder = new Cylinder(mMinRadius, mCircleCenter, mAxisDirection);
            sources[minRadiusCylinder] = SnappedSelection.eSnapReferenceType.MatchRadius;
        }
            
        public void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Autodesk.Catalyst.Components.Inferencing.Operands.Operand> list)
        {
            return;
        }

        /// <summary>
        /// A plane target is accepted with a cylinder source unless the snap is CoAxial. Any
        /// cylinder target is accepted, and all other targets are rejected.
        /// </summary>
        public bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            if (sel.SnapTarget is Plane)
            {
                if (sel.SnapSource is Cylinder)
                {
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.CoAxial)
                    {
                        return false;
                    }
                   
                    return true;
                }
                
            }
            else if (sel.SnapTarget is Cylinder)
            {
                return true;
            }

            return false;
        }

        //context in regards to the minimum value and the plane we snapped to
        private void CalDragDataAndUpdateGraphic(SnappedSelection sel)
        {
            double minRadiusDiff = 0.0;

            if (sel.SnapTarget is Plane)
            {
                Plane targetPlane = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Plane;
                
                if (sel.SnapSource is Cylinder)
                {
                    Cylinder sourceCyl = sel.SnapSource as Cylinder;
                    Point3d closestPt = targetPlane.closestPointTo(sourceCyl.origin);
                    minRadiusDiff = closestPt.distanceTo(sourceCyl.origin);
                }
            }

            else if (sel.SnapTarget is Cylinder)
            {
                Cylinder targetCyl = sel.SnapTarget as Cylinder;

                if (sel.SnapSource is Cylinder)
                {
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.MatchRadius)
                    {

                        minRadiusDiff = (targetCyl.radius);

                    }
                }
            }

            //create Drag Data
                      
            Diameter = 2 * minRadiusDiff;

            var direction = Vector3d.kAxisZ;
            if (DragBegun)
            {
                direction = PositionToInfer - mCircleCenter;
            }
            else
            {
                direction = mCirclePlane.directionU;
            }
            direction.normalize();
            Point3d position = mCircleCenter + Diameter / 2 * direction;
            mSegPt = position;

            //Update
            this.UpdateGraphics();
        }

        public void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
        }

        public bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
           return false;
        }

        public void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            // Applies the snapped size before firing the End event, so listeners see the new
            // diameter.
            CalDragDataAndUpdateGraphic(sel);
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
        }

        public List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels)
        {
            return null;
        }

        /// <summary>
        /// Prompt text exists only for MatchRadius snaps; null is returned otherwise.
        /// </summary>
        public string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            if (sel.SnapType == SnappedSelection.eSnapReferenceType.MatchRadius)
            {
                return Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_MATCH_DIA;
            }

            return null;
        }
        public void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref  List<Node> nodes)
        {
            return;
        }
        #endregion / inference

        #region Dragged Distance

        internal double DraggedDistance
        {
            get
            {
                return mDraggedDistance;
            }

            set
            {
                mDraggedDistance = value;
            }
        }
        #endregion / Dragged Distance

        #region IImplementsInferenceUserDefinedSolver Members

        /// <summary>
        /// Runs only when the snap bar has a positive value. The modifier's Distance is halved to
        /// get a radius and rounded to the nearest multiple of a quarter snap step, after unit
        /// scaling. For example, a step of 3 and a Distance of 14 give 7, then 8.5, truncated to 2
        /// steps, which is 6. When magnetic snap is on, the number snap is offered only if the
        /// rounded point lies within 5 pixels of the cursor. Null is returned when no snap applies.
        /// </summary>
        public Inference OnEvaluateInferenceContext(InferenceSolver solver, InferenceSolverContext ctx)
        {
            if (SnapBarManager.GetCurrentWorldSnapValue() > 0.0)
            {
                double currentDistance = (this.HUDModifier as CircleDiaModifier).Distance / 2;
                double displaySnapDistanceUnit = SnapBarManager.GetCurrentWorldSnapValue() / 4;
                displaySnapDistanceUnit *= Modifier.Document.Units.GetLengthUnitConversionFactor(
                                                    Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.FT_DECIMAL,
                                                    Autodesk.Catalyst.Components.Framework.Objects.LengthUnit.INCH);

                double newDistance = currentDistance;
                newDistance += displaySnapDistanceUnit / 2;
                // Adding half a step and then truncating through long rounds positive values
                // half-up to whole steps.
                newDistance = (long)(newDistance / displaySnapDistanceUnit) * displaySnapDistanceUnit;
                double desiredNumber = newDistance;

                // The test point sits on the line from the snapping reference toward the cursor,
                // at the rounded distance.
                Vector3d newSnapSegment = ctx.WorldPosition - solver.Evaluator.SnappingReference;
                Point3d testPoint = solver.Evaluator.SnappingReference + (newSnapSegment.normal() * newDistance);

                Vector2d testWindowPos = solver.Evaluator.Document.DefaultModelWindow.WorldToDevice(testPoint) - ctx.ScreenPosition;

                bool inferSnapBar = true;
                if ((solver.Evaluator as FreewayModelInferenceEvaluator).MagneticSnapEnabled == true)
                {
                    //is it near the Snapbar node?
                    inferSnapBar = testWindowPos.length() <= 5.0;
                }

                if (inferSnapBar)
                {
                    InferenceNumberSnap infr = new InferenceNumberSnap(solver, InferenceWeight.COMPUTED_TO_SNAP, desiredNumber);
                    return infr;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// When the solver is satisfied by a number snap and document units exist, the snapped
        /// number becomes the radius, raised to the snap-bar minimum if it is smaller. For example,
        /// a minimum of 0.25 and a snapped 0.1 give 0.25. The event is then marked handled.
        /// </summary>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(Autodesk.Catalyst.Components.Inferencing.Events.InferenceEvaluatorEventContext context)
        {
            var args = context as Autodesk.Catalyst.Components.Inferencing.Events.InferenceEvaluatorSolverEventContext;
            if (args.InferenceSolverContext.Satisfied)
            {
                InferenceNumberSnap infrNumberSnap = args.InferenceSolverContext.Inference as InferenceNumberSnap;
                if (infrNumberSnap != null &&
                    FwModifier.Document.Units != null)
                {
                    //input number is in ft_decimal in model unit
                    double tempNumber = infrNumberSnap.GetNumberSnapped;
                    double minRadius = GetMinRadiusFromSnapBar();
                    if (tempNumber < minRadius)
                    {
                        mRadius = minRadius;
                    }
                    else
                    {
                        mRadius = tempNumber;
                    }
                    context.Handled = true;
                }
            }
        }
    }
}
