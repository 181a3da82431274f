// Stand-in for the platform's storage types (Autodesk.Catalyst.Components.Interfaces.Storage) named by folder 012.
namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public partial class GlobalStorageProvider
    {
        public static GlobalStorageProvider Instance { get; } = new GlobalStorageProvider();
    }

    public partial class PathedStorageObject
    {
    }
}
