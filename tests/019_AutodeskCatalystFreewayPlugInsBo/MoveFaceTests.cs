extern alias BodyUtil;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using BodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Xunit;
using BODY = BodyUtil::BODY;
using EDGE = BodyUtil::EDGE;
using FACE = BodyUtil::FACE;
using VERTEX = BodyUtil::VERTEX;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;

namespace Tests.BodyModificationCommands
{
    public partial class BodyModificationTests
    {
        /// <summary>
        /// A planar face of the body with its plane, bounded by straight edges through the corners that meet at
        /// shared vertices, all known to the solid kernel by their tags as parts of the body.
        /// </summary>
        private unsafe Face AddPolygonFace(FreewayBody body, Vector3d normal, params Point3d[] corners)
        {
            Face face = AddPlanarFace(body, corners[0], normal);
            face.Surface = new Plane(corners[0], normal);
            FACE* nativeFace = (FACE*)FITagUtil.FIGetFaceFromTag(TagOf(face));
            BODY* nativeBody = (BODY*)FITagUtil.FIGetBodyFromTag(body.Tag);
            nativeFace->body = (long)nativeBody;
            nativeBody->faces[nativeBody->faceCount++] = (long)nativeFace;
            VERTEX*[] vertices = new VERTEX*[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                vertices[i] = (VERTEX*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(VERTEX));
                *vertices[i] = default(VERTEX);
                vertices[i]->position.x = corners[i].x; vertices[i]->position.y = corners[i].y; vertices[i]->position.z = corners[i].z;
                FITagUtil.Register(TagEntityKind.Vertex, vertices[i]);
            }
            for (int i = 0; i < corners.Length; i++)
            {
                Edge edge = AddLine(body, corners[i], corners[(i + 1) % corners.Length], false, face);
                EDGE* native = (EDGE*)FITagUtil.FIGetEdgeFromTag(((FreewayProviderInformationForEdge)edge.ProviderInformation).mEdgeID);
                VERTEX* start = vertices[i], end = vertices[(i + 1) % corners.Length];
                native->startVertex = (long)start;
                native->endVertex = (long)end;
                start->edges[start->edgeCount++] = (long)native;
                end->edges[end->edgeCount++] = (long)native;
            }
            return face;
        }

        /// <summary>A circle the solid kernel makes (a wire body's edge), joined to the face as one of its edges.</summary>
        private unsafe void AddCircularEdge(Face face, Point3d center, double radius)
        {
            TagIdType edgeId = FIBodyUtility.GetCurveTag(mDoc.FINameTagDatabase, new CircArc3d(center, Vector3d.kAxisZ, radius));
            FACE* nativeFace = (FACE*)FITagUtil.FIGetFaceFromTag(TagOf(face));
            EDGE* edge = (EDGE*)FITagUtil.FIGetEdgeFromTag(edgeId);
            nativeFace->edges[nativeFace->edgeCount++] = (long)edge;
            edge->faces[edge->faceCount++] = (long)nativeFace;
        }

        [Fact]
        public void MoveOfACylindricalFacePutsTheHandleAtTheCentreOfItsCircularEdge()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            body.Solid = true;
            Face fillet = AddReblendFace(body, 1.0);
            AddCircularEdge(fillet, new Point3d(0, 0, 2), 1.0);
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            Pick(fillet, new Point3d(1, 0, 1));

            Assert.True(State<TransformationCommandState>(interactor).OriginalTransformation.getTranslation().isEqualTo(new Point3d(0, 0, 2)));
        }

        [Fact]
        public void MoveHandsThePickedFacesTheTypedTranslation()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            body.Solid = true;
            Face top = AddPolygonFace(body, Vector3d.kAxisZ, new Point3d(0, 0, 1), new Point3d(4, 0, 1), new Point3d(4, 4, 1), new Point3d(0, 4, 1));
            Face side = AddPolygonFace(body, Vector3d.kAxisX, new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(4, 4, 1), new Point3d(4, 0, 1));
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            Pick(top, new Point3d(2, 0.5, 1));
            Pick(side, new Point3d(4, 2, 0.5));
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.ZDistance").FireSpinnerValueUpdated(2.0);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FITweakFaceRequest>().Last();
            Assert.False(request.Preview);
            Assert.Equal(new[] { TagOf(top), TagOf(side) }, request.Faces.Select(f => f.FaceId));
            Assert.True((request.Transformation * new Point3d(1, 1, 1)).isEqualTo(new Point3d(1, 1, 3)));
        }

        [Fact]
        public void MoveOfASinglePlanarFaceSnapsToItsCornerAndHandsTheTypedTranslation()
        {
            FreewayBody sheet = AddBody(FreewayBodyType.SurfaceBody);
            Face face = AddPolygonFace(sheet, Vector3d.kAxisZ, Point3d.kOrigin, new Point3d(2, 0, 0), new Point3d(2, 2, 0), new Point3d(0, 2, 0));
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            Pick(face, new Point3d(1.9, 0.2, 0));
            Assert.True(State<TransformationCommandState>(interactor).OriginalTransformation.getTranslation().isEqualTo(new Point3d(2, 0, 0)));
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.ZDistance").FireSpinnerValueUpdated(1.5);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FITweakFaceRequest>().Last();
            Assert.Equal(new[] { TagOf(face) }, request.Faces.Select(f => f.FaceId));
            Assert.True((request.Transformation * Point3d.kOrigin).isEqualTo(new Point3d(0, 0, 1.5)));
        }
    }
}
