using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.Operands;

using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Grab handle for the linear modifier.
    /// </summary>
    internal class FilletRadiusLinearGrabHandle : LinearGrabHandle,
        IImplementsInferenceUserDefinedSolver
    {
        internal FilletRadiusLinearGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Vector3d direction)
            : base(modifier, initialPos, direction)
        {
        }


        /// <summary>
        /// Handler for updating the hud dimension and its graphics.
        /// <param name="topNode"> The group node where the graphics will be added for the circle dim and dimension.</param>
        /// </summary>
        public override void UpdateDimension(Group topNode)
        {
            // The arc's start point sits one fillet radius along the drag direction from the
            // handle's current position.
            Point3d wpSpnSty = CurrentPosition + DragDirection * ((FilletRadiusModifier)HUDModifier).Distance;
            // The arc lies in the plane whose normal is perpendicular to the drag direction, with
            // the fillet radius as its radius.
            CircArc3d wpSpnCA = new CircArc3d(wpSpnSty, DragDirection.perpVector(), ((FilletRadiusModifier)HUDModifier).Distance);
            RadialDimensionData dimData = new RadialDimensionData(HUDModifier, CurrentPosition, 0, wpSpnCA);
            dimData.mPrefixText = CommandFrameworkRes.IDS_FILLET_MODIFIER_PREFIX_TEXT;

            CreateOrUpdateHUDDimension(dimData);
            UpdateHUDReferencePoint(mCurrentPosition);
            AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// Always false, so the handle is never flipped when the dragged value goes negative.
        /// </summary>
        internal override bool FlipDragHandleForNegativeValues
        {
            get { return false; }
        }


        internal override Point3d? HUDReferencePosition
        {
            get { return this.mCurrentPosition; }
        }

        /// <summary>
        /// This is an event called when FreewayinteractiveEntitySnapChildModifier
        /// uses IInferenceEvaluator.ResolveWorldPosition to filter the entities that
        /// can be selected. 
        /// </summary>
        /// <param name="sources">List of objects which were associated to this
        /// InferenceEvaluator when it was created.</param>
        /// <returns></returns>
        public override SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources)
        {
            //need to exclude SphericalFace,note: this is different from the base class impl
            return SnappedSelection.eEntityType.Face;
        }

        /// <summary>
        /// This is an event called when FreewayinteractiveEntitySnapChildModifier
        /// uses IInferenceEvaluator.ResolveWorldPosition and finds an entity that
        /// can be selected. 
        /// </summary>
        /// <param name="sel">The selection information about the entity that can
        /// potentially be selected.</param>
        /// <returns>True to indicate that the entity is valid. False to indicate
        /// that the entity is invalid and should be ignored."</returns>
        public override bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            // Every entity passing the Face filter is accepted, including any surface that is
            // neither cylinder nor torus; those give a radius of zero below.
            return true;
        }

        /// <summary>
        /// This is an event called when 'FreewayHotModifiedArc' uses
        /// InteractiveEntitySnapChildModifier to track the mouse when it is
        /// pre-selected but before it is actually selected.
        /// </summary>
        /// <param name="sel">The selection information about the entity that is
        /// being suggested as a possible selection.</param>
        public override void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
            //empty impl, don't use code from master
        }

        /// <summary>
        /// This is an event that is called when > FreewayinteractiveEntitySnapChildModifier
        /// is used to intersect a world position with an entity so that the modifier can be
        /// modified to match the selected entity."
        /// </summary>
        /// <param name="sel">The selection information about the entity that
        /// was selected.</param>
        /// <returns>True to indicate that the InferenceEvenator should
        /// supportInference during dragging. False to indicate that the
        /// InferenceEvaluator should not support inferencing during dragging.</returns>
        public override bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
            // Inferencing is switched off while dragging after an entity match.
            return false;
        }

        /// <summary>
        /// This is an event that is calls when FreewayinteractiveEntitySnapChildModifier
        /// is used to intersect a worldPosition with and entity so that the modifier can
        /// be modified to match the selected entity.
        /// </summary>
        /// <param name="sel">The selection information about the entity that was selected.</param>
        public override void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            // Stays zero when the target is neither a cylinder nor a torus.
            double dist = 0.0; // raidus size

            if (sel.SnapTarget is Cylinder)
            {
                dist = (sel.SnapTarget as Cylinder).radius;
            }
            else if (sel.SnapTarget is Torus)
            {
                // On a torus the spherical-face case takes the major radius; any other face type
                // takes the tube's minor radius.
                if (sel.TargetEntityType == SnappedSelection.eEntityType.SphericalFace)
                {
                    dist = (sel.SnapTarget as Torus).MajorRadius;
                }
                else
                {
                    dist = (sel.SnapTarget as Torus).MinorRadius;
                }
            }

            // The same conversion from radius to dragged distance is repeated for dimension edits
            // and number snaps and must stay the same in all three places.
            if (((FilletRadiusModifier)HUDModifier).FilletHandleInitType == DataForModifier.FilletHandleInitType.Init_Using_Angle)
            {
                if (false == Tol.defaultTol.isEqual(DraggedDistance, dist))
                {
                    // For a fillet started at the dimension center with angle θ, offset = r(1 −
                    // cos(θ/2))/cos(θ/2); e.g. r = 10 and θ = 90° gives about 4.14. Note the skip
                    // check compares this offset with a radius.
                    DraggedDistance = dist * (1 - Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2))
                    / Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2);
                }
            }
            else
            {
                // Otherwise the handle moves by the difference from the starting radius, e.g.
                // matching 8 from an initial 5 drags by 3.
                DraggedDistance = dist - ((FilletRadiusModifier)HUDModifier).InitRadius;
            }
            UpdateGraphics();

            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End,
                                                                        sel));
        }

        /// <summary>
        /// This is an event called when FreewayinteractiveEntitySnapChildModifier uses
        /// InferenceEvaluator.ResolveWorldPosition with specific referencePoints. This
        /// indicates what inference types should be supported when freeway wants to
        /// intersect a world position with an entity so that this modifier can match
        /// the properties of the entity.
        /// </summary>
        /// <param name="sources">List objects and SnapReferenceTypes to arrays of inference types.</param>
        public override void InteractiveEntitySnap_GetSourceAndInferenceTypes(
            ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
            // Only cylinders are offered as radius-match sources, keyed on a new empty Cylinder
            // instance.
            sources[new Cylinder()] = SnappedSelection.eSnapReferenceType.MatchRadius;
        }


        /// <summary>
        /// This is an event called when the FreewayinteractiveEntityChildModifier in FreewayHotModifedArc
        /// uses IInferenceSolver.ResolveWorldPosition to intersect a world position with an entity so that
        /// the properties of the entity can be used by this modifier. This gives the opportunity to provide
        /// a list of additional operands that can be used within expressions for geometrical inferencing.
        /// </summary>
        /// <param name="sel">Selection information about the entity that is being preselected.</param>
        /// <param name="list">List of operands for geometrical inferencing that canbe returned.</param>
        public override void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Operand> list)
        {
        }

        /// <summary>
        /// This is an event called when 'FreewayinteractiveEntitySnapChildModifier' uses
        /// IInferenceSolver.ResolveWorldPosition to intersect a world position with an
        /// entity so that the properties of the entity can be used by this modifier.
        /// This gives the opportunity to replace the integer values that represent a
        /// ModifierPromptTextReferenceEnvironment enumerated value that is to appear at
        /// the beginning of a HUDPrompt.
        /// </summary>
        /// <param name="sel">Selection information about the entity that is being pre-selected.</param>
        /// <returns>The HUDPrompt Text that should appear when hovering over an entity in
        /// order to have the desired properties displayed as a part of the prompt bubble.
        /// </returns>
        public override string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_MATCH_RADIUS;
        }

        public override void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            if (((FilletRadiusModifier)HUDModifier).FilletHandleInitType == DataForModifier.FilletHandleInitType.Init_Using_Angle)
            {
                if ((false == Tol.defaultTol.isEqual(DraggedDistance, ctxt.mValue)))
                {
                    DraggedDistance = ctxt.mValue * (1 - Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2))
                    / Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2);
                }
            }
            else
            {
                // A typed radius below the starting radius gives a negative dragged distance;
                // flipping is turned off for this handle.
                DraggedDistance = ctxt.mValue - ((FilletRadiusModifier)HUDModifier).InitRadius;
            }
            if (((FreewayHUDModifier)FwModifier).DisplayDim)
            {
                UpdateDimension(FwModifier.GraphicsCache as Group);
            }

            OnHUDDimensionEdit(hudDim, ctxt);
        }

        internal override Rectangle GetOccupied2DArea()
        {
            // CQ: Fillet grab handle will not have any prompt attached to it. So return only the dimention occupied area
            double absHandleSize = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mCurrentPosition, mDirection), 56.0);
            Vector3d arrowDisplacement = absHandleSize * mDirection;
            Point3d? PromptBoxAttachPoint = null;
            if (this.LeadingReference == DataForModifier.LeadingReference.BaseLeading)
            {
                PromptBoxAttachPoint = new Point3d(mCurrentPosition + arrowDisplacement);
            }
            else
            {
                PromptBoxAttachPoint = new Point3d(mCurrentPosition - arrowDisplacement);
            }

            Point2d dimPos = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            Point2d promptBoxAttachPos = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(PromptBoxAttachPoint.Value);
            // When the attach point is below and right of the dimension on screen, the rectangle
            // spans the two points directly.
            if (dimPos.x < promptBoxAttachPos.x && dimPos.y < promptBoxAttachPos.y)
            {
                return new Rectangle((int)dimPos.x, (int)dimPos.y, (int)(promptBoxAttachPos.x - dimPos.x), (int)(promptBoxAttachPos.y - dimPos.y));
            }
            else
            {
                Point UpperLeft = System.Drawing.Point.Empty;
                Size Size = System.Drawing.Size.Empty;

                UpperLeft.X = dimPos.x < promptBoxAttachPos.x ? (int)dimPos.x : (int)promptBoxAttachPos.x;
                Size.Width = (int)Math.Abs(dimPos.x - promptBoxAttachPos.x);
                //to avoid case which width is 0
                if (Size.Width < Tol.defaultTol.equalPoint)
                    Size.Width = 5;

                UpperLeft.Y = dimPos.y < promptBoxAttachPos.y ? (int)dimPos.y : (int)promptBoxAttachPos.y;
                Size.Height = (int)Math.Abs(dimPos.y - promptBoxAttachPos.y);
                //to avoid case which Height is 0
                if (Size.Height < Tol.defaultTol.equalPoint)
                    Size.Height = 5;
                return new Rectangle(UpperLeft, Size);
            }
        }

        #region IImplementsInferenceUserDefinedSolver Members

        /// <summary>
        /// We need a solver to bound values within a min and max range
        /// so that an expression does not dictate invalid values.
        /// </summary>
        /// <param name="solver">solver instance.</param>
        /// <param name="ctx">Evaluation context.</param>
        /// <returns>solver output.</returns>
        public Inference OnEvaluateInferenceContext(InferenceSolver solver, InferenceSolverContext ctx)
        {
            //temporary snap code for Fillet size to grid
            double radius = (HUDModifier as FilletRadiusModifier).Distance;
            // The grid step is halved, so the radius snaps to multiples of half the grid value,
            // converted from millimetres to base units.
            double length = Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls.SnapBarManager.GetCurrentWorldSnapValue() / 2;
            length *= base.Modifier.Document.Units.GetLengthUnitConversionFactor(LengthUnit.Mm, LengthUnit.Base);
            double tempradius = radius;
            // Adding half a step and truncating to a whole count rounds to the nearest step; e.g.
            // step 2.5 and radius 6.4 give 7.65, then 3 steps, so 7.5. A zero grid value would
            // divide by zero here.
            tempradius += length / 2;
            tempradius = (long)(tempradius / length) * length;
            var temp = tempradius;
            double dist = (temp - radius);

            double DraggedDistance1 = mDraggedDistance;
            if (((FilletRadiusModifier)HUDModifier).FilletHandleInitType == DataForModifier.FilletHandleInitType.Init_Using_Angle)
            {
                // The snapped radius is turned into a handle offset with the same formula as the
                // drag and edit paths, to find where the handle would sit on screen.
                DraggedDistance1 = temp * (1 - Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2))
                / Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2);
            }
            else
            {
                DraggedDistance1 = temp - ((FilletRadiusModifier)HUDModifier).InitRadius;
            }

            //temporary snap code for Fillet size to grid

            Vector3d vWorld = ctx.WorldPosition - solver.Evaluator.SnappingReference;

            Point3d ThtSty = mInitialPosition + DraggedDistance1 * mDirection;
            Vector2d delta = solver.Evaluator.Document.DefaultModelWindow.WorldToDevice(ThtSty) - ctx.ScreenPosition;

            // Without magnetic snapping the snap always applies; with it, only when the cursor is
            // within 5 pixels of the snapped handle position.
            bool MagneticSnapConditions = true;
            if ((solver.Evaluator as FreewayModelInferenceEvaluator).MagneticSnapEnabled)
            {
                MagneticSnapConditions = (delta.length() <= 5.0);
            }

            if (MagneticSnapConditions)
            {
                // The inference holds the snapped radius, not the handle offset; the event handler
                // below converts it back.
                return new InferenceNumberSnap(solver, InferenceWeight.High, temp);
            }
            return null;
        }

        //attempt to override the event args that will be passed out
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
        {

            // Assumes every context here is a solver event context; any other type gives a null
            // reference.
            InferenceEvaluatorSolverEventContext context1 = context as InferenceEvaluatorSolverEventContext;
            if (context1.InferenceSolverContext.Satisfied)
            {
                var nsn = context1.InferenceSolverContext.Inference as InferenceNumberSnap;

                // Only number snaps are turned into a dragged distance; other inferences fall
                // through unhandled to the default behaviour.
                if (nsn != null)
                {
                    double temp1 = nsn.GetNumberSnapped;

                    if (((FilletRadiusModifier)HUDModifier).FilletHandleInitType ==
                             DataForModifier.FilletHandleInitType.Init_Using_Angle)
                    {
                        if ((false == Tol.defaultTol.isEqual(DraggedDistance, temp1)))
                        {
                            DraggedDistance = temp1 * (1 - Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2))
                            / Math.Cos(((FilletRadiusModifier)HUDModifier).InitAngle / 2);
                        }
                    }
                    else
                    {
                        DraggedDistance = temp1 - ((FilletRadiusModifier)HUDModifier).InitRadius;
                    }
                    // Marks the event handled so the snapped radius is not overwritten by the
                    // default position update.
                    context.Handled = true;
                }
            }
        }

        #endregion
    }
}
