/*
 * Hands inference solving over to an application-supplied IImplementsInferenceUserDefinedSolver.
 * Evaluate acts only in the Logic stage while the evaluator's snapping is on. When the delegate
 * returns an inference, Evaluate stores it on the context, marks the context satisfied and fires
 * the world-position-updated event. ReEvaluate does nothing, Compare ranks every pair of
 * inferences as equal, and the solver is disabled while Ctrl is held.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.PlugIn;
using Autodesk.Catalyst.Components.Inferencing.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// return interface used to solve entity inferencing (which is now provided by our app)
    /// </summary>
    internal class FreewayInferenceUserDefinedSolver : InferenceSolver
    {
        private IImplementsInferenceUserDefinedSolver mSolver;

        public FreewayInferenceUserDefinedSolver(FreewayModelInferenceEvaluator evaluator,
                                                IImplementsInferenceUserDefinedSolver solver)
            : base(evaluator)
        {
            mSolver = solver;
        }

        public override void Evaluate(InferenceSolverContext context)
        {
            // Other solver stages return at once, so the delegate is called at most once for each
            // evaluation pass.
            if(context.InferenceSolverStage != InferenceSolverStage.Logic)
                return;

            if (!Evaluator.SnappingEnabled)
                return;

            // A null result leaves the context untouched and fires no event, so the remaining
            // solvers can still satisfy it.
            Inference snapInference = mSolver.OnEvaluateInferenceContext(this, context);
            if (snapInference != null)
            {
                context.Inference = snapInference;
                context.Satisfied = true;

                // Fire event
                InferenceEvaluatorEvents events = PlugIn.gInferenceEvaluatorEvents;
                InferenceEvaluatorSolverEventContext eventContext = new InferenceEvaluatorSolverEventContext(context);
                events.FireOnInferenceEvaluatorWorldPositionUpdated(eventContext);
            }
        }

        public override void ReEvaluate(InferenceSolverContext context)
        {
        }

        public override int Compare(Inference left, Inference right, InferenceSolverContext proposedResult)
        {
            return 0;
        }

        public override bool IsEnabled
        {
            get
            {
                // Tests the Control bit alone, so Ctrl+Shift also disables the solver, while Shift
                // by itself does not.
                return (Control.ModifierKeys & Keys.Control) != Keys.Control;
            }
        }
    }
}
