namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;

    /// <summary>
    /// Fixes one degree of freedom: the cursor is held to a line through the inferred position
    /// along the inferred direction.
    /// </summary>
    public abstract class DirectionalSkInference : SketchInference
    {
        ///<summary>
        /// The direction inference actually satisfied by this inference.
        ///</summary>
        private Vector3d mInferredDirection;

        ///<summary>
        /// Initializes a new instance of the <see cref="DirectionalSkInference"/> class.
        ///</summary>
        ///<param name="inferredPosition">The inferred position.</param>
        ///<param name="inferredDirection">The inferred direction.</param>
        ///<param name="target">The target.</param>
        public DirectionalSkInference(Point3d inferredPosition, Vector3d inferredDirection,
                                      SkOperand target) : base(inferredPosition, 1, target)
        {
            this.mInferredDirection = inferredDirection;
        }

        ///<summary>
        /// Gets the inferred direction.
        ///</summary>
        public Vector3d InferredDirection
        {
            get
            {
                return this.mInferredDirection;
            }
        }
        public override Curve3d Curve3d
        {
            get { return this.Line3d; }
        }

        ///<summary>
        /// Gets the directional line.
        ///</summary>
        public Line3d Line3d
        {
            // A new Line3d is built on every access, so it follows any later change to
            // InferredPosition.
            get { return new Line3d(this.InferredPosition, this.mInferredDirection); }
        }
    }

    /// <summary>
    /// Represents a tangent-to-curve inference.
    /// </summary>
    public class TangentSkInference : DirectionalSkInference
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="inferredPosition">The position the subject will end up at if this inference is imposed.</param>
        /// <param name="inferredDirection">The direction the subject will be pointed at if this inference is imposed.</param>
        /// <param name="source">The curve that is the source of the inference.</param>
        public TangentSkInference(Point3d inferredPosition, Vector3d inferredDirection, SkOperand source) 
            : base(inferredPosition, inferredDirection, source)
        {
        }
    }
}
