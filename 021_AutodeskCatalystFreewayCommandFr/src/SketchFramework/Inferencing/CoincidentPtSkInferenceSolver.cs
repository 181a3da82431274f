namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
#region Using Statements

    using System.Diagnostics.Contracts;
    using Autodesk.Catalyst.Components.Core.Math;

#endregion 

    /// <summary>
    /// Coincident point constraint solver for sketches
    /// </summary>
    public class CoincidentPtSkInferenceSolver : FreewaySketchInferenceSolver
    {
        #region Constructors

        /// <summary>
        /// Initializes the sketch coincide inference solver.
        /// </summary>
        public CoincidentPtSkInferenceSolver() : base()
        {
        }

        #endregion

        /// <summary>
        /// Solves for any coincident inferences.
        /// </summary>
        /// <param name="source">The original source</param>
        /// <param name="intent">The inference data.</param>
        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {
            if (source == null)
            {
                throw new System.ArgumentException("Parameter source cannot be null");
            }

            if (intent == null)
            {
                throw new System.ArgumentException("Parameter intent cannot be null");
            }

            //Check to see if the remaining degrees of freedom can be constrained by two inferences.
            if (intent.RemainingDOF < 2)
            {
                //Not enough room for another constraint.
                return;
            }

            //Determine the type of source. Is the source a sketch point?
            if(source is SkPointOperand)
            {
                //Cast the source as a sketch point.
                SkPointOperand skPtSource = (SkPointOperand)source;

                //Get its position.
                Point3d sourcePos = skPtSource.Position;

                //Can the inference snap to this position?
                if (intent.CanSnapToPosition(sourcePos))
                {
                    //Is there a start point for this infernce?
                    Point3d startPos;
                    double length;
                    // Without a start point the self-check is skipped, and any snappable point
                    // produces an inference.
                    if (intent.HasStartPoint(out startPos))
                    {
                        //Check for self.
                        length = (sourcePos - startPos).lengthSqrd();
                        // Both sides are squared distances, so no square root is needed. For
                        // example, offsets of 3 and 4 give 25. A candidate this close to the start
                        // point is the point being placed, so it is skipped to keep it from
                        // snapping to itself.
                        if (intent.IsCloseSquared(length))
                        {
                            //Will remove its own result.
                            return;
                        }


                    }

                    //Create the inference.
                    CoincidentPtSkInference ptCoinc = new CoincidentPtSkInference(sourcePos, skPtSource);
                    //Ouptut inference to the Inference Solver Context.
                    intent.InferencesSatisfied.Add(ptCoinc);

                    //Register the source as a touch point.
                    intent.EvaluatorContext.AddTouchPoint(skPtSource);
                }
            }

            return;
        }
    }
}
