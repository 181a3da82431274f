// Working replacement of the platform's math namespace (being written).
namespace Autodesk.Catalyst.Components.Core.Math
{
    public partial struct Point3d
    {
    }
}
