/*
 * Runs the revolve command from start to end against a wired application and document: the command
 * runs, a sketch face is picked as the profile and a work axis along y as the axis, and Enter
 * commits. It then checks that a preview request came first and exactly one final request follows,
 * holding the picked face, an axis parallel to y, a full turn and a solid result.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.FeatureCommands;
using Xunit;
using FreewayApplication = Autodesk.Catalyst.Freeway.Components.Application.Objects.Application;

namespace Tests.FeatureCommands
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, so they never share the command
    /// framework's event managers at the same time.
    /// </summary>
    [Collection("CommandFramework")]
    public class RevolveTests
    {
        [Fact]
        public void RevolveTurnsThePickedProfileAFullTurnAboutThePickedAxis()
        {
            var app = new FreewayApplication();
            // The document and the application point at each other, so the command can reach the
            // document from the application.
            var doc = new FreewayDocument { Application = app };
            app.ActiveDocument = doc;
            // The profile is a face whose payload belongs to a sketch body.
            var sketchBody = new FreewayBody { BodyType = FreewayBodyType.Sketch };
            var profile = new Face { Payload = new Payload { Body = sketchBody } };
            var axis = new WorkAxis(new FreewayComponent(), new Line3d(Point3d.kOrigin, Vector3d.kAxisY));

            var command = new RevolveCommand(app);
            command.Execute(doc);
            Pick(app, doc, profile);
            Pick(app, doc, axis);
            // Enter commits the command after both picks.
            app.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(app, null, new KeyEventArgs(Keys.Enter)));

            var requests = doc.ProcessedRequests.OfType<FIRevolveRequest>().ToList();
            // The first revolve request must be a preview, and exactly one request is final.
            Assert.True(requests.First().ForPreview);
            var request = requests.Single(r => !r.ForPreview);
            Assert.False(command.Interactor.IsInteracting);
            Assert.Same(profile, request.Profile.Object);
            Assert.True(request.Axis.direction.isParallelTo(Vector3d.kAxisY, Tol.defaultTol));
            // A full turn is 2π radians.
            Assert.Equal(2 * System.Math.PI, request.Angle, 9);
            Assert.True(request.Solid);
        }

        /// <summary>
        /// Wraps the entity in a selection and fires a select event against the document's
        /// selection set, the same way a user pick reaches the command.
        /// </summary>
        private static void Pick(Application app, Document doc, object entity)
        {
            var selection = new Selection(new PathedObject(entity));
            app.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(app, null, selection, doc.SelectionSet));
        }
    }
}
