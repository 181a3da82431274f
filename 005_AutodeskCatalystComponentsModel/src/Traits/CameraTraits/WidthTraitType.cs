using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait Type containing the horizontal width of the camera clipping plane
    /// </summary>
    public class WidthTraitType : DoubleTraitType
    {
        /// <summary>
        /// Constructor; cannot be constructed directly
        /// </summary>
        internal WidthTraitType()
            : base("Components-Model-Camera-Width",
                   "Width")
        {
            // The width is marked as styleable. Of the camera types shown here, only this one sets
            // the flag.
            base.Styleable = true;
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of WidthTraitType
        /// </summary>
        public static WidthTraitType Instance = new WidthTraitType();
        #endregion //Singleton        
    }
}
