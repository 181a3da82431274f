using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.OGSLink;
using OGS;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;
using Autodesk.Catalyst.Components.Display.Metrics;
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Components.OGSLink
{
    public partial class TextureRenderNode { }

    public partial class GeometryRenderNode { }

    public partial class GridRenderNode { }

    public partial class AreaRenderNode { }

    public partial class PolyLineRenderNode { }

    public partial class GlyphRenderNode { }

    public partial class ReferenceRenderNode { }

    public partial class WireFrameGridRenderNode { }
}
