using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// This class provides a mechanism for solving where the mouse is hovering over 
    /// a line construct.
    /// </summary>
    public class LineMidpointSkInferenceSolver : FreewaySketchInferenceSolver
    {
        /// <summary>
        /// This constructor is used to create a LineMidpointSkInferenceSolver solver instance
        /// </summary>
        public LineMidpointSkInferenceSolver() 
            : base()
        {
        }

        /// <summary>
        /// This method evaluates the specified source and intent and adds an inference to the intent 
        /// if it is satisfied.
        /// </summary>
        /// <param name="source">The source is an operand (construction) which contains data that may
        /// be needed when evaluating prior points.</param>
        /// <param name="intent">The intent contains a collection of inferences that can be made
        /// while applying a transformation.</param>
        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {

            // Null arguments throw instead of being skipped.
            if (source == null)
            {
                throw new ArgumentException("Parameter source cannot be null");
            }

            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            // Once an earlier solver has satisfied the intent, its result stands and this solver
            // adds nothing.
            if (intent.Satisfied)
            {
                return;
            }

            if (source is SkLineOperand)
            {
                Point3d startPosition = ((SkLineOperand)source).MidPoint;

                if (intent.CanSnapToPosition(startPosition))
                {
                    // Clears any inferences already collected, so the midpoint is the only one
                    // left on the intent.
                    intent.InferencesSatisfied.RemoveAll();
                    LineMidpointSkInference inference = new LineMidpointSkInference(startPosition, source);
                    intent.InferencesSatisfied.Add(inference);

                    // Registers the source line with the evaluator context as a touch point, next
                    // to the inference.
                    intent.EvaluatorContext.AddTouchPoint(source);
                }
            }
        }
    }
}
