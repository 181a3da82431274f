/*
 * Defines the type object for the camera far-plane distance trait, a double-valued type held in a
 * static Instance that FarTrait returns from its Type property.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Unlike WidthTraitType, it leaves Styleable at the base default.
    /// </summary>
    public class FarTraitType : DoubleTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal FarTraitType()
            : base("Components-Model-Camera-Far",
                   "Far")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of FarTraitType
        /// </summary>
        internal static FarTraitType Instance = new FarTraitType();
        #endregion //Singleton
    }
}
