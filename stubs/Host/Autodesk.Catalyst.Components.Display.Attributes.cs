// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Attributes namespace: only what the OGS link calls.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public partial class Attribute : StorageObject
    {
        public AttributeType AttributeType { get; set; }
    }

    public partial class ShaderAttribute : Attribute
    {
        public ShaderAttribute(Guid shaderId)
        {
            ShaderId = shaderId;
            AttributeType = AttributeType.Shader;
        }

        public Guid ShaderId { get; set; }
    }

    public partial class LineAppearanceAttribute : Attribute
    {
    }

    public partial class ColorBlendAttribute : Attribute
    {
    }

    public partial class DepthPriorityAttribute : Attribute
    {
        public int DepthPriority { get; set; }
    }

    public partial class OcclusionGroupAttribute : Attribute
    {
        public int OcclusionType { get; set; }

        public Guid GroupId { get; set; }
    }

    /// <summary>The attributes of a tree node: the list holds what was added.</summary>
    public partial class Attributes : StorageObject
    {
        private readonly List<Attribute> mItems = new List<Attribute>();

        public void Add(Attribute attribute)
        {
            mItems.Add(attribute);
            AttributeTypes |= attribute.AttributeType;
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public Attribute this[int index]
        {
            get { return mItems[index]; }
        }

        public AttributeType AttributeTypes { get; set; }

        public LineAppearanceAttribute LineAppearanceAttribute { get; set; }

        public ColorBlendAttribute ColorBlendAttribute { get; set; }

        public double Opacity { get; set; }

        public byte DepthLayer { get; set; }

        public bool HasUnionClippingPlanes { get; set; }
    }
}
