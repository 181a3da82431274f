// Stand-in for the platform's scene graph (Autodesk.Catalyst.Components.Display.Scene, .Attributes,
// .Geometry, .Common, .Interfaces.Display), the members the command framework (021) adds to the nodes,
// attributes and geometry: the geometry factories return empty geometry of the asked kind, the attribute
// collection keeps the last selectability and clipability set. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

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
}

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public partial class Geometry
    {
        public const byte kDefaultPriority = 64;
        public const int kDefaultPickPriority = 128;

        public int PickPriority { get; set; }

        public static Geometry CreateCylinder(IStorageProvider provider, Point3d basePoint, Vector3d direction, double radius1, double radius2, double length) { return new Geometry(); }
        public static Geometry CreateDisc(IStorageProvider provider, Point3d center, Vector3d normal, double radius) { return new Geometry(); }
        public static Geometry CreateDisc(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double radius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Geometry CreateCircle(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double radius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Geometry CreateRing(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double innerRadius, double outerRadius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Lines CreateCircle(IStorageProvider provider, Point3d center, Vector3d normal, double radius) { return new Lines(provider, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Line); }
        public static Triangles CreateSphere(IStorageProvider provider, Point3d center, double radius) { return new Triangles(provider); }
        public static Triangles CreateBox(IStorageProvider provider, Point3d center, double size) { return new Triangles(provider); }
        public static Geometry CreateEllipArc(IStorageProvider provider, Point3d center, Vector3d majorAxis, Vector3d minorAxis, double startAngle, double endAngle, int segments) { return new Geometry(); }
    }

    public partial class Lines
    {
        /// <summary>How the points of a line set join.</summary>
        public enum Joins
        {
            kSegment,
        }

        public Lines(IStorageProvider provider, Joins joins) : base(provider) { }

        public Color[] Colors { get; set; }
        public float[] Normals { get; set; }
    }

    public partial class Text
    {
        public Text() { }

        public Text(IStorageProvider provider, string text)
            : base(provider)
        {
            String = text;
        }

        public string String { get; set; }
        public Point3d Position { get; set; }
        public Color Color { get; set; }
        public int FontSize { get; set; }
        public bool Bold { get; set; }

        public void ComputeSize()
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public partial class Attribute
    {
        public enum LayerPriority
        {
            eVeryTop = 255
        }

        /// <summary>The views an attribute applies in.</summary>
        public static partial class ValidForView
        {
            public const byte All = 255;
            public const byte AllButPick = 254;
        }

        public static partial class GeomDepthLayer
        {
            public const byte GeomObjectEffectsTopmost = 255;
        }

        public byte Priority { get; set; }
    }

    public partial class ShaderAttribute
    {
        /// <summary>The shader's parameters by name, as set.</summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public bool DynamicComposite { get; set; }
    }

    public partial class DisabledAttribute
    {
        public DisabledAttribute(AttributeTypes disabled, byte clientId) { Disabled = disabled; ClientId = clientId; }
    }

    public partial class VisibilityAttribute
    {
        public ushort QualifiedNodes { get; set; }
    }

    public enum NodeAttributes
    {
        kDraw,
        kSelecting,
        kSnapping
    }

    public static partial class AttributeContext
    {
        public const byte Internal = 0;
    }

    public static partial class PersistentAttributePack
    {
        public const byte AllViewports = 0;
    }
}

namespace Autodesk.Catalyst.Components.Display.Common
{
    public partial class StdMaterial
    {
        public Color AmbientColor { get; set; }
        public Color SpecularColor { get; set; }
        public float Opacity { get; set; } = 1f;
    }

    public partial class LineAppearance
    {
        public LineAppearance(IStorageProvider provider, Color color) : base(provider) { Color = color; }
    }
}

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    public partial interface IBaseMesh
    {
        /// <summary>A point of the mesh's tessellation.</summary>
        Point3d GetVertex(int index);
    }

    public partial class DisplayNodeGraphicsFactoryUpdateRequest
    {
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode)
            : this(displayNode, UpdateFlags.All)
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Modifiers.Graphics
{
    /// <summary>Base of the graphics factories of modifiers.</summary>
    public abstract partial class BaseGraphicsFactory : Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactory
    {
    }
}
