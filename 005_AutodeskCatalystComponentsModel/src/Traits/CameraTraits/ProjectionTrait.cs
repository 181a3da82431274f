using System;

using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// Trait containing the camera projection: Orthographic(parallel projection) or Perspective
    /// </summary>
    public class ProjectionTrait : UShortTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public ProjectionTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Intentionally does nothing other than call base constructor
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="projection">CameraProjection value</param>
        public ProjectionTrait(ITraitOwner owner, CameraProjection projection)
            : base(owner, (ushort)projection)
        {
            // Nothing left to do
        }
        #endregion // Constructor
        #region Trait
        /// <summary>
        /// Creates a new instance for copying
        /// </summary>
        /// <returns>new instance</returns>
        protected override Trait<ushort> newInstance()
        {
            // The value is stored as a ushort, so it is cast back to CameraProjection for the copy
            // constructor. The cast round-trips the value unchanged.
            return new ProjectionTrait(this.Owner, (CameraProjection)this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return ProjectionTraitType.Instance; }
        }
        #endregion //Trait
    }
}
