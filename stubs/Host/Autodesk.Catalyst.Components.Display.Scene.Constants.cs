// Stand-in for the display's attribute constants (Autodesk.Catalyst.Components.Display.Scene): the client
// layers, render passes, pick priorities, depth layers and attribute flags the command framework (021)
// passes when it sets node attributes; each is a byte as the attribute setters take it. Not the real API.
namespace Autodesk.Catalyst.Components.Display.Scene
{
    public static partial class ClientId
    {
        public const byte kDefault = 0;
        public const byte kDrafting = 1;
        public const byte kModelingPrimitiveControl = 2;
    }

    public static partial class RenderPasses
    {
        public const byte Interactive = 1;
        public const byte ShiftInteractive = 2;
        public const byte CopyInteractive = 4;
        public const byte Other = 8;
    }

    public static partial class PassType
    {
        public const byte NORMAL = 1;
        public const byte XRAY = 2;
        public const byte SHADOW = 4;
        public const byte REFLECTION = 8;
        public const byte HIDDENLINE = 16;
    }

    public static partial class PickPriority
    {
        public const byte ExplicitVertices = 1;
        public const byte PointCurve = 2;
        public const byte kModTangible = 3;
    }

    public static partial class PickType
    {
        public const byte WORKPLANE_CURVE = 1;
    }

    public static partial class RenderDepth
    {
        public const byte kModTop = 254;
    }

    public static partial class DepthLayers
    {
        public const byte WORKPLANE = 200;
        public const byte AlwaysOnTop = 255;
    }

    public static partial class OpenGLComponentState
    {
        public const byte Overlay = 64;
    }

    public static partial class Merge
    {
        public const byte Clear = 0;
    }

    public static partial class TransformClassification
    {
        public const byte TransformClassificationAll = 255;
    }

    public static partial class TraverseMasks
    {
        public const byte kAll = 255;
    }

    public static partial class AttributeFlags
    {
        public const byte Update = 1;
        public const byte Render = 2;
        public const byte Pick = 4;
        public const byte Processed = 8;
    }
}
