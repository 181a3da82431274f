// Stand-in for the platform's trait system (typed values that objects expose); not the real API.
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

    public partial class Trait<T>
    {
    }
}
