using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Xunit;
using FreewayApplication = Autodesk.Catalyst.Freeway.Components.Application.Objects.Application;

namespace Tests.BodyModificationCommands
{
    [Collection("CommandFramework")]
    public class Smoke
    {
        [Theory]
        [InlineData("BooleanCommand")]
        [InlineData("DraftFaceCommand")]
        [InlineData("EnclosureCommand")]
        [InlineData("EditEdgeCommand")]
        [InlineData("EdgeEvaluationCommand")]
        [InlineData("FormSymmetryCommand")]
        [InlineData("InsertEdgeCommand")]
        [InlineData("MoveCommand")]
        [InlineData("PlanarizeCommand")]
        [InlineData("ScaleCommand")]
        [InlineData("MaterialCommand")]
        public void Begins(string id)
        {
            var app = new FreewayApplication();
            var doc = new FreewayDocument { Application = app };
            doc.DefaultWindow = new ModelWindow();
            doc.RootComponent = new FreewayComponent();
            doc.Sheet3D.Freeway3DCreationContext.ActiveComponent = doc.RootComponent;
            app.ActiveDocument = doc;
            Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance = app;
            doc.ActiveComponent = doc.RootComponent;
            doc.Sheet3D.Scene = new Autodesk.Catalyst.Components.Display.Scene.Scene { TopNode = new Autodesk.Catalyst.Components.Display.Scene.Group(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance), View = new Autodesk.Catalyst.Components.Display.Scene.View() };
            app.EventManager.Add(new Autodesk.Catalyst.Components.Model.Events.CameraEvents(app));
            IPlugIn plugIn = new FreewayBodyModificationCommandsPlugIn();
            plugIn.OnActivate(app);
            plugIn.OnCreateCommands();
            var command = (FreewayCommand)app.CommandManager.Commands[id];
            command.Execute(doc);
            Assert.True(command.Interactor.IsInteracting);
            app.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(app, null, new KeyEventArgs(Keys.Escape)));
        }
    }
}
