/*
 * Tracks the solving state of one sketch point during position inference: a starting position, the
 * position inferred from satisfied inferences, how many of its two degrees of freedom remain, and
 * a snap distance taken from the evaluator context at the point's world position. An optional
 * anchor context supplies the start point; its inferred position becomes this context's initial
 * position, which drives angle snapping, sliding on the anchor's curve and connected-curve lookup.
 * Assigning InitialPosition resets everything else, so a solve starts there, then inferences
 * adjust InferredPosition and RemainingDOF. The transform and constrained plane are captured once
 * at construction.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    // Evaluation of position inference with respect to
    // other intent already established. Keep in mind that
    // intent may have a unique set of rules with respect to
    // other intent of the same kind -- those rules are defined
    // in the story as well.

    public class SketchInferenceSolverContext
    {
        /// <summary>
        /// Both checks throw ArgumentException. The fields are set directly rather than through
        /// InitialPosition, so without an anchor the snap distance stays 0 and no position bounds
        /// exist until InitialPosition is assigned.
        /// </summary>
        public SketchInferenceSolverContext(SketchInferenceEvaluatorContext evaluatorContext)
        {
            if (evaluatorContext == null)
                throw new System.ArgumentException("Parameter evaluatorContext cannot be null");

            if (evaluatorContext.Sketch == null)
                throw new System.ArgumentException("Parameter evaluatorContext.Sketch cannot be null");

            mEvaluatorContext = evaluatorContext;
            mSketchTransform = evaluatorContext.Sketch.Transform;
            mInitialPosition = new Point3d();
            mInferredPosition = new Point3d();
            mInferencesSatisfied = new SketchInferences(this);
            mConstrainedPlane = evaluatorContext.ConstrainedPlane;
        }

        public SketchInferenceSolverContext(SketchInferenceEvaluatorContext evaluatorContext, SketchInferenceSolverContext anchorContext) 
          : this(evaluatorContext)
        {
            if (anchorContext != null)
            {
                mAnchorContext = anchorContext;
                // Going through the InitialPosition setter runs its full reset, so this solve
                // begins where the anchor's solve ended, with fresh snap distance and all degrees
                // of freedom.
                InitialPosition = anchorContext.InferredPosition;
            }
        }

        public SketchInferenceEvaluatorContext EvaluatorContext {get { return mEvaluatorContext; }}

        // This solver context has satisfied at least one operand inference.
        public bool Active { get { return mActive; } set { mActive = value; } }

        public Matrix3d SketchTransform {get { return mSketchTransform; }}

        public Plane ConstrainedPlane {get { return mConstrainedPlane; }}

        // This solver context has not satisfied any operand inferences.
        public bool SlideAtStart { get { return mSlideAtStart; } set { mSlideAtStart = value; } }

        /// <summary>
        /// The squared value is kept in step here so IsCloseSquared can skip a square root; a
        /// distance of 0.5 stores 0.25.
        /// </summary>
        public double SnapDistance {get { return mSnapDistance; } set { mSnapDistance = value; mSnapDistanceSqrd = value * value; }}

        public double SnapDistanceSqrd { get { return mSnapDistanceSqrd; }}

        public double GridSpacingX
        {
            get
            {
                // Falls back to a spacing of 1.0 when the sketch has no grid; the Y spacing below
                // does the same.
                if (mEvaluatorContext.Sketch.Grid != null)
                    return mEvaluatorContext.Sketch.Grid.GridSpacingX;

                return 1.0;
            }
        }
      
        public double GridSpacingY
        {
            get
            {
                if (mEvaluatorContext.Sketch.Grid != null)
                    return mEvaluatorContext.Sketch.Grid.GridSpacingY;

                return 1.0;
            }
        }     
        
        public Point3d InitialPosition
        {
            get { return mInitialPosition; }
            set
            {
                mInitialPosition = value;
                // InferredPosition is assigned before the snap distance is computed because
                // GetSnapDistance reads InferredPosition; the remaining steps clear satisfied
                // inferences and restore both degrees of freedom.
                InferredPosition = mInitialPosition;
                SnapDistance = GetSnapDistance();
                InferencesSatisfied.RemoveAll();
                RemainingDOF = MaxDOF;
                mUseDisplayPosition = false;
                Active = false;
            }
        }

        // DisplayPosition is a hack for trace lines -- it's the end point
        // that is drawn for user feedback. A trace line is a polyline and
        // theoretically need as many display points as there are solvers.
        // However, trace line usage is so specific that one is OK.
        public Point3d DisplayPosition
        {
            // The separate display point is used only after DisplayPosition has been assigned;
            // setting InitialPosition switches back to the inferred point.
            get { return mUseDisplayPosition ? mDisplayPosition : mInferredPosition; }
            set { mDisplayPosition = value; mUseDisplayPosition = true; }
        }

        public Point3d InferredPosition
        {
            get { return mInferredPosition; }
            set
            {
                mInferredPosition = value;

                // Create a bounding block to help form a
                // 2-sided cullable region.
                double snap = SnapDistance + Tol.defaultTol.equalPoint;
                Point3d p0 = mInferredPosition;
                Matrix3d xm = SketchTransform;
                Vector3d x = xm.getAxis(CoordinateSystem3dAxis.kCoordAxisX) * snap;
                Vector3d y = xm.getAxis(CoordinateSystem3dAxis.kCoordAxisY) * snap;
                Point3d p1 = p0 - x - y;
                Point3d p2 = p0 + x - y;
                Point3d p3 = p0 + x + y;
                mInferredPositionBounds = new BoundBlock3d(p1, p2, p3);
                mInferredPositionBounds.extend(p3);
            }
        }

        public bool UseDisplayPosition { set { mUseDisplayPosition = value; }}

        public BoundBlock3d InferredPositionBounds {get { return mInferredPositionBounds; }}

        public SketchInferences InferencesSatisfied {get { return mInferencesSatisfied; }}

        public bool Satisfied
        {
            get
            {
                // Satisfied once no degrees of freedom remain, that is when RemainingDOF is 0 or
                // less.
                return (mRemainingDOF > 0) ? false : true;
            }
        }

        public bool Constrained
        { 
            get
            {
                // With MaxDOF 2 and MinDOF 1 this is true when RemainingDOF is 1 or less: 2
                // remaining gives false, 1 or 0 gives true.
                return (mRemainingDOF > (MaxDOF-MinDOF)) ? false : true;
            }
        }

        public int RemainingDOF { get { return mRemainingDOF; } set { mRemainingDOF = value; } }

        public SketchInferenceSolverContext AnchorContext { get { return mAnchorContext; } set { mAnchorContext = value; } }

        public bool Degenerate
        {
            get
            {
                // Degenerate unless there is an anchor start point farther than the snap distance;
                // with a snap of 0.5, a start point 0.3 away or no anchor at all both count as
                // degenerate.
                Point3d pt;
                if (HasStartPoint(out pt))
                {
                    if (pt.distanceTo(InferredPosition) > SnapDistance)
                        return false;
                }
                return true;
            }
        }

        public T GetInference<T>() where T : SketchInference
        {
            // Returns the first satisfied inference of type T in collection order, or null when
            // none matches.
            foreach (SketchInference si in mInferencesSatisfied)
            {
                T t = si as T;
                if (t != null)
                    return t;
            }
            return null;
        }
        
        // Coordinate snapping tolerates over/under shooting (as opposed
        // to geometric snapping, where snapping is really ray-curve intersection).
        public bool CanSnapToPosition(Point3d position)
        {
            // Compares squared lengths against the squared snap distance; an offset of (0.3, 0.4)
            // gives 0.25, which passes for a snap of 0.5 because the test is inclusive.
            double lengthSquared = (position - mInferredPosition).lengthSqrd();
            {
                return IsCloseSquared(lengthSquared);
            }
        }

        // Evaluator must ensure that degenerate input values don't occur
        public bool CanAngleSnap(out Point3d startPos)
        {
            // Angle snapping needs an anchor start point that is not within snap distance of the
            // current inferred position, so a direction from it can be formed.
            if (HasStartPoint(out startPos) && !CanSnapToPosition(startPos))
            {
                return true;
            }
            return false;
        }

        // Evaluator must ensure that degenerate input values don't occur
        public bool CanAngleSnap()
        {
            Point3d startPos;
            return CanAngleSnap(out startPos); 
        }

        public bool HasStartPoint(out Point3d startPos)
        {
            // The start point comes only from an anchor; without one the out value is the default
            // Point3d and the result is false.
            SketchInferenceSolverContext anchor = AnchorContext;
            if (anchor != null)
            {
                // This is when ortho snapping applies
                startPos = anchor.InferredPosition;
                return true;
            }
            startPos = new Point3d();
            return false;            
        }

        public bool CanStartPointSlideOnCurve(out SkCurveOperand curve)
        {
            curve = null;
            SketchInferenceSolverContext anchor = AnchorContext;
            if (anchor != null)
            {
                // Succeeds only when exactly one on-curve inference on the anchor yields a curve;
                // finding a second one returns false with the curve cleared.
                foreach (SketchInference si in anchor.InferencesSatisfied)
                {
                    if (si is OnCurveSkInference)
                    {
                        if (curve != null)
                        {
                            curve = null;
                            return false;
                        }
                        else
                            curve = si.Target as SkCurveOperand;
                    }
                }
                if (curve != null)
                    return true;
            }
            return false;            
        }

        public bool CanStartPointSlideOnCurve()
        {
            // Convenience overload that discards the curve.
            SkCurveOperand curve = null;
            return CanStartPointSlideOnCurve(out curve); 
        }

        public void FindConnectedCurves(ref List<SketchCurve> connectedCurves)
        {
            // Appends to the caller's list without clearing it, keeping only curve operands whose
            // source is a SketchCurve.
            List<SkOperand> candidates = new List<SkOperand>();
            FindConnectedCurves(ref candidates);
            for (int i = 0; i < candidates.Count; ++i)
            {
                SkCurveOperand curve = candidates[i] as SkCurveOperand;
                if (curve != null)
                {
                    SketchCurve sketchCurve = curve.Source as SketchCurve;
                    if (sketchCurve != null)
                        connectedCurves.Add(sketchCurve);
                }
            }
        }

        // One inference with sketch point satisfied -> curve use operand candidates
        // One inference with with on curve satisfied -> that curve candidate
        // One inference with coincident point satisfied -> curve uses of that sketch point
        public void FindConnectedCurves(ref List<SkOperand> candidates)
        {
            // This context is searched before the anchor, and the shared list's Contains checks
            // keep an operand found by both from being added twice.
            FindConnectedCurves(this, ref candidates);
            FindConnectedCurves(AnchorContext, ref candidates);
        }

        private void FindConnectedCurves(SketchInferenceSolverContext intent, ref List<SkOperand> candidates)
        {
            // Only a context with exactly one satisfied inference contributes; with none or
            // several nothing is added. A null list is replaced by a new one through the ref
            // parameter.
            if (intent != null && 
                intent.InferencesSatisfied.Count == 1)
            {
                if (candidates == null) 
                    candidates = new List<SkOperand>();

                SketchInference inference = intent.InferencesSatisfied[0];
                if (inference is OnCurveSkInference)
                {
                    SkCurveOperand curveOperand = inference.Target as SkCurveOperand;
                    if (curveOperand != null && !candidates.Contains(curveOperand))
                    {
                        candidates.Add(curveOperand);                            
                        return;
                    }
                }
                else if (inference is CoincidentPtSkInference)
                {
                    SkPointOperand pointOperand = inference.Target as SkPointOperand;
                    SketchPoint sketchPoint = pointOperand.Source as SketchPoint;
                    if (sketchPoint != null)
                    {
                        foreach(SketchCurve sc in sketchPoint.CurveUses)
                        {
                            // Each curve using the coincident sketch point is mapped back to its
                            // operand through the evaluator context; curves with no operand are
                            // skipped.
                            SkOperand op = EvaluatorContext.Find(sc);
                            if (op != null && !candidates.Contains(op))
                                 candidates.Add(op);
                        }                           
                    }
                }
                else if (inference is LineMidpointSkInference)
                {
                    SkLineOperand lineOperand = inference.Target as SkLineOperand;
                    if (lineOperand != null && !candidates.Contains(lineOperand))
                    {
                        candidates.Add(lineOperand);
                    }
                }
            }
        }

        public void FindlineOperands(ref List<SkOperand> candidates)
        {
            // Collects line operands flagged CreatedByLine from all curve operands of the
            // evaluator context, with no duplicate check against the list.
            if (mEvaluatorContext.CurveOperands.Count > 0)
            {
                foreach (SkCurveOperand op in mEvaluatorContext.CurveOperands)
                {
                    SkLineOperand line = op as SkLineOperand;
                    if(line != null && line.CreatedByLine)
                    {
                        candidates.Add(op);
                    }
                }
            }
        }

        public bool IsRedundant(Vector3d direction)
        {
            // A zero-length direction is treated as redundant, so callers need not handle it
            // separately.
            if (direction.isZeroLength(Tol.defaultTol))
                return true;

            // Only the first directional or on-curve inference decides the result; an on-curve
            // inference on a non-linear curve gives a null line, so the answer is false and later
            // inferences are not examined.
            foreach (SketchInference si in mInferencesSatisfied)
            {
                if (si is DirectionalSkInference)
                {
                    DirectionalSkInference d = (DirectionalSkInference) si;
                    return IsRedundant(direction, d.Line3d);
                }
                else if (si is OnCurveSkInference)
                {
                    OnCurveSkInference oc = (OnCurveSkInference) si;
                    LinearEnt3d line = oc.Curve3d as LinearEnt3d;
                    return IsRedundant(direction, line);
                }
            }
            return false;
        }

        private static bool IsRedundant(Vector3d direction, LinearEnt3d line)
        {
           if (line != null)
            {
                // The colinearity test uses a vector tolerance 100 times the default, so nearly
                // parallel directions also count as redundant.
                Tol nuTol = new Tol();
                nuTol.equalVector = nuTol.equalVector*100;
                if (direction.isColinearTo(line.direction, nuTol)) 
                    return true;       
            }
            return false;
        }
        
        private Point3d GetWorldPosition(Point3d sketchPosition)
        {
            // Maps a sketch-space point into world space using the transform captured at
            // construction.
            Point3d p = SketchTransform * sketchPosition;
            return p;
        }

        // Slightly tweak snap distances based on whether the target position is perpendicular
        // to view/screen or not. This allows better snapping in some cases, and no penalty
        // in any other cases.
        private double GetSnapDistance()
        {
            // The evaluator computes the snap distance at the world position of the current
            // inferred point, so it is recomputed each time InitialPosition is set.
            Point3d p = GetWorldPosition(InferredPosition);
            return mEvaluatorContext.GetSnapDistance(p);
        }

        public bool IsClose(double distance)
        {
            // The threshold is inclusive: a distance equal to SnapDistance counts as close.
            if (distance <= SnapDistance)
                return true;
            return false;
        }

        public bool IsCloseSquared(double distanceSquared)
        {
            if (distanceSquared <= mSnapDistanceSqrd)
                return true;
            return false;
        }

        public Vector3d PerpendicularDir(Vector3d direction)
        {
            if (direction.isZeroLength(Tol.defaultTol))
                return direction;

            // Crossing with the constrained plane's normal gives a direction lying in that plane
            // and perpendicular to the input. A zero input is returned unchanged, and a direction
            // parallel to the normal yields an unnormalized zero vector.
            Vector3d dir = direction.crossProduct(ConstrainedPlane.normal);
            if (!dir.isZeroLength(Tol.defaultTol))
                dir.normalize();
            return dir;
        }

        #region Data Members

        private SketchInferenceEvaluatorContext mEvaluatorContext;
        private bool mActive;
        /// <summary>
        /// A point in the constrained plane starts with two degrees of freedom; the Constrained
        /// property treats one consumed degree as enough.
        /// </summary>
        private const int MaxDOF = 2;
        private const int MinDOF = 1;
        private int mRemainingDOF = MaxDOF;
        private Matrix3d mSketchTransform;
        private Plane mConstrainedPlane;
        private SketchInferences mInferencesSatisfied;
        private Point3d mInitialPosition;
        private Point3d mInferredPosition;
        private Point3d mDisplayPosition;
        private bool mUseDisplayPosition;
        private BoundBlock3d mInferredPositionBounds;
        /// <summary>
        /// Set by the second constructor or directly; it is the source of the start point for angle
        /// snapping, curve sliding and connected-curve searches.
        /// </summary>
        private SketchInferenceSolverContext mAnchorContext;
        private bool mSlideAtStart;
        private double mSnapDistance;
        private double mSnapDistanceSqrd;

        #endregion
    }
}
