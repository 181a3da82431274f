using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// This class holds the intersection of two objects in both local and world coordinates.
    /// </summary>
    public class OperandIntersectionPoint : OperandPoint
    {
        /// <summary>
        /// Holds the second object forming the intersection, next to the source stored by the base.
        /// </summary>
        private PathedObject mSecondSource = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="evaluator"></param>
        /// <param name="source">Vertex or split</param>
        /// <param name="secondSource">Main linked to Vertex or split</param>
        /// <param name="localPoint"></param>
        public OperandIntersectionPoint(InferenceEvaluator evaluator, PathedObject source, PathedObject secondSource, Point3d localPoint)
            : base(evaluator, source, localPoint)
        {
            mSecondSource = secondSource;
        } // OperandIntersectionPoint

        /// <summary>
        /// Gets the second Source.
        /// </summary>
        public PathedObject SecondSource
        {
            get { return (mSecondSource); }
        }
    }
}
