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
        private readonly TagIdType[] mEdges = new TagIdType[4];
        private readonly TagIdType[] mVertices = new TagIdType[4];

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
                VERTEX* start = vertices[i], end = vertices[(i + 1) % 4];
                edge->start = start->position;
                edge->end = end->position;
                edge->startVertex = (long)start;
                edge->endVertex = (long)end;
                edge->length = 2;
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
            FIBodyUtility.GetEdgesFromVertex(mVertices[1], ref edges);

            Assert.Equal(new[] { mFace }, faces);
            Assert.Equal(mBody, FIBodyUtility.GetBodyFromFace(mFace));
            Assert.True(FIBodyUtility.HasSingleFace(mBody));
            Assert.Equal(mVertices[0], FIBodyUtility.GetEdgeStartVertex(mEdges[0]));
            Assert.Equal(mVertices[1], FIBodyUtility.GetEdgeEndVertex(mEdges[0]));
            Assert.Equal(new[] { mEdges[0], mEdges[1] }, edges);
            Assert.Equal(new Point3d(2, 0, 1), FIBodyUtility.GetPosFromVertex(FIBodyUtility.GetEdgeEndVertex(mEdges[0])));
        }

        [Fact]
        public void GeometryQueriesAndMeasuresAreComputedFromTheBody()
        {
            Point3d min = new Point3d(), max = new Point3d();
            FIBodyUtility.GetBoundingBox(mBody).getMinMaxPoints(ref min, ref max);
            double area = 0;
            Point3d onEdge = new Point3d();
            var loops = new List<List<Curve3d>>();
            var curveEdges = new Dictionary<Curve3d, TagIdType>();
            FIBodyUtility.GetFaceEdgeCurves(mFace, true, loops, curveEdges);

            Assert.Equal(new Point3d(0, 0, 1), min);
            Assert.Equal(new Point3d(2, 2, 1), max);
            Assert.Equal(new Point3d(1, 1, 1), FIBodyUtility.GetBoundingBoxCentre(mBody));
            Assert.True(FIBodyUtility.ComputeFaceArea(mFace, ref area));
            Assert.Equal(4.0, area);
            Assert.Equal(8.0, FIBodyUtility.ComputeFacePerimeter(mFace));
            Assert.True(FIBodyUtility.IsEdgeLinear(mEdges[1]));
            var segment = Assert.IsType<LineSeg3d>(FIBodyUtility.GetEdgeSegment(mEdges[1]));
            Assert.Equal(new Point3d(2, 2, 1), segment.end);
            Assert.Equal(mEdges, loops.Single().Select(c => curveEdges[c]));
            Assert.True(Assert.IsType<Plane>(FIBodyUtility.GetSurface(mFace)).normal.isEqualTo(Vector3d.kAxisZ));
            Assert.Equal(mEdges[3], FIBodyUtility.GetNearestEdge(mFace, new Point3d(-0.5, 1.5, 1), ref onEdge));
            Assert.True(onEdge.isEqualTo(new Point3d(0, 1.5, 1)));
            Line3d normal = FIBodyUtility.GetNormalAxisInfo(mFace, new Point3d(1, 1, 5));
            Assert.Equal(new Point3d(1, 1, 1), normal.pointOnLine);
            Assert.True(normal.direction.isEqualTo(Vector3d.kAxisZ));
        }

        [Fact]
        public void CylinderAndConeDataAreTheAxisAndRadiusSet()
        {
            FACE* cylinder = New<FACE>();
            cylinder->cylinder = true;
            cylinder->radius = 3;
            cylinder->root.x = 1;
            cylinder->axis.z = 1;
            FACE* cone = New<FACE>();
            cone->cone = true;
            cone->root.y = 2;
            cone->axis.x = 1;
            TagIdType cylinderId = FITagUtil.Register(TagEntityKind.Face, cylinder);
            TagIdType coneId = FITagUtil.Register(TagEntityKind.Face, cone);

            double radius = 0;
            Point3d axisPoint = new Point3d();
            Vector3d axis = new Vector3d();
            bool flipped = true;
            Assert.True(FIBodyUtility.IsFaceCylindrical(cylinderId));
            Assert.True(FIBodyUtility.GetCylinderInfo(cylinderId, ref radius, ref axisPoint, ref axis, ref flipped));
            Assert.Equal(3.0, radius);
            Assert.Equal(new Point3d(1, 0, 0), axisPoint);
            Assert.Equal(Vector3d.kAxisZ, axis);
            Assert.False(flipped);
            Assert.Equal(3.0, Assert.IsType<Cylinder>(FIBodyUtility.GetSurface(cylinderId)).radius);
            Assert.False(FIBodyUtility.GetCylinderInfo(coneId, ref radius, ref axisPoint, ref axis, ref flipped));
            Assert.True(FIBodyUtility.IsFaceConical(coneId));
            Assert.Equal(Vector3d.kAxisX, FIBodyUtility.GetConeAxis(coneId));
            Assert.Equal(new Point3d(0, 2, 0), FIBodyUtility.GetConeBasePoint(coneId));
        }

        [Fact]
        public void PlaneVertexAndCurveTagsNameTheEntitiesOfTheBodiesMade()
        {
            var database = new FINameTagDatabase();
            TagIdType plane = FIBodyUtility.MakePlaneTag(database, new BoundedPlane(new Point3d(0, 0, 2), Vector3d.kAxisZ), 4, 6);
            TagIdType vertex = FIBodyUtility.MakeVertexTag(database, new Point3d(1, 2, 3));
            TagIdType edge = FIBodyUtility.GetCurveTag(database, new CircArc3d(Point3d.kOrigin, Vector3d.kAxisZ, 1));

            Assert.True(FIBodyUtility.GetPlaneInfo(plane).normal.isEqualTo(Vector3d.kAxisZ));
            Assert.Equal(20.0, FIBodyUtility.ComputeFacePerimeter(plane), 6);
            Assert.True(FIBodyUtility.GetBoundingBoxCentre(FIBodyUtility.GetBodyFromFace(plane)).isEqualTo(new Point3d(0, 0, 2)));
            Assert.Equal(new Point3d(1, 2, 3), FIBodyUtility.GetPosFromVertex(vertex));
            Assert.False(FIBodyUtility.IsEdgeLinear(edge));
            Assert.IsType<CircArc3d>(FIBodyUtility.GetEdgeSegment(edge));
            Assert.Equal(FIBodyUtility.GetEdgeStartVertex(edge), FIBodyUtility.GetEdgeEndVertex(edge));
        }
    }
}
