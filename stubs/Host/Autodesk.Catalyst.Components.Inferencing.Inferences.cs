// Stand-in for the platform's inferences (Autodesk.Catalyst.Components.Inferencing.Inferences): solver
// contexts, inferences and the snap solvers' results, holding what was set. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing.Inferences
{
    public enum InferenceSolverStage
    {
        Logic,
        Stage2,
        ConstrainedContextSolvingPhase
    }

    public enum InferenceWeight
    {
        Weight5,
        High,
        BoundarySnap,
        COMPUTED_TO_SNAP
    }

    /// <summary>A solver of the evaluator; the platform's solvers add nothing of their own here.</summary>
    public partial class InferenceSolver
    {
        public InferenceSolver(InferenceEvaluator evaluator)
        {
            Evaluator = evaluator;
        }

        public InferenceEvaluator Evaluator { get; private set; }

        public virtual bool IsEnabled
        {
            get { return true; }
        }

        public virtual void Evaluate(InferenceSolverContext context)
        {
        }

        public virtual void ReEvaluate(InferenceSolverContext context)
        {
        }

        public virtual int Compare(Inference left, Inference right, InferenceSolverContext proposedResult)
        {
            return 0;
        }
    }

    public partial class InferenceCoincidentSolver : InferenceSolver
    {
        public InferenceCoincidentSolver(InferenceEvaluator evaluator)
            : base(evaluator)
        {
        }
    }

    public partial class InferenceDistanceSnapSolver : InferenceSolver
    {
        public InferenceDistanceSnapSolver(InferenceEvaluator evaluator)
            : base(evaluator)
        {
        }
    }

    /// <summary>The state of one evaluation, as the solvers leave it.</summary>
    public partial class InferenceSolverContext
    {
        public InferenceSolverContext(InferenceEvaluator evaluator)
        {
            InferenceEvaluator = evaluator;
        }

        public InferenceEvaluator InferenceEvaluator { get; private set; }
        public InferenceSolverStage InferenceSolverStage { get; set; }
        public Point3d WorldPosition { get; set; }
        public Point2d ScreenPosition { get; set; }
        public bool Satisfied { get; set; }
        public Inference Inference { get; set; }
        public Autodesk.Catalyst.Components.Inferencing.Operands.Operand Target { get; set; }
    }

    /// <summary>What a solver inferred.</summary>
    public partial class Inference
    {
        public Inference(InferenceSolver solver, InferenceWeight weight)
        {
            Solver = solver;
            Weight = weight;
        }

        public InferenceSolver Solver { get; private set; }
        public InferenceWeight Weight { get; private set; }

        public virtual Point3d InferredWorldPosition
        {
            get { return Point3d.kOrigin; }
        }
    }

    public partial class InferenceAngleSnap : Inference
    {
        private Point3d mPosition;

        public InferenceAngleSnap(InferenceSolver solver, Vector3d direction, Point3d position)
            : base(solver, InferenceWeight.High)
        {
            Direction = direction;
            mPosition = position;
        }

        public Vector3d Direction { get; private set; }

        public override Point3d InferredWorldPosition
        {
            get { return mPosition; }
        }
    }

    public partial class InferenceDistanceSnap : Inference
    {
        private Point3d mPosition;

        public InferenceDistanceSnap(InferenceSolver solver, Point3d position)
            : base(solver, InferenceWeight.High)
        {
            mPosition = position;
        }

        public override Point3d InferredWorldPosition
        {
            get { return mPosition; }
        }
    }

    public partial class InferenceCoincident : Inference
    {
        private Point3d mPosition;

        public InferenceCoincident(InferenceSolver solver, Autodesk.Catalyst.Components.Inferencing.Operands.Operand target, Point3d position, InferenceWeight weight)
            : base(solver, weight)
        {
            Target = target;
            mPosition = position;
        }

        public Autodesk.Catalyst.Components.Inferencing.Operands.Operand Target { get; private set; }

        public override Point3d InferredWorldPosition
        {
            get { return mPosition; }
        }
    }

    public delegate void InferenceEvaluatorEventContextHandler(InferenceEvaluatorEventContext context);

    /// <summary>The events of the inference evaluator.</summary>
    public partial class InferenceEvaluatorEvents
    {
        public event InferenceEvaluatorEventContextHandler OnInferenceEvaluatorWorldPositionUpdated;

        public void FireOnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
        {
            OnInferenceEvaluatorWorldPositionUpdated?.Invoke(context);
        }
    }
}
