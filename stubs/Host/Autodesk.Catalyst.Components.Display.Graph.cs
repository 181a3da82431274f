// Stand-in for the platform's display graph (the stored graphics cache of a display node); not the real
// API.
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Graph
{
    /// <summary>A stored graphics cache, holding the node of a display node's graphics.</summary>
    public partial class DisplayNodeGraphicsCache : StorageObject
    {
        public DisplayNodeGraphicsCache(IStorageProvider provider) : base(provider) { }

        public StorageObjectHandle<IStorageObject> NodeHandle { get; set; }
    }
}
