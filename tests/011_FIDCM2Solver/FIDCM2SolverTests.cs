/*
 * Tests the 2D sketch solver layer: the registries that assign ids to geometry and dimensions, and
 * the Module1 path. That path turns sketch geometry into solver entities, solves, maps solver
 * status to an error code, and writes changed positions and radii back. Registries hold sketch
 * objects by reference. A solve set is a raw block whose first int holds its dimension_system, and
 * the tests read the solver counters from that system.
 */
extern alias DCM2Solver;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;
using Xunit;
using DcmCircle = DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle;
using DcmDimension = DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension;
using DcmPoint = DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint;
using MATRIX = DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX;
using SolveSet = DCM2Solver::Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.SolveSet;
using Module1 = DCM2Solver::Module1;
using DCM_d_type = DCM2Solver::DCM_d_type;
using dimension_system = DCM2Solver::dimension_system;

namespace Tests.FIDCM2Solver
{
    public class SolverRegistryTests
    {
        [Fact]
        public void GeometryIdsStartAtOneAndAReAddKeepsItsId()
        {
            var geometries = new SolverGeometries(2);
            var point = new SketchPoint();
            var line = new SketchLine();
            // Ids start at 1 in insertion order, and re-adding an object returns its existing id.
            Assert.Equal(1, geometries.Add(point));
            Assert.Equal(2, geometries.Add(line));
            Assert.Equal(1, geometries.Add(point));
            // Null is refused with -1 and is not counted.
            Assert.Equal(-1, geometries.Add(null));
            Assert.Equal(2, geometries.FindGeomId(line));
            // Lookup is by reference, so a new SketchPoint is not found even though it looks the
            // same.
            Assert.Equal(-1, geometries.FindGeomId(new SketchPoint()));
            Assert.Equal(2, geometries.Count);
        }

        [Fact]
        public void DimensionsAreKeptOnceByRecordWithTheirIds()
        {
            var dimensions = new SolverDimensions();
            var radius = new SolverCircleDimension(new SketchCircArc(), 2.5);
            // A circle dimension starts with no datum geometry id (-1) and keeps the value it was
            // built with.
            Assert.Equal(-1, radius.DatumGeometryId);
            Assert.Equal(2.5, radius.Value);
            Assert.True(dimensions.Add(radius, 7));
            // The record is the key: adding it again under another id fails, and 7 stays its id.
            Assert.False(dimensions.Add(radius, 8));
            Assert.False(dimensions.Add(null, 9));
            Assert.Equal(7, dimensions.FindDimensionId(radius));
            dimensions.Remove(radius);
            // Removing a record that is already gone does nothing.
            dimensions.Remove(radius);
            Assert.False(dimensions.Contains(radius));
            Assert.Equal(-1, dimensions.FindDimensionId(radius));
        }
    }

    public unsafe class SolveTests
    {
        static SketchPoint Point(double x, double y) { return new SketchPoint { Position = new Point3d(x, y, 0) }; }

        /// <summary>
        /// Allocates a 28-byte set and a dimension_system, and writes the system's address as an
        /// int into the set's first slot to link them.
        /// </summary>
        static SolveSet* NewSolveSet(out dimension_system* system)
        {
            var set = (SolveSet*)Module1.@new(28u);
            system = (dimension_system*)Module1.@new((uint)sizeof(dimension_system));
            *(int*)set = (int)system;
            return set;
        }

