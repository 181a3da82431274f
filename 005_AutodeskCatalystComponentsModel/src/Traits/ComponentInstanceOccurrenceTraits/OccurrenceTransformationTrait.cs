using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits
{
    /// <summary>
    /// Trait type for the transformation of a component instance occurrence. The single shared
    /// instance is returned by OccurrenceTransformationTrait.Type.
    /// </summary>
    public class OccurrenceTransformationTraitType : Matrix3dTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal OccurrenceTransformationTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-Transformation",
                   "Transformation")
        {
        }

        #region Singleton
        /// <summary>
        /// Singleton instance of OccurrenceTransformationTraitType
        /// </summary>
        public static OccurrenceTransformationTraitType Instance = new OccurrenceTransformationTraitType();
        #endregion //Singleton
    }

    /// <summary>
    /// Trait containing the transformation of a component instance occurrence
    /// </summary>
    public class OccurrenceTransformationTrait : Matrix3dTrait
    {
        #region Constructor
        /// <summary>
        /// Trait constructor, do not call directly
        /// </summary>
        /// <param name="context">Context in which to activate the type</param>
        public OccurrenceTransformationTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Specific Trait constructor
        /// </summary>
        /// <param name="owner">Trait owner</param>
        /// <param name="value">the transformation</param>
        public OccurrenceTransformationTrait(ITraitOwner owner, Matrix3d value)
            : base(owner, value)
        {
        }
        #endregion // Constructor
        #region Trait
        /// <summary>
        /// Creates a new instance for copying
        /// </summary>
        /// <returns>new instance</returns>
        protected override Trait<Matrix3d> newInstance()
        {
            return new OccurrenceTransformationTrait(this.Owner, this.Value);
        }

        /// <summary>
        /// Returns the type of this value 
        /// </summary>
        public override ITraitType Type
        {
            get { return OccurrenceTransformationTraitType.Instance; }
        }
        #endregion //Trait
    }
}
