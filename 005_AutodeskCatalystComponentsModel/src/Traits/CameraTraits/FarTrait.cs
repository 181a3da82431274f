using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the distance to the far camera clipping plane
    /// </summary>
    public class FarTrait : DoubleTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public FarTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the Far value</param>
        public FarTrait(ITraitOwner owner, double value)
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
            // The copy keeps the same owner and far distance.
            return new FarTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return FarTraitType.Instance; }
        }
        #endregion //Trait
    }
}
