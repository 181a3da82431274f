/*
 * Tests how linear distance handles behave when dragged and snapped: a handle landing on a
 * cylinder, a face snapped as a "To" termination that must outlast a suspend and resume, an arrow
 * that keeps its place when its leading reference changes, and a rectangular pattern count handle.
 * DistanceCommand and DistanceInteractor give a minimal command with one distance state anchored
 * at the origin along +X. Each test finds the modifier in the document's Modifiers and drives its
 * first component directly, using drag contexts built by DragTo. This half of the partial class
 * uses the mApp and mDoc that the other half creates fresh for each test.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Tests.CommandFramework
{
    /// <summary>A command whose interactor takes a distance along X from the origin through a drag handle.</summary>
    internal class DistanceCommand : FreewayCommand
    {
        /// <summary>
        /// Chooses between a plain distance state and a termination distance state; set once at
        /// construction.
        /// </summary>
        private readonly bool mTerminations;

        public DistanceCommand(Application application, bool terminations = false) : base(application)
        {
            mTerminations = terminations;
        }

        public override string UniqueIdentifier { get { return "DistanceCommand"; } }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // Passes the flag through, so the interactor builds the matching state kind.
            return new DistanceInteractor(Application, Application.ActiveDocument as FreewayDocument, this, mTerminations);
        }

        protected override void SetCommandType() { }
    }

    internal class DistanceInteractor : FreewayCmdInteractor
    {
        /// <summary>
        /// Public so tests can read the dragged value and cast it to the termination state.
        /// </summary>
        public LinearDistanceValueState Distance;
        private readonly bool mTerminations;

        public DistanceInteractor(Application app, FreewayDocument doc, Command cmd, bool terminations) : base(app, doc, cmd)
        {
            mTerminations = terminations;
        }

        protected override void CreateCommandStates()
        {
            // Both kinds are stored in the same LinearDistanceValueState field, so the tests treat
            // them alike unless they cast.
            Distance = mTerminations ? new TerminationDistanceValueState(Application, this) : new LinearDistanceValueState(Application, this);
            AddCommandState(Distance);
        }

        protected override void OnPostCommandStatesActivation()
        {
            // Anchors the distance at the origin along +X, so a dragged distance equals the x
            // coordinate where the handle lands, and turns inferencing on for the snap tests.
            Distance.SetDataForModifier(new DataForModifier(Point3d.kOrigin, Vector3d.kAxisX) { mEnableInferencing = true });
        }

        protected override bool ValidateInputsForRequest(bool preview)
        {
            // Always valid, so requests never block the states being tested.
            return true;
        }

        protected override void ExecuteRequest(bool preview, ref FreewayStatus stat)
        {
        }

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent)
        {
        }
    }

    public partial class CommandFrameworkTests
    {
        /// <summary>
        /// Builds a left-button drag at screen x with y fixed at 0; the window and view arguments
        /// are left null because these handles only read the mouse event.
        /// </summary>
        private DragEventContext DragTo(int x)
        {
            var mouse = new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.Left, 1, x, 0, 0));
            return new DragEventContext(mApp, null, null, null, mouse);
        }

        [Fact]
        public void ADraggedDistanceHandleSnapsToTheTangentOfTheCylinderUnderTheCursorAndIsReleasedThere()
        {
            var command = new DistanceCommand(mApp);
            command.Execute(mDoc);
            var interactor = (DistanceInteractor)command.Interactor;
            var handle = (LinearGrabHandle)mDoc.Modifiers.OfType<LinearDistanceModifier>().Single().ModifierComponents[0];
            var face = new PathedObject(new Face { Surface = new Cylinder(20, new Point3d(50, 0, 0), Vector3d.kAxisZ) });
            // The next pick reports a hit on the cylinder at (30,0,0), whatever the cursor
            // position.
            mApp.EventManager.SelectionEvents.NextPick = new ModelSelection(new DefaultSelectionContext(), face, new PickItem { PointWorld = new Point3d(30, 0, 0), PathedObjectFull = face });

            handle.OnDragBegin(DragTo(0));
            handle.OnDragMove(DragTo(33));
            // The cylinder has radius 20 and its axis at x=50, so its side nearest the origin is
            // at x=30; the handle snaps to that tangent distance of 30 rather than the cursor's
            // 33.
            Assert.Equal(30.0, interactor.Distance.Value, 9);

            handle.OnDragEnd(new DragEventEndContext(mApp, null, null, null, DragTo(33).MouseEventContext));
            // Releasing at the same cursor position keeps the snapped 30 rather than taking the
            // raw cursor value.
            Assert.Equal(30.0, interactor.Distance.Value, 9);

            // A cylinder whose axis lies straight behind the handle: the side under the cursor is taken.
            var behind = new Cylinder(2, new Point3d(-10, 0, 0), Vector3d.kAxisZ);
            handle.InteractiveEntitySnap_OnEntitySelected(new SnappedSelection(face, new PickItem { PointWorld = new Point3d(-9, 0, 0), PathedObjectFull = face },
                new Plane(Point3d.kOrigin, Vector3d.kAxisX), behind, SnappedSelection.eSnapReferenceType.None, SnappedSelection.eEntityType.CylindricalFace));
            // The cylinder has radius 2 at x=-10, so its sides are at -12 and -8; the pick at -9
            // is nearer -8, which becomes the distance.
            Assert.Equal(-8.0, handle.DraggedDistance, 9);
        }

        [Fact]
        public void AFaceSnappedByAToTerminationStaysSatisfiedAcrossASuspendAndResume()
        {
            var command = new DistanceCommand(mApp, terminations: true);
            command.Execute(mDoc);
            var interactor = (DistanceInteractor)command.Interactor;
            var state = (TerminationDistanceValueState)interactor.Distance;
            // "To" makes the state take a face as its end rather than a plain distance.
            state.TerminationType = TerminationType.To;
            var handle = (LinearGrabHandle)mDoc.Modifiers.OfType<TerminationsModifier>().Single().ModifierComponents[0];
            // A plane through (30,0,0) facing +X, so it crosses the handle's axis 30 units out.
            var face = new PathedObject(new Face { Surface = new Plane(new Point3d(30, 0, 0), Vector3d.kAxisX) });
            handle.InteractiveEntitySnap_OnEntitySelected(new SnappedSelection(face, new PickItem { PointWorld = new Point3d(30, 0, 0), PathedObjectFull = face },
                new Plane(Point3d.kOrigin, Vector3d.kAxisX), new Point3d(30, 0, 0), SnappedSelection.eSnapReferenceType.None, SnappedSelection.eEntityType.PlanarFace));
            Assert.True(state.Satisfied);

            // Suspending and resuming the interactor must not drop the snapped face or its
            // satisfied status.
            interactor.OnSuspend();
            interactor.OnResume();
            Assert.True(state.Satisfied);
            Assert.True(state.Contains(face));
        }

        /// <summary>
        /// Runs once for each state kind, since both must place the arrow the same way.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnArrowTurnedToBaseLeadingHoldsItsPlaceOnLaterUpdates(bool terminations)
        {
            var command = new DistanceCommand(mApp, terminations);
            command.Execute(mDoc);
            var state = ((DistanceInteractor)command.Interactor).Distance;
            var modifier = mDoc.Modifiers.OfType<LinearDistanceModifier>().Single();
            var handle = (LinearGrabHandle)modifier.ModifierComponents[0];
            // Gives the sheet a fresh graphics group before the handle's visualization is added.
            mDoc.Sheet3D.GraphicsCache = new Group(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance);
            modifier.AddVisualization();

            // The first update draws with tip leading; the second switches to base leading with
            // the same distance of 100.
            state.SetDataForModifier(new DataForModifier(Point3d.kOrigin, Vector3d.kAxisX) { mDistance = 100, mLeadingReference = DataForModifier.LeadingReference.TipLeading });
            modifier.UpdateGraphics();
            state.SetDataForModifier(new DataForModifier(Point3d.kOrigin, Vector3d.kAxisX) { mDistance = 100, mLeadingReference = DataForModifier.LeadingReference.BaseLeading });
            // The arrow position is taken right after the switch, and the next UpdateGraphics must
            // leave it unchanged within tolerance.
            Point3d placed = ArrowTranslation(handle);
            modifier.UpdateGraphics();
            Assert.True(ArrowTranslation(handle).isEqualTo(placed, Tol.defaultTol));
        }

        private static Point3d ArrowTranslation(LinearGrabHandle handle)
        {
            // Looks for a node named "arrow" first and falls back to the node keyed by the
            // handle's identifier.
            Node arrow = handle.GetNodeForUpdate("arrow") ?? handle.GetNodeForUpdate(handle.UniqueIdentifier);
            return arrow.Attributes.Find<TransformAttribute>().Matrix.getTranslation();
        }

        [Fact]
        public void ARectangularPatternCountHandleDraggedBeforeItsCountFieldExistsTakesTheNearestCount()
        {
            // An extent pattern spanning 40 along X in the XY plane, with no count field yet
            // created.
            var data = new RectangularPatternData(mDoc, null)
            {
                PatternType = RectangularPatternType.Extent,
                DirectionU = Vector3d.kAxisX,
                DirectionV = Vector3d.kAxisY,
                TotalDistanceU = 40,
                PatternPlane = new Plane(Point3d.kOrigin, Vector3d.kAxisX, Vector3d.kAxisY),
            };
            var handle = (FreewayModifierComponent)new RectangularPatternCountUModifier(mDoc, data).ModifierComponents[0];

            // Dragging from 40 back to 10 should settle on the nearest count, 5, even though no
            // count field exists yet.
            handle.OnDragBegin(DragTo(40));
            handle.OnDragMove(DragTo(10));
            Assert.Equal(5, data.CountU);
        }
    }
}
