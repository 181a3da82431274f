// Stand-in for the platform's display, the part that part 019's highlight adorners use: the properties of a
// shader attribute, the scene a node is drawn in, and the key of an attribute group within a scene; not the real
// API. Properties hold what was set.
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public partial class ShaderAttribute
    {
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public bool DynamicComposite { get; set; }
    }
}

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Node
    {
        public Scene Scene { get; set; }
    }

    public partial class Scene
    {
        /// <summary>The key of a group for a class of objects; the stand-in keeps one key per group.</summary>
        public Guid GetAttributeGroupKey(Guid groupId, Guid objectIdClass) { return groupId; }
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
