/*
 * Registers kernel edges with known curves and checks that FICurveEvaluationController passes a
 * tag and a parameter to the kernel and returns the domain, point, tangent, tessellation and curve
 * form. KeptEdge is also used by the manipulator tests to make tagged edges.
 */
extern alias FreeformModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using FreeformModel::Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Xunit;
using EDGE = FreeformModel::EDGE;
using FreeformKernel = FreeformModel::aiForm.FreeformKernel;

namespace Tests.FIFreeformCommonModel
{
    /// <summary>The curve-evaluation controller between the parts and the freeform kernel's curves.</summary>
    public unsafe class FreeformCurveTests
    {
        /// <summary>An edge the platform has handed to the freeform kernel with its curve, known by its tag.</summary>
        internal static TagIdType KeptEdge(Curve3d curve)
        {
            // The 8-byte block only serves as an opaque EDGE address that the kernel keys the
            // curve on and that the tag registry points to.
            void* edge = (void*)Marshal.AllocHGlobal(8);
            FreeformKernel.SetEdge((EDGE*)edge, null, curve, false);
            return FITagUtil.Register(TagEntityKind.Edge, edge);
        }

        internal static void AssertNear(Point3d expected, Point3d actual)
        {
            // Points are compared within 1e-4 per coordinate; the message prints both points when
            // they differ.
            Assert.True(expected.isEqualTo(actual, new Tol(1e-4)), expected + " expected, got " + actual);
        }

        [Fact]
        public void TheCurveEvaluationControllerHandsTheKernelTheEdgeAndParameterAndGivesBackWhatItEvaluates()
        {
            TagIdType edgeId = KeptEdge(new LineSeg3d(new Point3d(0, 0, 1), new Point3d(4, 0, 1)));
            var evaluation = new FICurveEvaluationController();

            // Both bounds start at -1, so the asserted values 0 and 1 can only come from the call.
            double min = -1, max = -1;
            Assert.True(evaluation.GetCurveParamDomain(edgeId, ref min, ref max));
            Assert.Equal(new[] { 0.0, 1.0 }, new[] { min, max });
            Point3d point = new Point3d();
            Vector3d tangent = new Vector3d(), curvature = new Vector3d();
            // On the domain [0,1], parameter 0.25 along the line from (0,0,1) to (4,0,1) gives
            // (1,0,1). The tangent comes back as the unit vector (1,0,0), not scaled by the line's
            // length of 4.
            Assert.True(evaluation.EvalCurvature(edgeId, 0.25, ref point, ref tangent, ref curvature));
            AssertNear(new Point3d(1, 0, 1), point);
            AssertNear(new Point3d(1, 0, 0), Point3d.kOrigin + tangent);
            List<List<double>> polyline;
            Assert.True(evaluation.GetCurveTessellation(edgeId, out polyline));
            // Rounding to 9 places absorbs floating noise before the first and last three
            // coordinates of the polyline are compared with the line's two end points.
            Assert.Equal(new[] { 0.0, 0, 1, 4, 0, 1 }, polyline[0].Take(3).Concat(polyline[0].Skip(polyline[0].Count - 3)).Select(v => System.Math.Round(v, 9)));
            Assert.Equal(CurveForm.CF_G2, evaluation.GetCurveForm(edgeId));
            evaluation.Dispose();
        }
    }
}
