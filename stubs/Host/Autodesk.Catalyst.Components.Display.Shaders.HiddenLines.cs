// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Shaders.HiddenLines namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Shaders.HiddenLines
{
    public static partial class ShaderFactory
    {
        public static System.Guid kUniqueIdentifier = System.Guid.NewGuid();
    }
}
