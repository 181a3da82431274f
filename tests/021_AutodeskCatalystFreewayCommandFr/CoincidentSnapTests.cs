using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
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
        public DistanceCommand(Application application) : base(application) { }

        public override string UniqueIdentifier { get { return "DistanceCommand"; } }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new DistanceInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType() { }
    }

    internal class DistanceInteractor : FreewayCmdInteractor
    {
        public LinearDistanceValueState Distance;

        public DistanceInteractor(Application app, FreewayDocument doc, Command cmd) : base(app, doc, cmd) { }

        protected override void CreateCommandStates()
        {
            Distance = new LinearDistanceValueState(Application, this);
            AddCommandState(Distance);
        }

        protected override void OnPostCommandStatesActivation()
        {
            Distance.SetDataForModifier(new DataForModifier(Point3d.kOrigin, Vector3d.kAxisX) { mEnableInferencing = true });
        }

        protected override bool ValidateInputsForRequest(bool preview)
        {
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
            mApp.EventManager.SelectionEvents.NextPick = new ModelSelection(new DefaultSelectionContext(), face, new PickItem { PointWorld = new Point3d(30, 0, 0), PathedObjectFull = face });

            handle.OnDragBegin(DragTo(0));
            handle.OnDragMove(DragTo(33));
            Assert.Equal(30.0, interactor.Distance.Value, 9);

            handle.OnDragEnd(new DragEventEndContext(mApp, null, null, null, DragTo(33).MouseEventContext));
            Assert.Equal(30.0, interactor.Distance.Value, 9);

            // A cylinder whose axis lies straight behind the handle: the side under the cursor is taken.
            var behind = new Cylinder(2, new Point3d(-10, 0, 0), Vector3d.kAxisZ);
            handle.InteractiveEntitySnap_OnEntitySelected(new SnappedSelection(face, new PickItem { PointWorld = new Point3d(-9, 0, 0), PathedObjectFull = face },
                new Plane(Point3d.kOrigin, Vector3d.kAxisX), behind, SnappedSelection.eSnapReferenceType.None, SnappedSelection.eEntityType.CylindricalFace));
            Assert.Equal(-8.0, handle.DraggedDistance, 9);
        }

        [Fact]
        public void ARectangularPatternCountHandleDraggedBeforeItsCountFieldExistsTakesTheNearestCount()
        {
            var data = new RectangularPatternData(mDoc, null)
            {
                PatternType = RectangularPatternType.Extent,
                DirectionU = Vector3d.kAxisX,
                DirectionV = Vector3d.kAxisY,
                TotalDistanceU = 40,
                PatternPlane = new Plane(Point3d.kOrigin, Vector3d.kAxisX, Vector3d.kAxisY),
            };
            var handle = (FreewayModifierComponent)new RectangularPatternCountUModifier(mDoc, data).ModifierComponents[0];

            handle.OnDragBegin(DragTo(40));
            handle.OnDragMove(DragTo(10));
            Assert.Equal(5, data.CountU);
        }
    }
}
