// Stand-in for the platform's storage objects: the document an object is stored in; not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public partial class StorageObject
    {
        public StorageObject _StorageDocument { get; set; }
    }
}
