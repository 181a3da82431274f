// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Core enums: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public enum TextureAddress
    {
    }
}
