using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Curves joined end to start, measured as one path: its length, how far along it a point
    /// lies, and the point at a length along it. Lengths are those of each curve sampled by
    /// chords.
    /// </summary>
    public class CompositeCurveUtil
    {
        private const int kSamples = 64;
        private List<Curve3d> mCurves;

        public CompositeCurveUtil(List<Curve3d> curves)
        {
            mCurves = curves;
        }

        public double GetTotalArcLength()
        {
            double total = 0.0;
            foreach (Curve3d curve in mCurves)
                total += ArcLength(curve, curve.interval.upper);
            return total;
        }

        /// <summary>
        /// The length along the path up to where the point is nearest to it.
        /// </summary>
        public double GetArcLengthCoveredByPoint(Point3d point)
        {
            int nearest = -1;
            double nearestDistance = double.MaxValue;
            for (int i = 0; i < mCurves.Count; i++)
            {
                double distance = mCurves[i].distanceTo(point);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = i;
                }
            }
            if (nearest < 0)
                return 0.0;

            double length = 0.0;
            for (int i = 0; i < nearest; i++)
                length += ArcLength(mCurves[i], mCurves[i].interval.upper);
            return length + ArcLength(mCurves[nearest], mCurves[nearest].paramOf(point));
        }

        /// <summary>
        /// The point at the length along the path; the start before it and the end beyond it.
        /// </summary>
        public Point3d GetPointAtArcLength(double length)
        {
            if (mCurves.Count == 0)
                return new Point3d();

            double remaining = length;
            foreach (Curve3d curve in mCurves)
            {
                Interval interval = curve.interval;
                double step = (interval.upper - interval.lower) / kSamples;
                Point3d previous = curve.evalPoint(interval.lower);
                for (int i = 1; i <= kSamples; i++)
                {
                    Point3d next = curve.evalPoint(interval.lower + i * step);
                    double chord = previous.distanceTo(next);
                    if (remaining <= chord)
                    {
                        double ratio = chord > 0.0 ? remaining / chord : 0.0;
                        return curve.evalPoint(interval.lower + (i - 1 + ratio) * step);
                    }
                    remaining -= chord;
                    previous = next;
                }
            }
            Curve3d last = mCurves[mCurves.Count - 1];
            return last.evalPoint(last.interval.upper);
        }

        private static double ArcLength(Curve3d curve, double toParam)
        {
            Interval interval = curve.interval;
            double step = (toParam - interval.lower) / kSamples;
            double length = 0.0;
            Point3d previous = curve.evalPoint(interval.lower);
            for (int i = 1; i <= kSamples; i++)
            {
                Point3d next = curve.evalPoint(interval.lower + i * step);
                length += previous.distanceTo(next);
                previous = next;
            }
            return length;
        }
    }
}
