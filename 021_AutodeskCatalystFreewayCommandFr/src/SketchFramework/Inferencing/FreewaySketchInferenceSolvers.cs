/*
 * Provides sketch inference solvers that look at the operand under the cursor and may add a
 * tangent inference to the context's satisfied list. The tangent solver needs an anchor from the
 * anchor context and a passing angle-snap check. Circles are handled either as a tangent at an
 * anchor lying on the circle or as a tangent from an anchor off it. Other curves get a tangent at
 * the curve point nearest the anchor. A candidate is kept only if the context can snap to its
 * position.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    #region Used Namespaces

    using System;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;

    #endregion

    /// <summary>
    /// Base for solvers; each subclass inspects one operand and may append inferences to the
    /// context passed in.
    /// </summary>
    public abstract class FreewaySketchInferenceSolver
    {
        public abstract void Evaluate(SkOperand source, SketchInferenceSolverContext intent);
    }

    ///<summary>
    /// A DOF=1 sketch inference solver that produces TangentSkInference for the
    /// case in which the cursor is finds a point along the edge of a circle where
    /// the measured extension meets at a similar angle about the circle center.
    /// </summary>
    public class TangentSkInferenceSolver : FreewaySketchInferenceSolver
    {
        #region Public interface

        #region Evaluate

        /// <summary>
        /// Evaluates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="intent">The intent.</param>
        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {
            if (source == null)
            {
                throw new ArgumentException("Parameter source cannot be null");
            }

            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            // Once the context is already satisfied, no further inference is looked for.
            if (intent.Satisfied)
            {
                return;
            }

            if (source is SkLineOperand)
            {
                return;
            }

            SketchInferenceSolverContext anchorIntent = intent.AnchorContext;
            Point3d anchor;
            // CanAngleSnap supplies the anchor point; without it or an anchor context there is
            // nothing to be tangent from.
            if (anchorIntent == null || !intent.CanAngleSnap(out anchor))
            {
                return;
            }

            if (source is SkCircleOperand)
            {
                CircArc3d circArc = ((SkCircleOperand)source).CircArc3d;
                // Circles whose radius does not exceed the snap distance are skipped: a radius of
                // 0.5 with a snap distance of 1.0 gives nothing.
                if (circArc != null && circArc.radius > intent.SnapDistance)
                {
                    #region Tangent from Anchor to edge
                    if (circArc.isOn(anchor, Tol.defaultTol))
                    {
                        // Skips when the anchor context already carries a tangent inference.
                        if (anchorIntent.GetInference<TangentSkInference>() == null)
                        {
                            Vector3d direction = intent.PerpendicularDir(anchor - circArc.center);
                            Line3d snapLine = new Line3d(anchor, direction);
                            // The cursor position is projected onto the line through the anchor,
                            // and that projected point is what is tested for snapping.
                            Point3d invertInference = snapLine.closestPointTo(intent.InferredPosition);
                            if (intent.CanSnapToPosition(invertInference))
                            {
                                TangentSkInference inference = new TangentSkInference(invertInference, direction, source);
                                intent.InferencesSatisfied.Add(inference);
                                // After being added, the inference's position is set to the
                                // anchor, so the stored inference keeps the anchor and the
                                // projected point served only the snap test and the constructor.
                                inference.InferredPosition = anchor;
                            }
                        }
                    }
                    #endregion

                    #region Tangent to Circle from Anchor
                    else
                    {
                        Point3d snapPoint;
                        // For an anchor off the circle, the utility searches using the cursor
                        // position and snap distance; only a found point is used.
                        bool success = InferenceUtil.FindTangentPointOnCircle(anchor, circArc, intent.InferredPosition, intent.SnapDistance, out snapPoint);
                        if (success && intent.CanSnapToPosition(snapPoint))
                        {
                            // Here the direction comes from the radius vector at the tangent
                            // point, not at the anchor.
                            Vector3d inferDir = intent.PerpendicularDir(snapPoint - circArc.center);

                            TangentSkInference inference = new TangentSkInference(snapPoint, inferDir, source);
                            intent.InferencesSatisfied.Add(inference);
                        }
                    }
                    #endregion
                }
            }
            else
            {
                #region Tangent in head-on arc
                if (source is SkCurveOperand)
                {
                    Curve3d curve = ((SkCurveOperand)source).Curve3d;
                    #region CurveInHeadOnArc

                    if (anchorIntent.GetInference<TangentSkInference>() == null)
                    {
                        Point3d c = curve.closestPointTo(anchor);
                        double dist = (anchor - c).lengthSqrd();

                        // The squared distance is compared, so a gap of 0.3 between anchor and
                        // curve is passed as 0.09.
                        if (intent.IsCloseSquared(dist))
                        {
                            double cdist = curve.paramOf(c, Tol.defaultTol);
                            List<Vector3d> tans;
                            curve.evalPoint(cdist, 1, out tans);
                            // The returned vector is used as the tangent only when exactly one
                            // comes back.
                            if (tans.Count == 1)
                            {
                                Vector3d tan = tans[0];
                                Line3d snapLine = new Line3d(anchor, tan);
                                c = snapLine.closestPointTo(intent.InferredPosition);
                                if (intent.CanSnapToPosition(c))
                                {
                                    TangentSkInference inference = new TangentSkInference(c, tan,
                                                                                                    source);
                                    intent.InferencesSatisfied.Add(inference);
                                    // As in the on-circle case, the stored position becomes the
                                    // anchor after the snap test on the projected point.
                                    inference.InferredPosition = anchor;
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
        }

        #endregion Evaluate

        #endregion Public interface
    }
}
