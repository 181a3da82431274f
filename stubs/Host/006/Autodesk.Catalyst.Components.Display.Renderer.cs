// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Renderer namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Renderer
{
    public partial class DisplayList
    {
    }
}
