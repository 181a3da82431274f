extern alias FreeformModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using FreeformModel::Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Xunit;
using EDGE = FreeformModel::EDGE;
using FreeformKernel = FreeformModel::aiForm.FreeformKernel;

namespace Tests.FIFreeformCommonModel
{
    /// <summary>The freeform kernel's curves reached through the controllers and the edge point manipulator.</summary>
    public unsafe class FreeformCurveTests
    {
        /// <summary>An edge the platform has handed to the freeform kernel with its curve, known by its tag.</summary>
        internal static TagIdType KeptEdge(Curve3d curve)
        {
            void* edge = (void*)Marshal.AllocHGlobal(8);
            FreeformKernel.SetEdge((EDGE*)edge, curve, false);
            return FITagUtil.Register(TagEntityKind.Edge, edge);
        }

        /// <summary>The kernel's view looks down the z axis with y up, as the edit-edge command hands it the camera.</summary>
        internal static void LookDownZ()
        {
            var sheet = new ModelSheet { ActiveCamera = new Camera { Direction = -Vector3d.kAxisZ, Up = Vector3d.kAxisY } };
            FIEditEdgeController.UpdateCamera(sheet, Matrix3d.Identity);
        }

        internal static void AssertNear(Point3d expected, Point3d actual)
        {
            Assert.True(expected.isEqualTo(actual, new Tol(1e-4)), expected + " expected, got " + actual);
        }

        [Fact]
        public void TheClosestPointIsTheCurvePointUnderTheCursorWithinThePixelTolerance()
        {
            TagIdType edgeId = KeptEdge(new LineSeg3d(new Point3d(0, 0, 5), new Point3d(10, 0, 5)));
            LookDownZ();
            var controller = new FIEditEdgeController();
            var point = new Point3d();

            Assert.True(FIEdgePointManipulator.GetClosestPointToCurve(ref point, new Point2d(3, 0.5), controller, edgeId, 1));
            AssertNear(new Point3d(3, 0, 5), point);
            Assert.False(FIEdgePointManipulator.GetClosestPointToCurve(ref point, new Point2d(6, 2), controller, edgeId, 1));
            AssertNear(new Point3d(3, 0, 5), point);
        }

        [Fact]
        public void EdgesMayBeMergedWhereTheyMeetAtAnEndOnly()
        {
            TagIdType edge = KeptEdge(new LineSeg3d(Point3d.kOrigin, new Point3d(10, 0, 0)));
            TagIdType next = KeptEdge(new LineSeg3d(new Point3d(20, 0, 0), new Point3d(10, 0, 0)));
            TagIdType apart = KeptEdge(new LineSeg3d(new Point3d(0, 5, 0), new Point3d(10, 5, 0)));
            var controller = new FIEditEdgeController();

            Assert.True(controller.ValidForG2Merge(edge, next, G2MergeType.G2Merge_Blend));
            Assert.False(controller.ValidForG2Merge(edge, apart, G2MergeType.G2Merge_Blend));
            Assert.False(controller.ValidForG2Merge(edge, edge, G2MergeType.G2Merge_Combine));
        }

        [Fact]
        public void TheCurveEvaluationControllerEvaluatesTheEdgesCurveOverTheUnitDomain()
        {
            // A half circle of radius 2 about (1, 1, 0) from (3, 1, 0) to (-1, 1, 0).
            TagIdType arcId = KeptEdge(new CircArc3d(new Point3d(1, 1, 0), Vector3d.kAxisZ, Vector3d.kAxisX, 2, 0, System.Math.PI));
            var evaluation = new FICurveEvaluationController();

            double min = -1, max = -1;
            Assert.True(evaluation.GetCurveParamDomain(arcId, ref min, ref max));
            Assert.Equal(new[] { 0.0, 1.0 }, new[] { min, max });
            var point = new Point3d();
            Assert.True(evaluation.EvalCurvePoint(arcId, 0.5, ref point));
            AssertNear(new Point3d(1, 3, 0), point);

            Vector3d tangent = new Vector3d(), curvature = new Vector3d();
            Assert.True(evaluation.EvalCurvature(arcId, 0.5, ref point, ref tangent, ref curvature));
            AssertNear(new Point3d(-1, 0, 0), Point3d.kOrigin + tangent);
            AssertNear(new Point3d(0, -0.5, 0), Point3d.kOrigin + curvature);

            List<List<double>> polyline;
            Assert.True(evaluation.GetCurveTessellation(arcId, out polyline));
            Assert.Equal(new[] { 3.0, 1, 0 }, polyline[0].GetRange(0, 3).ConvertAll(v => System.Math.Round(v, 9)));
            Assert.Equal(new[] { -1.0, 1, 0 }, polyline[0].GetRange(polyline[0].Count - 3, 3).ConvertAll(v => System.Math.Round(v, 9)));

            // A cubic with a double knot breaks curvature continuity there: it is not a G2 curve.
            var knots = new KnotVector(new List<double> { 0, 0, 0, 0, 1, 1, 2, 2, 2, 2 });
            var points = new List<Point3d> { new Point3d(0, 0, 0), new Point3d(1, 1, 0), new Point3d(2, 1, 0), new Point3d(3, 0, 0), new Point3d(4, 1, 0), new Point3d(5, 0, 0) };
            TagIdType kinkedId = KeptEdge(new NurbCurve3d(3, knots, points, null, false));
            Assert.Equal(CurveForm.CF_G2, evaluation.GetCurveForm(arcId));
            Assert.Equal(1, (int)evaluation.GetCurveForm(kinkedId));
            Assert.False(evaluation.EvalCurvePoint(new TagIdType(987654), 0.5, ref point));
            evaluation.Dispose();
        }
    }
}
