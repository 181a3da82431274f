/*
 * Builds and updates the linear and angular dimension graphics that sketch commands show, and
 * places a HUD field at each dimension. Each Create method constructs the display object and then
 * calls the matching Update method, so geometry is computed in one place and can be recomputed as
 * points move. The plane, snap distance and world position all come from SketchCommandData. The
 * AvoidCursor setting is copied to every HUD field that gets positioned.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    public class DimensionUtil
    {
        /// <summary>
        /// RadiansToDegrees divides by this factor. For example, π/2 gives 90.
        /// </summary>
        private const double kDegreesToRadians = Math.PI/180.0;
        private SketchCommandData mSketchData = null;
        private HUDController mHUDController = null;
        private bool mAvoidCursor = false;

        /// <summary>
        /// This constructor leaves AvoidCursor false.
        /// </summary>
        public DimensionUtil(SketchCommandData data, HUDController controller)
        {
            mSketchData = data;
            mHUDController = controller;
        }

        public DimensionUtil(SketchCommandData data, HUDController controller, bool avoidCursor)
        {
            mSketchData = data;
            mHUDController = controller;
            mAvoidCursor = avoidCursor;
        }

        /// <summary>
        /// Gets the sketch data of the current command
        /// </summary>
        public SketchCommandData SketchData
        {
            get { return mSketchData; }
        }

        /// <summary>
        /// Gets the HUDController in which current command is running
        /// </summary>
        public HUDController HUDController
        {
            get { return mHUDController; }
        }

        // Provides additional checks to ensure the HUD does not overlap the locked cursor while commands are using
        // this.UIEventMonitor.AllowsUIEvent( UIEvent.LockCursor );
        // to test if locking or unlocking the cursor is desired.
        public bool AvoidCursor
        {
            get { return mAvoidCursor; }
            set { mAvoidCursor = value; }
        }

        public FreewayDisplayDimensionLinearPoints CreateLinearDimension(
            Point3d p1,
            Point3d p2,
            HUDFields hudLength)
        {
            var dim = new FreewayDisplayDimensionLinearPoints(p1, p2);
            dim.Document = SketchData.FreewayDocument;

            UpdateLinearDimension(dim, p1, p2, hudLength);

            return dim;
        }

        public void UpdateLinearDimension(
            FreewayDisplayDimensionLinearPoints dimension,
            Point3d p1,
            Point3d p2,
            HUDFields hudLength)
        {
            if (null != dimension)
            {
                // Update the element here
                var plane = SketchData.ConstrainedPlane;

                var dirVec = p2 - p1;
                // When the segment has zero length (p1 equal to p2), the plane's U direction is
                // used instead, so the cross products below are not degenerate.
                if (dirVec.isZeroLength(Tol.defaultTol))
                    dirVec = plane.directionU;
                else
                    dirVec.normalize();

                var uDir = plane.directionU;
                var normal = plane.normal;
                // The normal is recomputed from U and the segment. Example on the XY plane with
                // U=(1,0,0) and dir=(0,1,0): normal=(0,0,1), and extDir=normal×dir=(-1,0,0). With
                // dir=(0,-1,0), the normal flips to (0,0,-1), so extDir is again (-1,0,0).
                if (!uDir.isColinearTo(dirVec, Tol.defaultTol))
                    normal = uDir.crossProduct(dirVec);

                var extDir = normal.crossProduct(dirVec);
                // The normal is not unit length when it comes from the cross product, so the
                // result is normalized here.
                extDir.normalize();

                dimension.SetPoints(p1, p2);
                dimension.ExtensionDirection = extDir;
                // The offset is recomputed from GetSnapDistance at p1 on every update, so it
                // follows the current view.
                dimension.ExtensionDistance = SketchData.GetSnapDistance(p1, 35);
                // The field is positioned last so that PointOnDimension reflects the points and
                // extension just set.
                UpdateFieldsPosition(dimension.PointOnDimension, hudLength);
            }
        }

        public FreewayDisplayDimensionLinearPoints CreateLinearDimension(
            Point3d p1,
            Point3d p2,
            Vector3d extensionDir,
            HUDFields hudLength)
        {
            var dim = new FreewayDisplayDimensionLinearPoints(p1, p2);
            dim.Document = SketchData.FreewayDocument;

            UpdateLinearDimension(dim, p1, p2, extensionDir, hudLength);

            return dim;
        }

        /// <summary>
        /// Explicitly defines the extension direction for the linear dimension.
        /// Results in a vertical dimension (by default), regardless of point orientation.
        /// </summary>
        public void UpdateLinearDimension(
            FreewayDisplayDimensionLinearPoints dimension,
            Point3d p1,
            Point3d p2,
            Vector3d extensionDir,
            HUDFields hudLength)
        {
            if (null != dimension)
            {
                // Update the element here
                var plane = SketchData.ConstrainedPlane;

                var dirVec = p2 - p1;
                if (dirVec.isZeroLength(Tol.defaultTol))
                    dirVec = plane.directionU;
                else
                    dirVec.normalize();

                // A zero extension, or one along the segment, cannot give an offset side, so it
                // falls back to the same rule as the other overload.
                if (extensionDir.isZeroLength(Tol.defaultTol) || extensionDir.isColinearTo(dirVec, Tol.defaultTol))
                {
                    // Extension direction is invalid, create new extension direction.
                    var uDir = plane.directionU;
                    var normal = plane.normal;
                    if (!uDir.isColinearTo(dirVec, Tol.defaultTol))
                        normal = uDir.crossProduct(dirVec);

                    extensionDir = normal.crossProduct(dirVec);
                }
                else
                {
                    // This pair of cross products keeps only the part of extensionDir
                    // perpendicular to the segment. Example: dir=(1,0,0) and ext=(1,1,0) give
                    // ext×dir=(0,0,-1), and dir×(0,0,-1)=(0,1,0).
                    var vecOut = extensionDir.crossProduct(dirVec);
                    extensionDir = dirVec.crossProduct(vecOut);
                }

                extensionDir.normalize();

                dimension.SetPoints(p1, p2);
                dimension.ExtensionDirection = extensionDir;
                dimension.ExtensionDistance = SketchData.GetSnapDistance(p1, 35);
                UpdateFieldsPosition(dimension.PointOnDimension, hudLength);
            }
        }
        
        public FreewayDisplayDimensionAngular CreateAngularDimension(
            Point3d center,
            double radius,
            Vector3d startDir,
            Vector3d endDir,
            HUDFields hudAngle)
        {
            // Don't show the extension line as the objects already have
            // outlines that confuse the dimension to the point where it
            // looks like it does not meet the object.
            var dim = new FreewayDisplayDimensionAngular();
            dim.ShowCurrentExtensionLine = false;

            UpdateAngularDimension(dim, center, radius, startDir, endDir, hudAngle);

            return dim;
        }

        public void UpdateAngularDimension(
            FreewayDisplayDimensionAngular dimension,
            Point3d center,
            double radius,
            Vector3d startDir,
            Vector3d endDir,
            HUDFields hudAngle)
        {
            if (null != dimension)
            {
                var referenceStart = center;
                var currentPos = center;
                var normal = SketchData.ConstrainedPlane.normal;

                // If the radius is within point tolerance or either direction is zero, both arc
                // points stay at the center and the plane normal is kept.
                if (radius > Tol.defaultTol.equalPoint &&
                    !startDir.isZeroLength(Tol.defaultTol) &&
                    !endDir.isZeroLength(Tol.defaultTol))
                {
                    // The directions are normalized, so only radius sets the distance. For
                    // example, radius 10 with startDir (2,0,0) puts the start at center+(10,0,0).
                    referenceStart += radius*startDir.normal();
                    currentPos += radius*endDir.normal();

                    // The sweep normal comes from startDir×endDir. Directions at 0° or 180° are
                    // colinear and keep the plane normal.
                    if (!startDir.isColinearTo(endDir, Tol.defaultTol))
                        normal = startDir.crossProduct(endDir);
                }

                dimension.Center = center;
                dimension.RefrenceStart = referenceStart;
                dimension.CurrentPosition = currentPos;
                dimension.PlaneNormal = normal;

                // The angle field goes on the arc point only after all arc properties are
                // assigned.
                UpdateFieldsPosition(dimension.PointOnDimensionArc, hudAngle);
            }
        }
        
        public void UpdateFieldsPosition(Point3d position, HUDFields hudFields)
        {
            // A null hudFields skips placement only; the dimension itself has already been
            // updated.
            if (null != hudFields)
            {
                // Each call resets alignment and sets Display to true, so a field hidden elsewhere
                // becomes visible again.
                hudFields.Alignment = HUDFields.AlignStyle.Center;
                hudFields.AvoidCursor = this.AvoidCursor;
                // The dimension point is passed through GetWorldPosition before being assigned as
                // the field's world point.
                hudFields.WorldPoint = SketchData.GetWorldPosition(position);
                hudFields.Display = true;
            }
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians/kDegreesToRadians;
        }
        /// <summary>
        /// Multiplies by the same factor. For example, 180 gives π.
        /// </summary>
        public static double DegreesToRadians(double degrees)
        {
            return degrees*kDegreesToRadians;
        }
    }
}
