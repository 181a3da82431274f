using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A rotation ring of the triad: it turns about one axis of the triad through its origin.
    /// </summary>
    class FreewayTriadRotation : RotationalGrabHandle, IFreewayTriadModifierComponent, IImplementsInferenceUserDefinedSolver
    {
        private FreewayTriadModifier.ModifierComponentType mType;
        private bool mTransperent = false;

        public FreewayTriadRotation(FreewayModelInferenceModifier modifier, Point3d origin, Vector3d axis,
            FreewayTriadModifier.ModifierComponentType type)
            : base(modifier, origin, axis, 1.0, 0.0)
        {
            mType = type;
        }

        public FreewayTriadModifier.ModifierComponentType Type
        {
            get { return mType; }
        }

        public bool Transperancy
        {
            get { return mTransperent; }
            set { mTransperent = value; }
        }

        public Point3d AxisOrigin
        {
            get { return axisOrigin; }
        }

        public Vector3d AxisOfRotation
        {
            get { return axisOrientation; }
        }

        /// <summary>
        /// The point the angle is measured from; its distance from the origin is the radius of
        /// the ring.
        /// </summary>
        public Point3d ReferenceStartPosition
        {
            get { return grabPoint; }
            set
            {
                radius = (value - mOrigin).length();
                grabPoint = value;
            }
        }

        public void SetParameters(Point3d origin, Vector3d axis, Point3d referenceStartPosition)
        {
            axisOrigin = origin;
            axisOrientation = axis;
            ReferenceStartPosition = referenceStartPosition;
        }

        /// <summary>
        /// The ring of the triad has no tooltip of the angular modifier.
        /// </summary>
        public override void OnModifierEnabled()
        {
        }

        public override void OnModifierDisabled()
        {
            DeleteHUDDimension();
        }

        /// <summary>
        /// The ring adds no inference of its own to those of the evaluator.
        /// </summary>
        public Inference OnEvaluateInferenceContext(InferenceSolver solver, InferenceSolverContext context)
        {
            return null;
        }
    }
}
