using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    /// <summary>
    /// Trait type for whether a section plane is shown. The single shared instance is returned by
    /// VisibilityTrait.Type.
    /// </summary>
    public class VisibilityTraitType : BoolTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal VisibilityTraitType()
            : base("Components-Model-SectionPlane-Visibility",
                   "Visibility")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of VisibilityTraitType
        /// </summary>
        public static VisibilityTraitType Instance = new VisibilityTraitType();
        #endregion //Singleton
    }

    /// <summary>
    /// Trait containing whether a section plane is shown
    /// </summary>
    public class VisibilityTrait : BoolTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public VisibilityTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the visibility</param>
        public VisibilityTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }
        #endregion // Constructor
        #region Trait
        /// <summary>
        /// Creates a new instance for copying
        /// </summary>
        /// <returns>new instance</returns>
        protected override Trait<bool> newInstance()
        {
            return new VisibilityTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return VisibilityTraitType.Instance; }
        }
        #endregion //Trait
    }
}
