/*
 * Covers two paths through the form-symmetry command. In the first, the body slot is activated,
 * the second of two bodies is picked, then a work plane through (2, 0, 0) with normal x, and the
 * request must edit that body and carry exactly one set-plane data item. In the second, Escape is
 * pressed right after the start; the command must stop interacting, and the transaction manager's
 * last call must be UndoAndDiscard.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;

namespace Tests.BodyModificationCommands
{
    public partial class BodyModificationTests
    {
        [Fact]
        public void FormSymmetryEditsTheBodyPickedInTheBodyState()
        {
            AddBody(FreewayBodyType.Alias);
            FreewayBody second = AddBody(FreewayBodyType.Alias);
            var plane = new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(2, 0, 0), Vector3d.kAxisX));
            FreewayCmdInteractor interactor = Run(Commands.FormSymmetryCommand);
            // The body slot is activated before the picks, so the body pick lands in it and the
            // plane pick follows.
            State<SelectionCommandState>(interactor, "SelectBodySymmetryCmdState").ActivateSlot();
            Pick(second, Point3d.kOrigin);
            Pick(plane, new Point3d(2, 0, 0));

            var request = mDoc.ProcessedRequests.OfType<FIFormSymmetryRequest>().Last();
            Assert.Same(second, request.EditBody);
            Assert.IsType<FISetPlaneData>(request.ProcessedData.Single());
        }

        [Fact]
        public void EscCancelsTheRunningFormSymmetryCommand()
        {
            AddBody(FreewayBodyType.Alias);
            FreewayCmdInteractor interactor = Run(Commands.FormSymmetryCommand);
            Press(Keys.Escape);

            Assert.False(interactor.IsInteracting);
            Assert.Equal("UndoAndDiscard", mApp.TransactionManager.Calls.Last());
        }
    }
}
