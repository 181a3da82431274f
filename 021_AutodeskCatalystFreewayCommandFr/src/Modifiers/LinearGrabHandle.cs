/*
 * Implements a drag handle that moves along a single unit direction from a base point. The handle
 * is drawn as an arrow made of a shaft, an end disc and a cone. Its state is a base point, a
 * direction, a current position and a signed dragged distance. Mouse drags, the inference solver,
 * snapped model entities and typed HUD values each compute a new current position or distance and
 * feed it back through these fields. When the handle is not bidirectional, a result behind the
 * base is either reset to the base or refused. A change flag decides whether a redraw rebuilds the
 * arrow or only moves the existing node.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Grab handle modifier component that is dragged along a single direction.
    /// </summary>
    internal class LinearGrabHandle : FreewayModelInferenceModifierComponent, IDimensionEditEventHandler, ISupportsInteractiveEntitySnap
    {
        /// <summary>
        /// Base of the drag line, and the point the dragged distance is measured from. A reanchored
        /// HUD dimension can substitute its own point during inference.
        /// </summary>
        protected Point3d mInitialPosition;
        /// <summary>
        /// Normalized in both constructors and in SetPositionAndDirection, so dot products and the
        /// distance-times-direction products give true lengths.
        /// </summary>
        protected Vector3d mDirection;

        /// <summary>
        /// Where the arrow and the HUD are drawn. The DraggedDistance setter and
        /// SetPositionAndDirection place it at base + distance * direction. Drag and solver updates
        /// set it directly from the projected mouse or solver point.
        /// </summary>
        protected Point3d mCurrentPosition;

        /// <summary>
        /// The sign is positive along mDirection and negative behind the base. Drag, solver and
        /// snap-validity paths store its magnitude as a length with a sign from a codirection test.
        /// The second constructor stores a projection instead.
        /// </summary>
        protected double mDraggedDistance;   // The signed scalar distance is dragged along the direction vector.
        /// <summary>
        /// When false, drag and solver results behind the base are reset to the base with distance
        /// 0. Snap candidates behind the base are reported as invalid instead.
        /// </summary>
        private bool mBiDirectional;   // Default : False -- Modifier only support the dragging to the positive direction
                                       // True - Modifier supports all bi-directional dragging

        protected DataForModifier.LeadingReference mLeadingReference = DataForModifier.LeadingReference.BaseLeading;
        /// <summary>
        /// Reference that the arrow node was last built or positioned for.
        /// UpdateGraphicalRepresentation compares it with mLeadingReference to detect a change that
        /// did not go through the property.
        /// </summary>
        protected DataForModifier.LeadingReference mOldLeadingReference = DataForModifier.LeadingReference.BaseLeading;

        /// <summary>
        /// Snapshot of position and distance taken in OnDragBegin. OnDragAbort restores both from
        /// it.
        /// </summary>
        protected Point3d mdb_CurrentPosition;
        protected double mdb_DraggedDistance;
        /// <summary>
        /// Anchor on the handle's line near the mouse at drag begin. Later moves apply only the
        /// mouse's offset from this anchor, so the handle keeps the grab offset instead of jumping
        /// under the pointer.
        /// </summary>
        protected Point3d mDragBeginPosition;
        private Point3d mDragBeginCurrentPosition;


        /// <summary>
        /// Base size from which init derives every arrow proportion. With 4: the shaft has radius 4
        /// and length 32, the cone has radius 8 and length 24. The total of 56 matches the device
        /// size used in GetOccupied2DArea.
        /// </summary>
        private double rad = 4d;
        private double mdCylRad1;
        private double mdCylRad2;
        private double mdCylLen;
        private double mdConeRad;
        private double mdConeLen;

        /// <summary>
        /// Set when the leading reference, base point or direction changes. The next
        /// UpdateGraphicalRepresentation then rebuilds the nodes instead of only moving them, and
        /// clears the flag.
        /// </summary>
        protected bool mbPositionChanged = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modifier"></param>
        internal LinearGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Vector3d direction)
            : base(modifier)
        {
            // The handle starts at its base, so the dragged distance keeps its default of 0.
            mInitialPosition = initialPos;
            mDirection = direction;
            mDirection.normalize();
            mCurrentPosition = mInitialPosition;

            this.UniqueIdentifier = ModifierIdentification.LinearGrabHandleId;
            init();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modifier"></param>
        internal LinearGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Point3d currentPos, Vector3d direction)
            : base(modifier)
        {
            mInitialPosition = initialPos;
            mDirection = direction;
            mDirection.normalize();

            mCurrentPosition = currentPos;
            // Signed projection of the start offset onto the unit direction. With base (0,0,0),
            // current (3,4,0) and direction (1,0,0), the distance is 3 while mCurrentPosition
            // keeps (3,4,0) as given.
            mDraggedDistance = (currentPos - initialPos).dotProduct(mDirection);

            mInitialPosition = initialPos;

            this.UniqueIdentifier = ModifierIdentification.LinearGrabHandleId;
            init();
        }

        /// <summary>
        /// Derives the arrow dimensions from rad. Both constructors call it after their fields are
        /// set.
        /// </summary>
        void init()
        {
            mdCylRad1 = rad;
            mdCylRad2 = rad;
            mdCylLen = rad * 8;
            mdConeRad = rad * 2;
            mdConeLen = rad * 6;
        }

        #region Public Members

        /// <summary>
        /// With BaseLeading, the arrow is built shifted back by its full length, so the cone tip
        /// sits on the current position. Any other reference puts the shaft's base there and the
        /// arrow extends forward.
        /// </summary>
        internal DataForModifier.LeadingReference LeadingReference
        {
            get
            {
                return mLeadingReference;
            }
            set
            {
                // The arrow geometry is built for one leading reference, so a change rebuilds it.
                if (mLeadingReference != value)
                    mbPositionChanged = true;
                mLeadingReference = value;
            }
        }

        /// <summary>
        /// The setter rederives the position on the line; for example, base (10,0,0), direction
        /// (0,1,0) and value -2 give (10,-2,0). It neither clamps for one-directional handles nor
        /// redraws, so callers must trigger the update.
        /// </summary>
        internal double DraggedDistance
        {
            get
            {
                return mDraggedDistance;
            }

            set
            {
                mDraggedDistance = value;
                mCurrentPosition = mInitialPosition + mDraggedDistance * mDirection;
            }
        }

        /// <summary>
        /// Flips the drag handle for negative values
        /// </summary>
        internal virtual bool FlipDragHandleForNegativeValues
        {
            // Only a strictly negative distance flips the arrow; a distance of exactly 0 keeps it
            // pointing along mDirection.
            get
            {
                return mDraggedDistance < 0d;
            }
        }

        internal bool BiDirectionalChange
        {
            get
            {
                return mBiDirectional;
            }
            set
            {
                mBiDirectional = value;
            }
        }

        internal Point3d CurrentPosition
        {
            get
            {
                return mCurrentPosition;
            }
        }

        internal Point3d InitialPosition
        {
            get
            {
                return mInitialPosition;
            }
        }

        /// <summary>
        /// Drag direction - Unit Vector
        /// </summary>
        internal Vector3d DragDirection
        {
            get
            {
                return mDirection;
            }
        }

        /// <summary>
        /// The HUD is anchored at the handle's current position, so it follows every drag.
        /// </summary>
        internal override Point3d? HUDReferencePosition
        {
            get
            {
                return mCurrentPosition;
            }
        }

        /// <summary>
        /// Keeps the dragged distance and moves the handle with its base. A rebuild is flagged only
        /// if the base moves beyond the equal-point tolerance or the new direction is not
        /// codirectional with the old one. A reversed direction therefore counts as a change.
        /// </summary>
        internal void SetPositionAndDirection(Point3d pos, Vector3d direction)
        {
            if (mInitialPosition.distanceTo(pos) > Tol.defaultTol.equalPoint
                || !direction.isCodirectionalTo(mDirection, Tol.defaultTol))
                mbPositionChanged = true;
            mInitialPosition = pos;
            mDirection = direction;
            mDirection.normalize();
            mCurrentPosition = mInitialPosition + mDraggedDistance * mDirection;

            // The HUD dimension was laid out for the old base and direction, so it is dropped
            // here.
            DeleteHUDDimension();
        }

        #endregion

        #region Overriden Functions

        /// <summary>
        /// Takes one of two paths. A flagged change clears and recreates the nodes. Otherwise the
        /// existing "arrow" group only gets a new transform and a colour refresh.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            if (mbPositionChanged)
            {
                ClearNodesForThisComponent();
                CreateComponentGraphicalRepresentation(FwModifier.GraphicsCache as Group);

                mbPositionChanged = false;
            }
            else
            {
                Node dragHandle = GetNodeForUpdate("arrow");
                if (dragHandle != null)
                {
                    // create a matrix for moving the grab handle into position
                    Matrix3d transMat = new Matrix3d(true);
                    Matrix3d rotMat = new Matrix3d(true);

                    // A half turn about an axis lying in the plane normal to the direction,
                    // through the current position, makes the arrow point backward.
                    if (FlipDragHandleForNegativeValues)
                    {
                        Plane dir = new Plane(mCurrentPosition, mDirection);
                        rotMat.setRotation(mCurrentPosition, dir.directionU, Math.PI);
                    }

                    // calc the translation & set it
                    Point3d translate;
                    Vector3d dir2;
                    // A reference changed through LeadingReference rebuilds the arrow above. This
                    // offset covers only a field changed without it, once; later updates use the
                    // current position alone.
                    if (mLeadingReference != mOldLeadingReference)
                    {
                        translate = mCurrentPosition;
                        // For a negative distance the arrow points along -mDirection, so the
                        // BaseLeading shift must follow that visible direction.
                        dir2 = (FlipDragHandleForNegativeValues) ? -mDirection : mDirection;
                        if (mLeadingReference == DataForModifier.LeadingReference.BaseLeading)
                        {
                            // Moves the arrow back by shaft plus cone length, 56 with the default
                            // sizes, so its tip lands on the current position.
                            translate -= dir2 * (mdCylLen + mdConeLen);
                        }

                        transMat.setTranslation(translate);

                        mOldLeadingReference = mLeadingReference;
                    }
                    else
                    {
                        transMat.setTranslation(mCurrentPosition);
                    }

                    Matrix3d matrix = new Matrix3d(true);
                    // The rotation is centred on mCurrentPosition, where the translation puts the
                    // arrow.
                    matrix = rotMat * transMat;

                    // set the transform matrix down in the scene graph
                    dragHandle.Attributes.SetTransform(matrix);

                    // Colour is refreshed on every move, not only when the arrow is rebuilt.
                    UpdateColor(dragHandle);
                }
            }
        }

        /// <summary>
        /// Builds the arrow around the origin along mDirection, then moves the whole group to the
        /// current position with one transform. Every part carries this component as UserData and
        /// pick priority 10, so a hit on any part resolves to this handle.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {            
            Group componentRep = new Group(topNode._StorageProvider);
            componentRep.UserData = this; // just as easy to have the last in the chain

            Vector3d dir = mDirection;
            Point3d basePoint = new Point3d(0, 0, 0);

            // Records the reference that this geometry encodes, so the update path sees no change
            // until the reference differs.
            mOldLeadingReference = mLeadingReference;
            if (mLeadingReference == DataForModifier.LeadingReference.BaseLeading)
            {
                // With BaseLeading and default sizes, the shaft starts at -56 along the direction.
                // The cone then spans -24 to 0, leaving the tip at the origin.
                basePoint -= dir * (mdCylLen + mdConeLen);
            }

            // The cone begins where the shaft ends.
            Point3d coneBase = basePoint + dir * mdCylLen;

            // create the cyl
            Geometry componentGeom = Geometry.CreateCylinder(componentRep._StorageProvider,
                basePoint, dir, mdCylRad2, mdCylRad1, mdCylLen);
            componentGeom.PickPriority = 10;

            // transform it into place            
            Instance componentInstance = new Instance(componentGeom);
            componentInstance.UserData = this; // just as easy to have the last in the chain
            componentRep.AddNode(componentInstance);

            // The disc faces -dir at the shaft's back end and closes it.
            Geometry componentDisc = Geometry.CreateDisc(componentRep._StorageProvider,
                basePoint, -dir, mdCylRad1);
            componentDisc.PickPriority = 10;

            // transform it into place            
            Instance componentDiscInstance = new Instance(componentDisc);
            componentDiscInstance.UserData = this; // just as easy to have the last in the chain
            componentRep.AddNode(componentDiscInstance);

            // create the cone
            Geometry componentConeGeom = Geometry.CreateCylinder(componentRep._StorageProvider,
                coneBase, dir, 0, mdConeRad, mdConeLen);
            componentConeGeom.PickPriority = 10;

            // transform it into place            
            Instance coneInstance = new Instance(componentConeGeom);
            coneInstance.UserData = this; // just as easy to have the last in the chain
            componentRep.AddNode(coneInstance);

            
            Point3d translate = mCurrentPosition;
            Matrix3d transMat = new Matrix3d();
            transMat.makeIdentity();
            transMat.setTranslation(translate);

            // Rotating by current position because they put the origin there.
            // So if we wanted the move handle to have an initial position to rotate on
            // this is the only way to do it
            if (FlipDragHandleForNegativeValues)
            {
                Matrix3d rotMat = new Matrix3d(true);
                Plane dir2 = new Plane(mCurrentPosition, mDirection);
                rotMat.setRotation(mCurrentPosition, dir2.directionU, Math.PI);

                transMat = rotMat * transMat;
            }

            // Translation to the current position, combined with the half turn when the distance
            // is negative. This mirrors the update path.
            componentRep.Attributes.SetTransform(transMat);

            PixelScalingAttribute psa = new PixelScalingAttribute(1);
            componentRep.Attributes.Add(psa);

            componentRep.Attributes.SetClipability(false);

            // The selectability attribute is added only while the modifier is enabled.
            if (Modifier.Enabled)
                componentRep.Attributes.SetSelectability(mSelectivity);
            componentRep.Attributes.SetDepthLayer(255, 64);

            UpdateColor(componentRep);

            // Bounds are read after the transform is set, so they describe the placed arrow.
            mBounds = componentRep.Bounds;

            componentRep.Attributes.SetLongevity(LongevityAttribute.Durations.ActivationLife);

            // add this composite node/group to the top
            topNode.AddNode(componentRep);
            // Registers the group under "arrow" so UpdateGraphicalRepresentation can retrieve and
            // transform it without rebuilding.
            AddNodeForUpdate("arrow", componentRep);
        }


        /// <summary>
        /// On Drag Begin
        /// 1. Record initial mouse ray
        /// 2. Record initial drag handle Position
        /// </summary>
        /// <param name="context">The arguments including mouse parameters</param>
        public override void OnDragBegin(DragEventContext context)
        {
            // Start Drag by Double - click (including the case that mouse is not moved but just double - clicked)
            // then "DragBegun" Status is not changed.
            if (DragBegun == true)
                return;

            // Taken before anything else changes, so an abort restores exactly the pre-drag state.
            mdb_CurrentPosition = mCurrentPosition;
            mdb_DraggedDistance = mDraggedDistance;

            // Record the initial ray.
            ModelDocument m = Modifier.Application.ActiveDocument as ModelDocument;
            Ray3d pickRay = m.DefaultModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location));
            Ray3d dragHandleRay = new Ray3d(mCurrentPosition,mDirection);
            Point3d pt1 = new Point3d(), pt2 = new Point3d();

            // The anchor is the point on the handle's ray closest to the mouse ray. If no closest
            // pair is found, the previous anchor stays.
            if (pickRay.intersectWithClosest(dragHandleRay, ref pt1, ref pt2))
            {
                mDragBeginPosition = pt2;
            }

            // On the first drag with drag-by-move enabled, the anchor is the handle itself. Later
            // moves then put the handle exactly at the mouse's projection onto the line.
            if ((FwModifier.DragEverBegin == false) && (FwModifier.EnableDragByMove == true))
            {
                // We can move the mouse pointer to this direction modifier at one time.
                mDragBeginPosition = mCurrentPosition;
            }

            // Paired with mDragBeginPosition: UpdateDragData adds the mouse offset from that
            // anchor to this position.
            mDragBeginCurrentPosition = mCurrentPosition;

            base.OnDragBegin(context);
        }

        /// <summary>
        /// On Pre Begin Inference Evaluation
        /// Called right before an inference is held, a chance to modify parameters that the inference happens with
        /// </summary>
        public override void OnPreBeginInferenceEvaluation()
        {
            // The base point is used unless the first HUD dimension has been reanchored, in which
            // case its anchor becomes the origin of the inference constraints.
            Point3d reanchoredPos = mInitialPosition;
            FreewayHUDDimension dim = (mDimensions.Count > 0) ? mDimensions[0] : null;

            if ((dim != null) && (dim.IsReanchored == true))
            {
                reanchoredPos = dim.ReanchoredPosition;
            }

            // set up the inferencing constraints
            ModelInferenceEvaluator.SnappingEnabled = true;
            ModelInferenceEvaluator.ScreenSnapDistance = 10d;
            ModelInferenceEvaluator.MagneticSnapEnabled = true;

            // Constrains solver results to the drag line through the chosen base. The plane uses a
            // normal perpendicular to the direction, so it contains that line.
            ModelInferenceEvaluator.ConstrainedWorldRay = new Ray3d(reanchoredPos, mDirection);
            ModelInferenceEvaluator.ConstrainedWorldPlane = new Plane(reanchoredPos, mDirection.perpVector());

            // The reference point for snapping is the same chosen base.
            ModelInferenceEvaluator.SnappingReference = reanchoredPos;

            base.OnPreBeginInferenceEvaluation();
        }

        /// <summary>
        /// Drag Move.
        /// If it's not handled, update the drag data.
        /// </summary>
        /// <param name="context">The event's arguments</param>
        public override void OnDragMove(DragEventContext context)
        {           
            // A context already handled elsewhere is not overwritten by the mouse projection.
            if (context.Handled)
            {
                return;
            }

            UpdateDragData(context);

            base.OnDragMove(context);            
        }

        /// <summary>
        /// Called when a preinference evalutor object wants the inference evaluator to update its world position, and the
        /// inference evaluator brought the world position up to date
        /// </summary>
        /// <param name="context"></param>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
        {
            // Applies the solver's point only when its solution is satisfied. An unsatisfied
            // result leaves position and distance as they were.
            InferenceEvaluatorSolverEventContext ctx = context as InferenceEvaluatorSolverEventContext;
            if (ctx.InferenceSolverContext.Satisfied)
            {
                Point3d worldPos = ctx.InferenceSolverContext.WorldPosition;
                Vector3d vecDraggedMove = worldPos - mInitialPosition;
                // The distance is the straight-line length to the solver point, signed by whether
                // it lies along the direction.
                double sign = vecDraggedMove.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;
                double dist = (worldPos - mInitialPosition).length() * sign;

                // If this dimension is not bidirectional and the dragged distance is a negative value, just reset the dimension.
                if (!mBiDirectional && sign < 0)
                {
                    mCurrentPosition = mInitialPosition; 
                    mDraggedDistance = 0; 
                }
                else
                {
                    mCurrentPosition = worldPos;
                    mDraggedDistance = dist;
                }

                // Marking the context handled reports that this component consumed the solver
                // position.
                context.Handled = true;
            }
        }

        /// <summary>
        /// Projects the current mouse ray onto the drag line and applies the offset from the
        /// drag-begin anchor. It is shared by OnDragMove and OnDragEnd.
        /// </summary>
        protected virtual void UpdateDragData(DragEventContext context)
        {
                        // Ignored before OnDragBegin has run.
                        if (DragBegun == false) return;

         
            ModelDocument m = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow w = m.DefaultModelWindow;
            Ray3d pickRay = w.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location));

            Ray3d dirRay = new Ray3d(mInitialPosition, mDirection);
            Point3d pt1 = new Point3d(), pt2 = new Point3d();

            // If the mouse ray has no closest point to the drag line, the handle stays where it
            // is.
            if (!pickRay.intersectWithClosest(dirRay, ref pt1, ref pt2))
                return;

            // here, update the "mCurrentPosition"
            Vector3d offsetFromBeginCondition = pt2 - mDragBeginPosition;
            // Example: anchor (5,0,0), position at drag begin (6,0,0), mouse projecting to
            // (8,0,0). The offset is (3,0,0) and the new position is (9,0,0).
            mCurrentPosition = mDragBeginCurrentPosition + offsetFromBeginCondition;

            Vector3d vecDraggedMove = mCurrentPosition - mInitialPosition;
            double sign = vecDraggedMove.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;

            // If this dimension is not bidirectional and the dragged distance is a negative value, just reset the dimension.
            if (!mBiDirectional && sign < 0)
            {
                mCurrentPosition = mInitialPosition; 
                mDraggedDistance = 0; 
            }
            else
            {
                // Continuing the example with base (0,0,0) and direction +x, the dragged distance
                // becomes 9.
                mDraggedDistance = (mCurrentPosition - mInitialPosition).length() * sign;
            }
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            // The final mouse position is applied only if the drag was not aborted, the
            // interactive entity evaluator has not taken over the drag end, and selection dragging
            // is enabled. The base handler runs in every case.
            if (!mDragAborted &&
                FreewayInteractiveEntityInferenceEvaluator.Instance.TakeOverDragEnd == false &&
                context.Application.EventManager.SelectionEvents.IsDragEnabled)
        {
            UpdateDragData(context);
        }
            base.OnDragEnd(context);
        }

        internal override void OnDragAbort()
        {           
            // Restores the snapshot from OnDragBegin.
            mCurrentPosition = mdb_CurrentPosition;
            // The distance and the position go back to their pre-drag values.
            mDraggedDistance = mdb_DraggedDistance;
            // Tells OnDragEnd not to apply a final mouse position.
            mDragAborted = true;

            // Send a message back to the modifier that we are done.
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
        }

        /// <summary>
        /// Builds the HUD dimension from base to current position along the direction. Reanchoring
        /// is allowed, and positive-only input mirrors the one-directional setting. The unit type
        /// comes from HUDModifier read as a LinearDistanceModifier.
        /// </summary>
        public virtual void UpdateDimension(Group topNode)
        {
            LinearDimensionData dimData = new LinearDimensionData(HUDModifier, mCurrentPosition, mInitialPosition, mDirection);
            dimData.mbSupportsReanchor = true;
            dimData.mPositiveValuesOnly = !mBiDirectional;
            dimData.mAttachZeroDimValueToPrompt = true;
                        dimData.mUnitType = ((HUDModifier as LinearDistanceModifier).UnType);
            CreateOrUpdateHUDDimension(dimData);
            UpdateHUDReferencePoint(mCurrentPosition);
            AddDisplayDimensionGraphics(topNode);
        }

        public virtual void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            // A typed value goes through the DraggedDistance setter, so the handle moves onto the
            // line at that distance without the one-directional clamp.
            DraggedDistance = ctxt.mValue;
            OnHUDDimensionEdit(hudDim, ctxt);
        }

        #endregion

        #region "ISupportInteractiveEnitySnap" Implementations

        internal override Point3d PositionToInfer
        {
            get
            {
                return mCurrentPosition;
            }
        }

        // Occupied Area in both x and y axis
        internal override System.Drawing.Rectangle GetOccupied2DArea()
        {
            // Measures the arrow's screen footprint. It takes the world length that maps to 56
            // device units from the current position, along the arrow's visible direction, then
            // projects both ends to the device.
            Vector3d unitVector = (FlipDragHandleForNegativeValues) ? -mDirection : mDirection;
            double worldSizeForConstantPixelSize = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mCurrentPosition, unitVector), 56);
            Vector3d vec0 = worldSizeForConstantPixelSize * unitVector;
            Point3d point0 = new Point3d(mCurrentPosition + vec0);

            Point2d tip = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            Point2d end = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(point0);

            // The direct rectangle is used only when the tip is above and left of the end on
            // screen.
            if (tip.x < end.x && tip.y < end.y)
            {
                return new System.Drawing.Rectangle((int)tip.x, (int)tip.y, (int)(end.x - tip.x), (int)(end.y - tip.y));
            }
            else
            {
                System.Drawing.Point refPoint = System.Drawing.Point.Empty;
                System.Drawing.Size refSize = System.Drawing.Size.Empty;
                refPoint.X = (tip.x < end.x) ? (int)tip.x : ((int)end.x);
                refSize.Width = (int)Math.Abs((tip.x - end.x));
                // Any other layout takes the smaller corner and absolute sizes. A width or height
                // below the equal-point tolerance becomes 5; for example, tip (100,50) and end
                // (100,106) give the rectangle (100,50,5,56).
                if (refSize.Width < Tol.defaultTol.equalPoint) refSize.Width = 5;
                refPoint.Y = (tip.y < end.y) ? (int)tip.y : ((int)end.y);
                refSize.Height = (int)Math.Abs((tip.y - end.y));
                if (refSize.Height < Tol.defaultTol.equalPoint) refSize.Height = 5;
                return new System.Drawing.Rectangle(refPoint, refSize);
            }
        }

        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                // The base state changes first; listeners then receive an Idle event tagged
                // Actived or Deactived.
                base.Active = value;
                if (value)
                {
                    FireModifierComponentEvent(new LinearGrabHandleEventArgs(ModifierComponentEventArgs.ArgContext.Idle, LinearGrabHandleEventArgs.LinearArgContext.Actived));
                }
                else
                {
                    FireModifierComponentEvent(new LinearGrabHandleEventArgs(ModifierComponentEventArgs.ArgContext.Idle, LinearGrabHandleEventArgs.LinearArgContext.Deactived));
                }
            }
        }

        /// <summary>
        /// Visible surfaces, edges and vertices are offered as snap candidates whatever the sources
        /// are.
        /// </summary>
        public virtual SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<Object> sources)
        {
            return SnappedSelection.eEntityType.VisibleSurfaces |
                    SnappedSelection.eEntityType.VisibleEdges |
                    SnappedSelection.eEntityType.VisibleVertices;
        }

        public virtual void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<Object, SnappedSelection.eSnapReferenceType> sources)
        {
            // The single source is the plane through the base with the drag direction as its
            // normal, registered for Parallel snapping.
            Plane dragPlane = new Plane(mInitialPosition, mDirection);
            sources[dragPlane] = SnappedSelection.eSnapReferenceType.Parallel;
        }

        /// <summary>
        /// For a cylinder target, offered for a plane source or for a coaxial cylinder source, adds
        /// two planes normal to the drag direction at ±radius from the cylinder origin. Each plane
        /// is moved into the picked occurrence's local space by the inverse net transformation
        /// before it is wrapped as an operand. All other combinations add nothing.
        /// </summary>
        public virtual void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Operand> list)
        {
            FreewayOccurrencePath snappedPO = new FreewayOccurrencePath(sel.PathedObject);
            Matrix3d invNetTransformation = snappedPO.NetTransformation;
            invNetTransformation.invert();

            if (sel.SnapSource is Plane)
            {
                if (sel.SnapTarget is Cylinder)
                {
                    Cylinder targetCylinder = sel.SnapTarget as Cylinder;

                    Plane pinPlaneForCylinder = new Plane(targetCylinder.origin + mDirection.normal() * targetCylinder.radius, mDirection);

                    Plane pinPlaneForCylinderOpposite = new Plane(targetCylinder.origin - mDirection.normal() * targetCylinder.radius, mDirection);

                    List<Operand> listPlane = new List<Operand>();
                    FreewayModelInferenceModifier mod = FwModifier as FreewayModelInferenceModifier;

                    OperandFreewaySurface op = new OperandFreewaySurface(mod.GetFreewayInferenceEvaluator() as InferenceEvaluator,
                                                              sel.PathedObject, pinPlaneForCylinder.transformBy(invNetTransformation) as Plane);
                    listPlane.Add(op);

                    OperandFreewaySurface op2 = new OperandFreewaySurface(mod.GetFreewayInferenceEvaluator() as InferenceEvaluator,
                                                              sel.PathedObject, pinPlaneForCylinderOpposite.transformBy(invNetTransformation) as Plane);
                    listPlane.Add(op2);

                    list.AddRange(listPlane);

                }
            }
            else if (sel.SnapSource is Cylinder)
            {
                if (sel.SnapTarget is Cylinder)
                {
                    Cylinder targetCylinder = sel.SnapTarget as Cylinder;
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.CoAxial)
                    {
                        Plane pinPlaneForCylinder = new Plane(targetCylinder.origin + mDirection.normal() * targetCylinder.radius, mDirection);

                        Plane pinPlaneForCylinderOpposite = new Plane(targetCylinder.origin - mDirection.normal() * targetCylinder.radius, mDirection);

                        List<Operand> listPlane = new List<Operand>();
                        FreewayModelInferenceModifier mod = FwModifier as FreewayModelInferenceModifier;

                        OperandFreewaySurface op = new OperandFreewaySurface(mod.GetFreewayInferenceEvaluator() as InferenceEvaluator,
                                                                  sel.PathedObject, pinPlaneForCylinder.transformBy(invNetTransformation) as Plane);
                        listPlane.Add(op);

                        OperandFreewaySurface op2 = new OperandFreewaySurface(mod.GetFreewayInferenceEvaluator() as InferenceEvaluator,
                                                                  sel.PathedObject, pinPlaneForCylinderOpposite.transformBy(invNetTransformation) as Plane);
                        listPlane.Add(op2);

                        list.AddRange(listPlane);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a snap candidate may move the handle. Plane targets with plane sources
        /// must be hit by the drag line at a nonzero distance. Plane targets with cylinder sources
        /// and all cylinder targets pass, apart from the one-directional check for a plane-sourced
        /// Parallel snap. Vertices and work points must project to a new distance. Anything else is
        /// refused.
        /// </summary>
        public virtual bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            if (sel.SnapTarget is Plane)
            {
                if (sel.SnapSource is Plane)
                {
                    Line3d dragLine = new Line3d(mInitialPosition, mDirection);
                    Plane target = sel.SnapTarget as Plane;
                    Point3d intersectPoint = new Point3d();
                    if (dragLine.intersectWith(target, ref intersectPoint, Tol.defaultTol))
                    {
                        Vector3d solutionVector = intersectPoint - mInitialPosition;
                        double sign = solutionVector.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;

                        // Return here, dimension will not be reset here.
                        if (!mBiDirectional && sign < 0)
                        {
                            // Refusing the candidate leaves the current distance unchanged.
                            return false;
                        }

                        double newDraggedDistance = solutionVector.length() * sign;

                        // A plane through the base would give distance 0, so it is refused.
                        if (Tol.defaultTol.isEqual(newDraggedDistance, 0))
                        {
                            return false;
                        }

                        return true;
                    }
                }
                else if (sel.SnapSource is Cylinder)
                {
                    return true;
                }
            }
            else if (sel.SnapTarget is Cylinder)
            {
                if (sel.SnapSource is Plane)
                {
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.Parallel)
                    {
                        Cylinder sourceCylinder = sel.SnapTarget as Cylinder;
                        Plane pinPlane = new Plane(sourceCylinder.origin, sourceCylinder.axisOfSymmetry);
                        Point3d closestPointOnPinPlaneToDragEndPosition = pinPlane.closestPointTo(mInitialPosition);
                        Point3d closestPointOnPinPlaneToMousePoint = pinPlane.closestPointTo(sel.PickItem.PointWorld);
                        Vector3d distanceVector = sourceCylinder.origin - closestPointOnPinPlaneToDragEndPosition;
                        // The drag direction is dotted with the offset from the pin plane's
                        // closest point to the base, out to the cylinder origin. A negative value
                        // means the cylinder lies behind the base.
                        double dragDistance = mDirection.dotProduct(distanceVector);


                        if (!mBiDirectional && dragDistance < 0)
                        {
                            return false;
                        }
                    }
                }
                else if (sel.SnapSource is Cylinder)
                {
                    Cylinder sourceCylinder = sel.SnapSource as Cylinder;
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.CoAxial)
                    {
                        return true;
                    }
                }


                return true;
            }
            else if (sel.PickItem.Evaluate(false) is Vertex || sel.PickItem.Evaluate(false) is WorkPoint)
            {
               
                Line3d dragLine = new Line3d(mInitialPosition, mDirection);
                FreewayOccurrencePath sp = new FreewayOccurrencePath(sel.PathedObject);
                // A work point contributes its location; other points use the origin. Either point
                // is mapped to world space by the occurrence's net transformation.
                Point3d snappedPoint = sp.NetTransformation *(sel.PickItem.Evaluate(false) is WorkPoint? (sel.PickItem.Evaluate(false) as WorkPoint).Location : Point3d.kOrigin);
                Vector3d SL = dragLine.closestPointTo(snappedPoint) - mInitialPosition;
                double sign = SL.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;

                // Return here, dimension will not be reset here.
                if (!mBiDirectional && sign < 0)
                {
                    return false;
                }

                double newDraggedDistance = SL.length() * sign;

                // A point that projects to the current dragged distance would not move the handle,
                // so it is refused.
                if (Tol.defaultTol.isEqual(newDraggedDistance, DraggedDistance))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes the dragged distance a snapped selection implies, then applies it and redraws
        /// only if it differs exactly from the current one. A case that matches no branch, or a
        /// plane the drag line misses, yields 0.
        /// </summary>
        private void CalDragDataAndUpdateGraphic(SnappedSelection sel)
        {
            FreewayOccurrencePath sp = new FreewayOccurrencePath(sel.PathedObject);

            double newDraggedDistance = 0;

            if (sel.SnapTarget is Plane)
            {
                Plane target = sel.SnapTarget as Plane;
                if (sel.SnapSource is Plane)
                {
                    Line3d dragLine = new Line3d(mInitialPosition, mDirection);
                    Point3d intersectPoint = new Point3d();
                    if (dragLine.intersectWith(target, ref intersectPoint, Tol.defaultTol))
                    {
                        Vector3d solutionVector = intersectPoint - mInitialPosition;
                        double sign = solutionVector.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;
                        newDraggedDistance = solutionVector.length() * sign;
                    }
                }
                else if (sel.SnapSource is Cylinder)
                {
                    Cylinder source = sel.SnapSource as Cylinder;
                    Point3d sourceClosestOnSurface = target.closestPointTo(source.origin);
                    // Here the distance is the unsigned gap from the source cylinder's origin to
                    // the target plane.
                    newDraggedDistance = (sourceClosestOnSurface - source.origin).length();
                }
            }
            else if (sel.SnapTarget is Cylinder)
            {
                Cylinder target = sel.SnapTarget as Cylinder;
                Plane pinPlague = new Plane(target.origin, target.axisOfSymmetry);
                if (sel.SnapSource is Cylinder)
                {
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.CoAxial)
                    {
                        // For a coaxial cylinder pair, the distance is the target's radius.
                        newDraggedDistance = target.radius;
                    }
                }
                else if (sel.SnapSource is Plane)
                {
                    Point3d pinPlaneClosestPoint = pinPlague.closestPointTo(mInitialPosition);
                    Point3d pinPlaneClosestPointToMousePoint = pinPlague.closestPointTo(sel.PickItem.PointWorld);
                    Vector3d distanceVector = target.origin - pinPlaneClosestPoint;

                    double thetaA = 0;
                    bool isReverseSection = false;
                    if (!distanceVector.isParallelTo(mDirection, Tol.defaultTol))
                    {
                        // thetaA is the angle between the direction and the offset from the pin
                        // plane's projection of the base to the axis origin. Its cosine turns the
                        // offset length into a projection on the drag direction.
                        thetaA = Vector3d.getAngleBetweenVectors(distanceVector, mDirection, distanceVector.crossProduct(mDirection));
                    }
                    else if (!distanceVector.isCodirectionalTo(mDirection, Tol.defaultTol))
                    {
                        // An axis straight behind the drag direction is half a turn from it.
                        thetaA = Math.PI;
                    }

                    Vector3d vector1 = pinPlaneClosestPointToMousePoint - target.origin;
                    Vector3d vector2 = mDirection;
                    double thetaB = Vector3d.getAngleBetweenVectors(vector1, vector2, vector1.crossProduct(vector2));
                    // A mouse offset from the axis pointing more than a quarter turn away from the
                    // direction, for example at 135°, selects the back side of the cylinder.
                    isReverseSection = thetaB > (Math.PI / 2) && thetaB < (3 * Math.PI / 2);
                    // Example: a projected offset of 10 and radius 2 give 8 on the back side and
                    // 12 on the front side.
                    newDraggedDistance = (distanceVector.length() * Math.Cos(thetaA)) + (isReverseSection ? -1 : 1) * target.radius;
                }
            }
            else
            {
                if (sel.PickItem.Evaluate(false) is Vertex || sel.PickItem.Evaluate(false) is WorkPoint)
                {
                    Line3d dragLine = new Line3d(mInitialPosition, mDirection);
                    Point3d snappedPoint = sp.NetTransformation * (sel.PickItem.Evaluate(false) is WorkPoint ? (sel.PickItem.Evaluate(false) as WorkPoint).Location : Point3d.kOrigin);
                    Vector3d SL = dragLine.closestPointTo(snappedPoint) - mInitialPosition;
                    double sign = SL.isCodirectionalTo(mDirection, Tol.defaultTol) ? 1 : -1;

                    // The point's projection onto the drag line gives a signed distance, as in
                    // InteractiveEntitySnap_IsValidSelection.
                    newDraggedDistance = SL.length() * sign;
                }
            }

            if (DraggedDistance != newDraggedDistance)
            {
                DraggedDistance = newDraggedDistance;
                UpdateGraphics();
            }


        }

        public virtual void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
            // drag to point directly.
            CalDragDataAndUpdateGraphic(sel);
            // Hover preview: the handle moves to the snapped entity and listeners get a Changing
            // event. Selection later sends End with the selection.
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.Changing));
        }

        public virtual bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
            return true;
        }

        public virtual void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            CalDragDataAndUpdateGraphic(sel);
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
        }

        public virtual List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels)
        {
            // Returning null leaves the current selections as they are.
            return null;
        }

        public virtual string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_TOFACE;
        }

        /// <summary>
        /// No animated tooltip nodes are added.
        /// </summary>
        public virtual void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref List<Node> nodes)
        {            
        }

        #endregion        
    }
}
