using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the factor to multiply required by the camera to fit on the screen a model pre-transformed by the configured matrix camera
    /// </summary>
    public class ZoomOutFactorTrait : DoubleTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public ZoomOutFactorTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the ZoomOutFactor value</param>
        public ZoomOutFactorTrait(ITraitOwner owner, double value)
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
            // The copy keeps the same owner and factor.
            return new ZoomOutFactorTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return ZoomOutFactorTraitType.Instance; }
        }
        #endregion //Trait
    }
}
