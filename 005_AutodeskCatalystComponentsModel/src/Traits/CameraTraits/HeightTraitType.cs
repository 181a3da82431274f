using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// TraitType containing the vertical height of the camera clipping plane
    /// </summary>
    public class HeightTraitType : DoubleTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal HeightTraitType()
            : base("Components-Model-Camera-Height", "Height")
        {
        }

        #region Singleton
        /// <summary>
        /// singleton instance of HeightTraitType
        /// </summary>
        internal static HeightTraitType Instance = new HeightTraitType();
        #endregion // Singleton
    }
}
