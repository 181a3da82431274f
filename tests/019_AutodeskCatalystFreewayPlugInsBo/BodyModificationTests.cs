using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using View = Autodesk.Catalyst.Components.Display.Scene.View;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;
using FreewayApplication = Autodesk.Catalyst.Freeway.Components.Application.Objects.Application;

namespace Tests.BodyModificationCommands
{
    [Collection("CommandFramework")]
    public class BodyModificationTests
    {
        private readonly FreewayApplication mApp = new FreewayApplication();
        private readonly FreewayDocument mDoc = new FreewayDocument();
        private readonly FreewayComponent mComponent = new FreewayComponent();

        public BodyModificationTests()
        {
            mDoc.Application = mApp;
            mDoc.DefaultWindow = new ModelWindow();
            mDoc.MDIChild = new MDIChild();
            mDoc.RootComponent = mComponent;
            mDoc.Sheet3D.Freeway3DCreationContext.ActiveComponent = mComponent;
            mDoc.ActiveComponent = mComponent;
            mDoc.Sheet3D.Scene = new Scene { TopNode = new Group(GlobalStorageProvider.Instance), View = new View() };
            mDoc.Sheet3D.ActiveCamera = new Camera { Direction = -Vector3d.kAxisZ, Up = Vector3d.kAxisY };
            mDoc.Sheet3D.GraphicsFactory = new ModelSheetGraphicsFactory();
            mDoc.Sheet3D.Model = new Model { ComponentDefinition = mComponent, ComponentInstance = new ComponentInstance { Child = mComponent } };
            mApp.ActiveDocument = mDoc;
            mApp.EventManager.Add(new CameraEvents(mApp));
            Application.ApplicationInstance = mApp;
            IPlugIn plugIn = new FreewayBodyModificationCommandsPlugIn();
            plugIn.OnActivate(mApp);
            plugIn.OnCreateCommands();
        }

        private FreewayBody AddBody(uint tag, FreewayBodyType type)
        {
            var body = new FreewayBody { BodyType = type, Tag = new TagIdType(tag), Owner = mComponent };
            body.ProviderInformation = new FreewayProviderInformationForBody { mBodyID = body.Tag };
            mComponent.Bodies.Add(body);
            return body;
        }

        private Edge AddEdge(FreewayBody body, uint tag)
        {
            var edge = new Edge { Payload = new Payload { Body = body }, ProviderInformation = new FreewayProviderInformationForEdge { mEdgeID = new TagIdType(tag) } };
            body.Edges.Add(edge);
            return edge;
        }

        private FreewayCmdInteractor Run(string commandId)
        {
            var command = (FreewayCommand)mApp.CommandManager.Commands[commandId];
            command.Execute(mDoc);
            return command.Interactor;
        }

        /// <summary>The interactor's command state of the identifier, as the ribbon reaches it.</summary>
        private static T State<T>(FreewayCmdInteractor interactor, string identifier) where T : FreewayCommandState
        {
            var find = typeof(FreewayCmdInteractor).GetMethod("GetCommandState", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
            return (T)find.Invoke(interactor, new object[] { identifier });
        }

        private void Pick(object entity, Point3d at)
        {
            var path = new PathedObject(entity);
            var selection = new ModelSelection(new DefaultSelectionContext(), path, new PickItem { PointWorld = at, PathedObjectFull = path });
            mApp.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(mApp, null, selection, mDoc.SelectionSet));
        }

        /// <summary>A value typed in the state's ribbon spinner.</summary>
        private void Type(RealValueState state, double value)
        {
            state.FreewayRibbonControlSpinner_OnSpinnerValueUpdated(new FreewayRibbonControlSpinner("value", mApp, UnitType.Default) { Value = value });
        }

        private void Press(Keys key)
        {
            mApp.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(mApp, null, new KeyEventArgs(key)));
        }

        [Fact]
        public void BooleanCutsTheTargetWithTheToolsAndDeletesTheTools()
        {
            FreewayBody target = AddBody(1, FreewayBodyType.Extruded);
            FreewayBody tool = AddBody(2, FreewayBodyType.Extruded);
            FreewayCmdInteractor interactor = Run(Commands.BooleanCommand);
            Pick(target, new Point3d(1, 0, 0));
            Pick(tool, new Point3d(2, 0, 0));
            State<OptionsCommandState>(interactor, "Options").SelectedOption = "Cut";
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIBooleanModificationRequest>().Single();
            Assert.Same(target, request.TargetBody);
            Assert.Same(tool, request.ToolBodies.Single().Body);
            Assert.Equal(1, request.BooleanOption);
        }
    
