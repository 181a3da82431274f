namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;

    /// <summary>
    /// Base for snap suggestions: it holds the snapped position, the operand it came from, and how
    /// many degrees of freedom the suggestion fixes.
    /// </summary>
    public abstract class SketchInference
    {
        ///<summary>
        /// The target of this inference
        ///</summary>
        private SkOperand mTarget;

        ///<summary>
        /// The number of dimensions that this inference satisfies
        ///</summary>
        private int mSatisfiesDOF;

        ///<summary>
        /// The satisfied position of this inference
        ///</summary>
        private Point3d mInferredPosition;

        /// <summary>
        /// The DOF count is stored as given; nothing here checks its range.
        /// </summary>
        public SketchInference(Point3d inferredPosition, int dof, SkOperand target)
        {
            this.mSatisfiesDOF = dof;
            this.mInferredPosition = inferredPosition;
            this.mTarget = target;
        }

        ///<summary>
        /// Gets or sets the inferred position.
        ///</summary>
        public Point3d InferredPosition
        {
            get
            {
                return this.mInferredPosition;
            }

            set
            {
                this.mInferredPosition = value;
            }
        }

        ///<summary>
        /// Gets the target of this inference
        ///</summary>
        ///<value>The target.</value>
        public object Target
        {
            get
            {
                return this.mTarget;
            }
        }

        /// <summary>
        /// Gets the number of dimensions that this inference satisfies
        /// </summary>
        public int SatisfiesDOF
        {
            get
            {
                return this.mSatisfiesDOF;
            }
        }

        ///<summary>
        /// Gets the inferred curve.
        ///</summary>
        public virtual Curve3d Curve3d
        {
            get { return null; }
        }

        /// <summary>
        /// Debug text. The coordinates follow the type name with no separator in between.
        /// </summary>
        public override string ToString()
        {
            string str = ">>>>";
            str += this.GetType().Name;
            if (this.Target != null)
            {
                str += ", Target=" + this.Target.GetType().Name;
            }

            str += string.Format("{0},{1},{2}", InferredPosition.x, InferredPosition.y, InferredPosition.z);
            return str;
        }
    }
}
