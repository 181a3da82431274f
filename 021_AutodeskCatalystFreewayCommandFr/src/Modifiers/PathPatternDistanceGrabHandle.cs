/*
 * A grab handle places a point on a chain of path curves and can carry it past the open end of the
 * chain along the end tangent, recording that extra run as a line segment in the output curves.
 * Drag updates, distance updates through UpdateGrabPoint and direct position sets each reset or
 * set the extension flag. UpdateDimension reads that flag to decide whether to show a linear
 * dimension from the path end to the current position. Flip reverses the chain and redraws it.
 * Static helpers test whether a chain is closed and whether a point lies on any of its curves.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Freeway.Components.FIUtility;

    public class PathPatternDistanceGrabHandle : PointOnPathGrabHandle, IDimensionEditEventHandler
    {
        /// <summary>
        /// True only while the current position sits beyond the path end on an added segment.
        /// UpdateDragData and UpdateGrabPoint clear it first, and SetCurrentPosition sets it only
        /// for off-path points.
        /// </summary>
        private bool mbExtended;

        internal PathPatternDistanceGrabHandle(FreewayHUDModifier modifier, List<Curve3d> inputCurves)
            : base(modifier, inputCurves)
        {
        }

        public void Flip()
        {
            // Marks the path as increased before reassigning InputCurves with the reversed chain,
            // then redraws.
            this.PathBuildingStatus = PathBuildingStatus.kIncreased;
            InputCurves = ChainUtil.GetReversedList(mPathCurves);
            UpdateGraphics();
        }

        public Point3d EndPoint
        {
            get
            {
                Point3d endPt = Point3d.kOrigin;
                // If the last curve reports no end point, the origin is returned unchanged.
                mPathCurves[mPathCurves.Count - 1].hasEndPoint(ref endPt);
                return endPt;
            }
        }

        internal void UpdateDimension(Group topNode)
        {
            // A dimension is shown only while the handle is active and extended past the path end.
            if (Active && mbExtended)
            {
                Curve3d curve = mPathCurves[mPathCurves.Count - 1];
                Point3d endPoint = Point3d.kOrigin;
                if (curve.hasEndPoint(ref endPoint))
                {
                    // Measures from the current position back to the path end, using their
                    // difference as the direction. It allows re-anchoring and negative values, and
                    // attaches a zero value to the prompt.
                    LinearDimensionData dimToAdd = new LinearDimensionData(
                                                                     HUDModifier,
                                                                     CurrentPosition,
                                                                     endPoint,
                                                                     CurrentPosition - endPoint);
                    dimToAdd.mbSupportsReanchor = true;
                    dimToAdd.mPositiveValuesOnly = false;
                    dimToAdd.mAttachZeroDimValueToPrompt = true;
                    CreateOrUpdateHUDDimension(dimToAdd);
                    AddDisplayDimensionGraphics(topNode);
                }
            }
        }

        protected override void UpdateGraphicalRepresentation()
        {
            // Clears this handle's nodes before rebuilding, so repeated updates don't stack arrows
            // under the modifier's graphics cache group.
            ClearNodesForThisComponent();
            CreateGraphicalRepresentation(FwModifier.GraphicsCache as Group);
        }

        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            Group node = new Group(topNode._StorageProvider);
            // Tags the node with this handle so the scene node can be traced back to it.
            node.UserData = this;
            CreateArrow(ref node);
            topNode.AddNode(node);
        }

        protected override void UpdateDragData(DragEventContext context)
        {
            base.UpdateDragData(context);
            mbExtended = false;

            // A closed chain has no free end to extend past. Extension is tried only when the base
            // update left the position at the chain's end point.
            if (!IsClosedCurve(mPathCurves) && mCurrentPosition.isEqualTo(EndPoint, Tol.defaultTol))
            {
                TryExtend(context);
            }
        }

        /// <summary>
        /// percentDis is compared with the chain's arc length, so it acts as a distance. Example:
        /// for a length-10 chain and a value of 12, the base places the point at 10. The position
        /// then moves 2 times the end tangent from the end point, and a segment from the end to
        /// that point is added.
        /// </summary>
        internal override void UpdateGrabPoint(double percentDis)
        {
            mbExtended = false;
            CompositeCurveUtil curveHelper = new CompositeCurveUtil(mPathCurves);
            double length = curveHelper.GetTotalArcLength();
            if (percentDis <= length)
            {
                base.UpdateGrabPoint(percentDis);
            }
            else
            {
                base.UpdateGrabPoint(length);

                Curve3d curve = mPathCurves[mPathCurves.Count - 1];
                Point3d endPoint = Point3d.kOrigin;
                if (curve.hasEndPoint(ref endPoint))
                {
                    Vector3d tangent = GetCurveTangentAtPoint(curve, endPoint);
                    Point3d diffPt = endPoint + (percentDis - length) * tangent;
                    mCurrentPosition = diffPt;
                    mOutPutCurves.Add(new LineSeg3d(endPoint, diffPt));
                    mbExtended = true;
                }
            }
        }

        /// <summary>
        /// An off-path point is not projected onto the chain. The base is placed at EndPoint, the
        /// current position is then overwritten with the raw point, and a segment from the end to
        /// it is added, whatever its direction.
        /// </summary>
        internal override void SetCurrentPosition(Point3d pt)
        {
            if (IsOnPath(pt, mPathCurves))
            {
                base.SetCurrentPosition(pt);
            }
            else
            {
                base.SetCurrentPosition(EndPoint);
                mCurrentPosition = pt;
                mOutPutCurves.Add(new LineSeg3d(EndPoint, pt));
                mbExtended = true;
            }
        }

        /// <summary>
        /// Gives the current position as the HUD reference only when the modifier is not displaying
        /// a dimension; otherwise returns null.
        /// </summary>
        internal override Point3d? HUDReferencePosition
        {
            get
            {
                if (!HUDModifier.DisplayDim)
                {
                    return mCurrentPosition;
                }

                return null;
            }
        }

        /// <summary>
        /// Left empty, so dimension edits have no effect on this handle.
        /// </summary>
        public virtual void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
        }

        /// <summary>
        /// Casts the mouse ray onto a ray running from the path end along its tangent, then
        /// compares the two in device space. It extends only if the mouse is more than 2 device
        /// units closer to that ray point than to the current position, and the point lies ahead of
        /// the end (positive dot product). Example: 30 units from the current position and 5 from
        /// the ray point gives 25, which is more than 2, so the handle extends.
        /// </summary>
        private void TryExtend(DragEventContext context)
        {
            // Uses the application's active document rather than a document held by the handle.
            ModelDocument modelDoc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow wnd = modelDoc.DefaultModelWindow;

            Curve3d curve = mPathCurves[mPathCurves.Count - 1];
            Point3d endPoint = Point3d.kOrigin;
            if (curve.hasEndPoint(ref endPoint))
            {
                Vector3d tangent = GetCurveTangentAtPoint(curve, endPoint);
                Ray3d dirRay = new Ray3d(endPoint, tangent);

                Point2d mousePt = new Point2d(context.MouseEventContext.MouseEventArgs.Location);
                Ray3d mouseRay = wnd.GetRayFromDevice(mousePt, 0.0);
                Point3d mousePtOnDirRay = new Point3d();
                mouseRay.closestPointTo(dirRay, ref mousePtOnDirRay, Tol.defaultTol);
                Point2d mousePtOnDirRayScreen = modelDoc.DefaultModelWindow.WorldToDevice(mousePtOnDirRay);
                Point2d currPtOnScreen = modelDoc.DefaultModelWindow.WorldToDevice(mCurrentPosition);
                if ((mousePt.distanceTo(currPtOnScreen) - mousePt.distanceTo(mousePtOnDirRayScreen) > 2) && (tangent.dotProduct((mousePtOnDirRay - endPoint)) > 0))
                {
                    mCurrentPosition = mousePtOnDirRay;
                    mOutPutCurves.Add(new LineSeg3d(endPoint, mousePtOnDirRay));
                    mbExtended = true;
                }
            }
        }

        /// <summary>
        /// Compares the last curve's end with the first curve's start within the default tolerance.
        /// An empty list gives false, and a single curve whose end meets its start gives true.
        /// </summary>
        public static bool IsClosedCurve(List<Curve3d> inputCurve)
        {
            if (inputCurve.Count > 0)
            {
                Curve3d firstCurve = inputCurve[inputCurve.Count - 1];
                Curve3d secondCurve = inputCurve[0];
                Point3d endPt1 = Point3d.kOrigin;
                Point3d endPt2 = Point3d.kOrigin;
                if (firstCurve.hasEndPoint(ref endPt1) && secondCurve.hasStartPoint(ref endPt2) && endPt1.isEqualTo(endPt2, Tol.defaultTol))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as FICurveUtil.IsOn accepts any curve; an empty list gives false.
        /// </summary>
        public static bool IsOnPath(Point3d pt, List<Curve3d> curves)
        {
            foreach (Curve3d curve in curves)
            {
                if (FICurveUtil.IsOn(curve, pt))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
