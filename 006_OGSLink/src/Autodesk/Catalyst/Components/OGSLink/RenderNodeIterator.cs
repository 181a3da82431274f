using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using OGS;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    public partial class TextureRenderNodeIterator { }

    public partial class GeometryRenderNodeIterator { }

    public partial class ReferenceRenderNodeIterator { }

    public partial class GlyphRenderNodeIterator { }

    public partial class GridRenderNodeIterator { }

    public partial class WireFrameGridRenderNodeIterator { }

    public partial class PolyLineRenderNodeIterator { }

    public partial class ShaderBuilderRenderNode { }

    public partial class ShaderBuilderRenderNodeIterator { }

    public partial class SpideringRenderNodeIterator { }

    public partial class AreaRenderNodeIterator { }
}
