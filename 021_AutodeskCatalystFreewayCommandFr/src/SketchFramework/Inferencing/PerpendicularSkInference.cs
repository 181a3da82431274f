using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// An inference that is perpendicular to the Curve the pointer was snapped to.
    /// </summary>
    public class PerpendicularSkInference : DirectionalSkInference
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PerpendicularSkInference class.
        /// </summary>
        /// <param name="inferredPosition">The pointer position to inferre.</param>
        /// <param name="inferredDirection">The inferred direction.</param>
        /// <param name="target">The Curve the pointer was snapped to.</param>
        public PerpendicularSkInference(
            Point3d inferredPosition,
            Vector3d inferredDirection,
            SkOperand target)
            : base(inferredPosition, inferredDirection, target)
        {
        }
        #endregion Constructors
    }

    /// <summary>
    /// Inferences a perpendicular to a Curve3d.
    /// </summary>
    public class PerpendicularSkInferenceSolver : FreewaySketchInferenceSolver
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PerpendicularSkInferenceSolver class.
        /// </summary>
        public PerpendicularSkInferenceSolver()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Evalutes whether or not a direction representing a perpendicular line, should 
        /// be added as an Inference.
        /// </summary>
        /// <param name="source">The SkGeometryOperand instance representing an entity 
        /// the InferenceEvaluator has snapped to.</param>
        /// <param name="intent">The modeling intent containing the command's current 
        /// state and inferences.</param>
        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {
            // A null source or intent throws ArgumentException, not ArgumentNullException.
            if (null == source)
            {
                throw new System.ArgumentException("Parameter source cannot be null");
            }
            if (null == intent)
            {
                throw new System.ArgumentException("Parameter intent cannot be null");
            }

            // Nothing is added once the intent is already satisfied.
            if (intent.Satisfied)
            {
                return;
            }

            Point3d basePoint;
            // Without a base point from CanAngleSnap there is no line to project onto, so no
            // perpendicular is offered.
            if (!intent.CanAngleSnap(out basePoint))
            {
                return;
            }

            // Only line and circle operands give a perpendicular; other operands add nothing.
            if (source is SkLineOperand)
            {
                var lineOp = (SkLineOperand)source;
                var line = lineOp.Line3d;

                if (null != line)
                {
                    // Get the direction perpendicular to the operand
                    Vector3d perpendicularDirection = intent.PerpendicularDir(line.direction);

                    // A direction the intent already holds is skipped.
                    if (!intent.IsRedundant(perpendicularDirection))
                    {
                        var perpLineAtBasePoint = new Line3d(basePoint, perpendicularDirection);
                        // The inferred point is the pointer projected onto the line through the
                        // base point along the perpendicular.
                        var pointOnPerpLine = perpLineAtBasePoint.closestPointTo(intent.InferredPosition);
                        // The inference is added only if the intent accepts that projected point.
                        if (intent.CanSnapToPosition(pointOnPerpLine))
                        {
                            // Create and add the inference
                            PerpendicularSkInference inference =
                                new PerpendicularSkInference(pointOnPerpLine, perpendicularDirection, source);
                            // Adding goes through SketchInferences.Add, which may move or drop the
                            // inference and lowers RemainingDOF.
                            intent.InferencesSatisfied.Add(inference);
                        }
                    }
                }
            }
                // If the source is a circle, we also need to inference
                // a direction perpendicular to the Circle's radius
            else if (source is SkCircleOperand)
            {
                var circleOp = (SkCircleOperand)source;
                var circle = circleOp.CircArc3d;

                if (null != circle)
                {
                    // The direction opposite to the radius at StartPoint
                    Vector3d perpendicularDirection = circle.center - basePoint;

                    if (!intent.IsRedundant(perpendicularDirection))
                    {
                        var perpLineAtBasePoint = new Line3d(basePoint, perpendicularDirection);
                        var pointOnPerpLine = perpLineAtBasePoint.closestPointTo(intent.InferredPosition);
                        if (intent.CanSnapToPosition(pointOnPerpLine))
                        {
                            // Create and add the inference
                            PerpendicularSkInference inference =
                                new PerpendicularSkInference(pointOnPerpLine, perpendicularDirection, source);
                            intent.InferencesSatisfied.Add(inference);
                        }
                    }
                }
            }
        }
        #endregion Methods
    }
}
