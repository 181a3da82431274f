/*
 * Defines the type object for the camera up-vector trait, a Vector3d-valued type held in a static
 * Instance that UpTrait returns from its Type property.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Adds only its two identifying strings to Vector3dTraitType and leaves Styleable at the base
    /// default.
    /// </summary>
    public class UpTraitType : Vector3dTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal UpTraitType()
            : base("Components-Model-Camera-Up",
                   "Up")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of UpTraitType
        /// </summary>
        internal static UpTraitType Instance = new UpTraitType();
        #endregion //Singleton
    }
}
