// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Scene namespace: only what the OGS link calls.
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
        public Group TopNode { get; set; }
        public View View { get; set; }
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
    }

    public partial class NodePath
    {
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
    }
}
