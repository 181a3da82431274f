// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
    }

    public partial class Instance
    {
    }

    public partial class Viewport
    {
    }

    public partial class Node
    {
    }
}
