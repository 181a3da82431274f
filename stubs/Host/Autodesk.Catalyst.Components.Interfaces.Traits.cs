// Stand-in for the platform's trait system (typed values that objects expose); not the real API. A trait
// keeps its owner and value; a copy is made by the trait's own class.
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    public partial interface ITraitType
    {
    }

    public partial interface ITrait
    {
        ITraitType Type { get; }
        object Owner { get; }
    }

    /// <summary>A trait holding a value of its type.</summary>
    public partial class Trait<T> : ITrait
    {
        public Trait() { }
        protected Trait(IRegisteredTypeActivationContext context) { }

        protected Trait(ITraitOwner owner, T value)
        {
            Owner = owner;
            Value = value;
        }

        public T Value { get; set; }
        public virtual ITraitType Type { get; set; }
        public ITraitOwner Owner { get; set; }

        object ITrait.Owner { get { return Owner; } }
        object ITrait.Value { get { return Value; } set { Value = (T)value; } }

        /// <summary>A copy of the trait, of the trait's own class.</summary>
        public Trait<T> Copy() { return newInstance(); }

        protected virtual Trait<T> newInstance() { return (Trait<T>)MemberwiseClone(); }
    }

    public partial class TraitLayerStack
    {
        public TraitLayerStack(GlobalStorageProvider provider) { }
    }
}
