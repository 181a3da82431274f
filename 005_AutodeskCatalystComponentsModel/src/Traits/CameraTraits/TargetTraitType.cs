using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// type of TargetTrait - containing the position of the camera's target
    /// </summary>
    public class TargetTraitType : Point3dTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal TargetTraitType() : base("Components-Model-Camera-Target", "Target") { }

        #region Singleton
        /// <summary>
        /// singleton instance of TargetTraitType
        /// </summary>
        internal static TargetTraitType Instance = new TargetTraitType();
        #endregion // Singleton
    }
}
