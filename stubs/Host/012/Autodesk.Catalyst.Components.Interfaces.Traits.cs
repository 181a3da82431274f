// Stand-in for the platform's trait types (Autodesk.Catalyst.Components.Interfaces.Traits) used by folder 012.
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    public partial interface ITrait
    {
    }

    public partial class TraitLayerStack
    {
        public TraitLayerStack(GlobalStorageProvider provider) { }
    }
}
