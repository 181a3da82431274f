/*
 * Evaluates sketch inferences for a solver context in a fixed order, with each stage adjusting the
 * context's inferred position and its list of satisfied inferences. Point and curve snapping come
 * first, then angle inferences, a midpoint check, alignment with touched points, grid snap,
 * sliding at the start point and finally snapping to the world origin. Most stages are skipped
 * once the context is satisfied or lacks enough remaining degrees of freedom, and each stage is
 * gated by the ActiveInferenceTypes flags. Holding Ctrl turns inferencing off and holding Shift
 * forces sliding at the start point. Operands come from an owning sketch modifier or from a
 * context given directly.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// Evauate inferences given the current sketch intent solver context
    /// </summary>
	public class FreewaySketchInferenceEvaluator : IFreewayInferenceEvaluator
	{
        #region private members
        /// <summary>
        /// Set by the first constructor or by ContextInferenceModifier and cleared by EndEvaluator.
        /// While it is set, its context takes precedence over mEvaluatorContext.
        /// </summary>
        private FreewaySketchModifier mFwModifier;
        private SketchInferenceEvaluatorContext mEvaluatorContext;
        /// <summary>
        /// Bit flags: a stage runs only if its flag is set. Every type starts switched on.
        /// </summary>
        private SkInferenceType mActiveInferenceTypes = SkInferenceType.All;
        #endregion

        #region constructor
        public FreewaySketchInferenceEvaluator(FreewaySketchModifier modifier)
        {
            mFwModifier = modifier;
        }

        public FreewaySketchInferenceEvaluator(SketchInferenceEvaluatorContext evaluatorContext)
        {
            mEvaluatorContext = evaluatorContext;
        }
        #endregion

        #region public properties
        public SkInferenceType ActiveInferenceTypes
        {
            get { return mActiveInferenceTypes; }
            set { mActiveInferenceTypes = value; }
        }

        public bool IsEnabled
        {
            // Reads the live keyboard state, so Ctrl held at the moment of the call disables
            // evaluation.
            get { return ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == 0); }
        }

        public bool IsShiftDown
        {
            get { return ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) > 0 ); }
        }

        public SketchInferenceEvaluatorContext EvaluatorContext
        {
            get 
            {
                // Falls back to the context from the second constructor when no modifier is
                // attached, which includes the time after EndEvaluator.
                if (mFwModifier == null)
                    return mEvaluatorContext;
                else
                    return mFwModifier.EvaluatorContext;
            }
        }
        #endregion

        #region public method
        public void Evaluate(SketchInferenceSolverContext intent)
        {
            if (intent == null)
                throw (new ArgumentException("Parameter intent cannot be null"));

            // Marked active before the Ctrl check, so the context is active even when no inference
            // is searched.
            intent.Active = true;

            if (!IsEnabled)
            {
                // With Ctrl held, tangent and perpendicular inferences already on the anchor
                // context are removed so the start point stops sliding, unless the intent is
                // degenerate.
                if (!intent.Degenerate)
                    RemoveSlidingInferences(intent.AnchorContext);

                return;
            }

            // find constrained coordinate points
            if (IsRecognizable(SkInferenceType.CoincidentPoint) && intent.RemainingDOF >= 2)
            {
                CoincidentPtSkInferenceSolver ptSolver = new CoincidentPtSkInferenceSolver();
                foreach (SkPointOperand point in EvaluatorContext.PointOperands)
                {
                    ptSolver.Evaluate(point, intent);
                    if (intent.Satisfied)
                        break;
                }
            }

            // find on-cuve inferences
            if (IsRecognizable(SkInferenceType.OnCurve) && intent.RemainingDOF >= 1)
            {
                OnCurveSkInferenceSolver curveSolver = new OnCurveSkInferenceSolver();
                foreach (SkCurveOperand source in EvaluatorContext.CurveOperands)
                {
                    curveSolver.Evaluate(source, intent);
                    if (intent.Satisfied)
                        break;
                }
            }

            if (!intent.Satisfied)
                FindAngleInferences(intent);

            // alignment on the on-curve inference
            if (IsRecognizable(SkInferenceType.LineMidpoint) && intent.InferencesSatisfied.Count == 1)
            {
                SketchInference inference = intent.InferencesSatisfied[0];
                if (inference is OnCurveSkInference)
                {
                    SkLineOperand lineOperand = inference.Target as SkLineOperand;
                    if (lineOperand != null)
                    {
                        LineMidpointSkInferenceSolver midpointSolver = new LineMidpointSkInferenceSolver();
                        midpointSolver.Evaluate(lineOperand, intent);
                    }
                }
            }

            // apply poision inferences in the specified order: Alignment, GridSnap
            if (IsRecognizable(SkInferenceType.Alignment) && !intent.Satisfied && EvaluatorContext.TouchedPoints.Count > 0)
            {
                // The touched points are copied into an array because the alignment solver takes
                // one.
                SkOperand[] touchedPoints = new SkOperand[EvaluatorContext.TouchedPoints.Count];
                int index = 0;
                foreach (SkOperand point in EvaluatorContext.TouchedPoints)
                {
                    touchedPoints[index++] = point;
                }
                InferenceAlignmentSolver alignmentSolver = new InferenceAlignmentSolver();
                alignmentSolver.Evaluate(touchedPoints, intent);
            }

            // Grid snap needs snapping on, a grid present and visible, the GridSnap flag set and
            // an intent that is still unsatisfied.
            if (EvaluatorContext.Sketch.Snap && EvaluatorContext.Sketch.Grid != null &&
                                    EvaluatorContext.Sketch.Grid.GridVisible &&
                                    IsRecognizable(SkInferenceType.GridSnap) && !intent.Satisfied)
            {
                GridSnapSkInferenceSolver gridSolver = new GridSnapSkInferenceSolver();
                gridSolver.Evaluate(intent);
            }

            if (!intent.Degenerate)
            {
                //slide at the start point
                SkCurveOperand curveOperand;
                // Sliding works on the anchor context: the current inferred position is passed as
                // the anchor point, and the start point is the one that gets adjusted. When
                // neither Shift nor SlideAtStart asks for sliding, earlier sliding inferences are
                // removed.
                if (IsShiftDown || intent.SlideAtStart)
                {
                    if (intent.CanStartPointSlideOnCurve(out curveOperand))
                        SlideAtStartPoint(intent.InferredPosition, curveOperand, intent.AnchorContext);
                }
                else
                    RemoveSlidingInferences(intent.AnchorContext);
            }

            // Snap to world-origin
            if (!intent.Constrained && intent.CanSnapToPosition(Point3d.kOrigin))
                intent.InferredPosition = Point3d.kOrigin;
        }
        #endregion


        #region private methods

        private void FindAngleInferences(SketchInferenceSolverContext intent)
        {
            if (intent.Satisfied)
                return;

            // A static switch on Sketch selects the reordered variant.
            if (Sketch.UseNewSketchConstraint == true)
            {
                FindAngleInferencesNewly(intent);
                return;
            }

            // combine tangent, perpendicular, and parallel inferences
            if (!IsRecognizable(SkInferenceType.Tangent | SkInferenceType.AxisAlignment | SkInferenceType.Parallel | SkInferenceType.Perpendicular))
                return;

            if (!intent.CanAngleSnap())
                return;

            // The starting degree-of-freedom count is the baseline. Each solver loop below returns
            // as soon as the count drops, so the first accepted angle inference ends the search
            // and later kinds are not tried.
            int remianingDOF = intent.RemainingDOF;

            List<SkOperand> connectedCurves = new List<SkOperand>();
        
            // find the subset of connectedCurves which has been already confirmed as the tangent in other modifiers
            intent.FindConnectedCurves(ref connectedCurves);

            // tangent inferences with connected curves
            if (IsRecognizable(SkInferenceType.Tangent) && connectedCurves.Count > 0)
            {
                TangentSkInferenceSolver tangentSolver = new TangentSkInferenceSolver();
                foreach (SkOperand operand in connectedCurves)
                {
                    tangentSolver.Evaluate(operand, intent);
                    if (intent.RemainingDOF < remianingDOF)
                        return;
                }
            }

            // When the start point already has a perpendicular inference, the perpendicular, axis
            // alignment and parallel stages are all skipped here, leaving only tangent.
            if (intent.AnchorContext.GetInference<PerpendicularSkInference>() == null)
            {
                // perpendicular inferences with connected curves and the touched curves
                if (IsRecognizable(SkInferenceType.Perpendicular))
                {
                    List<SkOperand> touchedCurves = new List<SkOperand>();
                    // Connected curves come first, followed by touched curves not already in the
                    // list, so each curve is tried once.
                    touchedCurves.AddRange(connectedCurves);
                    foreach (SkOperand curve in EvaluatorContext.TouchedCurves)
                    {
                        if (!touchedCurves.Contains(curve))
                        {
                            touchedCurves.Add(curve);
                        }
                    }

                    if (touchedCurves.Count > 0)
                    {
                        PerpendicularSkInferenceSolver perpSolver = new PerpendicularSkInferenceSolver();
                        foreach (SkOperand curve in touchedCurves)
                        {
                            perpSolver.Evaluate(curve, intent);
                            if (intent.RemainingDOF < remianingDOF)
                                return;
                        }
                    }
                }

                // axis alignment
                if (IsRecognizable(SkInferenceType.AxisAlignment))
                {
                    AxisAlignmentSkInferenceSolver axisSolver = new AxisAlignmentSkInferenceSolver();
                    axisSolver.Evaluate(intent);
                    if (intent.RemainingDOF < remianingDOF)
                        return;
                }

                // parallel inferences with the touched curves, but excluding the connected curves
                if (IsRecognizable(SkInferenceType.Parallel))
                {
                    // Touched curves that are also connected curves are left out, so only the
                    // remaining touched curves are tested for parallel.
                    List<SkOperand> touchedSkCurves = new List<SkOperand>();
                    foreach (SkOperand curve in EvaluatorContext.TouchedCurves)
                    {
                        if (!connectedCurves.Contains(curve))
                        {
                            touchedSkCurves.Add(curve);
                        }
                    }

                    if (touchedSkCurves.Count > 0)
                    {
                        ParallelSkInferenceSolver parallelSolver = new ParallelSkInferenceSolver();
                        foreach (SkOperand curve in touchedSkCurves)
                        {
                            parallelSolver.Evaluate(curve, intent);
                            if (intent.RemainingDOF < remianingDOF)
                                return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same stages as FindAngleInferences in a different order. Axis alignment runs
        /// before the check for a perpendicular inference on the anchor, so it still applies when
        /// the start point has one. The parallel stage also tries the intent's line operands.
        /// </summary>
        private void FindAngleInferencesNewly(SketchInferenceSolverContext intent)
        {
            // combine tangent, perpendicular, and parallel inferences
            if (!IsRecognizable(SkInferenceType.Tangent | SkInferenceType.AxisAlignment | SkInferenceType.Parallel | SkInferenceType.Perpendicular))
                return;

            if (!intent.CanAngleSnap())
                return;

            int remianingDOF = intent.RemainingDOF;

            List<SkOperand> connectedCurves = new List<SkOperand>();

            // find the subset of connectedCurves which has been already confirmed as the tangent in other modifiers
            intent.FindConnectedCurves(ref connectedCurves);

            // tangent inferences with connected curves
            if (IsRecognizable(SkInferenceType.Tangent) && connectedCurves.Count > 0)
            {
                TangentSkInferenceSolver tangentSolver = new TangentSkInferenceSolver();
                foreach (SkOperand operand in connectedCurves)
                {
                    tangentSolver.Evaluate(operand, intent);
                    if (intent.RemainingDOF < remianingDOF)
                        return;
                }
            }

            // axis alignment
            if (IsRecognizable(SkInferenceType.AxisAlignment))
            {
                AxisAlignmentSkInferenceSolver axisSolver = new AxisAlignmentSkInferenceSolver();
                axisSolver.Evaluate(intent);
                if (intent.RemainingDOF < remianingDOF)
                    return;
            }

            // From here on, nothing more is tried when the anchor context already has a
            // perpendicular inference.
            if (intent.AnchorContext.GetInference<PerpendicularSkInference>() != null)
                return;

            // perpendicular inferences with connected curves and the touched curves
            if (IsRecognizable(SkInferenceType.Perpendicular))
            {
                List<SkOperand> touchedCurves = new List<SkOperand>();
                touchedCurves.AddRange(connectedCurves);
                foreach (SkOperand curve in EvaluatorContext.TouchedCurves)
                {
                    if (!touchedCurves.Contains(curve))
                    {
                        touchedCurves.Add(curve);
                    }
                }

                if (touchedCurves.Count > 0)
                {
                    PerpendicularSkInferenceSolver perpSolver = new PerpendicularSkInferenceSolver();
                    foreach (SkOperand curve in touchedCurves)
                    {
                        perpSolver.Evaluate(curve, intent);
                        if (intent.RemainingDOF < remianingDOF)
                            return;
                    }
                }
            }

            // parallel inferences with the touched curves, but excluding the connected curves
            if (IsRecognizable(SkInferenceType.Parallel))
            {
                List<SkOperand> tempConnectedLines = new List<SkOperand>();
                List<SkOperand> touchedSkCurves = new List<SkOperand>();
                intent.FindlineOperands(ref tempConnectedLines);
                // The line operands are reversed and placed ahead of the touched curves, so they
                // are tried first, in that reversed order.
                tempConnectedLines.Reverse();
                touchedSkCurves.AddRange(tempConnectedLines);
                foreach (SkOperand curve in EvaluatorContext.TouchedCurves)
                {
                    if (!connectedCurves.Contains(curve))
                    {
                       touchedSkCurves.Add(curve);
                    }
                }

                if (touchedSkCurves.Count > 0)
                {
                    ParallelSkInferenceSolver parallelSolver = new ParallelSkInferenceSolver();
                    foreach (SkOperand curve in touchedSkCurves)
                    {
                        parallelSolver.Evaluate(curve, intent);
                        if (intent.RemainingDOF < remianingDOF)
                            return;
                    }
                }
            }
        }


        private bool IsRecognizable(SkInferenceType type)
        {
            // Any overlap with the flags in type counts. For example, Tangent | Parallel is
            // recognizable when only Parallel is active.
            return ((mActiveInferenceTypes & type) > 0) ? true : false;
        }

        private bool IsSolved(SketchInferenceSolverContext intent)
        {
            // Counts as solved when Ctrl is held or the intent is null. Otherwise it follows
            // Satisfied.
            bool solved = true;
            if (IsEnabled)
            {
                if (intent != null)
                    solved = intent.Satisfied;
            }

            return solved;
        }

        private void RemoveSlidingInferences(SketchInferenceSolverContext intent)
        {
            // Removes the first tangent inference and the first perpendicular inference found, if
            // present.
            SketchInference inference =  intent.GetInference<TangentSkInference>();
            if (inference != null)
                intent.InferencesSatisfied.Remove(inference);

            inference = intent.GetInference<PerpendicularSkInference>();
            if (inference != null)
                intent.InferencesSatisfied.Remove(inference);
        }

        /// <summary>
        /// Here intent is the context whose position slides (the anchor context passed from
        /// Evaluate), and anchorPos is the point the slide is measured from.
        /// </summary>
        private void SlideAtStartPoint(Point3d anchorPos, SkCurveOperand source, SketchInferenceSolverContext intent)
        {
            if (source is SkLineOperand)
            {
                Line3d sourceLine = ((SkLineOperand)source).Line3d;
                // For a line, MoveToPrecise derives the constrained point from the source line and
                // from the line through anchorPos along the direction perpendicular to it.
                Vector3d slidingDir = intent.PerpendicularDir(sourceLine.direction);
                Line3d curveLine = new Line3d(sourceLine.pointOnLine, sourceLine.direction);
                Line3d anchorLine = new Line3d(anchorPos, slidingDir);

                Point3d constrainedPos;
                if (InferenceUtil.MoveToPrecise(curveLine, anchorLine, intent.InferredPosition, out constrainedPos))
                {
                    // The first pass adds a perpendicular inference. Later passes only move the
                    // position to the new constrained point.
                    if (intent.GetInference<PerpendicularSkInference>() == null)
                        intent.InferencesSatisfied.Add(new PerpendicularSkInference(constrainedPos, slidingDir, source));
                    else
                        intent.InferredPosition = constrainedPos;

                    intent.UseDisplayPosition = false;
                }
            }
            else if (source is SkCircleOperand)
            {
                CircArc3d circArc = ((SkCircleOperand)source).CircArc3d;
                double distance = anchorPos.distanceTo(circArc.center);
                // When anchorPos is inside the circle or within snap distance of it, the sliding
                // inferences are dropped and nothing else is done.
                if (distance < circArc.radius + intent.SnapDistance)
                {
                    RemoveSlidingInferences(intent);
                    return;
                }

                // An existing tangent inference only has its tangent point recomputed for the
                // current position.
                if (intent.GetInference<TangentSkInference>() != null)
                {
                    Point3d tangentPos;
                    if (InferenceUtil.FindTangentPointOnCircle(anchorPos, circArc, intent.InferredPosition, intent.SnapDistance, out tangentPos))
                    {
                        intent.InferredPosition = tangentPos;
						intent.UseDisplayPosition = false;
                    }
                }
                else
                {
                    if (intent.GetInference<PerpendicularSkInference>() != null)
                    {
                        Vector3d dir = anchorPos - circArc.center;
                        // Puts the start point where the line from the centre toward anchorPos
                        // meets the circle. For example, centre (0, 0, 0), radius 2 and anchor (5,
                        // 0, 0) give (2, 0, 0).
                        intent.InferredPosition = circArc.center + circArc.radius * dir.normal();
							intent.UseDisplayPosition = false;
                        return;
                    }

                    Point3d tangentPos;
                    if (InferenceUtil.FindTangentPointOnCircle(anchorPos, circArc, intent.InferredPosition, intent.SnapDistance, out tangentPos))
                    {
                        Vector3d slidingDir = anchorPos - tangentPos;
                        Vector3d perpDir = anchorPos - circArc.center;
                        Vector3d toCurrentPos = anchorPos - intent.InferredPosition; 

                        // With no inference yet, the one added is whichever direction makes the
                        // smaller angle with the vector from the current inferred position to
                        // anchorPos: the direction from the tangent point to the anchor, or the
                        // one from the centre to the anchor.
                        if (toCurrentPos.angleTo(slidingDir) < toCurrentPos.angleTo(perpDir))
                            intent.InferencesSatisfied.Add(new TangentSkInference(tangentPos, slidingDir, source));
                        else
                        {
                            Point3d perpPos = circArc.center + circArc.radius * perpDir.normal();
                            intent.InferencesSatisfied.Add(new PerpendicularSkInference(perpPos, perpDir, source));
                        }

                        intent.UseDisplayPosition = false;
                    }
                }
            }
        }

        #endregion

        #region IInferenceEvaluator Member

        void IFreewayInferenceEvaluator.BeginEvaluator()
        {
        }

        bool IFreewayInferenceEvaluator.EvaluateInferences()
        {
            // Returns false and does nothing when no modifier is attached. Otherwise it evaluates
            // the modifier's active intent.
            if (mFwModifier == null)
                return false;

            Evaluate(mFwModifier.InferenceData.ActiveIntent);
            return true;
        }

        void IFreewayInferenceEvaluator.EndEvaluator()
        {
            // After this, EvaluatorContext falls back to the context from the other constructor.
            mFwModifier = null;
        }

        public FreewayInferenceModifier ContextInferenceModifier
        {
            get
            {                
                return mFwModifier;
            }
            set
            {
                // Because of the as cast, a modifier of any other type sets the field to null.
                mFwModifier = value as FreewaySketchModifier;
            }
        }
        #endregion
    }
}
