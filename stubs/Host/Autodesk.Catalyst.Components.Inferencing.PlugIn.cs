// Stand-in for the platform's inference plug-in (Autodesk.Catalyst.Components.Inferencing.PlugIn): the shared
// inference evaluator events. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing.PlugIn
{    /// <summary>The inference plug-in's global event set.</summary>
    public static partial class PlugIn
    {
        public static InferenceEvaluatorEvents gInferenceEvaluatorEvents { get; } = new InferenceEvaluatorEvents();
    }
}