        [Fact]
        public void ScaleScalesTheSelectedBodyAboutTheReferencePoint()
        {
            FreewayBody body = AddBody(1, FreewayBodyType.Extruded);
            body.Solid = true;
            var axis = new FreewayWorkAxis(mComponent, new Line3d(new Point3d(1, 0, 0), Vector3d.kAxisZ));
            FreewayCmdInteractor interactor = Run(Commands.ScaleCommand);
            Pick(body, new Point3d(2, 0, 0));
            State<SelectionCommandState>(interactor, "Scale Reference Point State").ActivateSlot();
            Pick(axis, new Point3d(1, 0, 0));
            Type(State<RealValueState>(interactor, "Scale Factor State"), 2.0);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIMoveBodyRequest>().Last();
            Assert.False(request.Preview);
            Assert.Same(body, request.MovedBodies.Single());
            Assert.Equal(new Point3d(3, 0, 0), request.Transformation * new Point3d(2, 0, 0));
            Assert.Equal(new Point3d(1, 0, 0), request.Transformation * new Point3d(1, 0, 0));
        }
    
        [Fact]
        public void MaterialIsOfferedForBodiesAndGivesTheSelectedInstancesTheTypedMaterial()
        {
            var instance = new ComponentInstance { Child = new FreewayComponent() };
            var query = new CtxMenuCmdQuery(new List<PathedObject> { new PathedObject(instance) });
            CtxMenuManager.FireCtxMenuCmdQuery(query);
            Assert.Contains(query.Interests, i => i.CommandIdentifier == Commands.MaterialCommand);
            query = new CtxMenuCmdQuery(new List<PathedObject> { new PathedObject(new Face()) });
            CtxMenuManager.FireCtxMenuCmdQuery(query);
            Assert.DoesNotContain(query.Interests, i => i.CommandIdentifier == Commands.MaterialCommand);

            FreewayCmdInteractor interactor = Run(Commands.MaterialCommand);
            Pick(instance, Point3d.kOrigin);
            var name = State<StringValueCommandState>(interactor, "MaterialNameState");
            name.CreateRibbonUIRepresentation(new ControlDefinitions(), new RibbonPage());
            name.RibbonTextBox.Text = "Glass";
            Press(Keys.Enter);

            Assert.Equal("Glass", instance.ProteinMaterial.AssetDefinitionName);
            Assert.IsType<FreewayApplyProteinMaterialTransaction>(mApp.TransactionManager.Committed.Last());
        }
    
        [Fact]
        public void EdgeEvaluationStartsFromTheSavedCombAndKeepsTheRoundedDensityAndTheScaleSet()
        {
            var settings = new BodyModificationSettings { Density = 9, Scale = 4.0 };
            mApp.Settings[BodyModificationSettings.UniqueId] = settings;
            FreewayCmdInteractor interactor = Run(Commands.EdgeEvaluationCommand);
            var density = State<SimpleRealValueState>(interactor, "CombDensity");
            Assert.Equal(9.0, density.Value);

            Type(density, 7.6);
            Type(State<SimpleRealValueState>(interactor, "CombScale"), 2.5);
            Assert.Equal(8.0, density.Value);
            Press(Keys.Enter);

            Assert.Equal(8, settings.Density);
            Assert.Equal(2.5, settings.Scale);
        }
    
        [Fact]
        public void PlanarizeFlattensThePickedEdgeParallelToThePickedPlane()
        {
            FreewayBody body = AddBody(1, FreewayBodyType.Alias);
            Edge edge = AddEdge(body, 11);
            var plane = new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(0, 0, 5), Vector3d.kAxisZ));
            Run(Commands.PlanarizeCommand);
            Pick(edge, Point3d.kOrigin);
            Pick(plane, new Point3d(0, 0, 5));
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIPlanarizeRequest>().Last();
            Assert.Equal(new TagIdType(11), request.EditEdge);
            Assert.False(request.FitPlane);
            Assert.True(request.PlaneNormal.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol));
            Assert.Equal(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_FINISH_GESTURE, request.ActionType);
        }
    
        [Fact]
        public void FormSymmetryTakesThePickedPlaneAsTheMirrorPlaneOfTheBody()
        {
            FreewayBody body = AddBody(1, FreewayBodyType.Alias);
            var plane = new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(2, 0, 0), Vector3d.kAxisX));
            Run(Commands.FormSymmetryCommand);
            Pick(plane, new Point3d(2, 0, 0));

            var request = mDoc.ProcessedRequests.OfType<FIFormSymmetryRequest>().Last();
            var data = Assert.IsType<FISetPlaneData>(request.ProcessedData.Single());
            Assert.Equal(2.0, data.mOrigin.x, 9);
            Assert.True(data.mNormal.isParallelTo(Vector3d.kAxisX, Tol.defaultTol));
            Assert.True(request.HasMirrorPlane());
        }
    }
}
