using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Grab handle for the equal-distance chamfer. It also acts as its own inference solver, so
    /// dragging can snap to whole multiples of the current snap value.
    /// </summary>
    internal class ChamferEqualDistLinearGrabHandle : LinearGrabHandle, IImplementsInferenceUserDefinedSolver
    {
        /// <summary>
        /// mDir1 is the direction the HUD dimension measures along, and mDir2 is the direction the
        /// in-scene marker is drawn along. Both stay on the X axis until they are set.
        /// </summary>
        Vector3d mDir1 = Vector3d.kAxisX;
        Vector3d mDir2 = Vector3d.kAxisX;

        internal ChamferEqualDistLinearGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Vector3d direction)
            : base(modifier, initialPos, direction)
        {
            UniqueIdentifier = ModifierIdentification.ChamferEqualDistLinearGrabHandleId;
        }

        public Vector3d ReferenceDirection1
        {
            get
            {
                return mDir1;
            }
            set
            {
                mDir1 = value;
            }
        }

        public Vector3d ReferenceDirection2
        {
            get
            {
                return mDir2;
            }
            set
            {
                mDir2 = value;
            }
        }

        /// <summary>
        /// Create or update Dimension graphics to make newly modified distance.
        /// </summary>
        /// <param name="topNode"></param>
        public override void UpdateDimension(Group topNode)
        {
            // DraggedDistance is measured along DragDirection. Dividing by the cosine between
            // DragDirection and mDir1 turns it into a distance along mDir1. For example, at 45
            // degrees the cosine is about 0.7071, so a drag of 7.071 becomes 10. If the two
            // directions are perpendicular the divisor is zero, which gives an infinite or NaN
            // result.
            double distanceChanged = DraggedDistance / ((DragDirection.normal()).dotProduct(mDir1.normal()));
            Point3d dimensionEndPoint = mInitialPosition + distanceChanged * mDir1;

            LinearDimensionData dimData = new LinearDimensionData(HUDModifier, dimensionEndPoint,
                InitialPosition, mDir1);
            dimData.mPrefixText = CommandFrameworkRes.IDS_CHAMFER_DIST_PREFIX_TEXT;

            // Create or update the DimensionX dimension
            CreateOrUpdateHUDDimension(dimData, "DimensionX");

            // Most important: add graphics for the dimensions
            AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// Add linear display dimension points to graphics
        /// </summary>
        protected override void AddDisplayDimensionGraphics(Group topNode)
        {
            // Add the distance marker that is in the 3D scene (not the part of the HUD)
            double distanceChanged = DraggedDistance / ((DragDirection.normal()).dotProduct(mDir1.normal()));
            // The marker is only added when the distance is above point tolerance and a graphics
            // cache exists, so a zero or negative distance draws nothing. The marker follows
            // mDir2, not mDir1.
            if (distanceChanged > Tol.defaultTol.equalPoint && FwModifier.GraphicsCache != null)
            {
                FreewayDisplayDimensionLinearPoints dimPoints = new FreewayDisplayDimensionLinearPoints(mInitialPosition + distanceChanged * mDir2, mInitialPosition);
                topNode.AddNode(dimPoints.CreateDisplayNode(topNode));
            }
            // Use base class function
            base.AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// If the HUD dimension is edited, update the geometry accordingly.
        /// </summary>
        public override void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            // Get distance changed ctxt.mValue could be negative
            if (ctxt.mValue < Tol.defaultTol.equalPoint)
            {
                // Any value below point tolerance, including a negative one, is clamped to zero.
                ctxt.mValue = 0;
            }
            double distanceChanged = ctxt.mValue;
            // Modify the distance along current dragged direction
            Vector3d dragDir = this.DragDirection;
            Vector3d unitDragDir = dragDir.normal();
            // This is the inverse of the conversion in UpdateDimension. A typed 10 along mDir1 at
            // 45 degrees stores about 7.071 along the drag direction, and UpdateDimension then
            // shows 10 again.
            DraggedDistance = distanceChanged * (unitDragDir.dotProduct(ReferenceDirection1.normal()));

            // Finally call the HUD dimension graphics update    
            // DraggedDistance has changed, will regenerate the graphic
            OnHUDDimensionEdit(hudDim, ctxt);
        }

        /// <summary>
        /// Gets the rectangle occupied by the linear CG Handle
        /// </summary>
        /// <returns>Rectangle occupied by the linear CG Handle</returns>
        internal override Rectangle GetOccupied2DArea()
        {
            // This is the world length that covers 56 device units at the handle position along
            // its direction, i.e. the handle's on-screen length.
            double worldSize = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mCurrentPosition, mDirection), 56.0);

            Vector3d worldOffset = worldSize * mDirection;
            Point3d p1;
            // With BaseLeading the handle area extends forward from the current position;
            // otherwise it extends backward.
            if (LeadingReference == DataForModifier.LeadingReference.BaseLeading)
            {
                p1 = new Point3d(mCurrentPosition + worldOffset);
            }
            else
            {
                p1 = new Point3d(mCurrentPosition - worldOffset);
            }

            Point2d d1 = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            Point2d d2 = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(p1);

            // There are two cases:
            // 1. the CurrentPosition is at the bottom-left, P1 is at the top right.
            if (d1.x < d2.x && d1.y < d2.y)
            {
                return new Rectangle((int)d1.x, (int)d1.y, (int)(d2.x - d1.x), (int)(d2.y - d1.y));
            }
            else
            {
                // other cases
                Point loc = Point.Empty;
                Size sizeToUse = Size.Empty;

                loc.X = d1.x < d2.x ? (int)d1.x : (int)d2.x;
                sizeToUse.Width = (int)Math.Abs(d1.x - d2.x);
                // Width is an integer, so this test only catches zero. A collapsed axis is given 5
                // pixels so the handle still covers some area.
                if (sizeToUse.Width < Tol.defaultTol.equalPoint)
                {
                    sizeToUse.Width = 5;
                }
                loc.Y = d1.y < d2.y ? (int)d1.y : (int)d2.y;
                sizeToUse.Height = (int)Math.Abs(d1.y - d2.y);
                // The same 5 pixel minimum applies to a zero height.
                if (sizeToUse.Height < Tol.defaultTol.equalPoint)
                {
                    sizeToUse.Height = 5;
                }

                return new Rectangle(loc, sizeToUse);
            }
        }

        #region implements IImplementsInferenceUserDefinedSolver    

        //  Evaluates the "Number" inference. If the distance matches a multiple of the snap value,
        //  the InferenceManager activates this inference. Since the inference comes from the
        //  distance measured from the origin (and NOT from the dragging of the mouse), the point
        //  is not switched to a "Number-modified" state here; the number modification is done
        //  in InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated() instead.
        // REF - InferenceServices.EvaluateNumberInference
        public Autodesk.Catalyst.Components.Inferencing.Inferences.Inference OnEvaluateInferenceContext(
            InferenceSolver solver,
            InferenceSolverContext ctx)
        {
            // Fetch the Distance of the modifier
            double dim = (HUDModifier as ChamferEqualDistModifier).Distance;

            // Check for Measure Snapping
            // From MoveCommandState.OnGetContextForMeasureSnapOn() and OnGetContextForMeasureSnapOff()
            double currentWorldSnapValue = SnapBarManager.GetCurrentWorldSnapValue();
            // The snap value is scaled by the metre-to-centimetre conversion factor before it is
            // compared with Distance.
            currentWorldSnapValue *= Modifier.Document.Units.GetLengthUnitConversionFactor(
                LengthUnit.SI_m, LengthUnit.SI_cm);

            // The cast to long truncates toward zero, so a positive distance is rounded down to a
            // multiple of the snap value. For example, with a distance of 7.3 and a snap of 2,
            // this gives 6 and the next multiple is 8.
            double distance = (long)(dim / currentWorldSnapValue) * currentWorldSnapValue; //round down
            // The snap distance is projected at 45 degrees onto the handle direction. For example,
            // 6 gives about 4.243.
            double offset = distance * Math.Cos(Math.PI / 4);

            Vector3d delta = ctx.WorldPosition - solver.Evaluator.SnappingReference;

            // From InferenceServices.ComputeNumber2d
            Point3d currentDistanceLocation = mInitialPosition + offset * mDirection;
            Vector2d screenDistanceLocation = solver.Evaluator.Document.DefaultModelWindow.WorldToDevice(currentDistanceLocation) - ctx.ScreenPosition;

            double nextDistance = distance + currentWorldSnapValue;
            double nextOffset = nextDistance * Math.Cos(Math.PI / 4);
            Point3d nextDistanceLocation = mInitialPosition + nextOffset * mDirection;
            Vector2d nextScreenDistanceLocation = solver.Evaluator.Document.DefaultModelWindow.WorldToDevice(nextDistanceLocation) - ctx.ScreenPosition;

            // Snap when the screen position is within 5 device units of the lower multiple. The
            // lower multiple is tested first, so it wins when both multiples are that close.
            if (screenDistanceLocation.length() <= 5.0)
            {
                // Return InferenceNumberSnap object.
                return new InferenceNumberSnap(solver, InferenceWeight.BoundarySnap, distance);
            }
            else if (nextScreenDistanceLocation.length() <= 5.0)
            {
                return new InferenceNumberSnap(solver, InferenceWeight.BoundarySnap, nextDistance);
            }

            // Null means this solver offers no number inference for this position.
            return null;
        }

        /// <summary>
        /// Here we alter the fit of the Evaluated Position by the number equal to the
        /// number that qualified for the Number Restriction.
        /// </summary>
        /// <param name="context">
        /// </param>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(
            InferenceEvaluatorEventContext context)
        {
            // This assumes a solver event context. Any other context type leaves c null, and the
            // next line then throws.
            InferenceEvaluatorSolverEventContext c = context as InferenceEvaluatorSolverEventContext;
            if (c.InferenceSolverContext.Satisfied)
            {
                InferenceNumberSnap infNumberSnap = c.InferenceSolverContext.Inference as InferenceNumberSnap;
                if (infNumberSnap != null)
                {
                    double value = infNumberSnap.GetNumberSnapped;

                    // The same 45 degree factor as in OnEvaluateInferenceContext is applied, so
                    // the handle lands where the snap was detected. For example, 8 gives about
                    // 5.657.
                    DraggedDistance = value * Math.Cos(Math.PI / 4);

                    context.Handled = true;
                }
            }
        }
        #endregion //implements IImplementsInferenceUserDefinedSolver
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
