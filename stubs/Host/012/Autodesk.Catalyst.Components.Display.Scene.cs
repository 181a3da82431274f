// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene, as named by folder 012.
namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Instance
    {
    }
}
