// Stand-in for the platform's inference events (Autodesk.Catalyst.Components.Inferencing.Events): contexts
// raised when the evaluator moves the cursor's world position. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing.Events
{    public partial class InferenceEvaluatorEventContext
    {
        public bool Handled { get; set; }
    }

    public partial class InferenceEvaluatorSolverEventContext : InferenceEvaluatorEventContext
    {
        public InferenceEvaluatorSolverEventContext(InferenceSolverContext context)
        {
            InferenceSolverContext = context;
        }

        public InferenceSolverContext InferenceSolverContext { get; private set; }
    }
}
