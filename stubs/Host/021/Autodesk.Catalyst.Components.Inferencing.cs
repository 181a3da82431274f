// Stand-in for the platform's inference engine (Autodesk.Catalyst.Components.Inferencing and its
// .Inferences, .Operands, .Events and .PlugIn namespaces): the evaluator holds the constraints the
// solvers read, a solver holds its evaluator and does nothing of its own, a solver context holds what
// the solvers set, the inferences and operands hold what they are built with, and the global inference
// events raise what they are given. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing
{
    /// <summary>The constraints and snapping settings an evaluation runs with.</summary>
    public partial class InferenceEvaluator
    {
        public ModelDocument Document { get; set; }
        public bool SnappingEnabled { get; set; }
        public Point3d SnappingReference { get; set; }
        public Plane ConstrainedWorldPlane { get; set; }
        public double ScreenSnapDistance { get; set; } = 10;

        /// <summary>The inferences the last evaluation found.</summary>
        public List<Inference> Inferences { get; } = new List<Inference>();
    }

    /// <summary>How a modifier's handle takes part in inferencing.</summary>
    public enum InferenceType
    {
        None,
        cPoint,
        cPointAndVect,
        cPlane,
        cPlaneAngChange,
        CURRENT_REFERENCE_PLANES,
        ALIGNED,
        VALUE,
        Inference_Spatial,
        Inferencing_PointOnCurve,
        Inferencing_PointOnLine
    }

    public enum SketchInferencingMode
    {
        Default,
        None
    }
}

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

namespace Autodesk.Catalyst.Components.Inferencing.Operands
{
    /// <summary>A piece of model geometry the solvers relate the cursor to.</summary>
    public partial class Operand
    {
        public Operand(InferenceEvaluator evaluator, PathedObject source)
        {
            Evaluator = evaluator;
            Source = source;
        }

        public InferenceEvaluator Evaluator { get; private set; }
        public PathedObject Source { get; private set; }
        public Matrix3d LocalToWorldTransformation { get; set; } = Matrix3d.Identity;
    }

    public partial class OperandPoint : Operand
    {
        public OperandPoint(InferenceEvaluator evaluator, PathedObject source, Point3d localPoint)
            : base(evaluator, source)
        {
            LocalPoint = localPoint;
        }

        public Point3d LocalPoint { get; private set; }
    }

    /// <summary>A line of the model the cursor can snap onto.</summary>
    public partial class OperandLine : Operand
    {
        public OperandLine(InferenceEvaluator evaluator, PathedObject source, Line3d localLine)
            : base(evaluator, source)
        {
            LocalLine = localLine;
        }

        public Line3d LocalLine { get; private set; }
    }

    /// <summary>The start point of an entity as a point to snap to.</summary>
    public partial class OperandStartPoint : OperandPoint
    {
        public OperandStartPoint(InferenceEvaluator evaluator, PathedObject source, Point3d localPoint)
            : base(evaluator, source, localPoint)
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Inferencing.Events
{
    using Autodesk.Catalyst.Components.Inferencing.Inferences;

    public partial class InferenceEvaluatorEventContext
    {
        public bool Handled { get; set; }
    }

    public partial class InferenceEvaluatorSolverEventContext : InferenceEvaluatorEventContext
    {
        public InferenceEvaluatorSolverEventContext(InferenceSolverContext context)
        {
            InferenceSolverContext = context;
        }

        public InferenceSolverContext InferenceSolverContext { get; private set; }
    }
}

namespace Autodesk.Catalyst.Components.Inferencing.PlugIn
{
    using Autodesk.Catalyst.Components.Inferencing.Inferences;

    /// <summary>The inference plug-in's global event set.</summary>
    public static partial class PlugIn
    {
        public static InferenceEvaluatorEvents gInferenceEvaluatorEvents { get; } = new InferenceEvaluatorEvents();
    }
}
