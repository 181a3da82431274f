using System;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// Custom inference solver designed for the Freeway components. To evaluate all
    /// operations and create inferenced objects forFreeway aware pallete commands.
    /// </summary>
    internal class FreewayInferenceCoincidentEntitySnapSolver : InferenceCoincidentSolver
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evaluator"></param>
        public FreewayInferenceCoincidentEntitySnapSolver(FreewayModelInferenceEvaluator evaluator)
            : base(evaluator)
        { }
        
        /// <summary>
        /// Overridden to provide point on work surface inferencing.
        /// </summary>
        /// <param name="context"></param>
        public override void Evaluate(InferenceSolverContext context)
        {
            // Runs only in Stage2, and only after the base coincident checks have had first
            // chance.
            if (context.InferenceSolverStage != InferenceSolverStage.Stage2)
                return;

            base.Evaluate(context);

            // Check if operand is a work surface (kind of.. its a freeway surface.)
            if (!context.Satisfied && context.Target is OperandFreewaySurface
            && (context.Target as OperandFreewaySurface).SurfaceLocal is Plane)
            {
                // Found a freeway surface plane operand

                // Transform the plane to world space
                Surface worldPlane = (context.Target as OperandFreewaySurface).SurfaceWorld;

                Plane p = worldPlane as Plane;
                // The cursor is projected onto the plane, and the snap is accepted only if that
                // projection lies within the screen snap distance in pixels.
                Point3d pointOnSubSurface = p.closestPointTo(context.WorldPosition, Tol.defaultTol);

                // Tolerance for coincidence (kind of, coincidentSolver wants you to go within scrnSnapDistance...)
                Point2d screenPosContextPosition = (Evaluator.Document as FreewayDocument).DefaultModelWindow.WorldToDevice(pointOnSubSurface);
                Point2d worldPos = (Evaluator.Document as FreewayDocument).DefaultModelWindow.WorldToDevice(context.WorldPosition);

                double dist = Math.Abs((screenPosContextPosition - worldPos).length());

                if (dist <= context.InferenceEvaluator.ScreenSnapDistance)
                {
                    context.Satisfied = true;
                    context.Inference = new InferenceCoincident(this, context.Target, pointOnSubSurface, InferenceWeight.Weight5);
                    // The context position moves to the point on the plane so later steps use the
                    // snapped point.
                    context.WorldPosition = pointOnSubSurface;
                }
            }
        }
    }

}
