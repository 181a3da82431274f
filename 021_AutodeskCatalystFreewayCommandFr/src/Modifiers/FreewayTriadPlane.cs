/*
 * Moves a point within one plane of a triad manipulator, the plane spanned by a reference X
 * direction and the Y direction formed as Z cross X. A mouse drag intersects the pick ray with
 * that plane and adds each step's offset to the current position, while inference snapping, HUD
 * dimension edits and entity snaps are other routes that rewrite the same current position. The
 * graphics step builds a two-sided square at the origin and translates it to the current position,
 * and the dimension step measures the offset from the initial position along X and Y. The owning
 * triad modifier supplies colors, the cursor-distance opacity factor, tooltip requests and the
 * redraw flag. The tooltip handler is attached when the modifier is enabled and detached when it
 * is disabled.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using FreewayResources = Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes;
using Math = System.Math;
using Color = System.Drawing.Color;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Two points carry the state: mInitialPosition is the fixed anchor that dimensions and the
    /// drag plane are built from, and mCurrentPosition is the moving point that every interaction
    /// path writes.
    /// </summary>
    internal class FreewayTriadPlane : FreewayModelInferenceModifierComponent, IFreewayTriadModifierComponent, IDimensionEditEventHandler, Autodesk.Catalyst.Freeway.CommandFramework.Inferencing.ISupportsInteractiveEntitySnap
    {
        #region Fields

        /// <summary>
        /// Chooses the axis letters used as dimension prefixes in UpdateDimension; only the
        /// constructor sets it.
        /// </summary>
        private FreewayTriadModifier.ModifierComponentType mType;
        /// <summary>
        /// Last point where the mouse ray met the plane; each drag step measures from it and then
        /// replaces it, so movement is applied in increments.
        /// </summary>
        private Point3d mDragBeginPosition;
        /// <summary>
        /// When true, an inactive plane is drawn at 0.33 opacity before the cursor-distance factor
        /// is applied.
        /// </summary>
        private bool mTransperent;
        private Point3d mInitialPosition = Point3d.kOrigin;
        /// <summary>
        /// Starts equal to mInitialPosition, so both dimension offsets begin at zero.
        /// </summary>
        private Point3d mCurrentPosition = Point3d.kOrigin;
        /// <summary>
        /// The constructor normalizes both directions, but the DirZ and DirX setters store whatever
        /// they are given.
        /// </summary>
        private Vector3d mDirZ = Vector3d.kZeroVec;
        private Vector3d mDirX = Vector3d.kZeroVec;
        /// <summary>
        /// When false, CreateGraphicalRepresentation builds no node, and the update path hides any
        /// node it finds.
        /// </summary>
        private bool mVisible = true;

        #endregion

        #region Constructor

        /// <summary>
        /// DirY is later computed as DirZ cross DirX; with both inputs normalized here, that
        /// product has unit length only when direction and refdir are perpendicular.
        /// </summary>
        internal FreewayTriadPlane(FreewayModelInferenceModifier modifier,
                                Point3d initialPos,
                                Vector3d direction,
                                Vector3d refdir,
                                FreewayTriadModifier.ModifierComponentType type)
                                : base(modifier)
        {
            mInitialPosition = initialPos;
            mCurrentPosition = initialPos;
            mDirZ = direction.normal();
            mDirX = refdir.normal();
            mType = type;
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs for every tooltip request from the triad but acts only when the request targets
        /// this plane. It adds four arrows along +X, -X, +Y and -Y at the current position. Each
        /// arrow's offset is its start constant plus the travel constant times cos(mTime), so it
        /// slides between start-d and start+d: at mTime 0 the offset is start+d, and at mTime pi it
        /// is start-d.
        /// </summary>
        void FreewayTriadPlane_OnDrawToolTip(object sender, FreewayTriadModifierToolTipEventsArgs args)
        {
            if (args.mToolTipModifierComponent.Object == this)
            {
                //Arrow pointing up X
                Group xUpArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode, mCurrentPosition, mDirX, FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT +
                                                                     FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(xUpArrow);

                //Arrow pointing down X
                Group xDownArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode, mCurrentPosition, -mDirX, FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT +
                                                                   FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(xDownArrow);

                //Arrow pointing up Y
                Group yUpArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode, mCurrentPosition, mDirZ.crossProduct(mDirX), FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT +
                                                                   FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(yUpArrow);

                //Arrow pointing down Y
                Group yDownArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode, mCurrentPosition, -mDirZ.crossProduct(mDirX), FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT +
                                                                   FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(yDownArrow);
            }
        }

        #endregion

        #region Properties

        public Vector3d DirZ
        {
            get { return mDirZ; }
            set { mDirZ = value; }
        }

        public Point3d CurrentPosition
        {
            get { return mCurrentPosition; }
            set { mCurrentPosition = value; }
        }

        /// <summary>
        /// Setting the anchor also moves the current point onto it, which resets both measured
        /// offsets to zero.
        /// </summary>
        public Point3d InitialPosition
        {
            get { return mInitialPosition; }
            set { mInitialPosition = mCurrentPosition = value; }
        }

        public Vector3d DirX
        {
            get { return mDirX; }
            set { mDirX = value; }
        }

        /// <summary>
        /// Derived on each read, so it follows any later change to DirZ or DirX.
        /// </summary>
        public Vector3d DirY
        {
            get { return mDirZ.crossProduct(mDirX); }
        }

        #endregion

        #region Base Class Functions

        /// <summary>
        /// Snapping is turned on with a 4-pixel screen tolerance, and the inference solver is
        /// confined to the plane through the initial position spanned by DirX and DirY, so snapped
        /// world positions stay on the plane of motion. These settings are applied before the base
        /// class begins its evaluation.
        /// </summary>
        public override void OnPreBeginInferenceEvaluation()
        {
            ModelInferenceEvaluator.SnappingEnabled = true;
            ModelInferenceEvaluator.ScreenSnapDistance = 4;

            // Need to re-evaluate all of the inference plane's inferences/snaps during the drag
            ModelInferenceEvaluator.ConstrainedWorldPlane = new Plane(mInitialPosition, DirX, DirY);
            base.OnPreBeginInferenceEvaluation();
        }

        /// <summary>
        /// Takes the solver's world position only when the solver reports its constraints
        /// satisfied. It then marks the context handled. An unsatisfied result leaves both the
        /// position and the Handled flag unchanged.
        /// </summary>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
        {
            InferenceEvaluatorSolverEventContext ctx = context as InferenceEvaluatorSolverEventContext;
            if (ctx.InferenceSolverContext.Satisfied)
            {
                mCurrentPosition = ctx.InferenceSolverContext.WorldPosition;
                context.Handled = true;
            }
        }

        protected override void UpdateGraphicalRepresentation()
        {
            // A full rebuild happens only when the triad requests it. Otherwise the node
            // registered as "planeInstance" is reused, and only its translation, color and
            // visibility are refreshed. Translation alone is enough because the geometry is built
            // at the origin with its orientation baked into the corners.
            if ((Modifier as FreewayTriadModifier).RecreateGraphics)
            {
                ClearNodesForThisComponent();

                Group topGroup = FwModifier.GraphicsCache as Group;
                CreateComponentGraphicalRepresentation(topGroup);
            }
            else
            {
                const string kPlaneInstanceName = "planeInstance";
                Node PlaneInstance = GetNodeForUpdate(kPlaneInstanceName);
                // A null result skips the update. CreateGraphicalRepresentation registers no node
                // when the plane was hidden at build time.
                if (PlaneInstance != null)
                {
                    Matrix3d worldMatrix = new Matrix3d(true);
                    worldMatrix.setTranslation(mCurrentPosition);
                    PlaneInstance.Attributes.SetTransform(worldMatrix, TransformClassification.TransformClassificationAll, true, null);

                    UpdateColor(PlaneInstance);
                    // Applying visibility here lets Visible be toggled after the first build
                    // without recreating the geometry.
                    PlaneInstance.Attributes.SetVisibility(mVisible);
                }
            }
        }

        /// <summary>
        /// Builds the node chain group, instance and plane geometry. The group carries translation,
        /// depth layer, pixel scaling and longevity, and the instance carries the material and
        /// selectability.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            if (mVisible == false)
                return;

            Group planeInstance = new Group(topNode._StorageProvider);

            planeInstance.UserData = this;

            // This length is used as the full side measured from the origin, so the square spans
            // 0..L along DirX and along the Y direction, with one corner at the current position.
            double halfSidedLen = FreewayTriadModifier.TRIAD_PLANE_SIDE_LENGTH;

            // Create it at origin and move it to current location
            Point3d p1 = Point3d.kOrigin;
            Point3d p2 = p1 + halfSidedLen * DirX;
            // The corners are origin, L·X, L·X+L·Ŷ and L·Ŷ. Normalizing the cross product keeps
            // the Y side at length L even if DirZ and DirX are not exactly perpendicular.
            Point3d p3 = p1 + halfSidedLen * DirX + halfSidedLen * DirZ.crossProduct(DirX).normal();
            Point3d p4 = p1 + halfSidedLen * DirZ.crossProduct(DirX).normal();
            Geometry geomPlane = Geometry.CreatePlane(topNode._StorageProvider, p1, p2, p3, p4);

            (geomPlane as Triangles).TwoSided = true;
            geomPlane.PickPriority = 10;

            Instance instPlane = new Instance(geomPlane);
            instPlane.UserData = this;

            // Only translation is set; the rotation already comes from the corner directions.
            Matrix3d worldMatrix = new Matrix3d(true);
            worldMatrix.setTranslation(mCurrentPosition);
            planeInstance.Attributes.SetTransform(worldMatrix, TransformClassification.TransformClassificationAll, true, null);
            instPlane.Attributes.SetClipability(false);

            // Make sure this isn't clipped as it is a reference geometry
            planeInstance.Attributes.SetDepthLayer(255);
            // Selectability follows mSelectivity, which UpdateColor also uses to dim the plane
            // when it is not selectable.
            instPlane.Attributes.SetSelectability(mSelectivity);

            PixelScalingAttribute pixelAdjuster = new PixelScalingAttribute(1.0f);
            planeInstance.Attributes.Add(pixelAdjuster);

            UpdateColor(instPlane);

            planeInstance.Attributes.SetLongevity(LongevityAttribute.Durations.SingleDrawImmediate);

            planeInstance.AddNode(instPlane);

            topNode.AddNode(planeInstance);

            const string kPlaneInstanceName = "planeInstance";
            // The name must match the one UpdateGraphicalRepresentation looks up.
            AddNodeForUpdate(kPlaneInstanceName, planeInstance);
        }

        /// <summary>
        /// Uses the selection color when this component is in the document highlight set or is
        /// active, and the display color otherwise. Opacity is 1 when active. When inactive, it is
        /// 0.33 if transparent or not selectable, or 1 otherwise, and is then multiplied by the
        /// triad's cursor-distance factor. Example: inactive and transparent with a factor of 0.5
        /// gives 0.165.
        /// </summary>
        protected override void UpdateColor(Node node)
        {
            StdMaterial mat = new StdMaterial(node._StorageProvider);
            // The component is wrapped in a PathedObject so it can be looked up in the highlight
            // set.
            PathedObject pathedObject = new PathedObject(this);
            Color color;

            //Decide Color

            //If Highlighted or active
            if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
            {
                //Globally selected/Locally active
                color = mSelectionColor;
                color = mSelectionColor;
            }
            else
            {
                color = mDisplayColor;
                color = mDisplayColor;
            }

            mat.AmbientColor = color;
            mat.DiffuseColor = color;

            //Transperancy and Selectivity
            if (Active == false)
            {
                if (mTransperent || (mSelectivity == false))
                    mat.Opacity = 0.33f;
                else
                    mat.Opacity = 1f;
            }
            else
                mat.Opacity = 1f;

            if (Active == false)
                mat.Opacity *= (FwModifier as FreewayTriadModifier).CursorDistanceOpacityFactor;

            node.Attributes.SetAppearance(mat, TransformClassification.TransformClassificationAll);
        }

        /// <summary>
        /// Records where the mouse ray first meets the plane through the current position, before
        /// any move event measures from it. If the ray misses, for example because it is parallel
        /// to the plane, the previous reference point is kept.
        /// </summary>
        public override void OnDragBegin(DragEventContext context) 
        {
            ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow activeModelWindow = doc.DefaultModelWindow;

            Ray3d rayWS = activeModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.0);
            Plane drwPlane = new Plane(mCurrentPosition, DirX, DirY);
            Point3d mDragBeginPosition_temp = default(Point3d);
            if (rayWS.intersectWith(drwPlane, ref mDragBeginPosition_temp))
            {
                mDragBeginPosition = mDragBeginPosition_temp;
            }

            base.OnDragBegin(context);
        }

        /// <summary>
        /// The position is updated before the base class handles the move, so base handling sees
        /// the new point.
        /// </summary>
        public override void OnDragMove(DragEventContext context) 
        {
            UpdateDragData(context);

            base.OnDragMove(context);
        }

        public override void OnDragEnd(DragEventEndContext context) 
        {
            // The end event applies the last mouse location too, so the final position matches
            // where the button was released.
            UpdateDragData(context);

            base.OnDragEnd(context);
        }

        public override void OnModifierEnabled() 
        {
            (FwModifier as FreewayTriadModifier).OnDrawToolTip += new FreewayTriadModifier.DrawToolTipHandler(FreewayTriadPlane_OnDrawToolTip);
            base.OnModifierEnabled();
        }

        public override void OnModifierDisabled() 
        {
            (FwModifier as FreewayTriadModifier).OnDrawToolTip -= new FreewayTriadModifier.DrawToolTipHandler(FreewayTriadPlane_OnDrawToolTip);
            base.OnModifierDisabled();
        }

        /// <summary>
        /// Does nothing while the triad is in reorientation mode. Otherwise it intersects the mouse
        /// ray with the plane through InitialPosition and adds the movement since the last hit to
        /// the current position. Example: last hit (1,0,0) and new hit (3,1,0) give (2,1,0), moving
        /// current from (5,5,0) to (7,6,0); the next step then measures from (3,1,0).
        /// </summary>
        private void UpdateDragData(DragEventContext context) 
        {
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
                return;

            ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow activeModelWindow = doc.DefaultModelWindow;

            Ray3d rayWS = activeModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.0);
            Plane drwPlane = new Plane(InitialPosition, DirX, DirY);
            Point3d dragPos = default(Point3d);
            // A miss drops this step and leaves the reference point unchanged, so the next hit is
            // measured against the last good one.
            if (!rayWS.intersectWith(drwPlane, ref dragPos))
                return;
             
            // Adding deltas instead of assigning the hit point keeps any position written by
            // snapping or dimension edits between steps, and the drag continues from there.
            Vector3d translationVector = dragPos - mDragBeginPosition;

            mDragBeginPosition = dragPos;

            mCurrentPosition = mCurrentPosition + translationVector;
        }

        /// <summary>
        /// Ends the interaction by firing an End event; the current position is not reset here.
        /// </summary>
        internal override void OnDragAbort() 
        {
            ModifierComponentEventArgs args = new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End);
            FireModifierComponentEvent(args);
        }

        #endregion

        #region Other Functions

        /// <summary>
        /// The signed offsets are projections of current minus initial onto DirX and DirY. The axis
        /// labels follow the plane type: XY uses X/Y, YZ uses Y/Z and ZX uses Z/X. Example: initial
        /// (0,0,0), current (3,-2,0) and unit X and Y axes give valX 3 and valY -2. The X dimension
        /// then spans (0,0,0) to (3,0,0), and the Y dimension spans (0,0,0) to (0,-2,0).
        /// </summary>
        internal void UpdateDimension(Group topNode)
        {
            double valX, valY;
            Vector3d Distance = mCurrentPosition - mInitialPosition;
            valX = Distance.dotProduct(DirX); // Distance along X
            valY = (mCurrentPosition - mInitialPosition).dotProduct(DirY); // Distance along Y
            string prefixStringX = FreewayResources.IDS_TRIAD_X_MODIFIER_PREFIX_TEXT;
            string prefixStringY = FreewayResources.IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT;
            switch (Type)
            {
                case FreewayTriadModifier.ModifierComponentType.PlaneYZ:
                    prefixStringX = FreewayResources.IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT;
                    prefixStringY = FreewayResources.IDS_TRIAD_Z_MODIFIER_PREFIX_TEXT;
                    break;

                case FreewayTriadModifier.ModifierComponentType.PlaneZX:
                    prefixStringX = FreewayResources.IDS_TRIAD_Z_MODIFIER_PREFIX_TEXT;
                    prefixStringY = FreewayResources.IDS_TRIAD_X_MODIFIER_PREFIX_TEXT;
                    break;

                case FreewayTriadModifier.ModifierComponentType.PlaneXY:
                    break;

                default:
                    break;
            }

            FreewayTriadModifier triadModifier = this.FwModifier as FreewayTriadModifier;
            LinearDimensionData Dimension1 = new LinearDimensionData(HUDModifier, mInitialPosition + valX * DirX, mInitialPosition, DirX);
            Dimension1.mAttachZeroDimValueToPrompt = true;
            Dimension1.mFirstInCollection = true;
            Dimension1.mPrefixText = prefixStringX;

            // When the X offset is zero within tolerance, the X dimension is pushed away from the
            // triad, opposite the sum of its three axes. It is offset by the triad's
            // screen-rectangle diagonal, truncated to whole pixels: a 30×40 rectangle gives 50.
            // The Y dimension gets no such offset.
            if (Tol.defaultTol.isEqual(valX, 0.0))
            {
                Dimension1.mDirectionOfIncrement = -(triadModifier.GetAxis(0) + triadModifier.GetAxis(1) + triadModifier.GetAxis(2));
                Dimension1.mZeroValueOffset = (int)Math.Sqrt(triadModifier.ScreenRectangle.Height * triadModifier.ScreenRectangle.Height +
                                             triadModifier.ScreenRectangle.Width * triadModifier.ScreenRectangle.Width);
            }
            // "DimensionX" and "DimensionY" are the identifiers OnDimensionEdit matches to decide
            // which component a typed value replaces.
            CreateOrUpdateHUDDimension(Dimension1, "DimensionX");

            LinearDimensionData Dimension2 = new LinearDimensionData(HUDModifier, mInitialPosition + valY * DirY, mInitialPosition, DirY);
            Dimension2.mAttachZeroDimValueToPrompt = true;
            Dimension2.mFirstInCollection = false;
            Dimension2.mPrefixText = prefixStringY;
            CreateOrUpdateHUDDimension(Dimension2, "DimensionY");

            AddDisplayDimensionGraphics(topNode);

        }

        /// <summary>
        /// Draws two black lines from the feet of the X and Y offsets to the current point, which
        /// closes the rectangle whose other two sides are the dimension lines. A null topNode skips
        /// the base class graphics as well.
        /// </summary>
        protected override void AddDisplayDimensionGraphics(Group topNode)
        {
            if (topNode == null)
                return;

            var modifier = FwModifier;
            double valX, valY;
            Vector3d Distance = mCurrentPosition - mInitialPosition;
            valX = Distance.dotProduct(DirX); // Distance along X
            valY = (mCurrentPosition - mInitialPosition).dotProduct(DirY); // Distance along Y

            topNode.AddNode(FreewayModifierGraphicsFactory.CreateLine(topNode, mInitialPosition + valX * DirX, mCurrentPosition, Color.Black));
            topNode.AddNode(FreewayModifierGraphicsFactory.CreateLine(topNode, mInitialPosition + valY * DirY, mCurrentPosition, Color.Black));
            base.AddDisplayDimensionGraphics(topNode);  // use base class for other graphics
        }

        #endregion

        #region IFreewayTriadModifierComponent Members

        public FreewayTriadModifier.ModifierComponentType Type
        {
            get { return mType; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public bool Transperancy
        {
            get { return mTransperent; }
            set { mTransperent = value; }
        }

        /// <summary>
        /// Inference is evaluated at the moving point, not at the anchor.
        /// </summary>
        internal override Point3d PositionToInfer
        {
            get { return mCurrentPosition; }
        }

        #endregion

        #region IDimensionEditEventHander

        /// <summary>
        /// Replaces one offset with the typed value and keeps the other as measured. Example:
        /// offsets (3,-2) with 5 typed into DimensionX give initial + 5·DirX - 2·DirY. Any offset
        /// along DirZ is dropped because the position is rebuilt from the two in-plane parts. With
        /// any other identifier the position is unchanged, but the base edit handler still runs.
        /// </summary>
        public virtual void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            double valX, valY;
            Vector3d Distance = mCurrentPosition - mInitialPosition;
            valX = Distance.dotProduct(DirX); // Distance along X
            valY = (mCurrentPosition - mInitialPosition).dotProduct(DirY); // Distance along Y
            if (hudDim.UniqueIdentifier == "DimensionX")
            {
                mCurrentPosition = mInitialPosition + DirX * ctxt.mValue + DirY * valY;
            }
            else if (hudDim.UniqueIdentifier == "DimensionY")
            {
                mCurrentPosition = mInitialPosition + DirY * ctxt.mValue + DirX * valX;
            }
            OnHUDDimensionEdit(hudDim, ctxt);
        }

        #endregion

        #region ISupportsInteractiveEntitySnap members

        #region Phase1 APIs

        public SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources)
        {
            // The flags are combined bitwise, so selections of any of these four entity kinds pass
            // the filter.
            return SnappedSelection.eEntityType.REFERENCE |
                    SnappedSelection.eEntityType.WorkPlane |
                    SnappedSelection.eEntityType.Vertex |
                    SnappedSelection.eEntityType.WorkPoint;
        }

        public void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
        }

        public void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Autodesk.Catalyst.Components.Inferencing.Operands.Operand> list)
        {
            // Cleared first so operands already in the caller's list are not returned.
            list.Clear();
            var modifier = FwModifier;
            FreewayOccurrencePath path = new FreewayOccurrencePath(sel.PathedObject);

            if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Plane)
            {
                Autodesk.Catalyst.Components.Core.Math.Plane pTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Plane;
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Cylinder)
                {
                }
            }
            else if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Cylinder)
            {
                Autodesk.Catalyst.Components.Core.Math.Cylinder cTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Cylinder;
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }
            else if (sel.PathedObject.Object is Autodesk.Catalyst.Components.Body.Objects.Vertex ||
                     sel.PathedObject.Object is WorkPoint)
            {
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }
        }

        public bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            // Only parallel-type snaps pass.
            if (sel.SnapType != SnappedSelection.eSnapReferenceType.Parallel)
                return false;
            var modifier = FwModifier;
            FreewayOccurrencePath path = new FreewayOccurrencePath(sel.PathedObject);

            if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Plane)
            {
                var dir = DirZ;
                var pTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Plane;
                // A target plane passes when its normal is perpendicular to DirZ, which means the
                // target plane contains the DirZ direction. Every case that does not reach this
                // return yields false.
                if (pTarget.normal.isPerpendicularTo(dir))
                    return true;
            }
            else if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Cylinder)
            {
                var cTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Cylinder;
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }
            else if ((sel.PathedObject.Object is Autodesk.Catalyst.Components.Body.Objects.Vertex ||
                     sel.PathedObject.Object is WorkPoint))
            {
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Writes a new current position from a snapped selection and redraws in every case. For a
        /// cylinder source snapping to a target plane, it finds the foot of the cylinder origin on
        /// the line through the target point along the plane normal. It steps one radius from there
        /// toward the target point and moves by the remaining gap. Example: target point (0,0,10)
        /// with normal Z, origin (2,3,4) and radius 1 give foot (0,0,4) and point (0,0,5). Taking
        /// pointOnPlane as that point, the drag vector is (0,0,5).
        /// </summary>
        private void CalDragDataAndUpdateGraphic(SnappedSelection sel)
        {
            var modifier = FwModifier;
            FreewayOccurrencePath path = new FreewayOccurrencePath(sel.PathedObject);
            if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Plane)
            {
                Autodesk.Catalyst.Components.Core.Math.Plane pTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Plane;
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Cylinder)
                {
                    var cyl = sel.SnapSource as Cylinder;
                    Line3d line = new Line3d(pTarget.pointOnPlane, pTarget.normal);
                    // Foot of the cylinder origin on the line through the target plane along its normal
                    Point3d closestPoint = line.closestPointTo(cyl.origin);

                    Vector3d vector = pTarget.pointOnPlane - closestPoint;
                    Plane orthogonalPlane = new Plane(closestPoint + vector.normal() * cyl.radius, vector.normal());
                    Line3d orthogonalLine = new Line3d(orthogonalPlane.pointOnPlane, orthogonalPlane.normal);
                    Vector3d dragVector = orthogonalLine.closestPointTo(pTarget.pointOnPlane) - orthogonalPlane.pointOnPlane;
                    // The snap offset is measured from the anchor, not added to the current
                    // position, so repeated snaps do not accumulate.
                    mCurrentPosition = mInitialPosition + dragVector;
                }
            }
            else if (sel.SnapTarget is Autodesk.Catalyst.Components.Core.Math.Cylinder)
            {
                var cTarget = sel.SnapTarget as Autodesk.Catalyst.Components.Core.Math.Cylinder;
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }
            else if (sel.PathedObject.Object is Autodesk.Catalyst.Components.Body.Objects.Vertex ||
                     sel.PathedObject.Object is WorkPoint)
            {
                if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Plane)
                {
                }
                else if (sel.SnapSource is Autodesk.Catalyst.Components.Core.Math.Cylinder)
                {
                }
            }
            UpdateGraphics();
        }

        public void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
        }

        public bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
            return false;
        }
        #endregion

        #region Phase2 APIs

        /// <summary>
        /// Applies the snapped position and redraws before firing End with the selection, so
        /// listeners see the final point.
        /// </summary>
        public void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            CalDragDataAndUpdateGraphic(sel);
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
        }

        public List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels)
        {
            return null;
        }

        public string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            return null;
        }

        public void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref List<Node> nodes)
        {
        }

        #endregion

        #endregion
    }
}
