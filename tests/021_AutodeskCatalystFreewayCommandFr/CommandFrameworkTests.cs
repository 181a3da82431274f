/*
 * Runs FreewayCmdInteractor through its lifecycle using the test commands PickCommand and
 * HudCommand: picks trigger preview requests, Enter commits, Escape cancels, and a failed commit
 * aborts its transaction. Many command states (options, toggles, real values, sliders, path
 * pattern, planarize, HUD fields) are also driven directly, along with the plug-in's
 * area-selection filter, angle and sketch midpoint inferences, the sketch inferencer's mouse-up,
 * the HUD controller, the fillet and plane-selection modifiers and ChainUtil.IsClosed. xUnit
 * creates a new instance of the class for each test, so every test gets its own application and
 * document, wired together in the constructor. The tests read the transaction manager's Calls log
 * to see which transaction step happened last.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using FreewayApplication = Autodesk.Catalyst.Freeway.Components.Application.Objects.Application;

namespace Tests.CommandFramework
{
    /// <summary>A command whose interactor takes one pick and, when asked, a glyph-started step.</summary>
    internal class PickCommand : FreewayCommand
    {
        public PickCommand(Application application) : base(application) { }

        public override string UniqueIdentifier { get { return "PickCommand"; } }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // The interactor gets the application's active document, which the test constructor
            // sets to mDoc.
            return new PickInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType() { }
    }

    internal class PickInteractor : FreewayCmdInteractor
    {
        /// <summary>
        /// Each ExecuteRequest appends its preview flag: true for a preview, false for a commit, so
        /// the list shows the request history in order.
        /// </summary>
        public readonly List<bool> Requests = new List<bool>();
        /// <summary>
        /// Every command-state event the sink receives is kept so tests can look for specific event
        /// types.
        /// </summary>
        public readonly List<CommandStateEventArgs> Events = new List<CommandStateEventArgs>();
        public SelectionCommandState Pick;
        public OptionsCommandState Options;
        public PlanarizeCommandState Planarize;

        public PickInteractor(Application app, FreewayDocument doc, Command cmd) : base(app, doc, cmd) { }

        protected override void CreateCommandStates()
        {
            // The only selection state; it accepts faces only and is active by default, so picks
            // reach it as soon as the command starts.
            Pick = new SelectionCommandState(Application, this, "Pick", false);
            Pick.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Face);
            Pick.DefaultActive = true;
            AddCommandState(Pick);
            Options = new OptionsCommandState(Application, this);
            Options.AddCommandStateOption("A", true);
            Options.AddCommandStateOption("B");
            AddCommandState(Options);
            Planarize = new PlanarizeCommandState(Application, this);
            AddCommandState(Planarize);
        }

        protected override bool ValidateInputsForRequest(bool preview)
        {
            // Requests go ahead only once something is picked; a filtered-out edge therefore leads
            // to no request at all.
            return Pick.GetSelectionSet().Count > 0;
        }

        /// <summary>How many of the next committing requests report an error.</summary>
        public int FailingCommits;

        /// <summary>
        /// Logs every request; a commit made while FailingCommits is above zero adds a -1 status
        /// and lowers the count. Example: with 1, the first commit fails and the next one succeeds.
        /// Previews never fail.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus stat)
        {
            Requests.Add(preview);
            if (!preview && FailingCommits > 0)
            {
                FailingCommits--;
                stat.AddStatusCode(new FreewayStatusCode(-1, "failed"));
            }
        }

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent)
        {
            Events.Add(cmdEvent);
            // The Planarize button commits the current inputs as a step of the command.
            if (cmdEvent is PlanarizeCommandStateEventArgs)
            {
                // Commits before the preview flag changes, so the step uses the current inputs.
                CommitStep();
                TemporaryDisablePreview = true;
            }
        }
    }

    /// <summary>A command whose interactor has a HUD, a slider and a path along which a pattern is laid.</summary>
    internal class HudCommand : FreewayCommand
    {
        public HudCommand(Application application) : base(application) { }

        public override string UniqueIdentifier { get { return "HudCommand"; } }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new HudInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType() { }
    }

    /// <summary>
    /// A HUD interactor holding a slider state and a path-pattern path state, which the tests drive
    /// directly.
    /// </summary>
    internal class HudInteractor : FreewayHUDCmdInteractor
    {
        public SliderCommandState Slider;
        public PathPatternPathCommandState Path;

        public HudInteractor(Application app, FreewayDocument doc, Command cmd) : base(app, doc, cmd) { }

        protected override void CreateCommandStates()
        {
            Slider = new SliderCommandState(Application, this);
            AddCommandState(Slider);
            Path = new PathPatternPathCommandState(Application, this);
            AddCommandState(Path);
        }

        protected override bool ValidateInputsForRequest(bool preview)
        {
            // Never valid, so no request runs and the states can be tested on their own.
            return false;
        }

        protected override void ExecuteRequest(bool preview, ref FreewayStatus stat) { }

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent) { }
    }

    [Collection("CommandFramework")]
    public partial class CommandFrameworkTests
    {
        /// <summary>
        /// Created per test together with mDoc, because xUnit builds a new class instance for each
        /// test.
        /// </summary>
        private readonly FreewayApplication mApp = new FreewayApplication();
        private readonly FreewayDocument mDoc = new FreewayDocument();

        /// <summary>
        /// Links document, window and application both ways, so commands find mDoc through
        /// ActiveDocument.
        /// </summary>
        public CommandFrameworkTests()
        {
            mDoc.Application = mApp;
            mDoc.DefaultWindow = new ModelWindow();
            mApp.ActiveDocument = mDoc;
        }

        /// <summary>
        /// Executes a new PickCommand on the document and returns its interactor, already active.
        /// </summary>
        private PickInteractor Begin()
        {
            var command = new PickCommand(mApp);
            command.Execute(mDoc);
            return (PickInteractor)command.Interactor;
        }

        private HudInteractor BeginHud()
        {
            // Registers camera events with the event manager before the HUD command runs.
            mApp.EventManager.Add(new Autodesk.Catalyst.Components.Model.Events.CameraEvents(mApp));
            var command = new HudCommand(mApp);
            command.Execute(mDoc);
            return (HudInteractor)command.Interactor;
        }

        /// <summary>
        /// Fires a selection event as if the user picked the entity, against the document's
        /// selection set.
        /// </summary>
        private void Select(object entity)
        {
            var selection = new Selection(new PathedObject(entity));
            mApp.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(mApp, null, selection, mDoc.SelectionSet));
        }

        /// <summary>
        /// Sends a key-down through the application's keyboard events, the way Enter and Escape
        /// reach the interactor.
        /// </summary>
        private void Press(Keys key)
        {
            mApp.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(mApp, null, new KeyEventArgs(key)));
        }

        [Fact]
        public void LifecyclePreviewsOnAPickCommitsOnEnterAndCancelsOnEsc()
        {
            PickInteractor interactor = Begin();
            Assert.True(interactor.Pick.Active);
            Assert.Empty(interactor.Requests);

            Select(new Face());
            // A single face pick produces exactly one preview request.
            Assert.Equal(new[] { true }, interactor.Requests);
            Press(Keys.Enter);
            // Enter adds a committing request, ends the interaction and closes the transaction
            // with "End".
            Assert.Equal(new[] { true, false }, interactor.Requests);
            Assert.False(interactor.IsInteracting);
            Assert.Equal("End", mApp.TransactionManager.Calls.Last());

            interactor = Begin();
            Select(new Face());
            Press(Keys.Escape);
            // Escape adds no commit, and the last transaction call is "UndoAndDiscard".
            Assert.Equal(new[] { true }, interactor.Requests);
            Assert.False(interactor.IsInteracting);
            Assert.Equal("UndoAndDiscard", mApp.TransactionManager.Calls.Last());
        }

        [Fact]
        public void AStepWhoseRequestFailsIsAbortedAndTheNextStepOpensItsOwnTransaction()
        {
            PickInteractor interactor = Begin();
            Select(new Face());
            interactor.FailingCommits = 1;
            // The click fires the Planarize event, whose sink commits a step; that commit fails,
            // so the transaction is aborted.
            interactor.Planarize.OnClick(null);
            Assert.Equal("Abort", mApp.TransactionManager.Calls.Last());

            int before = mApp.TransactionManager.Calls.Count;
            interactor.Planarize.OnClick(null);
            // The next step opens a transaction of its own and ends it normally, leaving one
            // multi-transaction level.
            Assert.Equal(new[] { "Start:", "End" }, mApp.TransactionManager.Calls.Skip(before));
            Assert.Equal(1, mApp.TransactionManager.MultiTransactionLevel);
        }

        [Fact]
        public void SelectionStatesTakeOnlyWhatTheirFilterAllows()
        {
            PickInteractor interactor = Begin();
            Select(new Edge());
            // The face-only filter refuses the edge, so nothing is picked and no request runs.
            Assert.Empty(interactor.Pick.GetSelectionSet());
            Assert.Empty(interactor.Requests);

            // A face counts as a sketch profile only when its payload body has the Sketch body
            // type; a plain face does not.
            var sketchFace = new Face { Payload = new Payload { Body = new FreewayBody { BodyType = FreewayBodyType.Sketch } } };
            var kind = SelectionCommandState.SelectionCmdStateFilter.SketchProfile;
            Assert.True(SelectionCommandState.IsValidObjectForSelection(kind, new PathedObject(sketchFace)));
            Assert.False(SelectionCommandState.IsValidObjectForSelection(kind, new PathedObject(new Face())));
        }

        [Fact]
        public void AChosenOptionReachesTheInteractorAndPreviews()
        {
            PickInteractor interactor = Begin();
            Select(new Face());
            interactor.Options.SelectedOption = "B";

            Assert.Equal("B", interactor.Options.SelectedOption);
            Assert.Contains(interactor.Events.OfType<OptionCommandStateEventArgs>(),
                e => e.mContextArg == OptionCommandStateEventArgs.ContextArgs.OptionChanged);
            // Two previews: one from the pick and one from the option change.
            Assert.Equal(new[] { true, true }, interactor.Requests);
        }

        [Fact]
        public void ToggleAndCheckboxStatesBecomeInactiveWhenDeactivated()
        {
            PickInteractor interactor = Begin();
            var toggle = new ToggleOptionCommandState(mApp, interactor);
            var checkboxes = new CheckboxGroupCommandState(mApp, interactor);
            // Both states are built outside CreateCommandStates; an activate followed by a
            // deactivate must leave each inactive.
            foreach (FreewayCommandState state in new FreewayCommandState[] { toggle, checkboxes })
            {
                state.Activate(false);
                state.Deactivate(false);
                Assert.False(state.Active);
            }
        }

        [Fact]
        public void APositiveOnlyValueRefusesANegativeEntry()
        {
            PickInteractor interactor = Begin();
            var state = new SimpleRealValueState(mApp, interactor, "Offset") { PositiveValuesOnly = true, Value = 1.0 };
            var spinner = new Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner("Offset", mApp, UnitType.Distance);

            // With PositiveValuesOnly, -2 is rejected and the value stays 1.0; the positive 3.0
            // below is accepted.
            spinner.Value = -2.0;
            state.FreewayRibbonControlSpinner_OnSpinnerValueUpdated(spinner);
            Assert.Equal(1.0, state.Value);

            spinner.Value = 3.0;
            state.FreewayRibbonControlSpinner_OnSpinnerValueUpdated(spinner);
            Assert.Equal(3.0, state.Value);
        }

        [Fact]
        public void APathPatternSpinnerValueIsTakenBeforeThereIsAPathAndResentCurvesStayWithTheCaller()
        {
            PathPatternPathCommandState state = BeginHud().Path;
            var spinner = new Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner("Distance", mApp, UnitType.Distance) { Value = 0.5 };
            // A spinner value sent before any path exists is still taken and shows as the display
            // value.
            state.FreewayRibbonControlSpinner_OnSpinnerValueUpdated(spinner);
            Assert.Equal(0.5, state.DisplayValue);

            var path = new List<Curve3d> { new LineSeg3d(Point3d.kOrigin, new Point3d(4, 0, 0)) };
            state.SetDataForModifier(new DataForPointOnPathModifier(path, PathBuildingStatus.kUnChanged, false));
            // The caller adds to its own list and sends it again as increased; afterwards the list
            // still holds exactly its two curves, so the state did not add to or clear it.
            path.Add(new LineSeg3d(new Point3d(4, 0, 0), new Point3d(4, 4, 0)));
            state.SetDataForModifier(new DataForPointOnPathModifier(path, PathBuildingStatus.kIncreased, false));
            Assert.Equal(2, path.Count);
        }

        [Fact]
        public void ASliderNeverGivenAStepIsBuiltWithTheDefaultTicks()
        {
            SliderCommandState slider = BeginHud().Slider;
            var page = new Autodesk.Catalyst.Components.Controls.Objects.RibbonPage();
            // No step is ever set on the slider before its ribbon control is built.
            slider.CreateRibbonUIRepresentation(new Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions(), page);
            var control = page.Groups.SelectMany(g => g.Controls).OfType<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSlider>().Single();
            // Without a step the control gets the default 11 ticks.
            Assert.Equal(11, control.Ticks.Length);
        }

        [Fact]
        public void PlanarizeButtonStartsTheStepAndAStateInactiveBeforeASuspendStaysAsleep()
        {
            PickInteractor interactor = Begin();
            PlanarizeCommandState state = interactor.Planarize;
            state.OnClick(null);
            // One click raises exactly one Planarize event.
            Assert.Single(interactor.Events.OfType<PlanarizeCommandStateEventArgs>());

            // The state is deactivated before the suspend, so the resume's Activate(true) must not
            // wake it.
            state.Deactivate(false);
            state.Deactivate(true);
            state.Activate(true);
            Assert.False(state.Active);
        }

        [Fact]
        public void PlugInFiltersAreaSelectionToTheActiveSketch()
        {
            IPlugIn plugIn = new CommandFrameworkPlugIn();
            // While activated, the plug-in restricts area selection to points of the active
            // sketch.
            plugIn.OnActivate(mApp);
            var sketch = new Sketch();
            mDoc.Sheet3D.Freeway3DCreationContext.ActiveSketch = sketch;

            Assert.True(AreaPermitted(new SketchPoint { Sketch = sketch }));
            // A point of another sketch and a face are both refused.
            Assert.False(AreaPermitted(new SketchPoint { Sketch = new Sketch() }));
            Assert.False(AreaPermitted(new Face()));

            // Deactivating removes the filter, so a face is allowed again.
            plugIn.OnDeactivate();
            Assert.True(AreaPermitted(new Face()));
        }

        private bool AreaPermitted(object entity)
        {
            // Fires the permission query and returns whatever the listeners left in IsPermitted.
            var context = new SelectionEventQueryContext(mApp, null, new Selection(new PathedObject(entity)));
            mApp.EventManager.SelectionEvents.FireSelectAreaSelectionPermitted(context);
            return context.IsPermitted;
        }

        [Fact]
        public void AngleSnapTurnsThePointerToTheNearestThirtyDegreesWithinItsWindow()
        {
            // A static snap setting is written here, which is one reason these tests run inside a
            // single collection.
            Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls.SnapBarManager.CurrentWorldSnapValue = 1.0;
            var evaluator = new FreewayModelInferenceEvaluator
            {
                Document = mDoc,
                SnappingEnabled = true,
                SnappingReference = Point3d.kOrigin,
                ConstrainedWorldPlane = new Plane(Point3d.kOrigin, Vector3d.kAxisX, Vector3d.kAxisY),
            };

            // A point at 33 degrees is pulled onto the 30-degree ray at the same radius of 10.
            InferenceSolverContext snapped = evaluator.Evaluate(AtDegrees(33)).InferenceSolverContext;
            Assert.IsType<InferenceAngleSnap>(snapped.Inference);
            Assert.True(snapped.WorldPosition.isEqualTo(AtDegrees(30), Tol.defaultTol));
            // 8 degrees falls inside the snap window, but 98 degrees gives no angle snap.
            Assert.IsType<InferenceAngleSnap>(evaluator.Evaluate(AtDegrees(8)).InferenceSolverContext.Inference);
            Assert.IsNotType<InferenceAngleSnap>(evaluator.Evaluate(AtDegrees(98)).InferenceSolverContext.Inference);
        }

        /// <summary>
        /// A point at radius 10 in the XY plane; for example, 30 degrees gives about (8.660, 5, 0).
        /// </summary>
        private static Point3d AtDegrees(double degrees)
        {
            double radians = degrees * System.Math.PI / 180;
            return new Point3d(10 * System.Math.Cos(radians), 10 * System.Math.Sin(radians), 0);
        }

        [Fact]
        public void SketchMidpointInferenceFixesBothDegreesOfFreedom()
        {
            var sketch = new Sketch();
            var line = new LineSeg3d(Point3d.kOrigin, new Point3d(4, 0, 0));
            var evaluatorContext = new SketchInferenceEvaluatorContext(mDoc, sketch);
            var intent = new SketchInferenceSolverContext(evaluatorContext) { SnapDistance = 0.5 };
            // The start point is about 0.224 from the midpoint (2,0,0), within the 0.5 snap
            // distance.
            intent.InitialPosition = new Point3d(2.1, 0.2, 0);

            new LineMidpointSkInferenceSolver().Evaluate(new SkLineOperand(line, null), intent);

            Assert.IsType<LineMidpointSkInference>(intent.InferencesSatisfied.Cast<object>().Single());
            Assert.True(intent.InferredPosition.isEqualTo(new Point3d(2, 0, 0), Tol.defaultTol));
            // The midpoint fixes the position along and across the line, so no degree of freedom
            // is left.
            Assert.Equal(0, intent.RemainingDOF);
        }

        [Fact]
        public void APlainClickOnTheSketchPlaneRaisesMouseUp()
        {
            var events = new SkInferencerEvents(mApp)
            {
                InferenceData = new SketchInferenceData(mDoc, new Sketch(), new Plane(Point3d.kOrigin, Vector3d.kAxisZ)),
                Enabled = true,
            };
            int ups = 0;
            events.OnInferencerEventMouseUp += context => ups++;
            var click = new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            mApp.EventManager.MouseEvents.FireMouseDown(click);
            // A down and an up at the same spot (5,5) count as a plain click and raise one
            // mouse-up.
            mApp.EventManager.MouseEvents.FireMouseUp(click);
            Assert.Equal(1, ups);
        }

        [Fact]
        public void HudCommitTellsTheListenersAndTypedLengthsAreRead()
        {
            var controller = new HUDController(mApp, mDoc);
            int commits = 0;
            controller.HUDEvents.OnHUDEventCommit += context => commits++;
            bool committed;
            // Committing reports success and fires the commit event exactly once.
            controller.CommitEditing(out committed);
            Assert.True(committed);
            Assert.Equal(1, commits);

            double length;
            // "2.5" reads as 2.5; text that is not a number is refused.
            Assert.True(controller.GetLengthFromString("2.5", out length));
            Assert.Equal(2.5, length);
            Assert.False(controller.GetLengthFromString("abc", out length));
        }

        [Fact]
        public void HudValueStatesTakeAUnitBeforeActivationAndTextThatIsNoNumberKeepsTheValue()
        {
            // The window gets an MDI child before the HUD command starts.
            mDoc.DefaultWindow.MDIChild = new Autodesk.Catalyst.Components.Model.Objects.MDIChild();
            HudInteractor interactor = BeginHud();
            var plain = new HUDRealValueState(mApp, interactor) { UnitType = UnitType.Distance };
            var state = new HUDRealValueStateRbC(mApp, interactor) { UnitType = UnitType.Distance };
            plain.Activate(false);
            state.ActivateStateWithoutModifier(false);
            // One field per state, taken in activation order, so fields[1] belongs to the RbC
            // state.
            HUDEditField[] fields = interactor.HUDController.Fields.Select(f => (HUDEditField)f.Fields.Single()).ToArray();
            // The unit set before activation reaches both fields.
            Assert.All(fields, f => Assert.Equal(UnitType.Distance, f.UnitType));

            state.Value = 3;
            // Text that is not a number stays in the field, but the state keeps its value of 3.
            fields[1].Value = "abc";
            Assert.Equal(3.0, state.Value);
            Assert.Equal("abc", fields[1].Value);
        }

        [Fact]
        public void FilletRadiusFollowsTheHalfAngleFormulaInLineAndAddsToTheStartRadiusOtherwise()
        {
            var modifier = new FilletRadiusModifier(mDoc, Point3d.kOrigin, Vector3d.kAxisX,
                DataForModifier.LeadingReference.BaseLeading, DataForModifier.FilletHandleInitType.Init_Using_Angle);
            var handle = (LinearGrabHandle)modifier.ModifierComponents[0];
            // With a quarter-turn angle and a dragged distance of 1, the expected radius is
            // 1/(√2−1), about 2.414.
            modifier.InitAngle = System.Math.PI / 2;
            handle.DraggedDistance = 1;
            Assert.Equal(1 / (System.Math.Sqrt(2) - 1), modifier.Distance, 9);

            modifier.FilletHandleInitType = DataForModifier.FilletHandleInitType.Init_Using_Radius;
            // In radius mode the dragged distance is added to the start radius: 5 + 2 = 7.
            modifier.InitRadius = 5;
            handle.DraggedDistance = 2;
            Assert.Equal(7.0, modifier.Distance, 9);
        }

        [Fact]
        public void APickedSelectablePlaneTellsItsIndexAndAnAbortedDragKeepsTheDistance()
        {
            var planes = new PlaneSelectionModifier(mDoc, null);
            var corners = new[] { Point3d.kOrigin, new Point3d(1, 0, 0), new Point3d(1, 1, 0), new Point3d(0, 1, 0) };
            // Two planes share the same corners but have indices 0 and 1 and different normals.
            planes.AddSelectablePlane(0, Point3d.kOrigin, Vector3d.kAxisZ, corners);
            planes.AddSelectablePlane(1, Point3d.kOrigin, Vector3d.kAxisX, corners);
            var heard = new List<int>();
            planes.OnModifierEvent += (sender, args) => heard.Add(((PlaneSelectionModifierEventArgs)args).Index);
            var plane = (FreewayModifierComponent)planes.ModifierComponents[1];
            // Null contexts are enough for a plane component; a begin and end on component 1
            // report index 1 only.
            plane.OnDragBegin(null);
            plane.OnDragEnd(null);
            Assert.Equal(new[] { 1 }, heard);

            var fillet = new FilletRadiusModifier(mDoc, Point3d.kOrigin, Vector3d.kAxisX,
                DataForModifier.LeadingReference.BaseLeading, DataForModifier.FilletHandleInitType.Init_Using_Radius);
            var handle = (LinearGrabHandle)fillet.ModifierComponents[0];
            handle.DraggedDistance = 2;
            var mouse = new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            handle.OnDragBegin(new DragEventContext(mApp, null, null, null, mouse));
            // The distance is 2 before the drag and 5 during it; aborting restores 2.
            handle.DraggedDistance = 5;
            handle.OnDragAbort();
            Assert.Equal(2, handle.DraggedDistance);
        }

        [Fact]
        public void ChainOfCurvesIsClosedWhenItEndsWhereItStarts()
        {
            var a = new Point3d(0, 0, 0);
            var b = new Point3d(1, 0, 0);
            var c = new Point3d(0, 1, 0);
            var triangle = new List<Curve3d> { new LineSeg3d(a, b), new LineSeg3d(b, c), new LineSeg3d(c, a) };
            // The triangle's last segment ends at its start point a, so the chain is closed.
            Assert.True(ChainUtil.IsClosed(triangle));
            // The first two segments end at c, not a, so they are open; an empty chain also counts
            // as not closed.
            Assert.False(ChainUtil.IsClosed(triangle.Take(2).ToList()));
            Assert.False(ChainUtil.IsClosed(new List<Curve3d>()));
        }
    }
}
