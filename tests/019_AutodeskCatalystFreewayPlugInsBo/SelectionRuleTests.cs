/*
 * Checks the commands' selection rules by picking valid and invalid objects into their slots and
 * asserting on both the slot's selection set and the request committed by Enter. The two Deselect
 * helpers fire an unselect event for a path, so the tests can check that a command drops a face
 * the user deselects; one test also fires an empty-selection event. Refused objects must be
 * missing from the slots and from the request fields built from them.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;

namespace Tests.BodyModificationCommands
{
    /// <summary>The commands' own selection rules, asked by their selection states before a pick is taken.</summary>
    public partial class BodyModificationTests
    {
        private void Deselect(object entity)
        {
            // A single object is wrapped as a one-element path.
            Deselect(new PathedObject(entity));
        }

        private void Deselect(PathedObject path)
        {
            // The pick point is the origin, and the full path is the same path that is unselected.
            var selection = new ModelSelection(new DefaultSelectionContext(), path, new PickItem { PointWorld = Point3d.kOrigin, PathedObjectFull = path });
            // The event is fired against the document's selection set.
            mApp.EventManager.SelectionEvents.FireUnSelect(new SelectionEventContext(mApp, null, selection, mDoc.SelectionSet));
        }

        [Fact]
        public void BooleanRefusesTheTargetBodyAsATool()
        {
            FreewayBody target = AddBody(FreewayBodyType.Extruded);
            FreewayBody tool = AddBody(FreewayBodyType.Extruded);
            ComponentInstance top = mDoc.Sheet3D.Model.ComponentInstance;
            // A second instance with its own empty component; pairing it with target gives a
            // second path to the same body.
            var placed = new ComponentInstance { Child = new FreewayComponent() };
            // An assembly with a body of its own ahead of a further occurrence of the target's component.
            var holder = new ComponentInstance { Child = new FreewayComponent() };
            holder.Child.Bodies.Add(new FreewayBody { BodyType = FreewayBodyType.Extruded });
            holder.Child.ReferencedComponentInstances.Add(new ComponentInstance { Child = mComponent });
            FreewayCmdInteractor interactor = Run(Commands.BooleanCommand);
            Pick(new PathedObject(top, target), Point3d.kOrigin);
            Pick(new PathedObject(placed, target), Point3d.kOrigin);
            Pick(new PathedObject(holder), Point3d.kOrigin);
            Pick(new PathedObject(top, tool), Point3d.kOrigin);
            Press(Keys.Enter);

            // Neither the target, reached through either instance, nor the holder assembly may be
            // in the tool slot, since both are compared by reference.
            Assert.DoesNotContain(State<SelectionCommandState>(interactor, "Tool").GetSelectionSet(), p => p.Object == target || p.Object == holder);
            var request = mDoc.ProcessedRequests.OfType<FIBooleanModificationRequest>().Single();
            Assert.Same(target, request.TargetBody);
            // Only the real tool reaches the request, with the target kept as the target body.
            Assert.Equal(new[] { tool }, request.ToolBodies.Select(t => t.Body));
        }

        /// <summary>
        /// The surface body is refused as a tool, and only the solid body becomes the enclosure
        /// request's one tool.
        /// </summary>
        [Fact]
        public void EnclosureRefusesASurfaceBodyAsATool()
        {
            FreewayBody sheet = AddBody(FreewayBodyType.SurfaceBody);
            FreewayBody tool = AddBody(FreewayBodyType.eBodyTypeSolid);
            FreewayCmdInteractor interactor = Run(Commands.EnclosureCommand);
            Pick(sheet, Point3d.kOrigin);
            Pick(tool, Point3d.kOrigin);
            Press(Keys.Enter);

            Assert.DoesNotContain(State<SelectionCommandState>(interactor, "IDS_TOOL_SEL_CMDSTATE").GetSelectionSet(), p => p.Object == sheet);
            Assert.Equal(new object[] { tool }, mDoc.ProcessedRequests.OfType<FIEnclosureRequest>().Single().Tools.Select(t => t.Object));
        }

        /// <summary>
        /// The neutral plane has normal z, so top, which is also normal to z, is refused; side and
        /// front are taken, front is then deselected, and both the slot and the request keep only
        /// side.
        /// </summary>
        [Fact]
        public void DraftRefusesAFaceParallelToTheNeutralPlaneAndLetsGoOfADeselectedFace()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face top = AddPlanarFace(body, new Point3d(0, 0, 1), Vector3d.kAxisZ);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            Face front = AddPlanarFace(body, new Point3d(0, -2, 0), -Vector3d.kAxisY);
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)), Point3d.kOrigin);
            Pick(top, new Point3d(0, 0, 1));
            Pick(side, new Point3d(2, 0, 0.5));
            Pick(front, new Point3d(0, -2, 0.5));
            Deselect(front);
            Type(State<AngularValueCommandState>(interactor, "DraftAngleCmdState"), 0.1);
            Press(Keys.Enter);

            Assert.Equal(new object[] { side }, State<SelectionCommandState>(interactor, "DraftFacesSelCmdState").GetSelectionSet().Select(p => p.Object));
            Assert.Equal(new[] { TagOf(side) }, mDoc.ProcessedRequests.OfType<FIDraftFaceRequest>().Last().FacesToBeDrafted.Keys);
        }

        /// <summary>
        /// The tangent button is clicked before any pick, and a deselected face must still be
        /// dropped.
        /// </summary>
        [Fact]
        public void DraftWithTangentPropagationOffLetsGoOfADeselectedFace()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            Face front = AddPlanarFace(body, new Point3d(0, -2, 0), -Vector3d.kAxisY);
            // The plug-in's control context is added before the command runs, and the ribbon
            // lookup follows it.
            mApp.ControlManager.ControlContexts.Add(new ControlContext("FreewayBodyModificationCommandsPlugIn"));
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            RibbonControl<RibbonControlButton>(".TangentButton").Click();
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)), Point3d.kOrigin);
            Pick(side, new Point3d(2, 0, 0.5));
            Pick(front, new Point3d(0, -2, 0.5));
            Deselect(front);
            Type(State<AngularValueCommandState>(interactor, "DraftAngleCmdState"), 0.1);
            Press(Keys.Enter);

            Assert.Equal(new[] { TagOf(side) }, mDoc.ProcessedRequests.OfType<FIDraftFaceRequest>().Last().FacesToBeDrafted.Keys);
        }

        /// <summary>
        /// After front is deselected, the empty event clears the rest; front is then picked again,
        /// so only front may reach the request and side must be gone.
        /// </summary>
        [Fact]
        public void DraftKeepsNoFaceOfAnEmptiedSelection()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            Face front = AddPlanarFace(body, new Point3d(0, -2, 0), -Vector3d.kAxisY);
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)), Point3d.kOrigin);
            Pick(side, new Point3d(2, 0, 0.5));
            Pick(front, new Point3d(0, -2, 0.5));
            Deselect(front);
            mApp.EventManager.SelectionEvents.FireEmpty(new SelectionEventContext(mApp, null, null, mDoc.SelectionSet));
            Pick(front, new Point3d(0, -2, 0.5));
            Type(State<AngularValueCommandState>(interactor, "DraftAngleCmdState"), 0.1);
            Press(Keys.Enter);

            Assert.Equal(new[] { TagOf(front) }, mDoc.ProcessedRequests.OfType<FIDraftFaceRequest>().Last().FacesToBeDrafted.Keys);
        }

        /// <summary>
        /// Uses the same straight line and arch as the straighten test; only the curved arch may
        /// enter the edge slot.
        /// </summary>
        [Fact]
        public void EdgeEvaluationTakesACurvedFreeformEdgeButRefusesAStraightOne()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge straight = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 5, 0), new Point3d(20, 5, 0)));
            Edge arch = AddFreeformEdge(body, Arch());
            FreewayCmdInteractor interactor = Run(Commands.EdgeEvaluationCommand);
            Pick(straight, new Point3d(10, 5, 0));
            Pick(arch, new Point3d(10, 0, 5));

            Assert.Equal(new object[] { arch }, State<SelectionCommandState>(interactor, "EdgeSelCmdState").GetSelectionSet().Select(p => p.Object));
        }

        /// <summary>
        /// The picks run in order: body path, bare instance, neutral plane, side face, and a second
        /// work plane. The neutral slot must hold only the plane, and the faces slot only side.
        /// </summary>
        [Fact]
        public void DraftRefusesABodyOrAnInstanceAsTheNeutralPlaneAndAWorkPlaneAmongTheFaces()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            var neutral = new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ));
            ComponentInstance top = mDoc.Sheet3D.Model.ComponentInstance;
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            Pick(new PathedObject(top, body), Point3d.kOrigin);
            Pick(new PathedObject(top), Point3d.kOrigin);
            Pick(neutral, Point3d.kOrigin);
            Pick(side, new Point3d(2, 0, 0.5));
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(2, 0, 0), Vector3d.kAxisY)), new Point3d(2, 0, 0));

            Assert.Equal(new object[] { neutral }, State<SelectionCommandState>(interactor, "NeutralPlaneSelCmdState").GetSelectionSet().Select(p => p.Object));
            Assert.Equal(new object[] { side }, State<SelectionCommandState>(interactor, "DraftFacesSelCmdState").GetSelectionSet().Select(p => p.Object));
        }

        [Fact]
        public void MoveOfAnEdgeUndoneAndRedoneByTheTransactionManagerRebuildsTheEdgeRequest()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddLine(body, Point3d.kOrigin, new Point3d(4, 0, 0), false);
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            Pick(edge, new Point3d(1, 0, 0));
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.XDistance").FireSpinnerValueUpdated(3.0);
            // The request object is kept across undo and redo, so the assertions below read how
            // that same object changes.
            var request = mDoc.ProcessedRequests.OfType<FITweakEdgeRequest>().Last();
            FIRequestEdge moved = request.Edges.Single();
            Assert.False(request.Transformation.isIdentity());

            // Undo resets the transformation to identity and replaces the request edge with a new
            // object that has the same edge id.
            mApp.TransactionManager.Undo();
            Assert.True(request.Transformation.isIdentity());
            Assert.NotSame(moved, request.Edges.Single());
            Assert.Equal(moved.EdgeId, request.Edges.Single().EdgeId);
            FIRequestEdge undone = request.Edges.Single();
            // Redo replaces the request edge again.
            mApp.TransactionManager.Redo();
            Assert.NotSame(undone, request.Edges.Single());
        }
    }
}
