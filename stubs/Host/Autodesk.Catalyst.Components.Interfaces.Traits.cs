// Stand-in for the platform's trait system (typed values that objects expose); not the real API.
using Autodesk.Catalyst.Components.Interfaces.Storage;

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
        public T Value { get; set; }
        public ITraitType Type { get; set; }
        public object Owner { get; set; }
    }

    public partial class TraitLayerStack
    {
        public TraitLayerStack(GlobalStorageProvider provider) { }
    }
}
