// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene.Resolve namespace: only what the OGS link calls.
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Components.Display.Scene.Resolve
{
    public partial interface ITreeNodeCache
    {
    }

    public partial class TreeNode
    {
        public Attributes.Attributes Attributes { get; set; }

        public ITreeNodeCache RendererCache { get; set; }

        public Node GraphNode { get; set; }
    }
}
