using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.Components.FIBodyUtil
{
    public partial class FINurbCurve3d
    {
        /// <summary>
        /// Create an 3d fit curve
        /// </summary>
        /// <param name="fitPnts"> All the Interpolation Points </param>
        /// <param name="startTangent"> The tangent value in start Point </param>
        /// <param name="endTangent"> The tangent value in end point </param>
        /// <returns> A Nurb curve in 3d </returns>
        public static Autodesk.Catalyst.Components.Core.Math.NurbCurve3d
            CreateFitCurve(List<Autodesk.Catalyst.Components.Core.Math.Point3d> fitPnts,
            Autodesk.Catalyst.Components.Core.Math.Vector3d startTangent,
            Autodesk.Catalyst.Components.Core.Math.Vector3d endTangent)
        {
            // Fitting needs at least two points. A null list or a list with only one point returns
            // null, not a curve.
            if (null == fitPnts || fitPnts.Count <= 1)
            { return null; }

            // These are only starting values. GetFitDefinitionData overwrites them through ref,
            // and they are used only when it returns true.
            int degree = 1;
            bool rational = false;
            bool isClosed = false;
            List<double> knots = null;
            List<Autodesk.Catalyst.Components.Core.Math.Point3d> controlPoints = null;
            List<double> weights = null;

            if (GetFitDefinitionData(fitPnts, startTangent, endTangent,
                ref degree, ref rational, ref isClosed, ref knots, ref controlPoints, ref weights))
            {
                // The knots are wrapped in a KnotVector because the NurbCurve3d constructor takes
                // that type and not the raw list.
                Autodesk.Catalyst.Components.Core.Math.KnotVector newKnots = new Autodesk.Catalyst.Components.Core.Math.KnotVector(knots);
                return new Autodesk.Catalyst.Components.Core.Math.NurbCurve3d(degree, newKnots, controlPoints, weights, isClosed);
            }
            else
            {
                // Failure of the fit is reported as null, the same as for input with too few
                // points.
                return null;
            }
        }
    }
}
