// Stand-in for the platform's scene graph (Autodesk.Catalyst.Components.Display.Scene), the members the
// command framework (021) adds to the nodes: group children, the attribute collection keeping the last
// selectability and clipability set, node paths, the view's direction and pick rays (a top view, as the model
// window), window picks (none). Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Node
    {
        public Bounds Bounds { get; set; } = new Bounds();
    }

    /// <summary>The children of a group as they were when asked for, in order.</summary>
    public partial class NodeList : LinkedList<Node>
    {
        public NodeList(IEnumerable<Node> nodes) : base(nodes) { }

        public Node this[int index] { get { return System.Linq.Enumerable.ElementAt(this, index); } }
    }

    public partial class NodePath
    {
        /// <summary>The node path an attribute setter is given when it applies wherever the node is.</summary>
        public const byte kIndeterminate = 0;
    }

    public partial class Group
    {
        public int NodeCount
        {
            get { return mChildren.Count; }
        }

        public void RemoveNode(Node node)
        {
            mChildren.Remove(node);
        }

        public void ClearNodes()
        {
            mChildren.Clear();
        }

        public bool ContainsNode(Node node)
        {
            return mChildren.Contains(node);
        }
    }

    public partial class AttributeCollection
    {
        public bool Selectable { get; private set; } = true;
        public bool Clipable { get; private set; } = true;
        public StdMaterial Appearance { get; private set; }
        public LineAppearanceAttribute LineAppearanceAttribute { get { return Find<LineAppearanceAttribute>(); } }
        public AppearanceAttribute AppearanceAttribute { get { return Find<AppearanceAttribute>(); } }

        public void SetSelectability(bool selectable, params object[] options) { Selectable = selectable; }
        public void SetClipability(bool clipable, params object[] options) { Clipable = clipable; }
        public void SetTransform(Matrix3d matrix, params object[] options) { SetTransform(matrix); }
        public void SetDepthLayer(byte layer, params object[] options) { SetDepthLayer(layer); }
        public void SetDepthPriority(int priority, params object[] options) { }
        public void SetVisibility(bool visible, params object[] options) { SetVisibility(visible); }
        public void SetLongevity(LongevityAttribute.Durations duration, params object[] options) { SetLongevity(duration); }
        public void SetAppearance(StdMaterial material, params object[] options) { Appearance = material; }
        public void SetLineAppearance(LineAppearance appearance, params object[] options) { SetLineAppearance(appearance); }
    }

    public partial class AttributeGroup : Group
    {
        public AttributeGroup(IStorageProvider provider)
            : base(provider)
        {
        }
    }

    public partial class View
    {
        /// <summary>The direction the view looks in.</summary>
        public Vector3d Direction { get; set; } = -Vector3d.kAxisZ;
        public Size Dimensions { get; set; }

        public double GetPixelSize(Point3d point)
        {
            return 1.0;
        }

        /// <summary>The ray through a window point, looking down the z axis as the model window's.</summary>
        public Ray3d GetPickRay(int x, int y, double aperture)
        {
            return new Ray3d(new Point3d(x, y, Autodesk.Catalyst.Components.Model.Objects.ModelWindow.ViewHeight), -Vector3d.kAxisZ);
        }
    }

    public partial class Scene
    {
        /// <summary>The picks in a window rectangle (none here).</summary>
        public PickList Pick(int left, int top, int right, int bottom) { return new PickList(); }
    }
}
