// Stand-in for the platform's registry of storage versions per registered type; not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals
{
    public static partial class RegisteredTypeVersions
    {
        public enum Style
        {
            Initial,
            StorageObjectIdentified,
        }
    }
}
