/*
 * Records a parallel snap result: the snapped position, the direction it follows and the source
 * operand, all passed unchanged to DirectionalSkInference.
 */
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    public class ParallelSkInference : DirectionalSkInference
    {
        /// <summary>
        /// Parallel intent contructor
        /// </summary>
        public ParallelSkInference(Point3d inferredPosition, Vector3d inferredDirection, SkOperand source)
            : base(inferredPosition, inferredDirection, source)
        {

        }
    }
}
