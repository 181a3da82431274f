/*
 * Builds kernel-backed faces and edges for the move command and checks where its handle starts and
 * what tweak request it commits. AddSheet makes a one-face body from a plane tag, then mirrors the
 * kernel's face and edges as model objects sharing one payload and adds the body to the component.
 * AddCircularEdge attaches a kernel circle to an existing face by writing into the native face and
 * edge records. The tests pick faces, read the transformation state's starting translation, then
 * type a distance and press Enter.
 */
extern alias BodyUtil;
using System.Collections.Generic;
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
using EDGE = BodyUtil::EDGE;
using FACE = BodyUtil::FACE;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;

namespace Tests.BodyModificationCommands
{
    public partial class BodyModificationTests
    {
        /// <summary>
        /// The face of a body the solid kernel makes, as the example makes its solids: one planar face, a width by
        /// height rectangle about the centre, bounded by four straight edges; the body and its face and edges are
        /// model objects of the component.
        /// </summary>
        private Face AddSheet(FreewayBodyType type, Point3d centre, Vector3d normal, double width, double height)
        {
            // The face tag comes from the document's tag database; the body's tag is then derived
            // from that face.
            TagIdType faceId = FIBodyUtility.MakePlaneTag(mDoc.FINameTagDatabase, new BoundedPlane(centre, normal), width, height);
            // Every type except SurfaceBody is marked solid.
            var body = new FreewayBody { BodyType = type, Solid = type != FreewayBodyType.SurfaceBody, Owner = mComponent, Tag = FIBodyUtility.GetBodyFromFace(faceId) };
            body.ProviderInformation = new FreewayProviderInformationForBody { mBodyID = body.Tag };
            var payload = new Payload { Body = body };
            // The face and each edge below share this payload, so all of them point to the same
            // body.
            var face = new FreewayFace { Surface = new Plane(centre, normal), Payload = payload, ProviderInformation = new FreewayProviderInformationForFace { mFaceID = faceId } };
            body.Faces.Add(face);
            var edges = new List<TagIdType>();
            // The list is filled through the ref argument with the face's edge tags.
            FIBodyUtility.GetAllEdges(faceId, ref edges, false);
            foreach (TagIdType edgeId in edges)
                body.Edges.Add(new Line { Curve = FIBodyUtility.GetEdgeSegment(edgeId), Payload = payload, ProviderInformation = new FreewayProviderInformationForEdge { mEdgeID = edgeId } });
            mComponent.Bodies.Add(body);
            return face;
        }

        /// <summary>A circle the solid kernel makes (a wire body's edge), joined to the face as one of its edges.</summary>
        private unsafe void AddCircularEdge(Face face, Point3d center, double radius)
        {
            // A circle with normal z, registered in the document's tag database.
            TagIdType edgeId = FIBodyUtility.GetCurveTag(mDoc.FINameTagDatabase, new CircArc3d(center, Vector3d.kAxisZ, radius));
            FACE* nativeFace = (FACE*)FITagUtil.FIGetFaceFromTag(TagOf(face));
            EDGE* edge = (EDGE*)FITagUtil.FIGetEdgeFromTag(edgeId);
            // Each link is appended at the current count, then the count is incremented, on both
            // sides, so the face lists the edge and the edge lists the face. Pointers are stored
            // as long values.
            nativeFace->edges[nativeFace->edgeCount++] = (long)edge;
            edge->faces[edge->faceCount++] = (long)nativeFace;
        }

        /// <summary>
        /// A circle of radius 1 at (0, 0, 2) is joined to the reblend face, and the move handle
        /// must start at that circle's centre, not at the pick (1, 0, 1).
        /// </summary>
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
        public void MoveSnapsToTheCornerOfASinglePlanarFaceAndHandsThePickedFacesTheTypedTranslation()
        {
            // The 4 × 4 top centred at (2, 2, 1) spans x 0 to 4 and y 0 to 4 at z 1.
            Face top = AddSheet(FreewayBodyType.Extruded, new Point3d(2, 2, 1), Vector3d.kAxisZ, 4, 4);
            Face side = AddSheet(FreewayBodyType.Extruded, new Point3d(4, 2, 0.5), Vector3d.kAxisX, 4, 1);
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            // The pick (3.9, 0.2, 1) lies nearest the corner (4, 0, 1), where the handle must
            // snap.
            Pick(top, new Point3d(3.9, 0.2, 1));
            Assert.True(State<TransformationCommandState>(interactor).OriginalTransformation.getTranslation().isEqualTo(new Point3d(4, 0, 1)));
            Pick(side, new Point3d(4, 2, 0.5));
            // A z distance of 2 followed by Enter gives a final, non-preview request.
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.ZDistance").FireSpinnerValueUpdated(2.0);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FITweakFaceRequest>().Last();
            Assert.False(request.Preview);
            Assert.Equal(new[] { TagOf(top), TagOf(side) }, request.Faces.Select(f => f.FaceId));
            // The request holds both faces in pick order, and moves (1, 1, 1) by +2 in z to (1, 1,
            // 3).
            Assert.True((request.Transformation * new Point3d(1, 1, 1)).isEqualTo(new Point3d(1, 1, 3)));
        }
    }
}
