// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Core namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public partial interface IVisitableGeometry
    {
    }

    public partial interface IGeometryVisitor
    {
    }

    public partial class Material
    {
    }
}
