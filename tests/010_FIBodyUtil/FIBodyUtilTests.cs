/*
 * Checks single body-utility calls against entities registered by hand, and checks the NURBS fit
 * helper against its input points. The edge is a zeroed EDGE struct with a few fields set. The
 * other entities are bare 8-byte blocks used only through their tags. On a tag of the wrong kind
 * the queries give false, -1, 0 or null, as the asserts show.
 */
extern alias BodyUtil;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using BodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Xunit;
using EDGE = BodyUtil::EDGE;

namespace Tests.FIBodyUtil
{
    public unsafe class FIBodyUtilityTests
    {
        /// <summary>
        /// Gives an unzeroed unmanaged block, which the edge test clears before use.
        /// </summary>
        static void* Allocate(int size) { return (void*)Marshal.AllocHGlobal(size); }

        [Fact]
        public void EdgeQueriesResolveTheTagAsAnEdgeAndReadTheKernel()
        {
            EDGE* edge = (EDGE*)Allocate(sizeof(EDGE));
            *edge = default(EDGE);
            // Zeroing first makes every unset coordinate 0, so start becomes (1,0,0) and end
            // (0,2,0) from one coordinate each.
            edge->start.x = 1;
            edge->end.y = 2;
            edge->length = 2.5;
            TagIdType edgeId = FITagUtil.Register(TagEntityKind.Edge, edge);
            // A bare 8-byte block registered as a face, used only through its tag below.
            TagIdType faceId = FITagUtil.Register(TagEntityKind.Face, Allocate(8));

            Assert.True(FIBodyUtility.IsEdge(edgeId));
            Assert.False(FIBodyUtility.IsFace(edgeId));
            double len = -1;
            Assert.True(FIBodyUtility.ComputeEdgeLength(edgeId, ref len));
            Assert.Equal(2.5, len);
            Assert.Equal(new Point3d(1, 0, 0), FIBodyUtility.GetEdgeStartPos(edgeId));
            Assert.Equal(new Point3d(0, 2, 0), FIBodyUtility.GetEdgeEndPos(edgeId));

            // An edge's length is kept when the tag is not an edge; pattern ids are -1 for non-faces.
            len = -1;
            Assert.False(FIBodyUtility.ComputeEdgeLength(faceId, ref len));
            Assert.Equal(-1, len);
            Assert.Equal(-1, FIBodyUtility.GetCircularPatternId(edgeId));
            // A face with nothing set reads 0 for its rectangular pattern id, unlike the -1 an
            // edge gives for its circular pattern id.
            Assert.Equal(0, FIBodyUtility.GetRectangularPatternId(faceId));
            Assert.False(FIBodyUtility.IsFaceValid(null));
            Assert.Null(FIBodyUtility.GetBodyFromFace(edgeId));
            Assert.Equal(0.0, FIBodyUtility.ComputeFacePerimeter(edgeId));
        }

        [Fact]
        public void NameAttributesAreFoundOnTheEntityTheyWereAddedTo()
        {
            TagIdType vertexId = FITagUtil.Register(TagEntityKind.Vertex, Allocate(8));
            TagIdType otherId = FITagUtil.Register(TagEntityKind.Body, Allocate(8));
            // The attribute is attached to this vertex only, under the name "role".
            FIBodyUtility.AddGenericNameAttribute(vertexId, "role", "pivot");

            string value = "unset";
            Assert.True(FIBodyUtility.FindGenericNameAttribute(vertexId, "role", ref value));
            Assert.Equal("pivot", value);
            value = "unset";
            Assert.False(FIBodyUtility.FindGenericNameAttribute(otherId, "role", ref value));
            // A tag that was never registered is not found either, and no failed lookup overwrites
            // value.
            Assert.False(FIBodyUtility.FindGenericNameAttribute(new TagIdType(999999), "role", ref value));
            Assert.Equal("unset", value);
        }

        [Fact]
        public void AnEmptyBodyIsTaggedInTheDatabaseAndResolvesAsABody()
        {
            // Made through a fresh database, the body resolves as a body but is not closed.
            TagIdType bodyId = FIBodyUtility.MakeEmptyBody(new FINameTagDatabase());
            Assert.NotNull(bodyId);
            Assert.True(FIBodyUtility.IsBody(bodyId));
            Assert.False(FIBodyUtility.IsClosedBody(bodyId));
            Assert.False(FIBodyUtility.IsEdge(bodyId));
        }
    }

    public class FINurbCurve3dTests
    {
        [Fact]
        public void FitHandsThePointsAndEndTangentsToTheKernelAndReadsBackItsCurve()
        {
            var points = new List<Point3d> { new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(4, 1, 0), new Point3d(6, 3, 1) };
            NurbCurve3d curve = FINurbCurve3d.CreateFitCurve(points, new Vector3d(0, 1, 0), new Vector3d(1, 0, 0));

            // The fitted curve starts and ends at the first and last points, and its end legs
            // follow the tangents: controlPoints[1] lies along +Y from (0,0,0), and (6,3,1) lies
            // along +X from the second-last control point.
            Assert.Equal(points[0], curve.controlPoints[0]);
            Assert.Equal(points[3], curve.controlPoints[curve.controlPoints.Count - 1]);
            Assert.True((curve.controlPoints[1] - points[0]).normal().isEqualTo(new Vector3d(0, 1, 0)));
            Assert.True((points[3] - curve.controlPoints[curve.controlPoints.Count - 2]).normal().isEqualTo(new Vector3d(1, 0, 0)));
        }

        [Fact]
        public void TooFewPointsOrAFailedFitGiveNoCurve()
        {
            // Null, a single point and two coincident points each give null rather than throwing.
            Assert.Null(FINurbCurve3d.CreateFitCurve(null, new Vector3d(), new Vector3d()));
            Assert.Null(FINurbCurve3d.CreateFitCurve(new List<Point3d> { new Point3d() }, new Vector3d(), new Vector3d()));
            Assert.Null(FINurbCurve3d.CreateFitCurve(new List<Point3d> { new Point3d(1, 0, 0), new Point3d(1, 0, 0) }, new Vector3d(), new Vector3d()));
        }
    }
}
