using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// This class provides a mechanism for communicating that an inference, where
    /// the mouse is hovering over, between a solver and anyone consuming the data.
    /// </summary>
    public class LineMidpointSkInference : SketchInference
    {
        /// <summary>
        /// This constructor creates an instance of an inference with specified position.
        /// </summary>
        /// <param name="inferredPosition">The position for the inferred point.</param>
        /// <param name="target">The non-construction operand target where the mouse is hovering over.</param>
        public LineMidpointSkInference(Point3d inferredPosition, SkOperand target)
            : base(inferredPosition, 2, target)
        {
        }
    }
}