        [Fact]
        public void ASketchIsBuiltSolvedAndWrittenBack()
        {
            SketchPoint start = Point(0, 0), end = Point(4, 0), center = Point(9, 9);
            var line = new SketchLine { StartPoint = start, EndPoint = end };
            var circle = new SketchCircArc { CenterPoint = center, Radius = 2 };
            var degenerate = new SketchLine { StartPoint = start, EndPoint = start, Degenerate = true };
            // The degenerate line is left out and start, listed twice in effect, is counted once:
            // line, start and circle make 3.
            SolverGeometries geometries = Module1.MakeSolverGeometries(new List<SketchGeometry> { line, start, degenerate, circle });
            Assert.Equal(3, geometries.Count);

            dimension_system* system;
            SolveSet* set = NewSolveSet(out system);
            Module1.AddGeometries(set, geometries);
            // The line's two ends, the line, the circle and its centre; ends on the line, centre on the circle.
            Assert.Equal(5, system->geometries);
            Assert.Equal(3, system->dimensions);
            // Takes the first entry of the dimension pointer array held at byte 16 of the set; it
            // is an aligned distance.
            var firstDimension = (DcmDimension*)((int*)(*(int*)((byte*)set + 16)))[0];
            Assert.Equal(DCM_d_type.DCM_d_type_aligned_dist, Module1.GetDimensionType(firstDimension));

            var error = new SketchSolveErr();
            Module1.Solve(set, &error);
            // A second solve on the same set re-evaluates, giving one evaluation and one
            // re-evaluation in all.
            Module1.Solve(set, &error);
            Assert.Equal(1, system->evaluations);
            Assert.Equal(1, system->reEvaluations);
            Assert.Equal(SketchSolveErrCode.seNone, error.ErrorCode);

            // Forcing status 5 on a dimension's node makes the next solve report over-constrained,
            // matching how the status map treats 5.
            Module1.GetDimensionNode(firstDimension)->status = 5;
            Module1.Solve(set, &error);
            Assert.Equal(SketchSolveErrCode.seOverConstrained, error.ErrorCode);

            // The solver moves the start point and resizes the circle; only real changes are written back.
            var startPoint = (DcmPoint*)Module1.FindGeometry(set, geometries.FindGeomId(start));
            var move = (MATRIX*)Module1.@new(48u);
            ((double*)move)[0] = 1; ((double*)move)[2] = 3; ((double*)move)[4] = 1; ((double*)move)[5] = 4;
            // The six doubles hold 1 in slots 0 and 4, 3 in slot 2 and 4 in slot 5, so the start
            // point moves from (0,0) to (3,4).
            Module1.TransformPoint(startPoint, move);
            Assert.True(Module1.WritePointPosition(startPoint, start));
            Assert.Equal(new Point3d(3, 4, 0), start.Position);

            var solvedCircle = (DcmCircle*)Module1.FindGeometry(set, geometries.FindGeomId(circle));
            // A radius off from 2 by 1e-9 counts as unchanged and nothing is written, while 5 is a
            // real change and is written.
            Module1.DCM_set_radius(2.000000001, solvedCircle);
            Assert.False(Module1.WriteCircleRadius(solvedCircle, circle));
            Module1.DCM_set_radius(5, solvedCircle);
            Assert.True(Module1.WriteCircleRadius(solvedCircle, circle));
            Assert.Equal(5.0, circle.Radius);
        }

        [Fact]
        public void SolverStatusesMapToOverConstrainedOrNone()
        {
            dimension_system* system;
            SolveSet* set = NewSolveSet(out system);
            // Every status tried maps to one of these two codes.
            foreach (int status in new[] { 3, 5, 6, 7, 8, 9 })
            {
                Assert.Equal(SketchSolveErrCode.seOverConstrained, Module1.StatusToErrorCode(set, status));
            }
            foreach (int status in new[] { 0, 1, 2, 4, 10, 11, 12 })
            {
                Assert.Equal(SketchSolveErrCode.seNone, Module1.StatusToErrorCode(set, status));
            }
        }

        [Fact]
        public void CurvesMeetSmoothlyOnlyAtAnEndWithAParallelTangent()
        {
            SketchPoint a = Point(0, 0), b = Point(4, 0), c = Point(8, 0), d = Point(4, 3);
            var first = new SketchLine { StartPoint = a, EndPoint = b, Curve3d = new LineSeg3d(a.Position, b.Position) };
            var straight = new SketchLine { StartPoint = b, EndPoint = c, Curve3d = new LineSeg3d(b.Position, c.Position) };
            var corner = new SketchLine { StartPoint = b, EndPoint = d, Curve3d = new LineSeg3d(b.Position, d.Position) };
            b.CurveUses.Add(first);
            b.CurveUses.Add(corner);
            // So far b's other curve is corner, which leaves b along (0,3) while first arrives
            // along (4,0), so there is no tangent join.
            Assert.False(Module1.IsTangentJoined(first, b));
            b.CurveUses.Add(straight);
            // straight continues first along +X at b, so once it is among b's curve uses the join
            // is smooth.
            Assert.True(Module1.IsTangentJoined(first, b));
            // c is not an end of first, so there is no join there.
            Assert.False(Module1.IsTangentJoined(first, c));
            Assert.False(Module1.IsTangentJoined(null, b));
        }
    }
}
