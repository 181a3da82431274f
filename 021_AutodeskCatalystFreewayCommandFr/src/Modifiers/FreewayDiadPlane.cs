using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using System;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Planar handle of the DIAD. Dragging it moves the current position within the plane
    /// spanned by the "left" and "out" directions; the X and Y offsets can also be edited
    /// through HUD dimensions.
    /// </summary>
    internal class FreewayDiadPlane : FreewayModelInferenceModifierComponent, IFreewayDiadModifierComponent, IDimensionEditEventHandler
    {
        /// <summary>
        /// This is the component's type.
        /// </summary>
        FreewayDiadModifier.ModifierComponentType mType;

        /// <summary>
        /// Beginning position of the drag
        /// </summary>
        Point3d mDragBeginPosition;

        /// <summary>
        /// True if transparency is activated
        /// </summary>
        bool mTransperent;
        
        /// <summary>
        /// Initial position of the plane origin
        /// </summary>
        Point3d mInitialPosition = Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin;

        /// <summary>
        /// Current position of the plane origin  - updated by drag and/or inference 
        /// </summary>
        Point3d mCurrentPosition = Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin;
        
        /// <summary>
        /// Vector representing handle's "upward", or "z" direction.
        /// </summary>
        Vector3d mDirZ = Vector3d.kZeroVec;
        
        /// <summary>
        /// Vector representing handle's "left", or "x" direction.
        /// The third direction: "y" or 'out' (of the paper), is defined as the cross product of the "z" (or "up")
        /// and the "x" (or "left") directions.
        /// </summary>
        Vector3d mDirX = Vector3d.kZeroVec;
        
        /// <summary>
        /// True if visible
        /// </summary>
        bool mVisible = true;

        /// <summary>
        /// Construct the object, specifying the corresponding FreewayDiadModifier and its type, position, and direction
        /// </summary>
        /// <param name="modifier">Corresponding FreewayDiadModifier</param>
        /// <param name="initialPos">Initial position of the plane origin</param>
        /// <param name="currentPos">Current position of the plane origin</param>
        /// <param name="direction">"Up" direction</param>
        /// <param name="refdir">"Left" direction</param>
        /// <param name="type">Component type</param>
        internal FreewayDiadPlane(FreewayModelInferenceModifier modifier, Point3d initialPos, Point3d currentPos, Vector3d direction, Vector3d refdir, FreewayDiadModifier.ModifierComponentType type) : base(modifier)
        {
			(modifier as FreewayDiadModifier).OnDrawToolTip += new FreewayDiadModifier.DrawToolTipHandler(FreewayDiadPlane_OnDrawToolTip);
            
			// Assign argument data to internal variables (see descriptions above).
            mInitialPosition = initialPos;
            mCurrentPosition = currentPos;
            // Normalizing makes the side length an exact size and lets dot products with DirX read
            // as signed distances. DirY is unit length only when the up and left directions are
            // perpendicular.
            mDirZ            = direction.normal();
            mDirX            = refdir.normal();
            mType = type;
        }

		/// <summary>
		/// Adds the animated arrow tooltips when this component is the tooltip target
		/// </summary>
		private void FreewayDiadPlane_OnDrawToolTip(object sender, FreewayDiadModifierToolTipEventsArgs args)
		{
			// If the draw tooltips event corresponds with this component,
			if (args.mToolTipModifierComponent.Object == this) {

				// Tooltip group nodes representing each arrows
				Autodesk.Catalyst.Components.Display.Scene.Group arrowNode1 = (Modifier as FreewayDiadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet).Scene.TopNode, mCurrentPosition, mDirX, 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_UP_START_POINT + 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED*Math.Cos(args.mTime), 
					args.mOpacityFactor);
				args.mToolTipNodes.Add(arrowNode1);

				Autodesk.Catalyst.Components.Display.Scene.Group arrowNode2 = (Modifier as FreewayDiadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet).Scene.TopNode, mCurrentPosition, -mDirX, 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DOWN_START_POINT + 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED*Math.Cos(args.mTime), 
					args.mOpacityFactor);
				args.mToolTipNodes.Add(arrowNode2);

				// The third and fourth arrows point along ±DirY, so the four arrows cover both
				// in-plane axes.
				Autodesk.Catalyst.Components.Display.Scene.Group arrowNode3 = (Modifier as FreewayDiadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet).Scene.TopNode, mCurrentPosition, mDirZ.crossProduct(mDirX), 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_UP_START_POINT + 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED*Math.Cos(args.mTime), 
					args.mOpacityFactor);
				args.mToolTipNodes.Add(arrowNode3);

				Autodesk.Catalyst.Components.Display.Scene.Group arrowNode4 = (Modifier as FreewayDiadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet).Scene.TopNode, mCurrentPosition, -mDirZ.crossProduct(mDirX), 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DOWN_START_POINT + 
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED*Math.Cos(args.mTime), 
					args.mOpacityFactor);
				args.mToolTipNodes.Add(arrowNode4);
			}
		}

		#region Properties

        /// <summary>
        /// Accessor for current "up" direction
        /// </summary>
        public Vector3d DirZ
        {
            set { mDirZ = value; }
            get { return mDirZ; }
        }

        /// <summary>
        /// Accessor for current position
        /// </summary>
        public Point3d CurrentPosition
        {
            set { mCurrentPosition = value; }
            get { return mCurrentPosition; }
        }

        /// <summary>
        /// Accessor for current "left" direction
        /// </summary>
        public Vector3d DirX
        {
            set { mDirX = value; }
            get { return mDirX; }
        }

        /// <summary>
        /// Second in-plane direction: cross product of the "up" and "left" directions.
        /// </summary>
        public Vector3d DirY
        {
            // DirY is computed on every call, so it follows changes made through the DirZ and DirX
            // setters.
            get { return mDirZ.crossProduct(mDirX); }
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Redraws the triad plane's Freeform geometry according to user interaction.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            // Clearing first prevents a second copy of the square from being added on each update.
            ClearNodesForThisComponent();
            CreateGraphicalRepresentation(FwModifier.GraphicsCache as Group);
        }

        /// <summary>
        /// Simple triad graphical representation comprised
        /// of a simple plane
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // If this component is not visible, exit
            if (!mVisible)
                return;
            
            // DIAD Modifier's main group node
            Group group = new Group(topNode._StorageProvider);
            // UserData points back to this component so a pick on the group or its instances
            // resolves to it.
            group.UserData = this;

            PixelScalingAttribute pixelScaling = new PixelScalingAttribute(1.0f);

            // Create and add transform attribute
            Matrix3d transformMatrix = new Matrix3d(true);
            // Geometry is built around the origin and moved by this transform, so only the
            // translation depends on mCurrentPosition.
            transformMatrix.setTranslation(mCurrentPosition);
            TransformAttribute transformAttr = new TransformAttribute(transformMatrix);

            // Create and add appearance attribute
            StdMaterial material = new StdMaterial(group._StorageProvider);
            AppearanceAttribute appAttr = new AppearanceAttribute(material);

            // Front face

            // Create the corner points.
            Point3d origin = Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin;
            // Corners lie along DirX and DirZ×DirX, so the square lies in the drag plane with one
            // corner at the handle position.
            Point3d right = origin + FreewayDiadModifier.DIAD_PLANE_SIDE_LENGTH * mDirX;
            Point3d rightup = origin + FreewayDiadModifier.DIAD_PLANE_SIDE_LENGTH * mDirX + FreewayDiadModifier.DIAD_PLANE_SIDE_LENGTH * mDirZ.crossProduct(mDirX).normal();
            Point3d up = origin + FreewayDiadModifier.DIAD_PLANE_SIDE_LENGTH * mDirZ.crossProduct(mDirX).normal();
            
            Geometry geom = Geometry.CreatePlane(topNode._StorageProvider, origin, right, rightup, up);
            // Pick priority is set on both faces so the handle competes equally with other picks.
            geom.PickPriority = 10;

            // Create the instance and add the transform and appearance attributes.
            Instance instance = new Instance(geom);
            instance.UserData = this;
            instance.Attributes.Add(transformAttr);
            instance.Attributes.SetClipability(false);
            // The maximum depth layer, together with the disabled clipping above, keeps the handle
            // from being cut by model geometry.
            instance.Attributes.SetDepthLayer(byte.MaxValue);
            instance.Attributes.SetSelectability(mSelectivity);
            instance.Attributes.Add(pixelScaling);

            // Back face (reversed winding)
            geom = Geometry.CreatePlane(topNode._StorageProvider, origin, up, rightup, right);
            geom.PickPriority = 10;


            // Create the instance and add the transform and appearance attributes.
            Instance instance2 = new Instance(geom);
            instance2.UserData = this;
            instance2.Attributes.Add(transformAttr);
            instance2.Attributes.SetClipability(false);
            instance2.Attributes.SetDepthLayer(byte.MaxValue);
            instance2.Attributes.SetSelectability(mSelectivity);
            instance2.Attributes.Add(pixelScaling);

			PathedObject pathedObject = new PathedObject(this);

			Color color = mSelectionColor;
			// If our model window's highlight set contains a pathed instance of this object...
			if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
			{
				color = mSelectionColor;
				color = mSelectionColor;
			}
			else
			{
				color = mDisplayColor;
				color = mDisplayColor;
			}

            material.AmbientColor = color;
            material.DiffuseColor = color;

			// Because && binds tighter than ||, opacity is 0.2 when transparency is on and the
			// handle is inactive, or whenever it is not selectable.
			if (mTransperent && (!Active) || (!mSelectivity)) {
				material.Opacity = 0.2f;
			} else
				if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
				{
					material.Opacity = 1.0f;
				}
				else
				{
					material.Opacity = 0.7f;
				}

            instance.Attributes.Add(appAttr);
            instance2.Attributes.Add(appAttr);

            // Connect the instance to the scene group.
            group.AddNode(instance);

            group.AddNode(instance2);

            // Set the group's longevity attribute
            group.Attributes.SetLongevity(LongevityAttribute.Durations.kTransitory);

			// Add the group node to the topNode
			topNode.AddNode(group);

			// Register the group for updates.
			AddNodeForUpdate("ArrowGroup", group);
		}

        #endregion

		#region Event Handlers
		public override void OnDragBegin(DragEventContext context)
		{
			// Intersect the mouse ray with the plane through the current position
			// to find where the drag begins.
			var document = this.Modifier.Application.ActiveDocument as ModelDocument;
			// The mouse location is turned into a world ray in the default model window.
			var ray = document.DefaultModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.00);

			var plane = new Autodesk.Catalyst.Components.Core.Math.Plane(mCurrentPosition, DirX, DirY);
			Point3d intersection = default(Point3d);
			// When there is no hit, mDragBeginPosition keeps whatever value it held before.
			if (ray.intersectWith(plane, ref intersection)) {
				mDragBeginPosition = intersection;
			}

			// The base handler runs after the begin point is recorded.
			base.OnDragBegin(context);
		}

		public override void OnPreBeginInferenceEvaluation()
		{
			// DIAD should always use snapping, constrained to the plane.
			ModelInferenceEvaluator.SnappingEnabled = true;
			ModelInferenceEvaluator.ScreenSnapDistance = 4;
			// Snapped points are constrained to the plane through the initial position, so
			// inferred results cannot leave the handle's plane.
			ModelInferenceEvaluator.ConstrainedWorldPlane = new Autodesk.Catalyst.Components.Core.Math.Plane(mInitialPosition, DirX, DirY);
			
			base.OnPreBeginInferenceEvaluation();
		}

		protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
		{
			var ourContext = context as InferenceEvaluatorSolverEventContext;

			// Take the inferred position if the solver was satisfied.
			if (ourContext.InferenceSolverContext.Satisfied) {
				// A satisfied solver result replaces the position accumulated by dragging. An
				// unsatisfied one leaves the dragged position in place.
				mCurrentPosition = ourContext.InferenceSolverContext.WorldPosition;

				// Stop propagation of our position update to other listening modifiers.
				context.Handled = true;
			}
		}

		public override void OnDragMove(DragEventContext context)
		{
			UpdateDragData(context);
			base.OnDragMove(context);
		}

		public override void OnDragEnd(DragEventEndContext context)
		{
			UpdateDragData(context);
			base.OnDragEnd(context);
		}

		private void UpdateDragData(DragEventContext context)
		{
			// Drag data is ignored when there is no context, document, or window to cast a ray
			// from.
			if (context == null) return;
			if (context.Document == null) return;
			if (context.Document.DefaultWindow == null) return;

			var window = context.Document.DefaultWindow as ModelWindow;
			var ray = window.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.00);

			// This plane runs through the initial position, while OnDragBegin uses the current
			// position. Both planes share DirX and DirY, so they are parallel and differences
			// between their intersections stay in-plane.
			var plane = new Autodesk.Catalyst.Components.Core.Math.Plane(mInitialPosition, DirX, DirY);
			Point3d intersection = default(Point3d);
			// A ray parallel to the plane has no intersection, so the position stays unchanged for
			// that event.
			if (!ray.intersectWith(plane, ref intersection)) return;

			var displacement = intersection - mDragBeginPosition;
			// Moving the begin point to the latest intersection makes each displacement an
			// increment. For example, moving from 0 to 2 and then to 5 adds 2 and then 3, for a
			// total of 5. Without this, the already-applied offset would be added again on every
			// move.
			mDragBeginPosition = intersection;

			mCurrentPosition += displacement;
		}

		internal override void OnDragAbort()
		{
			// An abort is reported as an End event so listeners finish the interaction.
			FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
		}

		/// <summary>
		/// Creates or updates the HUD dimensions for the X and Y offsets.
		/// </summary>
		/// <param name="topNode"></param>
		public void UpdateDimension(Group topNode)
		{
			double triadXDist;
			double triadYDist;
			
			Vector3d displacement = mCurrentPosition - mInitialPosition;

            // Dot products give signed offsets along each direction, so moving opposite to DirX
            // yields a negative X distance.
            triadXDist = displacement.dotProduct(DirX);
            triadYDist = ((mCurrentPosition - mInitialPosition).dotProduct(DirY));

            // The X dimension spans from the initial position to the current position projected
            // onto the DirX axis.
            LinearDimensionData hudDimDataX = new LinearDimensionData(this.HUDModifier, mInitialPosition + (triadXDist * DirX), mInitialPosition, DirX);
            hudDimDataX.mAttachZeroDimValueToPrompt = true;    // Force the prompt to be attached to the HUD dimension
            hudDimDataX.mPrefixText = CommandFrameworkRes.IDS_TRIAD_X_MODIFIER_PREFIX_TEXT;
            CreateOrUpdateHUDDimension(hudDimDataX, "DimensionX");
            
            // The Y dimension spans the same way along DirY.
            LinearDimensionData hudDimDataY = new LinearDimensionData(this.HUDModifier, mInitialPosition + (triadYDist * DirY), mInitialPosition, DirY);
            hudDimDataY.mAttachZeroDimValueToPrompt = true;    // Force the prompt to be attached to the HUD dimension
            hudDimDataY.mPrefixText = CommandFrameworkRes.IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT;
            CreateOrUpdateHUDDimension(hudDimDataY, "DimensionY");
			AddDisplayDimensionGraphics(topNode);
		}

		/// <summary>
		/// Creates update graphics displayed in the modifier window
		/// </summary>
		/// <param name="topNode"></param>
		protected override void AddDisplayDimensionGraphics(Group topNode)
		{
			if (topNode == null) return;

            double triadXDist;
            double triadYDist;

            Vector3d displacement = mCurrentPosition - mInitialPosition;

            triadXDist = displacement.dotProduct(DirX);
            triadYDist = ((mCurrentPosition - mInitialPosition).dotProduct(DirY));

            // Create gemetry 
            topNode.AddNode(FreewayModifierGraphicsFactory.CreateLine(topNode, mInitialPosition + (triadXDist * DirX), mCurrentPosition, Color.Black));
            // Each line joins an axis projection to the current position, drawing the sides of the
            // offset rectangle.
            topNode.AddNode(FreewayModifierGraphicsFactory.CreateLine(topNode, mInitialPosition + (triadYDist * DirY), mCurrentPosition, Color.Black));
            
            base.AddDisplayDimensionGraphics(topNode);
		}

		#endregion

		#region IFreewayDiadModifierComponent overrides
		public FreewayDiadModifier.ModifierComponentType Type
        {
            get { return mType; }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// True if visible, false otherwise
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
        /// <summary>
        /// True if transperancy is activated
        /// False otherwise
        /// </summary>
        public bool Transperancy
        {
            get { return mTransperent;}
            set { mTransperent = value; }
        }

        /// <summary>
        /// Accessor to our position, used for inferencing.
        /// </summary>
        internal override Point3d PositionToInfer
        {
            get
            {
                // Inferencing starts from the live position, not the initial one.
                return mCurrentPosition;
            }
        }
        #endregion

        public virtual void OnDimensionEdit (FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            double triadXDist;
            double triadYDist;

            Vector3d displacement = mCurrentPosition - mInitialPosition;

            triadXDist = displacement.dotProduct(DirX);
            triadYDist = ((mCurrentPosition - mInitialPosition).dotProduct(DirY));

            if (hudDim.UniqueIdentifier == "DimensionX")
            {
                // Only the X offset is replaced and the current Y offset is kept. For example,
                // with offsets (3, 4), typing 10 gives initial + 10·DirX + 4·DirY.
                this.mCurrentPosition = this.mInitialPosition + this.DirX * ctxt.mValue + this.DirY * triadYDist;
            }
            else   if (hudDim.UniqueIdentifier == "DimensionY")
            {
                // Likewise, only the Y offset is replaced: with offsets (3, 4), typing 7 gives
                // initial + 3·DirX + 7·DirY.
                this.mCurrentPosition = this.mInitialPosition + this.DirY * ctxt.mValue + this.DirX * triadXDist;
            }

            // This is called after mCurrentPosition is set, so any base handling sees the edited
            // position.
            OnHUDDimensionEdit(hudDim, ctxt);
        }
    }
}
