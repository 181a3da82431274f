// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Shaders.FloorShadow namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Shaders.FloorShadow
{
    public static partial class ShaderFactory
    {
        public static System.Guid kUniqueIdentifier = System.Guid.NewGuid();
    }
}
