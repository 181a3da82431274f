namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
#region Using Statements

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Inferencing;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;

#endregion 

    /// <summary>
    /// Coincident point inference for sketches
    /// </summary>
    public class CoincidentPtSkInference : SketchInference
    {
        #region Constructors

        /// <summary>
        /// Initializes the coincident inference data class
        /// </summary>
        /// <param name="inferredPosition">Current inferred position where sketch point may be placed</param>
        /// <param name="target">Target operand that must satisfy this inference.</param>
        public CoincidentPtSkInference(Point3d inferredPosition, SkOperand target)
            : base(inferredPosition, 2, target)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Retrieves the SketchPoint associated with this coincidence inference
        /// </summary>
        /// <returns>SketchPoint if SkPointOperand found, null otherwise</returns>
        public SketchPoint GetSketchPoint()
        {
            // Only a point operand whose Source is a SketchPoint yields a result. Any other target
            // gives null.
            SkPointOperand skPointOperand = this.Target as SkPointOperand;
            if (skPointOperand != null)
            {
                return skPointOperand.Source as SketchPoint;
            }

            return null;
        }
        #endregion
    }
}
