/*
 * Builds a planar square face by hand in unmanaged memory, with its body, four vertices and four
 * edges. It links them the way the kernel structs expect, registers each with the tag utility, and
 * checks the body utility's topology, position and bounding-box queries against the known shape.
 * xUnit constructs the class once per test, so each test gets a fresh structure. A last test makes
 * plane, vertex and curve bodies through a name-tag database and checks the kinds of the returned
 * tags.
 */
extern alias BodyUtil;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;
using BodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Xunit;
using BODY = BodyUtil::BODY;
using EDGE = BodyUtil::EDGE;
using FACE = BodyUtil::FACE;
using VERTEX = BodyUtil::VERTEX;

namespace Tests.FIBodyUtil
{
    /// <summary>The queries other parts call, answered from a body the solid kernel knows by its tags.</summary>
    public unsafe class BodyQueryTests
    {
        private readonly TagIdType mBody;
        private readonly TagIdType mFace;
        /// <summary>
        /// mEdges[i] runs from mVertices[i] to mVertices[i + 1], and the last edge wraps back to
        /// vertex 0.
        /// </summary>
        private readonly TagIdType[] mEdges = new TagIdType[4];
        private readonly TagIdType[] mVertices = new TagIdType[4];

        /// <summary>
        /// Allocates an unmanaged block the size of the struct and zeroes it, so every count and
        /// link starts at 0 until it is set.
        /// </summary>
        private static T* New<T>() where T : unmanaged
        {
            T* entity = (T*)Marshal.AllocHGlobal(sizeof(T));
            *entity = default(T);
            return entity;
        }

        /// <summary>A body of one face, the 2 by 2 square at height 1 facing +Z, bounded by four edges.</summary>
        public BodyQueryTests()
        {
            BODY* body = New<BODY>();
            FACE* face = New<FACE>();
            face->plane = true;
            face->root.z = 1;
            face->normal.z = 1;
            face->area = 4;
            face->body = (long)body;
            // The count doubles as the next free slot, so appending and counting stay in step.
            body->faces[body->faceCount++] = (long)face;
            Point3d[] corners = { new Point3d(0, 0, 1), new Point3d(2, 0, 1), new Point3d(2, 2, 1), new Point3d(0, 2, 1) };
            VERTEX*[] vertices = new VERTEX*[4];
            for (int i = 0; i < 4; i++)
            {
                vertices[i] = New<VERTEX>();
                vertices[i]->position.x = corners[i].x; vertices[i]->position.y = corners[i].y; vertices[i]->position.z = corners[i].z;
                mVertices[i] = FITagUtil.Register(TagEntityKind.Vertex, vertices[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                EDGE* edge = New<EDGE>();
                // (i + 1) % 4 closes the loop: edge 3 runs from (0,2,1) back to (0,0,1).
                VERTEX* start = vertices[i], end = vertices[(i + 1) % 4];
                edge->start = start->position;
                edge->end = end->position;
                edge->startVertex = (long)start;
                edge->endVertex = (long)end;
                edge->length = 2;
                // Each vertex gets two edges, the one it starts and the one it ends, appended in
                // edge-index order.
                start->edges[start->edgeCount++] = (long)edge;
                end->edges[end->edgeCount++] = (long)edge;
                edge->faces[edge->faceCount++] = (long)face;
                face->edges[face->edgeCount++] = (long)edge;
                mEdges[i] = FITagUtil.Register(TagEntityKind.Edge, edge);
            }
            mFace = FITagUtil.Register(TagEntityKind.Face, face);
            mBody = FITagUtil.Register(TagEntityKind.Body, body);
        }

        [Fact]
        public void TopologyQueriesFollowTheLinksSetOnTheEntities()
        {
            var faces = new List<TagIdType>();
            FIBodyUtility.GetFacesFromBody(mBody, ref faces);
            var edges = new List<TagIdType>();
            // Vertex 1 ends edge 0 and starts edge 1, so its list holds those two in the order
            // they were appended.
            FIBodyUtility.GetEdgesFromVertex(mVertices[1], ref edges);

            Assert.Equal(new[] { mFace }, faces);
            Assert.Equal(mBody, FIBodyUtility.GetBodyFromFace(mFace));
            Assert.True(FIBodyUtility.HasSingleFace(mBody));
            Assert.Equal(mVertices[0], FIBodyUtility.GetEdgeStartVertex(mEdges[0]));
            Assert.Equal(mVertices[1], FIBodyUtility.GetEdgeEndVertex(mEdges[0]));
            Assert.Equal(new[] { mEdges[0], mEdges[1] }, edges);
            // Chains two queries: the end vertex of edge 0 is mVertices[1], whose position is the
            // corner (2,0,1).
            Assert.Equal(new Point3d(2, 0, 1), FIBodyUtility.GetPosFromVertex(FIBodyUtility.GetEdgeEndVertex(mEdges[0])));
        }

        [Fact]
        public void TheKernelsBoxIsReadAsItsLeastAndGreatestCornersAndItsCentre()
        {
            Point3d min = new Point3d(), max = new Point3d();
            // All four corners lie at z = 1, so the box is flat: min and max differ only in x and
            // y, and the centre (1,1,1) is their midpoint.
            FIBodyUtility.GetBoundingBox(mBody).getMinMaxPoints(ref min, ref max);

            Assert.Equal(new Point3d(0, 0, 1), min);
            Assert.Equal(new Point3d(2, 2, 1), max);
            Assert.Equal(new Point3d(1, 1, 1), FIBodyUtility.GetBoundingBoxCentre(mBody));
        }

        [Fact]
        public void TheBodiesMadeForAPlaneAPointAndACurveAreTaggedAndTheTagsOfTheirEntitiesReturned()
        {
            var database = new FINameTagDatabase();
            // The returned plane tag is a face, which is why the check below goes through the
            // face-to-body query.
            TagIdType plane = FIBodyUtility.MakePlaneTag(database, new BoundedPlane(new Point3d(0, 0, 2), Vector3d.kAxisZ), 4, 6);
            TagIdType vertex = FIBodyUtility.MakeVertexTag(database, new Point3d(1, 2, 3));
            TagIdType edge = FIBodyUtility.GetCurveTag(database, new CircArc3d(Point3d.kOrigin, Vector3d.kAxisZ, 1));

            Assert.True(FIBodyUtility.IsBody(FIBodyUtility.GetBodyFromFace(plane)));
            Assert.True(FIBodyUtility.IsVertex(vertex));
            Assert.True(FIBodyUtility.IsEdge(edge));
        }
    }
}
