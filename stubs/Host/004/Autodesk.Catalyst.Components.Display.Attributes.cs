// Stand-in for the platform's scene-node attributes (visibility, depth, transform, appearance,
// occlusion, selectability...); not the real API. Each keeps the values it was given.
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public enum Selectability
    {
        SELECT_DISALLOW,
        Disabled,
    }

    public partial class Attribute
    {
        public enum AttributeTypes
        {
            None,
            DisableNodePicking,
            DisableNodeSelection,
            DisableNodeSnapping,
            AppearanceAttribute,
        }

        public byte ClientId { get; set; }
    }

    public partial class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(bool visible) { Visible = visible; }

        public bool Visible { get; private set; }
    }

    public partial class DepthLayerAttribute : Attribute
    {
        public DepthLayerAttribute(byte layer) { Layer = layer; }

        public byte Layer { get; private set; }
    }

    public partial class DepthPriorityAttribute : Attribute
    {
        public DepthPriorityAttribute(byte priority) { DepthPriority = priority; }
    }

    public partial class DisabledAttribute : Attribute
    {
        public DisabledAttribute() { }
        public DisabledAttribute(AttributeTypes disabled) { Disabled = disabled; }
        public DisabledAttribute(byte clientId) { ClientId = clientId; }

        public AttributeTypes Disabled { get; private set; }
    }

    public partial class LongevityAttribute : Attribute
    {
        public enum Durations
        {
            REGENERATED,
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

    public partial class OcclusionGroupAttribute : Attribute
    {
        public OcclusionGroupAttribute() { }

        public OcclusionGroupAttribute(byte occlusionType, Guid groupId)
        {
            OcclusionType = occlusionType;
            GroupId = groupId;
        }
    }

    public partial class OpacityAttribute : Attribute
    {
        public OpacityAttribute(float opacity) { Opacity = opacity; }

        public float Opacity { get; private set; }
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

    public partial class LineAppearanceAttribute : Attribute
    {
        public LineAppearanceAttribute() { }
        public LineAppearanceAttribute(LineAppearance appearance) { Appearance = appearance; }

        public LineAppearance Appearance { get; private set; }
    }
}
