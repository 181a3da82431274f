/*
 * Builds axis-alignment inferences for sketching. The solver runs only on an unsatisfied request
 * that has a start point which cannot itself be snapped to. It projects the current inferred
 * position onto the X-axis line through that start point, then onto the Y-axis line if X fails. An
 * accepted projection is recorded as an AxisAlignmentSkInference. That inference keeps the start
 * point so it can report the segment from the start point to the snapped position.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    public class AxisAlignmentSkInference : DirectionalSkInference
    {
        /// <summary>
        /// The start point of the alignment; it is the fixed end of LineSeg3d.
        /// </summary>
        private Point3d mBasePosition;

        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        public AxisAlignmentSkInference(Point3d inferredPosition, Vector3d inferredDirection, Point3d basePosition)
            : base(inferredPosition, inferredDirection, null)
        {
            mBasePosition = basePosition;
        }

        /// <summary>
        /// Get the inference line segment.
        /// </summary>
        public LineSeg3d LineSeg3d
        {
            get
            {
                Point3d start = mBasePosition;
                Point3d end = this.InferredPosition;
                // The segment is built only when the two ends differ beyond the default tolerance.
                // If the inferred position lands on the base point, the result is null, and
                // callers must handle that.
                if (start.isEqualTo(end, Tol.defaultTol) == false)
                {
                    return new LineSeg3d(start, end);
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Used to evaluate axis alignment inference candidates.
    /// </summary>
    public class AxisAlignmentSkInferenceSolver
    {
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        public AxisAlignmentSkInferenceSolver()
        {
        }

        /// <summary>
        /// Called to evaluate and possibly satisfy the supplied intent.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Parameter <paramref name="intent"/> cannot be null.
        /// </exception>
        public void Evaluate(SketchInferenceSolverContext intent)
        {
            if (intent == null)
            {
                throw new ArgumentException("Parameter intent cannot be null");
            }

            if (intent.Satisfied == true)
            {
                return; // already satisfied this request
            }

            Point3d startPoint;
            // Alignment is tried only when a start point exists and CanSnapToPosition rejects that
            // start point itself.
            if (intent.HasStartPoint(out startPoint) && intent.CanSnapToPosition(startPoint) != true)
            {
                // X is tried before Y, and Y only when X adds nothing, so each call adds at most
                // one axis inference. Z is never tried.
                if (Align(startPoint, Vector3d.kAxisX, intent) != true)
                {
                    Align(startPoint, Vector3d.kAxisY, intent);
                }
            }
        }

        private bool Align(Point3d basePos, Vector3d direction, SketchInferenceSolverContext intent)
        {
            // A direction the context reports as redundant is skipped, and Align returns false for
            // it.
            if (intent.IsRedundant(direction) != true)
            {
                var line = new Line3d(basePos, direction);
                // The cursor position is projected onto the axis line. For example, base (0,0,0),
                // direction X and inferred (5,0.2,0) give (5,0,0), which is added only if
                // CanSnapToPosition accepts it.
                var onLinePoint = line.closestPointTo(intent.InferredPosition);
                if (intent.CanSnapToPosition(onLinePoint))
                {
                    AxisAlignmentSkInference newIntent = new AxisAlignmentSkInference(onLinePoint, direction, basePos);
                    intent.InferencesSatisfied.Add(newIntent);
                    return true;
                }
            }
            return false;
        }
    }
}
