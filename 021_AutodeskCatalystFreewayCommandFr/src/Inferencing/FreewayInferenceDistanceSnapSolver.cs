using System;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Tol = Autodesk.Catalyst.Components.Core.Math.Tol;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// Snaps the pointer's distance from the snapping reference to a whole number of snap-bar
    /// steps, keeping the pointer's direction from that reference.
    /// </summary>
    internal class FreewayInferenceDistanceSnapSolver : InferenceDistanceSnapSolver
    {
        public FreewayInferenceDistanceSnapSolver(FreewayModelInferenceEvaluator evaluator)
            : base(evaluator) {}

        public override void Evaluate(InferenceSolverContext context)
        {
            // Only the constrained context phase is handled; every other stage leaves the context
            // untouched.
            if (context.InferenceSolverStage != InferenceSolverStage.ConstrainedContextSolvingPhase)
                return;

            if (Evaluator.SnappingEnabled)
            {
                // Set the snapping distance as per the defined snaps increment.
                var distance = (context.WorldPosition - Evaluator.SnappingReference).length();
                // The snap-bar value is treated as inches and scaled to millimetres before use.
                double unit = 0;
                // Get the current snap value from the snap bar.
                unit = SnapBarManager.GetCurrentWorldSnapValue();
                // Convert from inches before using it for snapping.
                unit *=
                    (double)
                    Evaluator.Document.Units.GetLengthUnitConversionFactor(LengthUnit.Inch, LengthUnit.Millimeter);

                // Adding half a step and then truncating rounds to the nearest step: with a step
                // of 25, a distance of 37 becomes 49.5 and then 25, and 38 becomes 50.5 and then
                // 50.
                distance += unit / 2;
                distance = (long)(distance / unit) * unit;
                // position the inferred point based on snapping value.
                var position = Evaluator.SnappingReference + (context.WorldPosition - Evaluator.SnappingReference).normal() * distance;
                var offsetVector = Evaluator.Document.DefaultModelWindow.WorldToDevice(position) - context.ScreenPosition;

                var isSatisfied = true;

                // test scenario 1 reported in TFS :1489, when distance is short, then drawing to higher snap value,
                // inferring is not happening.                
                if ((Evaluator as FreewayModelInferenceEvaluator).MagneticSnapEnabled == true)
                {
                    // The on-screen length of a single snap step, measured from the reference.
                    var offsetVector1 = Evaluator.Document.DefaultModelWindow.WorldToDevice(Evaluator.SnappingReference + 
                            (context.WorldPosition - Evaluator.SnappingReference).normal() * unit) - 
                        Evaluator.Document.DefaultModelWindow.WorldToDevice(Evaluator.SnappingReference);
                    var screenDist = offsetVector1.length();
                    // When one step spans at least 50 device units, the pointer must also be
                    // within ScreenSnapDistance of the snapped point. Shorter steps always snap.
                    var isClose = screenDist >= 50; // 50 is min device distance to allow inferring for next snap
                    if (isClose)
                        isSatisfied = offsetVector.length() <= Evaluator.ScreenSnapDistance;
                }
                if (isSatisfied)
                {
                    context.Inference = new InferenceDistanceSnap(this, position);
                    context.Satisfied = true;
                    // The context position moves to the snapped point, so later solvers work from
                    // it.
                    context.WorldPosition = position;
                }
            }
        }
    }
}
