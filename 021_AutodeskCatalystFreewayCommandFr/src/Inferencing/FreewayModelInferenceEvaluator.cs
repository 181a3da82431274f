using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Inferencing.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// An evaluator of the inferences a dragged modifier snaps to.
    /// </summary>
    public interface IFreewayInferenceEvaluator
    {
        /// <summary>
        /// The modifier being dragged.
        /// </summary>
        FreewayInferenceModifier ContextInferenceModifier { get; set; }

        void BeginEvaluator();

        /// <summary>
        /// Evaluates the inferences at the current position; false when nothing was evaluated.
        /// </summary>
        bool EvaluateInferences();

        void EndEvaluator();
    }

    /// <summary>
    /// The inference evaluator of the model modifiers. The dragged handle sets up the constraints
    /// (a line or plane the result must lie on, the snapping reference); the cursor position is
    /// projected onto them and the solvers run stage after stage: the modifier's own solvers, the
    /// coincident entity snap, then the angle and distance snaps, each against the operands the
    /// handle makes of the entity under the cursor. The first satisfied solver decides, and
    /// listeners hear of the inferred world position.
    /// </summary>
    public class FreewayModelInferenceEvaluator : InferenceEvaluator, IFreewayInferenceEvaluator
    {
        private static FreewayModelInferenceEvaluator mInstance;

        private List<InferenceSolver> mSnapSolvers = new List<InferenceSolver>();
        private List<InferenceSolver> mUserDefinedSolvers = new List<InferenceSolver>();
        private FreewayInferenceModifier mContextModifier;
        private FreewayModelInferenceModifierComponent mActiveComponent;
        private bool mbMagneticSnapEnabled;
        private Ray3d mConstrainedWorldRay;
        private Selection mSelectionUnderCursor;

        public static FreewayModelInferenceEvaluator Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new FreewayModelInferenceEvaluator();
                return mInstance;
            }
        }

        public FreewayModelInferenceEvaluator()
        {
            mSnapSolvers.Add(new FreewayInferenceCoincidentEntitySnapSolver(this));
            mSnapSolvers.Add(new FreewayAngleSnapSolver(this));
            mSnapSolvers.Add(new FreewayInferenceDistanceSnapSolver(this));
        }

        /// <summary>
        /// The solvers the evaluator runs, its own snap solvers last.
        /// </summary>
        public IList<InferenceSolver> Solvers
        {
            get
            {
                List<InferenceSolver> solvers = new List<InferenceSolver>(mUserDefinedSolvers);
                solvers.AddRange(mSnapSolvers);
                return solvers.AsReadOnly();
            }
        }

        /// <summary>
        /// When true, a distance snap needs the cursor near the snapped point once a step is
        /// large on screen.
        /// </summary>
        public bool MagneticSnapEnabled
        {
            get { return mbMagneticSnapEnabled; }
            set { mbMagneticSnapEnabled = value; }
        }

        /// <summary>
        /// The line the inferred position lies on, when set.
        /// </summary>
        public Ray3d ConstrainedWorldRay
        {
            get { return mConstrainedWorldRay; }
            set { mConstrainedWorldRay = value; }
        }

        /// <summary>
        /// What the host picks under the cursor at the current drag position, or null.
        /// </summary>
        public Selection SelectionUnderCursor
        {
            get { return mSelectionUnderCursor; }
            set { mSelectionUnderCursor = value; }
        }

        public FreewayInferenceModifier ContextInferenceModifier
        {
            get { return mContextModifier; }
            set { mContextModifier = value; }
        }

        /// <summary>
        /// The handle being dragged.
        /// </summary>
        public FreewayModelInferenceModifierComponent ActiveComponent
        {
            get { return mActiveComponent; }
        }

        /// <summary>
        /// Starts the evaluation for a drag of the handle.
        /// </summary>
        internal void Begin(FreewayModelInferenceModifierComponent component, FreewayInferenceModifier modifier)
        {
            mActiveComponent = component;
            mContextModifier = modifier;
            BeginEvaluator();
        }

        internal void End()
        {
            EndEvaluator();
        }

        public void BeginEvaluator()
        {
            mUserDefinedSolvers.Clear();
            mConstrainedWorldRay = null;
            mSelectionUnderCursor = null;
            ConstrainedWorldPlane = null;
            SnappingEnabled = false;
            if (mContextModifier == null)
                return;
            Document = mContextModifier.Document as ModelDocument;
            List<InferenceSolver> solvers = mContextModifier.GetUserDefinedInferenceSolvers(this);
            if (solvers != null)
                mUserDefinedSolvers.AddRange(solvers);
        }

        public bool EvaluateInferences()
        {
            if (mActiveComponent == null)
                return false;
            mActiveComponent.OnPreBeginInferenceEvaluation();
            return Evaluate(mActiveComponent.PositionToInfer) != null;
        }

        public void EndEvaluator()
        {
            mActiveComponent = null;
            mContextModifier = null;
            mSelectionUnderCursor = null;
            mUserDefinedSolvers.Clear();
        }

        /// <summary>
        /// The position on the constraints nearest to a point: on the constrained line, else on
        /// the constrained plane, else the point itself.
        /// </summary>
        public Point3d ConstrainPosition(Point3d worldPosition)
        {
            if (mConstrainedWorldRay != null)
                return new Line3d(mConstrainedWorldRay.pointOnLine, mConstrainedWorldRay.direction).closestPointTo(worldPosition);
            if (ConstrainedWorldPlane != null)
                return ConstrainedWorldPlane.closestPointTo(worldPosition);
            return worldPosition;
        }

        /// <summary>
        /// Runs the solvers for a position. Returns the context of a satisfied inference, which
        /// the listeners of the inference events have heard of, or null.
        /// </summary>
        public InferenceEvaluatorSolverEventContext Evaluate(Point3d worldPosition)
        {
            Inferences.Clear();
            InferenceSolverContext context = new InferenceSolverContext(this);
            context.WorldPosition = ConstrainPosition(worldPosition);
            if (Document != null && Document.DefaultModelWindow != null)
                context.ScreenPosition = Document.DefaultModelWindow.WorldToDevice(context.WorldPosition);
            List<Operand> targets = GetTargets();
            InferenceSolverStage[] stages = { InferenceSolverStage.Logic, InferenceSolverStage.Stage2, InferenceSolverStage.ConstrainedContextSolvingPhase };
            foreach (InferenceSolverStage stage in stages)
            {
                context.InferenceSolverStage = stage;
                foreach (InferenceSolver solver in Solvers)
                {
                    if (!solver.IsEnabled)
                        continue;
                    foreach (Operand target in targets)
                    {
                        context.Target = target;
                        solver.Evaluate(context);
                        if (context.Satisfied)
                            break;
                    }
                    if (context.Satisfied)
                        break;
                }
                if (context.Satisfied)
                    break;
            }
            if (!context.Satisfied)
                return null;
            if (context.Inference != null)
                Inferences.Add(context.Inference);
            InferenceEvaluatorSolverEventContext eventContext = new InferenceEvaluatorSolverEventContext(context);
            // A modifier's own solver has told the listeners already.
            if (!(context.Inference != null && mUserDefinedSolvers.Contains(context.Inference.Solver)))
                PlugIn.gInferenceEvaluatorEvents.FireOnInferenceEvaluatorWorldPositionUpdated(eventContext);
            return eventContext;
        }

        /// <summary>
        /// The targets of the solvers: the operands the dragged handle makes of the entity under
        /// the cursor, when the handle takes inferences while dragged. With none, the solvers run
        /// once without a target.
        /// </summary>
        private List<Operand> GetTargets()
        {
            List<Operand> targets = new List<Operand>();
            ISupportsInteractiveEntitySnap component = mActiveComponent as ISupportsInteractiveEntitySnap;
            if (component != null && component.InteractiveEntitySnap_SupportInferenceDuringDragging())
            {
                SnappedSelection sel = FreewayInteractiveEntityInferenceEvaluator.Instance.GetSnappedSelection(mSelectionUnderCursor, component);
                if (sel != null)
                    component.InteractiveEntitySnap_GetContextSpecificOperands(sel, ref targets);
            }
            if (targets.Count == 0)
                targets.Add(null);
            return targets;
        }
    }
}
