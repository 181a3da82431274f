// Stand-in for the platform's display, the part that part 019 uses: the scene a node is drawn in and its
// instance id, the key of an attribute group within a scene, a view's frame and window points, node paths, a
// node's opacity attribute;
// not the real API. Properties hold what was set.
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Node
    {
        public Scene Scene { get; set; }
    }

    public partial class Scene
    {
        /// <summary>The key of a group for a class of objects; the stand-in keeps one key per group.</summary>
        public Guid GetAttributeGroupKey(Guid groupId, Guid objectIdClass) { return groupId; }
    }
}

namespace Autodesk.Catalyst.Components.Framework.Services
{
    public partial class ApplicationService
    {
        /// <summary>Whether highlights are drawn the old way, without shader configuration.</summary>
        public static bool OldHighlight { get; set; }
    }
}

namespace Autodesk.Catalyst.Components.Display.Scene
{
    /// <summary>The view's camera frame and window, as part 019 reads them; they hold what was set.</summary>
    public partial class View
    {
        public Autodesk.Catalyst.Components.Core.Math.Vector3d Up { get; set; }
        public Autodesk.Catalyst.Components.Core.Math.Matrix3d ViewToWorld { get; set; } = Autodesk.Catalyst.Components.Core.Math.Matrix3d.Identity;

        public Autodesk.Catalyst.Components.Core.Math.Point3d WindowToWorld(Autodesk.Catalyst.Components.Core.Math.Point2d point)
        {
            return WorldToWindowTransform.GetInverse() * new Autodesk.Catalyst.Components.Core.Math.Point3d(point.x, point.y, 0);
        }
    }

    public partial class NodePath
    {
        private readonly System.Collections.Generic.List<Node> mNodes = new System.Collections.Generic.List<Node>();

        public NodePath() { }

        public NodePath(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider) { }

        public Node Last { get { return mNodes.Count > 0 ? mNodes[mNodes.Count - 1] : null; } }

        public void PushLast(Node node) { mNodes.Add(node); }
    }

    public partial class Scene
    {
        public uint UniqueInstantiableObjectId { get; set; }
    }

    public partial class AttributeCollection
    {
        public Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute OpacityAttribute { get { return Find<Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute>(); } }
    }
}
