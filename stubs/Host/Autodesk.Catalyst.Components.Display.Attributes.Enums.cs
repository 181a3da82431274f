// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Attributes enums: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Attributes
{
    [System.Flags]
    public enum AttributeType
    {
        Shader = 1
    }
}
