/*
 * Runs the body modification commands of a plug-in end to end against an in-memory application and
 * document built around one root component. The constructor wires the application, document,
 * window, scene, camera and model together, then activates the plug-in and has it create its
 * commands. Helpers build bodies, faces and edges by allocating zeroed native kernel structs and
 * registering them under tags, so the commands can find geometry by tag. Each test runs a command
 * by identifier and drives it through simulated picks, typed ribbon values and key presses. It
 * then checks the requests the document recorded as processed, or the interactor's private command
 * states, which it reaches by reflection.
 */
extern alias BodyUtil;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.ComponentRequests;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Xunit;
using BODY = BodyUtil::BODY;
using EDGE = BodyUtil::EDGE;
using FACE = BodyUtil::FACE;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using View = Autodesk.Catalyst.Components.Display.Scene.View;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;
using FreewayApplication = Autodesk.Catalyst.Freeway.Components.Application.Objects.Application;

namespace Tests.BodyModificationCommands
{
    [Collection("CommandFramework")]
    public partial class BodyModificationTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// application, document and root component, which the constructor links together.
        /// </summary>
        private readonly FreewayApplication mApp = new FreewayApplication();
        private readonly FreewayDocument mDoc = new FreewayDocument();
        private readonly FreewayComponent mComponent = new FreewayComponent();

        /// <summary>
        /// Order matters in places: the window is sized before the scene copies its size, and the
        /// plug-in is activated only once the application has its active document.
        /// </summary>
        public BodyModificationTests()
        {
            mDoc.Application = mApp;
            mDoc.MDIChild = new MDIChild();
            mDoc.DefaultWindow = new ModelWindow { MDIChild = mDoc.MDIChild };
            // Must come before the scene is built, because the view's dimensions are read from
            // this window's size a few lines below.
            mDoc.DefaultWindow.Resize(new System.Drawing.Size(800, 600));
            mDoc.RootComponent = mComponent;
            // The root component is the active component both for 3D creation and for the
            // document, so helpers that add to mComponent add to what the commands see as active.
            mDoc.Sheet3D.Freeway3DCreationContext.ActiveComponent = mComponent;
            mDoc.ActiveComponent = mComponent;
            mDoc.Sheet3D.Scene = new Scene { TopNode = new Group(GlobalStorageProvider.Instance), View = new View { Dimensions = mDoc.DefaultWindow.Size } };
            // The camera looks down the negative Z axis with Y up, attached to the same default
            // window.
            mDoc.Sheet3D.ActiveCamera = new Camera { Direction = -Vector3d.kAxisZ, Up = Vector3d.kAxisY, Window = mDoc.DefaultWindow };
            mDoc.Sheet3D.GraphicsFactory = new ModelSheetGraphicsFactory();
            // Both the model's definition and its top instance point at the root component; tests
            // use this ComponentInstance as the root of pick paths.
            mDoc.Sheet3D.Model = new Model { ComponentDefinition = mComponent, ComponentInstance = new ComponentInstance { Child = mComponent } };
            mApp.ActiveDocument = mDoc;
            mApp.EventManager.Add(new CameraEvents(mApp));
            // This static is shared by every test, which is one reason the class sits in the
            // CommandFramework collection: xUnit does not run tests in the same collection in
            // parallel.
            Application.ApplicationInstance = mApp;
            IPlugIn plugIn = new FreewayBodyModificationCommandsPlugIn();
            // The plug-in is activated against the application and then asked to create its
            // commands; Run later looks them up by identifier in the application's CommandManager.
            plugIn.OnActivate(mApp);
            plugIn.OnCreateCommands();
        }

        /// <summary>
        /// Registers a native BODY under a new body tag and adds a body of the given type to the
        /// root component, which owns it. The provider information repeats the same tag, so the
        /// body can be found from the managed side or by its tag.
        /// </summary>
        private unsafe FreewayBody AddBody(FreewayBodyType type)
        {
            // AllocHGlobal does not initialise memory, so the struct is zeroed next and every flag
            // and count starts false or zero.
            BODY* native = (BODY*)Marshal.AllocHGlobal(sizeof(BODY));
            *native = default(BODY);
            var body = new FreewayBody { BodyType = type, Tag = FITagUtil.Register(TagEntityKind.Body, native), Owner = mComponent };
            // Set after the initializer because body.Tag exists only once the object has been
            // built.
            body.ProviderInformation = new FreewayProviderInformationForBody { mBodyID = body.Tag };
            mComponent.Bodies.Add(body);
            return body;
        }

        /// <summary>A planar face of the body, known to the solid kernel by its tag.</summary>
        private unsafe Face AddPlanarFace(FreewayBody body, Point3d root, Vector3d normal)
        {
            // Zeroed like the body, so the face starts with no edges and only the fields set
            // below.
            FACE* native = (FACE*)Marshal.AllocHGlobal(sizeof(FACE));
            *native = default(FACE);
            native->plane = true;
            // Root and normal are copied component by component into the native struct.
            native->root.x = root.x; native->root.y = root.y; native->root.z = root.z;
            native->normal.x = normal.x; native->normal.y = normal.y; native->normal.z = normal.z;
            // The payload links the face back to its body; the face's tag is kept only in the
            // provider information, which TagOf reads.
            var face = new FreewayFace { Payload = new Payload { Body = body } };
            face.ProviderInformation = new FreewayProviderInformationForFace { mFaceID = FITagUtil.Register(TagEntityKind.Face, native) };
            body.Faces.Add(face);
            return face;
        }

