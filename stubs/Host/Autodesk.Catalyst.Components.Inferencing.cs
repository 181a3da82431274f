// Stand-in for the platform's inference engine (Autodesk.Catalyst.Components.Inferencing): the evaluator
// holds the constraints the solvers read and the inferences of its last evaluation, a solver holds its
// evaluator and does nothing of its own. Not the real API.
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Inferencing
{
    /// <summary>The constraints and snapping settings an evaluation runs with.</summary>
    public partial class InferenceEvaluator
    {
        public ModelDocument Document { get; set; }
        public bool SnappingEnabled { get; set; }
        public Point3d SnappingReference { get; set; }
        public Plane ConstrainedWorldPlane { get; set; }
        public double ScreenSnapDistance { get; set; } = 10;

        /// <summary>The inferences the last evaluation found.</summary>
        public List<Inference> Inferences { get; } = new List<Inference>();
    }

    /// <summary>How a modifier's handle takes part in inferencing.</summary>
    public enum InferenceType
    {
        None,
        cPoint,
        cPointAndVect,
        cPlane,
        cPlaneAngChange,
        CURRENT_REFERENCE_PLANES,
        ALIGNED,
        VALUE,
        Inference_Spatial,
        Inferencing_PointOnCurve,
        Inferencing_PointOnLine
    }

    public enum SketchInferencingMode
    {
        Default,
        None
    }
}
