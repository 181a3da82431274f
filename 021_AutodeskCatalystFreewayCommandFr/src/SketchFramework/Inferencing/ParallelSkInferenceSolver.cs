/*
 * Snaps the cursor onto a line through the previous sketch vertex that runs parallel to a line
 * operand. Evaluate rejects null arguments, returns early if the context is already satisfied or
 * cannot angle-snap, then projects the inferred position onto that line. It records a
 * ParallelSkInference only when the context accepts the projected point.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    public class ParallelSkInferenceSolver : FreewaySketchInferenceSolver
    {
        #region constructor
        public ParallelSkInferenceSolver()
            : base()
        {
        }
        #endregion
        #region class methods

        public override void Evaluate(SkOperand source, SketchInferenceSolverContext intent)
        {
            // check args
            if (source == null)
            {
                throw new ArgumentException("Parameter source cannot be null");
            }
            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            // if already locked in position, don't perform any more inferencing
            if (intent.Satisfied)
            {
                return;
            }

            Point3d prevVertex;
            // CanAngleSnap also supplies the previous vertex that anchors the parallel line.
            if (!intent.CanAngleSnap (out prevVertex))
            {
                return;
            }

            // parallel lines
            if (source is SkLineOperand)
            {
                Line3d lineGeom = ((SkLineOperand)source).Line3d;
                if (lineGeom != null)
                {
                    Vector3d lineDirection = lineGeom.direction;
                    // Directions the context already reports as redundant are skipped, so the same
                    // direction is not inferred twice.
                    if (!intent.IsRedundant(lineDirection))
                    {
                        Line3d ilineGeom = new Line3d(prevVertex, lineDirection);
                        // Projects onto the anchored line; for example, vertex (0,0,0), direction
                        // (1,0,0) and inferred position (3,2,0) give (3,0,0).
                        Point3d ipos = ilineGeom.closestPointTo(intent.InferredPosition);
                        if (intent.CanSnapToPosition(ipos))
                        {
                            SketchInference inferencedIntent = new ParallelSkInference(ipos, lineDirection, source);
                            intent.InferencesSatisfied.Add(inferencedIntent);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
