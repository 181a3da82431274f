using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Type of PositionTrait - containing the camera's position
    /// </summary>
    public class PositionTraitType : Point3dTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal PositionTraitType()
            : base("Components-Model-Camera-Position", 
                   "Position")
        {
        }

        #region ITraitType
        /// <summary>
        /// Interpolates between two specified settings for the same state.
        /// </summary>
        /// <param name="initialValue">The value of the trait in the current state.</param>
        /// <param name="finalValue">The value of the trait in the state you are transitioning to.</param>
        /// <param name="parameter">The percent complete of the transition. A value between 0 and 1.</param>
        /// <returns>The appropriate value of the trait.</returns>
        public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
        {
            Point3dTrait initialPointValue = initialValue as Point3dTrait;
            Point3dTrait finalPointValue = finalValue as Point3dTrait;

            // The base result is computed first and then replaced only in the special case below.
            // Values not owned by a camera keep plain base interpolation.
            ITrait result = base.Interpolate(initialValue, finalValue, parameter);
            Camera camera = finalPointValue.Owner as Camera;
            if (camera != null)
            {
                Point3d start = initialPointValue.Value;
                Point3d end = finalPointValue.Value;
                Point3d target = camera.Target;
                LineSeg3d line = new LineSeg3d(start, end);
                // When the camera target lies on the segment between the two positions, moving
                // straight along it would pass through the target. Instead, the start point is
                // rotated about the segment's midpoint. For example, a parameter of 0.5 turns it
                // by π/2, and a parameter of 1 by π, which lands on the far end.
                if (line.isOn(target))
                {
                    double angle = parameter * Math.PI;
                    Vector3d upVector = camera.Up;
                    Point3d interpolatedPoint;
                    Vector3d testVector = end.ToVector3d();
                    // The up axis is flipped when the end position is farther from the origin than
                    // the start, which reverses the direction of rotation.
                    if (testVector.length() > start.ToVector3d().length())
                    {
                        upVector *= -1;
                    }
                    interpolatedPoint = start.rotateBy(angle, upVector, line.midPoint);
                    result.Value = interpolatedPoint;
                }
            }
            return result;
        }
        #endregion //ITraitType

        #region Singleton
        /// <summary>
        /// Singleton instance of PositionTraitType
        /// </summary>
        internal static PositionTraitType Instance = new PositionTraitType();
        #endregion //Singleton
    }
}
