/*
 * Snaps a sketch position onto a curve operand. The solver skips work once the context is
 * satisfied and handles only curve operands. A curve is tried only if its bounding box is null or
 * overlaps the inferred position bounds. The candidate is the curve's closest point to the
 * inferred position. If the context accepts that point, an OnCurveSkInference holding the point,
 * the curve and the source is added, and the operand is registered as a touched curve.
 */
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// OnCurve inference, which Snaps the position to a curve defined by source
    /// </summary>
    public class OnCurveSkInference : SketchInference
    {
        /// <summary>
        /// The snapped curve is kept so that a later Evaluate call can read it back through the
        /// Curve3d override for its concentric-arc check.
        /// </summary>
        Curve3d mCurve;
        public OnCurveSkInference(Point3d inferredPosition, Curve3d curve, SkOperand target)
            : base(inferredPosition, 1, target)
        {
            mCurve = curve;
        }
        public override Curve3d Curve3d  // Provides the curve, if any, the inference is inferencing, within the DOF limitation and target position
        {
            get
            {
                return mCurve;
            }
        }
    }
    /// <summary>
    /// Inference solver for inferring off of a curve.
    /// </summary>
    public class OnCurveSkInferenceSolver : FreewaySketchInferenceSolver
    {
        public OnCurveSkInferenceSolver():base()
        {
        }
        /// <summary>
        /// Both arguments are required: a null source or null intent throws ArgumentException
        /// before any work.
        /// </summary>
        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {
            if (null == source)
            {
                throw new System.ArgumentException("Parameter source cannot be null");
            }
            if (null == intent)
            {
                throw new System.ArgumentException("Parameter intent cannot be null");
            }
            // Once the context is satisfied, this solver adds nothing more.
            if (intent.Satisfied)
            {
                return;
            }
            // Point operands and any other non-curve operand fall through, and nothing is added.
            SkCurveOperand curveOperand = source as SkCurveOperand;
            if (null != curveOperand)
            {
                BoundBlock3d bboxSrc = curveOperand.BoundBox;
                // A null box counts as possibly overlapping, so the closest-point test still runs.
                // A line whose box lies wholly away from the inferred bounds is skipped without
                // computing a closest point.
                if ((null == bboxSrc)
                        || (!bboxSrc.isDisjoint(intent.InferredPositionBounds)))
                {
                    Curve3d curve = curveOperand.Curve3d;
                    if (null != curve)
                    {

                        // Some support for circle operand
                        if (1 == intent.RemainingDOF)
                        {
                            CircArc3d circArc = curve as CircArc3d;
                            if (null != circArc)
                            {
                                // Looks for an on-curve inference already present in the context.
                                OnCurveSkInference prevInference = intent.GetInference<OnCurveSkInference>();
                                if (null != prevInference)
                                {
                                    CircArc3d prevCircArc = prevInference.Curve3d as CircArc3d;
                                    if (null != prevCircArc)
                                    {
                                        // Arcs whose centers match within Tol.defaultTol are
                                        // concentric. In that case this arc is dropped so the
                                        // result does not carry two circular snaps about one
                                        // center.
                                        if (circArc.center.isEqualTo(prevCircArc.center, Tol.defaultTol))
                                        {   // Avoid double circular constraint.
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        // The nearest point on the curve is only a candidate; CanSnapToPosition
                        // decides whether the context takes it.
                        Point3d closePoint = curve.closestPointTo(intent.InferredPosition);
                        if (intent.CanSnapToPosition(closePoint))
                        {
                            OnCurveSkInference inference = new OnCurveSkInference(closePoint, curve, source);
                            // The inference and the touched curve are recorded together, so the
                            // context only ever gets a touched curve alongside a matching
                            // inference.
                            intent.InferencesSatisfied.Add(inference);
                            intent.EvaluatorContext.AddTouchCurve(curveOperand);
                        }
                    }
                }

            }
        }
    }
}
