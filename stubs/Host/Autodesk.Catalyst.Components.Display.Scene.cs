// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene namespace: only what the OGS link calls.
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
    }

    public partial class Instance
    {
        public IVisitableGeometry Geometry { get; set; }
    }

    public partial class Viewport
    {
    }

    public partial class Node
    {
    }
}
