// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Storage namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public partial class StorageObject
    {
    }
}
