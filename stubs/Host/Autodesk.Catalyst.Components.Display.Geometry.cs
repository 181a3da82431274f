// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Geometry (display geometry kinds)
// used by folder 012 (DWF translator).
namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public partial class Geometry
    {
    }

    public partial interface ILineMesh
    {
    }

    public partial interface ITriangleMesh
    {
    }

    public partial class Points : Geometry
    {
    }

    public partial class Text : Geometry
    {
    }
}
