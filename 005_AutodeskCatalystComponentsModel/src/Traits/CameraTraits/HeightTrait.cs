using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the vertical height of the camera clipping plane
    /// </summary>
    public class HeightTrait : DoubleTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public HeightTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the Height value</param>
        public HeightTrait(ITraitOwner owner, double value)
            : base(owner, value)
        {
            // Nothing left to do
        }
        #endregion // Constructor
        #region Trait
        /// <summary>
        /// Creates a new instance for copying
        /// </summary>
        /// <returns>new instance</returns>
        protected override Trait<double> newInstance()
        {
            // The copy keeps the same owner and height.
            return new HeightTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return HeightTraitType.Instance; }
        }
        #endregion //Trait
    }
}