        /// <summary>A reblend fillet face of the body, a cylinder of the radius about the Z axis, known to the solid kernel by its tag.</summary>
        private unsafe Face AddReblendFace(FreewayBody body, double radius)
        {
            // Reuses AddPlanarFace to allocate, register and attach the face, then rewrites its
            // native flags. The root stays at the origin, so with radius 1.0 the surface is the
            // cylinder x² + y² = 1 about Z.
            Face face = AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisZ);
            FACE* native = (FACE*)FITagUtil.FIGetFaceFromTag(TagOf(face));
            // The plane flag is cleared so the face reads as a curved reblend face rather than a
            // planar one.
            native->plane = false;
            native->reblend = true;
            native->cylinder = true;
            native->axis.z = 1;
            native->radius = radius;
            return face;
        }

        /// <summary>A straight edge of the body between the faces, known to the solid kernel by its tag.</summary>
        private unsafe Edge AddLine(FreewayBody body, Point3d start, Point3d end, bool tangent, params Face[] faces)
        {
            // Zeroed so faceCount starts at 0 and the face loop below fills the faces array from
            // index 0.
            EDGE* native = (EDGE*)Marshal.AllocHGlobal(sizeof(EDGE));
            *native = default(EDGE);
            native->start.x = start.x; native->start.y = start.y; native->start.z = start.z;
            native->end.x = end.x; native->end.y = end.y; native->end.z = end.z;
            // The tangent flag is what the draft tests use to decide whether faces across this
            // edge are chained.
            native->tangent = tangent;
            // Each face is linked both ways: the edge records the face pointer and the face
            // records the edge pointer, each advancing its own count. Passing no faces leaves a
            // free edge with faceCount 0, as the edit-edge tests do.
            foreach (Face face in faces)
            {
                // The native face is found through its registered tag rather than kept as a
                // pointer, so faces from both face helpers resolve the same way.
                FACE* nativeFace = (FACE*)FITagUtil.FIGetFaceFromTag(((FreewayProviderInformationForFace)face.ProviderInformation).mFaceID);
                native->faces[native->faceCount++] = (long)nativeFace;
                nativeFace->edges[nativeFace->edgeCount++] = (long)native;
            }
            // The managed curve uses the same endpoints as the native edge, so pick projections
            // and kernel data agree.
            var edge = new Line { Curve = new LineSeg3d(start, end), Payload = new Payload { Body = body } };
            edge.ProviderInformation = new FreewayProviderInformationForEdge { mEdgeID = FITagUtil.Register(TagEntityKind.Edge, native) };
            body.Edges.Add(edge);
            return edge;
        }

        private static TagIdType TagOf(Face face)
        {
            // Throws InvalidCastException if the face's provider information is not the face kind
            // set by the helpers.
            return ((FreewayProviderInformationForFace)face.ProviderInformation).mFaceID;
        }

        private FreewayCmdInteractor Run(string commandId)
        {
            // Throws InvalidCastException if the registered command is not a FreewayCommand. The
            // interactor returned is the one Execute set up on that command.
            var command = (FreewayCommand)mApp.CommandManager.Commands[commandId];
            command.Execute(mDoc);
            return command.Interactor;
        }

        /// <summary>The interactor's command state of the identifier, as the ribbon reaches it.</summary>
        private static T State<T>(FreewayCmdInteractor interactor, string identifier) where T : FreewayCommandState
        {
            // GetCommandState is non-public, so it is reached by reflection. If no such method
            // exists, find is null and the next line throws; exceptions thrown inside it arrive
            // wrapped in TargetInvocationException.
            var find = typeof(FreewayCmdInteractor).GetMethod("GetCommandState", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
            return (T)find.Invoke(interactor, new object[] { identifier });
        }

        /// <summary>The interactor's one command state of the type.</summary>
        private static T State<T>(FreewayCmdInteractor interactor) where T : FreewayCommandState
        {
            // Reads the private list of command states. Single throws when no state of type T is
            // present, or when more than one is.
            var states = (List<FreewayCommandState>)typeof(FreewayCmdInteractor).GetField("mCommandStates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(interactor);
            return states.OfType<T>().Single();
        }

        private void Pick(object entity, Point3d at)
        {
            // A path made from the entity alone, with no component instance above it, unlike the
            // boolean tests that prefix an instance.
            Pick(new PathedObject(entity), at);
        }

        /// <summary>A pick as the host makes it: pre-selected and selected, each when permitted.</summary>
        private void Pick(PathedObject path, Point3d at)
        {
            // The pick item carries the world point and the full path, which commands can use to
            // project the pick onto an edge or face.
            var selection = new ModelSelection(new DefaultSelectionContext(), path, new PickItem { PointWorld = at, PathedObjectFull = path });
            SelectionEvents events = mApp.EventManager.SelectionEvents;
            var preSelect = new SelectionEventQueryContext(mApp, null, selection);
            events.FirePreSelectFilteringQuery(preSelect);
            // A refusal at the pre-select filter stops everything, so neither pre-select nor
            // select fires. Tests that expect an empty selection set rely on this.
            if (!preSelect.IsPermitted)
                return;
            events.FirePreSelect(new SelectionEventContext(mApp, null, selection, mDoc.SelectionSet));
            var select = new SelectionEventQueryContext(mApp, null, selection);
            // Selection is queried separately from pre-selection, and both fired events share the
            // document's SelectionSet.
            events.FireSelectPermitted(select);
            if (select.IsPermitted)
                events.FireSelect(new SelectionEventContext(mApp, null, selection, mDoc.SelectionSet));
        }

        /// <summary>A value typed in the state's ribbon spinner.</summary>
        private void Type(RealValueState state, double value)
        {
            // Calls the state's spinner handler directly with a fresh spinner holding the value,
            // skipping any ribbon built by the state.
            state.FreewayRibbonControlSpinner_OnSpinnerValueUpdated(new FreewayRibbonControlSpinner("value", mApp, UnitType.Default) { Value = value });
        }

        /// <summary>The state's ribbon spinner of the identifier, as the ribbon shows it.</summary>
        private FreewayRibbonControlSpinner Spinner(IImplementsRibbonUIRepresentation state, string identifier)
        {
            // Builds the state's ribbon into a throwaway page so the spinner the state itself
            // created is found and fired.
            var page = new RibbonPage();
            state.CreateRibbonUIRepresentation(new ControlDefinitions(), page);
            // ToList materialises the top-level controls so that AddRange below does not enumerate
            // a list while changing it.
            var controls = page.Groups.SelectMany(g => g.Controls).ToList();
            // Only one level of subgroups is flattened; controls nested deeper are not searched.
            controls.AddRange(controls.OfType<RibbonPageSubGroup>().SelectMany(g => g.Controls).ToList());
            // Single throws if no spinner, or more than one, has the identifier.
            return controls.OfType<FreewayRibbonControlSpinner>().Single(c => c.UniqueIdentifier == identifier);
        }

        private void Press(Keys key)
        {
            // Only key down is fired; tests use Enter to finish a command and Escape to leave one.
            mApp.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(mApp, null, new KeyEventArgs(key)));
        }

        [Fact]
        public void BooleanCutsTheTargetWithTheToolsAndDeletesTheTools()
        {
            FreewayBody target = AddBody(FreewayBodyType.Extruded);
            FreewayBody tool = AddBody(FreewayBodyType.Extruded);
            FreewayBody dropped = AddBody(FreewayBodyType.Extruded);
            // A placed instance translated by (0, 0, 5), so tool bodies picked through it carry
            // that transform.
            var placed = new ComponentInstance { Child = new FreewayComponent(), ChildToParentTransform = new Matrix3d(new Vector3d(0, 0, 5)) };
            FreewayCmdInteractor interactor = Run(Commands.BooleanCommand);
            Pick(new PathedObject(mDoc.Sheet3D.Model.ComponentInstance, target), new Point3d(1, 0, 0));
            Pick(new PathedObject(placed, tool), new Point3d(2, 0, 5));
            Pick(new PathedObject(placed, dropped), new Point3d(3, 0, 5));
            // The dropped body is deselected after being picked, and the final assertion expects
            // it not to be deleted.
            Deselect(new PathedObject(placed, dropped));
            State<OptionsCommandState>(interactor, "Options").SelectedOption = "Cut";
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIBooleanModificationRequest>().Single();
            Assert.Same(target, request.TargetBody);
            Assert.Same(tool, request.ToolBodies.Single().Body);
            // The tool's transform comes from the instance in its pick path: the origin maps to
            // (0, 0, 5).
            Assert.Equal(new Point3d(0, 0, 5), request.ToolBodies.Single().Transform * Point3d.kOrigin);
            // Choosing "Cut" is expected to yield option value 1; the intersect test expects 2.
            Assert.Equal(1, request.BooleanOption);
            // Tools are deleted after the boolean, and only the tool that stayed selected is
            // expected in a delete request.
            Assert.Contains(mDoc.ProcessedRequests.OfType<FIDeleteBodyRequest>(), r => r.Bodies.Any(b => b.Value == tool));
            Assert.DoesNotContain(mDoc.ProcessedRequests.OfType<FIDeleteBodyRequest>(), r => r.Bodies.Any(b => b.Value == dropped));
        }

        [Fact]
        public void BooleanWithTheTargetKeptIntersectsACopyAndLeavesTheTarget()
        {
            FreewayBody target = (FreewayBody)AddSheet(FreewayBodyType.Extruded, new Point3d(1, 1, 1), Vector3d.kAxisZ, 2, 2).Payload.Body;
            FreewayBody tool = AddBody(FreewayBodyType.Extruded);
            ComponentInstance top = mDoc.Sheet3D.Model.ComponentInstance;
            FreewayCmdInteractor interactor = Run(Commands.BooleanCommand);
            Pick(new PathedObject(top, target), new Point3d(1, 1, 1));
            Pick(new PathedObject(top, tool), Point3d.kOrigin);
            State<OptionsCommandState>(interactor, "Options").SelectedOption = "Intersect";
            var page = new RibbonPage();
            // The "New Component" toggle's ribbon button is built and clicked; with it on, the
            // boolean is expected to target a copy of the target body.
            State<ToggleOptionCommandState>(interactor, "New Component").CreateRibbonUIRepresentation(new ControlDefinitions(), page);
            page.Groups.SelectMany(g => g.Controls).OfType<RibbonControlButton>().Single().Click();
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIBooleanModificationRequest>().Single();
            var copy = mDoc.ProcessedRequests.OfType<FICopyBodyRequest>().First();
            Assert.Equal(2, request.BooleanOption);
            Assert.NotSame(target, request.TargetBody);
            // The copy request's new body id resolves through the root component to the very body
            // used as the boolean target.
            Assert.Same(mComponent.GetBodyFromTag(copy.CopiedBodyId), request.TargetBody);
            // No delete request may name the original target, so it survives the intersect.
            Assert.DoesNotContain(mDoc.ProcessedRequests.OfType<FIDeleteBodyRequest>(), r => r.Bodies.Any(b => b.Value == target));
        }

        [Fact]
        public void ScaleScalesTheSelectedBodyAboutTheReferencePoint()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            body.Solid = true;
            // The axis passes through (1, 0, 0) along Z and replaces the work point as the scale
            // reference once its slot is reactivated.
            var axis = new FreewayWorkAxis(mComponent, new Line3d(new Point3d(1, 0, 0), Vector3d.kAxisZ));
            var point = new FreewayWorkPoint(mComponent, new Point3d(4, 0, 0));
            FreewayCmdInteractor interactor = Run(Commands.ScaleCommand);
            Pick(body, new Point3d(2, 0, 0));
            Pick(point, new Point3d(4, 0, 0));
            // Reactivating the reference slot lets the axis picked next replace the work point,
            // which was taken as the reference at first.
            State<SelectionCommandState>(interactor, "Scale Reference Point State").ActivateSlot();
            Pick(axis, new Point3d(1, 0, 0));
            // With factor 2 about x = 1, a point at x maps to 1 + 2(x − 1): 2 becomes 3 and 1
            // stays 1.
            Type(State<RealValueState>(interactor, "Scale Factor State"), 2.0);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIMoveBodyRequest>().Last();
            Assert.False(request.Preview);
            Assert.Same(body, request.MovedBodies.Single());
            Assert.Equal(new Point3d(3, 0, 0), request.Transformation * new Point3d(2, 0, 0));
            Assert.Equal(new Point3d(1, 0, 0), request.Transformation * new Point3d(1, 0, 0));
            // The picked work point is scaled in its own request: x = 4 becomes 1 + 2 × 3 = 7.
            var moved = mDoc.ProcessedRequests.OfType<FIMoveWorkPointRequest>().Last();
            Assert.False(moved.Preview);
            Assert.Same(point, moved.WorkPoints.Single());
            Assert.Equal(new Point3d(7, 0, 0), moved.Transformation * new Point3d(4, 0, 0));
        }
    
        [Fact]
        public void MaterialIsOfferedForBodiesAndGivesThePickedBodiesAndInstancesTheMaterialTypedInItsRibbon()
        {
            var instance = new ComponentInstance { Child = new FreewayComponent() };
            // Context menu offers are checked first. An instance should get the material command,
            // a face of an extruded body should not, and a face of a surface body should.
            var query = new CtxMenuCmdQuery(new List<PathedObject> { new PathedObject(instance) });
            CtxMenuManager.FireCtxMenuCmdQuery(query);
            Assert.Contains(query.Interests, i => i.CommandIdentifier == Commands.MaterialCommand);
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            query = new CtxMenuCmdQuery(new List<PathedObject> { new PathedObject(AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisZ)) });
            CtxMenuManager.FireCtxMenuCmdQuery(query);
            Assert.DoesNotContain(query.Interests, i => i.CommandIdentifier == Commands.MaterialCommand);
            query = new CtxMenuCmdQuery(new List<PathedObject> { new PathedObject(AddPlanarFace(AddBody(FreewayBodyType.SurfaceBody), Point3d.kOrigin, Vector3d.kAxisZ)) });
            CtxMenuManager.FireCtxMenuCmdQuery(query);
            Assert.Contains(query.Interests, i => i.CommandIdentifier == Commands.MaterialCommand);

            var steel = new ProteinMaterial(mDoc.ProteinMaterials, "Steel", null);
            body.ProteinMaterial = steel;
            // The control context named after the plug-in is added before running, so the
            // command's ribbon controls can be reached by name.
            mApp.ControlManager.ControlContexts.Add(new ControlContext("FreewayBodyModificationCommandsPlugIn"));
            FreewayCmdInteractor interactor = Run(Commands.MaterialCommand);
            Pick(body, Point3d.kOrigin);
            Pick(instance, Point3d.kOrigin);
            // Enter before any material is typed leaves the body's material unchanged and the
            // command still interacting.
            Press(Keys.Enter);
            Assert.Same(steel, body.ProteinMaterial);
            Assert.True(interactor.IsInteracting);

            // Typing a name in the command's ribbon text box and pressing Enter applies that
            // material to both the picked body and the picked instance, as one shared material
            // object.
            RibbonControl<RibbonControlTextBox>(Commands.MaterialCommand + ".Name").Text = "Glass";
            Press(Keys.Enter);
            Assert.Equal("Glass", body.ProteinMaterial.AssetDefinitionName);
            Assert.Same(body.ProteinMaterial, instance.ProteinMaterial);

            // One undo is expected to restore the body's old material and clear the instance's, so
            // the whole assignment counts as a single transaction.
            mApp.TransactionManager.Undo();
            Assert.Same(steel, body.ProteinMaterial);
            Assert.Null(instance.ProteinMaterial);
        }
    
        [Fact]
        public void EdgeEvaluationStartsFromTheSavedCombAndKeepsTheRoundedDensityAndTheScaleSet()
        {
            // The saved comb settings are placed in the application's settings under the class's
            // id before the command runs, so its states start from them.
            var settings = new BodyModificationSettings { Density = 9, Scale = 4.0 };
            mApp.Settings[BodyModificationSettings.UniqueId] = settings;
            FreewayCmdInteractor interactor = Run(Commands.EdgeEvaluationCommand);
            var density = State<SimpleRealValueState>(interactor, "CombDensity");
            Assert.Equal(9.0, density.Value);

            // Density is rounded to a whole number: 7.4 gives 7 and 7.6 gives 8, and changing the
            // scale afterwards keeps the rounded 8.
            Type(density, 7.4);
            Assert.Equal(7.0, density.Value);
            Type(density, 7.6);
            Type(State<SimpleRealValueState>(interactor, "CombScale"), 2.5);
            Assert.Equal(8.0, density.Value);
            Press(Keys.Enter);

            // Enter writes both values back into the same settings object: density 8 and scale
            // 2.5.
            Assert.Equal(8, settings.Density);
            Assert.Equal(2.5, settings.Scale);
        }
    
        [Fact]
        public void PlanarizeFlattensThePickedCurvedEdgeParallelToThePickedPlaneButRefusesAStraightEdge()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge straight = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 5, 0), new Point3d(20, 5, 0)));
            Edge edge = AddFreeformEdge(body, Arch());
            var plane = new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(0, 0, 5), Vector3d.kAxisZ));
            FreewayCmdInteractor interactor = Run(Commands.PlanarizeCommand);
            // The straight edge is refused by the edge slot, so its selection set stays empty;
            // only the curved edge is taken.
            Pick(straight, new Point3d(10, 5, 0));
            Assert.Empty(State<SelectionCommandState>(interactor, "PlanarizeEdgeSelState").GetSelectionSet());
            Pick(edge, new Point3d(10, 0, 5));
            Pick(plane, new Point3d(0, 0, 5));
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIPlanarizeRequest>().Last();
            Assert.Equal(EdgeTag(edge), request.EditEdge);
            // A picked plane is expected to give its normal directly rather than a fitted plane.
            Assert.False(request.FitPlane);
            Assert.True(request.PlaneNormal.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol));
            Assert.Equal(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_FINISH_GESTURE, request.ActionType);
        }
    
        [Fact]
        public void PlanarizeTakesNoPlaneFromAnEdgePickedInThePlaneSlot()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, Arch());
            Edge other = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 5, 0), new Point3d(20, 5, 0)));
            FreewayCmdInteractor interactor = Run(Commands.PlanarizeCommand);
            Pick(edge, new Point3d(10, 0, 5));
            // An edge picked while the plane slot is active must not throw, and the slot holds
            // that edge as its only selection.
            Assert.Null(Record.Exception(() => Pick(other, new Point3d(10, 5, 0))));
            Assert.Equal(new object[] { other }, State<SelectionCommandState>(interactor, "PlanarizePlaneSelState").GetSelectionSet().Select(p => p.Object));
        }

        [Fact]
        public void FormSymmetryTakesThePickedPlaneAsTheMirrorPlaneOfTheBody()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            var plane = new FreewayWorkPlane(mComponent, new BoundedPlane(new Point3d(2, 0, 0), Vector3d.kAxisX));
            Run(Commands.FormSymmetryCommand);
            // The plane pick alone produces a symmetry request before Enter, carrying the plane's
            // origin (x = 2) and its X normal as set-plane data.
            Pick(plane, new Point3d(2, 0, 0));

            var request = mDoc.ProcessedRequests.OfType<FIFormSymmetryRequest>().Last();
            var data = Assert.IsType<FISetPlaneData>(request.ProcessedData.Single());
            Assert.Equal(2.0, data.mOrigin.x, 9);
            Assert.True(data.mNormal.isParallelTo(Vector3d.kAxisX, Tol.defaultTol));
            Assert.True(request.HasMirrorPlane());
            Press(Keys.Enter);
            // Finishing with Enter is expected to produce exactly one visibility toggle request.
            Assert.Single(mDoc.ProcessedRequests.OfType<ToggleVisibilityRequest>());
        }
    
        [Fact]
        public void InsertEdgeJoinsTheTwoPickedEdgesAcrossTheirSharedFace()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Face top = AddPlanarFace(body, new Point3d(0, 0, 1), Vector3d.kAxisZ);
            Face side = AddPlanarFace(body, new Point3d(0, 0, 0), Vector3d.kAxisX);
            // The first edge borders both top and side, while the second borders only top, so top
            // is the one face the two share.
            Edge first = AddLine(body, new Point3d(0, 0, 1), new Point3d(4, 0, 1), false, top, side);
            Edge second = AddLine(body, new Point3d(0, 3, 1), new Point3d(4, 3, 1), false, top);
            Run(Commands.InsertEdgeCommand);
            // Picks slightly off each edge are projected onto it: (1, −0.2, 1) onto the line y = 0
            // gives (1, 0, 1), and (3, 3.1, 1) onto y = 3 gives (3, 3, 1).
            Pick(first, new Point3d(1, -0.2, 1));
            Pick(second, new Point3d(3, 3.1, 1));
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIInsertEdgeRequest>().Single();
            Assert.Equal(((FreewayProviderInformationForFace)top.ProviderInformation).mFaceID, request.TargetFaceId);
            Assert.Equal(new Point3d(1, 0, 1), request.ToolWire.start);
            Assert.Equal(new Point3d(3, 3, 1), request.ToolWire.end);
        }
    
        [Fact]
        public void DraftTurnsThePickedFaceAndItsTangentChainAboutTheNeutralPlane()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            Face next = AddPlanarFace(body, new Point3d(2, 2, 0), new Vector3d(1, 1, 0).normal());
            // A tangent edge joins side to next, so drafting side must also draft next.
            AddLine(body, new Point3d(2, 1, -1), new Point3d(2, 1, 1), true, side, next);
            var neutral = new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ));
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            Pick(neutral, Point3d.kOrigin);
            Pick(side, new Point3d(2, 0, 0.5));
            // The draft angle is typed as 0.1 and comes back unchanged in the request's first
            // angle.
            Type(State<AngularValueCommandState>(interactor, "DraftAngleCmdState"), 0.1);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIDraftFaceRequest>().Last();
            Assert.False(request.Preview);
            Assert.Equal(new[] { TagOf(side), TagOf(next) }, request.FacesToBeDrafted.Keys);
            Assert.True(request.NeutralPlane.normal.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol));
            Assert.Equal(0.1, request.DraftAngle1, 9);
        }
    
        [Fact]
        public void DraftOfAFilletFaceHingesOnItsTangentPlaneAtThePick()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face fillet = AddReblendFace(body, 1.0);
            Run(Commands.DraftFaceCommand);
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)), Point3d.kOrigin);
            // The pick (0.6, 0.8, 0.5) lies on the unit cylinder because 0.36 + 0.64 = 1. The
            // hinge is expected at its foot on the neutral plane z = 0, with an axis perpendicular
            // to the radial direction (0.6, 0.8, 0), which is tangent to the fillet.
            Pick(fillet, new Point3d(0.6, 0.8, 0.5));

            var hinge = mDoc.Modifiers.OfType<AngularModifier>().Single().ModifierComponents.OfType<RotationalGrabHandle>().Single();
            Assert.True(hinge.axisOrigin.isEqualTo(new Point3d(0.6, 0.8, 0)));
            Assert.True(hinge.axisOrientation.isPerpendicularTo(new Vector3d(0.6, 0.8, 0), Tol.defaultTol));
        }

        [Fact]
        public void EnclosureBoxesThePickedToolInANewGlassComponent()
        {
            FreewayBody tool = AddBody(FreewayBodyType.eBodyTypeSolid);
            FreewayCmdInteractor interactor = Run(Commands.EnclosureCommand);
            Pick(tool, Point3d.kOrigin);
            // The offset is fired through the spinner the state itself builds, found by the
            // command-prefixed identifier.
            Spinner(State<RealValueState>(interactor, "IDS_OFFSET_CMDSTATE"), Commands.EnclosureCommand + ".Real.IDS_OFFSET_CMDSTATE").FireSpinnerValueUpdated(0.5);
            Press(Keys.Enter);

            var created = mDoc.ProcessedRequests.OfType<NewComponentRequest>().Single().CreatedComponentInstance;
            var emptyBody = mDoc.ProcessedRequests.OfType<FIEmptyBodyRequest>().Single().GetEmptyBody();
            var request = mDoc.ProcessedRequests.OfType<FIEnclosureRequest>().Single();
            // The enclosure is expected to be an outer box, offset 0.5, around the tool, built
            // into the empty body inside the newly created component.
            Assert.Same(tool, request.Tools.Single().Object);
            Assert.True(request.ComputeOuter);
            Assert.Equal(EnclosureType.eBox, request.EnclosureType);
            Assert.Equal(0.5, request.OuterOffset);
            Assert.Same(created, request.TargetComponentPath.Object);
            Assert.Equal(emptyBody, request.EmptyBody);
            // The new component gets a glass material set to override its contents.
            Assert.Equal("Glass-010", created.ProteinMaterial.AssetDefinitionName);
            Assert.Equal(ProteinMaterialResolution.Override, created.ProteinMaterialResolution);

            Run(Commands.EnclosureCommand);
            Pick(tool, Point3d.kOrigin);
            Press(Keys.Enter);
            // A second run makes a new component but reuses the first run's material object.
            var again = mDoc.ProcessedRequests.OfType<NewComponentRequest>().Last().CreatedComponentInstance;
            Assert.NotSame(created, again);
            Assert.Same(created.ProteinMaterial, again.ProteinMaterial);
            Assert.Equal(ProteinMaterialResolution.Override, again.ProteinMaterialResolution);
        }
    
        [Fact]
        public void MoveTranslatesThePickedBodyByTheTypedDistance()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            body.Solid = true;
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            Pick(body, Point3d.kOrigin);
            // The transformation state is the interactor's only one of its kind; a 3.0 X distance
            // should move the origin to (3, 0, 0).
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.XDistance").FireSpinnerValueUpdated(3.0);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIMoveBodyRequest>().Last();
            Assert.Same(body, request.MovedBodies.Single());
            Assert.Equal(new Point3d(3, 0, 0), request.Transformation * Point3d.kOrigin);
        }
    
        [Fact]
        public void EditEdgeMovesAPointOfThePickedEdge()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddLine(body, Point3d.kOrigin, new Point3d(4, 0, 0), false);
            FreewayCmdInteractor interactor = Run(Commands.EditEdgeCommand);
            Pick(edge, new Point3d(1, 0, 0));
            // Manipulator point 1 is moved, and the edit request data is expected to carry that
            // same point id and the new position.
            State<PointManipulatorsCommandState>(interactor, "PointManipCmdState").MovePoint(1, new Point3d(4, 2, 0));
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIEditEdgeRequest>().Last();
            var move = request.ProcessedData.OfType<FIEditEdgeMovePointRequestData>().Last();
            Assert.Equal(1, move.mEditPointId);
            Assert.Equal(new Point3d(4, 2, 0), (Point3d)move.mNewPosition);
        }
    
        [Fact]
        public void SelectionFiltersRefuseTheWrongEntityAndAnEmptySelectionKeepsOKOff()
        {
            FreewayBody sheet = AddBody(FreewayBodyType.SurfaceBody);
            Face face = AddPlanarFace(AddBody(FreewayBodyType.Extruded), Point3d.kOrigin, Vector3d.kAxisZ);
            FreewayCmdInteractor boolean = Run(Commands.BooleanCommand);
            // A face of an extruded body is refused by the boolean target slot, so it stays empty.
            Pick(face, Point3d.kOrigin);
            Assert.Empty(State<SelectionCommandState>(boolean, "Target").GetSelectionSet());
            // Enter with an empty target keeps the command running and processes no request at
            // all; Escape then leaves it before the next command starts.
            Press(Keys.Enter);
            Assert.True(boolean.IsInteracting);
            Assert.Empty(mDoc.ProcessedRequests);
            Press(Keys.Escape);

            FreewayCmdInteractor scale = Run(Commands.ScaleCommand);
            // The scale selection slot refuses a surface body.
            Pick(sheet, Point3d.kOrigin);
            Assert.Empty(State<SelectionCommandState>(scale, "Select Products To Be Scaled State").GetSelectionSet());
        }

        [Fact]
        public void DraftChainsOnlyPlanarFacesAcrossTangentEdges()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            Face side = AddPlanarFace(body, new Point3d(2, 0, 0), Vector3d.kAxisX);
            Face next = AddPlanarFace(body, new Point3d(2, 2, 0), new Vector3d(1, 1, 0).normal());
            Face sharp = AddPlanarFace(body, new Point3d(0, -2, 0), -Vector3d.kAxisY);
            Face curved = AddReblendFace(body, 1.0);
            Face beyond = AddPlanarFace(body, new Point3d(0, 4, 0), Vector3d.kAxisY);
            // Only side–next is tangent between planar faces. The sharp face sits across a
            // non-tangent edge, and the curved reblend face is tangent but not planar. The beyond
            // face touches only next, through a non-tangent edge, so the chain stops at side and
            // next.
            AddLine(body, new Point3d(2, 1, -1), new Point3d(2, 1, 1), true, side, next);
            AddLine(body, new Point3d(2, -1, -1), new Point3d(2, -1, 1), false, side, sharp);
            AddLine(body, new Point3d(2, 0, -1), new Point3d(2, 0, 1), true, side, curved);
            AddLine(body, new Point3d(1, 3, -1), new Point3d(1, 3, 1), false, next, beyond);
            FreewayCmdInteractor interactor = Run(Commands.DraftFaceCommand);
            Pick(new FreewayWorkPlane(mComponent, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)), Point3d.kOrigin);
            Pick(side, new Point3d(2, 0, 0.5));
            Type(State<AngularValueCommandState>(interactor, "DraftAngleCmdState"), 0.1);
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIDraftFaceRequest>().Last();
            Assert.Equal(new[] { TagOf(side), TagOf(next) }, request.FacesToBeDrafted.Keys);
        }

        [Fact]
        public void InsertEdgeRefusesASecondEdgeThatSharesNoFaceWithTheFirstAndMakesNoRequest()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            // The first edge lies only on a Z-normal face and the second only on a Y-normal face,
            // so the two share no face.
            Edge first = AddLine(body, Point3d.kOrigin, new Point3d(4, 0, 0), false, AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisZ));
            Edge second = AddLine(body, new Point3d(0, 3, 0), new Point3d(4, 3, 0), false, AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisY));
            FreewayCmdInteractor interactor = Run(Commands.InsertEdgeCommand);
            Pick(first, new Point3d(1, 0, 0));
            Pick(second, new Point3d(1, 3, 0));
            Press(Keys.Enter);

            // The second edge is refused from its slot, and with no pair no insert request is
            // made.
            Assert.Empty(State<SelectionCommandState>(interactor, "EdgeSelCmdState2").GetSelectionSet());
            Assert.Empty(mDoc.ProcessedRequests.OfType<FIInsertEdgeRequest>());
        }

        /// <summary>
        /// Edge slot 1 revisited stays active, so a second edge that shares no face with the first is taken in
        /// slot 2 and the face slot is revealed; the face picked there is the target face.
        /// </summary>
        [Fact]
        public void InsertEdgeJoinsTheEdgesAcrossTheFacePickedInTheRevealedFaceSlot()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Face top = AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisZ);
            Edge first = AddLine(body, Point3d.kOrigin, new Point3d(4, 0, 0), false, top);
            Edge second = AddLine(body, new Point3d(0, 3, 0), new Point3d(4, 3, 0), false, AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisY));
            FreewayCmdInteractor interactor = Run(Commands.InsertEdgeCommand);
            Pick(first, new Point3d(1, 0, 0));
            // Activating slot 1 again and then slot 2 lets the second edge be taken even though it
            // shares no face with the first; picking top in the revealed face slot names the
            // target face.
            State<SelectionCommandState>(interactor, "EdgeSelCmdState1").ActivateSlot();
            State<SelectionCommandState>(interactor, "EdgeSelCmdState2").ActivateSlot();
            Pick(second, new Point3d(1, 3, 0));
            Pick(top, new Point3d(2, 1, 0));
            Press(Keys.Enter);

            var request = mDoc.ProcessedRequests.OfType<FIInsertEdgeRequest>().Single();
            Assert.Equal(TagOf(top), request.TargetFaceId);
            Assert.Equal(new Point3d(1, 0, 0), request.ToolWire.start);
            // The wire runs between the two projected picks: (1, 0, 0) on the first edge and (1,
            // 3, 0) on the second.
            Assert.Equal(new Point3d(1, 3, 0), request.ToolWire.end);
        }

        [Fact]
        public void MoveTweaksPlainFacesFirstAndReblendFacesByAscendingRadius()
        {
            FreewayBody body = AddBody(FreewayBodyType.Extruded);
            body.Solid = true;
            Face wide = AddReblendFace(body, 3.0);
            Face plain = AddPlanarFace(body, Point3d.kOrigin, Vector3d.kAxisX);
            Face narrow = AddReblendFace(body, 1.0);
            FreewayCmdInteractor interactor = Run(Commands.MoveCommand);
            // Faces are picked wide, plain, narrow. The request is expected to list the plain face
            // first, then reblend faces by ascending radius: narrow (1.0) before wide (3.0).
            foreach (Face face in new[] { wide, plain, narrow })
                Pick(face, Point3d.kOrigin);
            // The tweak request is checked straight after the spinner update, without Enter, from
            // the latest one processed.
            Spinner(State<TransformationCommandState>(interactor), "MoveCommand.XDistance").FireSpinnerValueUpdated(1.0);

            var request = mDoc.ProcessedRequests.OfType<FITweakFaceRequest>().Last();
            Assert.Equal(new[] { TagOf(plain), TagOf(narrow), TagOf(wide) }, request.Faces.Select(f => f.FaceId));
        }

        [Fact]
        public void EditEdgeStepsAreUndoneAndRedoneOnTheEditedBody()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddLine(body, Point3d.kOrigin, new Point3d(4, 0, 0), false);
            FreewayCmdInteractor interactor = Run(Commands.EditEdgeCommand);
            Pick(edge, new Point3d(1, 0, 0));
            State<PointManipulatorsCommandState>(interactor, "PointManipCmdState").MovePoint(1, new Point3d(4, 2, 0));
            var request = mDoc.ProcessedRequests.OfType<FIEditEdgeRequest>().Last();

            // The undo is expected to report the edited body's tag and leave the edge in the edge
            // slot; redo reports the same body.
            mApp.TransactionManager.Undo();
            Assert.Equal(body.Tag, request.LastUndoRedoBody);
            Assert.Contains(edge, State<SelectionCommandState>(interactor, "EdgeSelCmdState").GetSelectionSet().Select(p => p.Object));
            mApp.TransactionManager.Redo();
            Assert.Equal(body.Tag, request.LastUndoRedoBody);
        }
    }
}
