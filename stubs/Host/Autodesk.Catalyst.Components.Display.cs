// Stands in for the platform's display objects (Autodesk.Catalyst.Components.Display): a window with its
// renderer and the scene picked against (the bounds boxes of its top node's children), as folder 003
// reaches them.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Display
{
    public partial class Window : Autodesk.Catalyst.Components.Framework.Objects.Window
    {
        public Autodesk.Catalyst.Components.Display.Renderer.Renderer Renderer { get; set; }

        /// <summary>The draws requested of the window.</summary>
        public int DrawCount { get; private set; }

        /// <summary>A draw is pended; the window counts the requests it is given.</summary>
        public virtual void DrawLater()
        {
            DrawCount++;
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
        /// <summary>
        /// The nodes under the top node whose bounds box the ray enters, nearest first, each picked
        /// at the point where the ray enters the box; nodes without a box are not picked.
        /// </summary>
        public virtual PickList Pick(Ray3d ray)
        {
            List<KeyValuePair<double, Point3d>> hits = new List<KeyValuePair<double, Point3d>>();
            if (TopNode != null)
            {
                foreach (Node node in TopNode.GetChildrenList())
                {
                    double distance;
                    if (node.Bounds.Box != null && Enters(ray, node.Bounds.Box, out distance))
                        hits.Add(new KeyValuePair<double, Point3d>(distance, ray.pointOnLine + ray.direction * distance));
                }
            }
            hits.Sort((left, right) => left.Key.CompareTo(right.Key));
            PickList picks = new PickList();
            foreach (KeyValuePair<double, Point3d> hit in hits)
                picks.AddLast(new PickItem { PointWorld = hit.Value });
            return picks;
        }

        /// <summary>Whether the ray meets the box, and how far along it it enters (the slab method).</summary>
        private static bool Enters(Ray3d ray, BoundBlock3d box, out double distance)
        {
            Point3d min = default(Point3d), max = default(Point3d);
            box.getMinMaxPoints(ref min, ref max);
            double[] origin = { ray.pointOnLine.x, ray.pointOnLine.y, ray.pointOnLine.z };
            double[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            double[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
            double near = 0, far = double.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < low[i] || origin[i] > high[i])
                        far = -1;
                    continue;
                }
                double first = (low[i] - origin[i]) / direction[i], second = (high[i] - origin[i]) / direction[i];
                near = System.Math.Max(near, System.Math.Min(first, second));
                far = System.Math.Min(far, System.Math.Max(first, second));
            }
            distance = near;
            return near <= far;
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
