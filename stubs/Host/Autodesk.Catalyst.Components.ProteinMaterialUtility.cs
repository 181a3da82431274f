// Stand-in for the platform's material library utility: the identifier of the system asset library; not the
// real API.
namespace Autodesk.Catalyst.Components.ProteinMaterialUtility
{
    public static partial class MaterialLibraryUtil
    {
        public static string GetSystemAssetLibraryIdentifier() { return "SystemAssetLibrary"; }
    }
}
