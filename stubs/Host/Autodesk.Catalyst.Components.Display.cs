// Stands in for the platform's display objects (Autodesk.Catalyst.Components.Display): a window with its
// renderer and the scene picked against, as folder 003 reaches them.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Display
{
    public partial class Window : Autodesk.Catalyst.Components.Framework.Objects.Window
    {
        public Autodesk.Catalyst.Components.Display.Renderer.Renderer Renderer { get; set; }

        public virtual void DrawLater()
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
        public virtual PickList Pick(Ray3d ray)
        {
            return null;
        }

        /// <summary>The key of a group for a class of objects; the stand-in keeps one key per group.</summary>
        public Guid GetAttributeGroupKey(Guid groupId, Guid objectIdClass) { return groupId; }

        public uint UniqueInstantiableObjectId { get; set; }
    }

    public partial class Node
    {
        public Scene Scene { get; set; }
    }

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

    public partial class AttributeCollection
    {
        public Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute OpacityAttribute { get { return Find<Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute>(); } }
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
