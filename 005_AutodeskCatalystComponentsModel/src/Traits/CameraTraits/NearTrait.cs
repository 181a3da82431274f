using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the distance to the near camera clipping plane
    /// </summary>
    public class NearTrait : DoubleTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public NearTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the Near value</param>
        public NearTrait(ITraitOwner owner, double value)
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
            // The copy keeps the same owner and near distance.
            return new NearTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return NearTraitType.Instance; }
        }
        #endregion //Trait
    }
}
