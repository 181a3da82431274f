// Working replacement of the platform's math (Core.Math), the part that part 019 adds: an unbounded line as
// work axes give it.
namespace Autodesk.Catalyst.Components.Core.Math
{
    /// <summary>An infinite line through pointOnLine along direction, as a work axis's location.</summary>
    public partial class Line : LinearEnt3d
    {
        public Line(Point3d point, Vector3d direction) : base(point, direction) { }
    }
}
