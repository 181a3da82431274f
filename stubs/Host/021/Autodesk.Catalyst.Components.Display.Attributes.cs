// Stand-in for the platform's node attributes (Autodesk.Catalyst.Components.Display.Attributes) the command
// framework (021) sets: priorities, view and depth constants, shader parameters, disabled attributes;
// properties hold what was set. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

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
