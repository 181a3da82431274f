using System;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the position of the camera's target
    /// </summary>
    public class TargetTrait : Point3dTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public TargetTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">Point3d value</param>
        public TargetTrait(ITraitOwner owner, Point3d value)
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
        protected override Trait<Point3d> newInstance()
        {
            // The copy keeps the same owner and target point.
            return new TargetTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return TargetTraitType.Instance; }
        }
        #endregion //Trait
    }
}
