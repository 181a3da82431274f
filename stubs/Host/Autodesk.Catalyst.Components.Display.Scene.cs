// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene namespace: only what the OGS link calls.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
        public Group TopNode { get; set; }
        public View View { get; set; }

        /// <summary>The picks in a window rectangle (none here).</summary>
        public PickList Pick(int left, int top, int right, int bottom) { return new PickList(); }
    }

    public partial class Instance : Node
    {
        public IVisitableGeometry Geometry { get; set; }

        public Instance(Display.Geometry.Geometry geometry) : base(geometry._StorageProvider) { Geometry = geometry; }
        public Instance(Display.Geometry.Geometry geometry, object userData) : this(geometry) { UserData = userData; }
    }

    public partial class Viewport : StorageObject, IDisplayNode
    {
        public Viewport(IStorageProvider provider) : base(provider) { }

        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class Node : StorageObject
    {
        private readonly AttributeCollection mAttributes = new AttributeCollection();

        public Node(IStorageProvider provider) : base(provider) { }

        public object UserData { get; set; }
        public AttributeCollection Attributes { get { return mAttributes; } }

        public Bounds Bounds { get; set; } = new Bounds();
    }

    public partial class Group : Node
    {
        private readonly List<Node> mChildren = new List<Node>();

        public Group(IStorageProvider provider) : base(provider) { }

        public void AddNode(Node node) { mChildren.Add(node); }
        public void RemoveNode(Node node, bool delete) { mChildren.Remove(node); }
        public NodeList GetChildrenList() { return new NodeList(mChildren); }

        /// <summary>Removes the children and the attributes.</summary>
        public void Reset()
        {
            mChildren.Clear();
            Attributes.Clear();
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

    public partial class NodePath
    {
        /// <summary>The node path an attribute setter is given when it applies wherever the node is.</summary>
        public const byte kIndeterminate = 0;
    }

    /// <summary>A view of a scene; it takes world points to the window through the transform set on it.</summary>
    public partial class View : IView
    {
        public View() { WorldToWindowTransform = Matrix3d.Identity; }

        public Matrix3d WorldToWindowTransform { get; set; }
        public float PixelsPerPoint { get; set; }

        public Point2d WorldToWindow(Point3d point)
        {
            Point3d window = WorldToWindowTransform * point;
            return new Point2d(window.x, window.y);
        }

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

    public partial class AttributeCollection : IEnumerable<Attribute>
    {
        private readonly List<Attribute> mAttributes = new List<Attribute>();

        public DepthLayerAttribute DepthLayerAttribute { get { return Find<DepthLayerAttribute>(); } }
        public DepthPriorityAttribute DepthPriorityAttribute { get { return Find<DepthPriorityAttribute>(); } }
        public ViewPlacementAttribute ViewPlacementAttribute { get { return Find<ViewPlacementAttribute>(); } }

        public T Find<T>() where T : Attribute { return mAttributes.OfType<T>().FirstOrDefault(); }

        public void Add(Attribute attribute) { mAttributes.Add(attribute); }
        public void Remove(Attribute attribute) { mAttributes.Remove(attribute); }
        /// <summary>Removes the attributes of the class the type names.</summary>
        public void Remove(Attribute.AttributeTypes type) { mAttributes.RemoveAll(a => a.GetType().Name == type.ToString()); }
        public void Clear() { mAttributes.Clear(); }

        public void SetVisibility(bool visible, byte layers = 0) { Set(new VisibilityAttribute(visible) { ClientId = layers }); }
        public void SetDepthLayer(byte layer, byte clientId = 0) { Set(new DepthLayerAttribute(layer) { ClientId = clientId }); }
        public void SetLongevity(LongevityAttribute.Durations duration) { Set(new LongevityAttribute(duration)); }
        public void SetTransform(Matrix3d matrix, byte clientId = 0, bool accumulate = true) { Set(new TransformAttribute(matrix) { ClientId = clientId }); }
        public void SetViewPlacement(bool enabled = true, byte clientId = 0) { Set(new ViewPlacementAttribute() { ClientId = clientId }); }
        public void SetLineAppearance(LineAppearance appearance, byte clientId = 0) { Set(new LineAppearanceAttribute(appearance) { ClientId = clientId }); }
        public void SetPixelScaling(float scale, byte clientId = 0) { Set(new PixelScalingAttribute(scale) { ClientId = clientId }); }

        private void Set(Attribute attribute)
        {
            mAttributes.RemoveAll(a => a.GetType() == attribute.GetType() && a.ClientId == attribute.ClientId);
            mAttributes.Add(attribute);
        }

        public IEnumerator<Attribute> GetEnumerator() { return mAttributes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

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

    /// <summary>The children of a group as they were when asked for, in order.</summary>
    public partial class NodeList : LinkedList<Node>
    {
        public NodeList(IEnumerable<Node> nodes) : base(nodes) { }

        public Node this[int index] { get { return System.Linq.Enumerable.ElementAt(this, index); } }
    }

    public partial class AttributeGroup : Group
    {
        public AttributeGroup(IStorageProvider provider)
            : base(provider)
        {
        }
    }

    [Flags]
    public enum SelectionResult : byte
    {
        Transient = 1,
        NotCometSelectable = 2,
    }
}
