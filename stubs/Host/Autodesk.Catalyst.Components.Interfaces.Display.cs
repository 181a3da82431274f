// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Display namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    public partial interface IBaseMesh
    {
        int DecalTextureCoordinatesSetCount { get; }
    }

    public partial interface ITriangleMesh : IBaseMesh
    {
        bool TwoSided { get; }
    }

    public partial interface ITextMesh
    {
    }

    public partial interface IScalable2DTarget
    {
    }
}
