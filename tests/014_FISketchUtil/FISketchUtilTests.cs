/*
 * Tests the sketch utility's bounding box, the path curves built on a ProfileBuilder's vertices,
 * and the connection checks on a linked chain of nodes. BBox cases cover corner order, scaling,
 * extending and the tolerance limits of Contains and Intersects. Path cases cover how a curve's
 * end vertices decide whether it is open and how many samples it takes, and how ellipses and
 * splines are copied. The connection case builds a three-node chain on the stack and walks it from
 * different starting nodes.
 */
extern alias SketchUtil;
using SketchUtil::Autodesk.Catalyst.Freeway.Components.FISketchUtil;
using Xunit;
using AcGeEllipArc3d = SketchUtil::AcGeEllipArc3d;
using AcGeNurbCurve3d = SketchUtil::AcGeNurbCurve3d;
using AcGePoint3d = SketchUtil::AcGePoint3d;
using AcGeVector3d = SketchUtil::AcGeVector3d;

namespace Tests.FISketchUtil
{
    public class BBoxTests
    {
        /// <summary>
        /// Builds an AcGePoint3d from three coordinates.
        /// </summary>
        static AcGePoint3d P(double x, double y, double z) { return new AcGePoint3d { x = x, y = y, z = z }; }

        [Fact]
        public void CornersInAnyOrderMakeOneBoxAndScaleGrowsEachSideByTheOldExtent()
        {
            // The corners are given maximum first; the box must still hold points between them.
            var box = new BBox(P(1, 1, 1), P(0, 0, 0));
            Assert.False(box.IsEmpty());
            Assert.True(box.Contains(P(0.5, 0.5, 0.5), 0.0));

            // The box spans 0 to 1 on each axis, and after Scale(2.0) points just inside -1 and 2
            // are contained while x = 2.5 is not.
            box.Scale(2.0);
            Assert.True(box.Contains(P(-0.99, -0.99, -0.99), 0.0));
            Assert.True(box.Contains(P(1.99, 1.99, 1.99), 0.0));
            Assert.False(box.Contains(P(2.5, 0.5, 0.5), 0.0));
        }

        [Fact]
        public void ToleranceWidensContainsAndIntersectsStrictly()
        {
            var box = new BBox(P(0, 0, 0), P(1, 1, 1));
            // Tolerance 0.01 admits a point 0.005 outside the box but not one exactly 0.01
            // outside, so the limit is strict.
            Assert.True(box.Contains(P(-0.005, 0, 0), 0.01));
            Assert.False(box.Contains(P(-0.01, 0, 0), 0.01));
            // The same strict limit applies to a gap between boxes: 0.005 intersects and 0.01 does
            // not.
            Assert.True(box.Intersects(new BBox(P(1.005, 0, 0), P(2, 1, 1)), 0.01));
            Assert.False(box.Intersects(new BBox(P(1.01, 0, 0), P(2, 1, 1)), 0.01));
        }

        [Fact]
        public void ExtendTakesInAPointOnEachAxisApart()
        {
            var box = new BBox(P(0, 0, 0), P(1, 1, 1));
            // x grows to 3 and z to -2 while y stays within 0 to 1, so the point at y = 1.5 is
            // still outside.
            box.Extend(P(3, 0.5, -2));
            Assert.True(box.Contains(P(2.9, 0.5, -1.9), 0.0));
            Assert.False(box.Contains(P(2.9, 1.5, -1.9), 0.0));
        }
    }

    public class PathCurveTests
    {
        /// <summary>
        /// Exposes the protected m_sampleCount so the test can see what UpdateSampleCount chooses.
        /// </summary>
        sealed class Circle : PathCircle
        {
            public Circle(ProfileBuilder builder, uint index) : base(builder, index, null) { }

            public uint SampleCount { get { return m_sampleCount; } }
        }

        [Fact]
        public void CurveEndsReadTheBuilderVerticesAndSampleCountFollowsOpenness()
        {
            var builder = new ProfileBuilder(0.001);
            uint a = builder.AddVertex(new AcGePoint3d { x = 1 });
            uint b = builder.AddVertex(new AcGePoint3d { x = 2 });
            var circle = new Circle(builder, 0);
            // A fresh circle has no end vertices set, and the test expects it to count as closed.
            Assert.False(circle.IsOpen());

            circle.SetStartVertex(a);
            circle.SetEndVertex(b);
            Assert.True(circle.IsOpen());
            Assert.Equal(1.0, circle.StartPoint.x);
            Assert.Equal(2.0, circle.EndPoint.x);
            circle.UpdateSampleCount();
            // An open circle takes 8 samples; once start and end share vertex a, it takes 5.
            Assert.Equal(8u, circle.SampleCount);

            circle.SetEndVertex(a);
            Assert.False(circle.IsOpen());
            circle.UpdateSampleCount();
            Assert.Equal(5u, circle.SampleCount);
        }

        [Fact]
        public void EllipsesAndSplinesCopyReversedOnlyWhenAsked()
        {
            var builder = new ProfileBuilder(0.001);
            var source = new AcGeEllipArc3d();
            var ellipse = new PathEllipse(builder, 0, source);
            var spline = new PathSpline(builder, 1, new AcGeNurbCurve3d());

            // CopyCurve(true) returns a new reversed curve and leaves the source as it was.
            var reversed = ellipse.CopyCurve(true);
            Assert.NotSame(source, reversed);
            Assert.True(reversed.Reversed);
            Assert.False(source.Reversed);
            Assert.False(ellipse.CopyCurve(false).Reversed);
            Assert.True(spline.CopyCurve(true).Reversed);
            // A degenerate spline gives no copy at all.
            Assert.Null(new PathSpline(builder, 2, new AcGeNurbCurve3d { Degenerate = true }).CopyCurve(true));
        }

        [Fact]
        public unsafe void ConnectionsFindALoopBackToTheFirstPointAndTheCurvesOnAPath()
        {
            // The chain is first, second, third. The first and third nodes carry the same first
            // argument, 1, and only the second names curve 7.
            var first = new ConnectNode(1);
            var second = new ConnectNode(2, 7, new AcGeVector3d(), new AcGeVector3d());
            var third = new ConnectNode(1);
            first.m_next = &second;
            second.m_next = &third;
            var connections = new PathConnections();

            // A loop counts as closed when the walk comes back to its starting node's value: from
            // first it does (1 to 1), from second it does not (2 to 1). An empty chain counts as
            // closed.
            Assert.True(connections.IsLoopClosed(&first));
            Assert.False(connections.IsLoopClosed(&second));
            Assert.True(connections.IsLoopClosed(null));
            // The curve search runs only forward from the given node, so curve 7 is found from
            // first but not from third.
            Assert.True(connections.IsCurveInPath(7, &first));
            Assert.False(connections.IsCurveInPath(7, &third));
        }
    }
}
