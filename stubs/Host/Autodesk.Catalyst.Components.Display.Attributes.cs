// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Attributes namespace: only what the OGS link calls.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public partial class Attribute : StorageObject
    {
        public AttributeType AttributeType { get; set; }

        public enum AttributeTypes
        {
            None,
            DisableNodePicking,
            DisableNodeSelection,
            DisableNodeSnapping,
            AppearanceAttribute,
            DepthLayer,
            Face,
            Interactable,
        }

        public byte ClientId { get; set; }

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

    public partial class ShaderAttribute : Attribute
    {
        public ShaderAttribute(Guid shaderId)
        {
            ShaderId = shaderId;
            AttributeType = AttributeType.Shader;
        }

        public Guid ShaderId { get; set; }

        /// <summary>The shader's parameters by name, as set.</summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public bool DynamicComposite { get; set; }
    }

    public partial class LineAppearanceAttribute : Attribute
    {
        public LineAppearanceAttribute() { }
        public LineAppearanceAttribute(LineAppearance appearance) { Appearance = appearance; }

        public LineAppearance Appearance { get; private set; }
    }

    public partial class ColorBlendAttribute : Attribute
    {
    }

    public partial class DepthPriorityAttribute : Attribute
    {
        public int DepthPriority { get; set; }

        public DepthPriorityAttribute(byte priority) { DepthPriority = priority; }
    }

    public partial class OcclusionGroupAttribute : Attribute
    {
        public int OcclusionType { get; set; }

        public Guid GroupId { get; set; }

        public OcclusionGroupAttribute() { }

        public OcclusionGroupAttribute(byte occlusionType, Guid groupId)
        {
            OcclusionType = occlusionType;
            GroupId = groupId;
        }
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

    public enum Selectability
    {
        SELECT_DISALLOW,
        Disabled,
    }

    public partial class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(bool visible) { Visible = visible; }

        public bool Visible { get; private set; }

        public ushort QualifiedNodes { get; set; }
    }

    public partial class DepthLayerAttribute : Attribute
    {
        public DepthLayerAttribute(byte layer) { Layer = layer; }

        public byte Layer { get; private set; }
    }

    public partial class DisabledAttribute : Attribute
    {
        public DisabledAttribute() { }
        public DisabledAttribute(AttributeTypes disabled) { Disabled = disabled; }
        public DisabledAttribute(byte clientId) { ClientId = clientId; }

        public AttributeTypes Disabled { get; private set; }

        public DisabledAttribute(AttributeTypes disabled, byte clientId) { Disabled = disabled; ClientId = clientId; }
    }

    public partial class LongevityAttribute : Attribute
    {
        public enum Durations
        {
            REGENERATED,
            ActivationLife,
            Eternal,
            Forever,
            GraphicsCacheScope,
            LongevityPersistent,
            SingleDrawImmediate,
            TRANSIENT,
            Temporary,
            TimeOut,
            Transient,
            TransientFrame,
            WhileOperationIsRunning,
            kFrame,
            kTransient,
            kTransitory,
            kUnspecifiedDuration,
        }

        public LongevityAttribute(Durations duration) { Duration = duration; }

        public Durations Duration { get; private set; }
    }

    public partial class TransformAttribute : Attribute
    {
        public TransformAttribute(Matrix3d matrix) { Matrix = matrix; }

        public Matrix3d Matrix { get; private set; }
    }

    public partial class ViewPlacementAttribute : Attribute
    {
    }

    public partial class BillboardingAttribute : Attribute
    {
    }

    public partial class PixelScalingAttribute : Attribute
    {
        public PixelScalingAttribute(float scale) { Scale = scale; }

        public float Scale { get; private set; }
    }

    public partial class OpacityAttribute : Attribute
    {
        public OpacityAttribute(float opacity) { Opacity = opacity; }

        public float Opacity { get; set; }
    }

    public partial class SelectabilityAttribute : Attribute
    {
        public SelectabilityAttribute(Selectability selectability) { Selectability = selectability; }

        public Selectability Selectability { get; private set; }
        public int Priority { get; set; }
    }

    public partial class AppearanceAttribute : Attribute
    {
        public AppearanceAttribute(StdMaterial material) { Material = material; }

        public StdMaterial Material { get; private set; }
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

    public static partial class DepthLayerManager
    {
        public static class Layers
        {
            public const byte Foreground = 250;
        }
    }

    [Flags]
    public enum SelectabilityType
    {
        Selectable_All = 1,
        Selectable_Context_Pick = 2,
    }
}
