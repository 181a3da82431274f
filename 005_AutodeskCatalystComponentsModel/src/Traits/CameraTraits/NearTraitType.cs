/*
 * Defines the type object for the camera near-plane distance trait, a double-valued type held in a
 * static Instance that NearTrait returns from its Type property.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Unlike WidthTraitType, it leaves Styleable at the base default.
    /// </summary>
    public class NearTraitType : DoubleTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal NearTraitType()
            : base("Components-Model-Camera-Near",
                   "Near")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of NearTraitType
        /// </summary>
        internal static NearTraitType Instance = new NearTraitType();
        #endregion //Singleton
    }
}
