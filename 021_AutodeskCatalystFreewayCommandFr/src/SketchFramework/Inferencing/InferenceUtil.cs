using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// Geometry of the sketch inferences: where two inferred curves meet, and where a line from a
    /// point touches a circle.
    /// </summary>
    public static class InferenceUtil
    {
        private const int kMaxProjections = 100;

        /// <summary>
        /// The point where both curves pass, found from the position given: two lines meet where
        /// they cross; other curves by projecting onto each in turn until the point lies on
        /// both. False when the curves do not meet there (or either is missing).
        /// </summary>
        public static bool MoveToPrecise(Curve3d curve1, Curve3d curve2, Point3d position, out Point3d moveToPoint)
        {
            moveToPoint = position;
            if (curve1 == null || curve2 == null)
                return false;

            LinearEnt3d line1 = curve1 as LinearEnt3d;
            LinearEnt3d line2 = curve2 as LinearEnt3d;
            if (line1 != null && line2 != null)
            {
                Point3d crossing = new Point3d();
                if (!line1.intersectWith(line2, ref crossing))
                    return false;
                moveToPoint = crossing;
                return true;
            }

            Point3d point = position;
            for (int i = 0; i < kMaxProjections; i++)
            {
                point = curve2.closestPointTo(curve1.closestPointTo(point));
                if (curve1.isOn(point, Tol.defaultTol))
                {
                    moveToPoint = point;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Of the two points where a line from the anchor touches the circle, the one nearer the
        /// position; false when the anchor is not outside the circle or that point is farther than
        /// the snap distance from the position.
        /// </summary>
        public static bool FindTangentPointOnCircle(Point3d anchor, CircArc3d circle, Point3d position, double snapDistance, out Point3d tangentPoint)
        {
            tangentPoint = position;
            Vector3d toAnchor = anchor - circle.center;
            toAnchor = toAnchor - toAnchor.dotProduct(circle.normal) * circle.normal;
            double distance = toAnchor.length();
            if (distance <= circle.radius + Tol.defaultTol.equalPoint)
                return false;

            Vector3d direction = toAnchor.normal();
            double angle = Math.Acos(circle.radius / distance);
            Point3d first = circle.center + circle.radius * direction.rotateBy(angle, circle.normal);
            Point3d second = circle.center + circle.radius * direction.rotateBy(-angle, circle.normal);
            Point3d nearer = first.distanceTo(position) <= second.distanceTo(position) ? first : second;
            if (nearer.distanceTo(position) > snapDistance)
                return false;

            tangentPoint = nearer;
            return true;
        }
    }
}
