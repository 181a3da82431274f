/*
 * Defines the type object for the camera zoom-out factor trait, a double-valued type held in a
 * static Instance that ZoomOutFactorTrait returns from its Type property.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Unlike WidthTraitType, it leaves Styleable at the base default and overrides no
    /// interpolation.
    /// </summary>
    public class ZoomOutFactorTraitType : DoubleTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal ZoomOutFactorTraitType()
            : base("Components-Model-Camera-ZoomOutFactor",
                   "ZoomOutFactor")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of ZoomOutFactorTraitType
        /// </summary>
        internal static ZoomOutFactorTraitType Instance = new ZoomOutFactorTraitType();
        #endregion //Singleton
    }
}
