using System;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the up vector of the camera, which points in the direction of the camera's extended up axis
    /// </summary>
    public class UpTrait : Vector3dTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public UpTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">Vector3d value</param>
        public UpTrait(ITraitOwner owner, Vector3d value)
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
        protected override Trait<Vector3d> newInstance()
        {
            // The copy keeps the same owner and up vector.
            return new UpTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return UpTraitType.Instance; }
        }
        #endregion //Trait
    }
}
