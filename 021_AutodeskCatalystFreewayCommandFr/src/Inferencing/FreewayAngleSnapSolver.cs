using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Tol = Autodesk.Catalyst.Components.Core.Math.Tol;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    ///     The inference angle snap solver
    /// </summary>
    internal class FreewayAngleSnapSolver : InferenceSolver
    {
        /// <summary>
        /// Holds twelve directions, 30 degrees apart, in the constrained plane. Rebuilt on every
        /// Evaluate so they follow the current plane.
        /// </summary>
        private List<global::Autodesk.Catalyst.Components.Core.Math.Vector3d> mSnapVectors;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FreewayAngleSnapSolver" /> class.
        /// </summary>
        /// <param name="evaluator">The evaluator.</param>
        public FreewayAngleSnapSolver(FreewayModelInferenceEvaluator evaluator)
            : base(evaluator)
        {
        }

        private void UpdateSnapVectors()
        {
            mSnapVectors = new List<global::Autodesk.Catalyst.Components.Core.Math.Vector3d>();
            // get the 30 degree vectors around the plane normal
            for (var i = 1; i <= 12; i++)
            {
                // Rotations run from 30 to 360 degrees. The twelfth rotation is a full turn, so
                // directionU itself is one of the candidates.
                var rotMatrix = new Matrix3d();
                rotMatrix.setRotation(
                    Evaluator.ConstrainedWorldPlane.pointOnPlane,
                    Evaluator.ConstrainedWorldPlane.normal,
                    i * System.Math.PI / 6);
                var rotDir = rotMatrix * Evaluator.ConstrainedWorldPlane.directionU;
                mSnapVectors.Add(rotDir);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is enabled.
        ///     Always returns true, as PreferredInferenceSolver.Angle is an enum flag, which has SkAngle also and we
        ///     need this enabled for all apps.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        ///     Evaluates the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Evaluate(InferenceSolverContext context)
        {
            if (context.InferenceSolverStage != InferenceSolverStage.ConstrainedContextSolvingPhase)
                return;

            if (Evaluator.SnappingEnabled)
            {
                UpdateSnapVectors();
                var avec = context.WorldPosition - Evaluator.SnappingReference;

                var bestDir = Evaluator.ConstrainedWorldPlane.directionU;
                // Starts above any angle between two vectors, so the first candidate always
                // replaces it.
                var bestAngle = System.Math.PI * 2;

                foreach (var vec in mSnapVectors)
                {
                    // get best snap angle
                    var angle = avec.angleTo(vec);
                    // Strict less-than keeps the earlier of two equally close directions.
                    if (angle < bestAngle)
                    {
                        bestDir = vec;
                        bestAngle = angle;
                    }
                }

                // The wider 10-degree window applies only to directionU itself, not to its
                // opposite. Every other direction needs 5 degrees or less: a pointer 8 degrees off
                // directionU snaps, but one 8 degrees off the 90-degree direction does not.
                var isParallel = bestDir.isCodirectionalTo(Evaluator.ConstrainedWorldPlane.directionU, Tol.defaultTol);
                if (bestAngle*180/System.Math.PI <= 5 ||
                    (isParallel && bestAngle*180/System.Math.PI <= 10)) // snap at 5.anyAngle, 10 for parallel 
                {
                    // The distance from the reference is kept; only the direction changes.
                    var finalPoint = Evaluator.SnappingReference + bestDir*avec.length();
                    var snap = new InferenceAngleSnap(this, bestDir, finalPoint);
                    context.Inference = snap;
                    context.Satisfied = true;
                    context.WorldPosition = finalPoint;
                }
            }
        }

        /// <summary>
        /// Does nothing on re-evaluation.
        /// </summary>
        public override void ReEvaluate(InferenceSolverContext context)
        {

        }

        /// <summary>
        ///     Compares the specified left.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="proposedResult">The proposed result.</param>
        /// <returns></returns>
        public override int Compare(
            Inference left,
            Inference right,
            InferenceSolverContext proposedResult)
        {
            // Returning 0 ranks no inference from this solver above another.
            return 0;
        }
    }
}
