// Stand-in for the platform's work planes and work points (Autodesk.Catalyst.Components.Model.Objects) as
// the command framework (021) reads them: where they lie. Compiled into part 005's assembly because they are
// work geometry of that part; not the real API.
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class WorkPlane : WorkGeometry
    {
        public WorkPlane(ComponentDefinition provider, BoundedPlane location) : base(provider) { Location = location; }

        public BoundedPlane Location { get; set; }

        public override string ToString(int precision) { return Text; }
    }

    public partial class WorkPoint : WorkGeometry
    {
        public WorkPoint(ComponentDefinition provider, Point3d location) : base(provider, location) { Location = location; }

        public Point3d Location { get; set; }

        public override string ToString(int precision) { return Text; }
    }
}
