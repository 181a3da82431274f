// Stand-in for the Freeway work geometry (Autodesk.Catalyst.Freeway.PlugIns.Objects): the work planes, axes
// and points of a Freeway document, as the work geometry of the model part (005) they are. Not the real
// API.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayWorkPlane : WorkPlane
    {
        public FreewayWorkPlane(ComponentDefinition provider, BoundedPlane location) : base(provider, location) { }

        public string FreewayDisplayName { get; set; }
    }

    public partial class FreewayWorkAxis : WorkAxis
    {
        public FreewayWorkAxis(ComponentDefinition provider, Line3d location) : base(provider, location) { }
    }

    public partial class FreewayWorkPoint : WorkPoint
    {
        public FreewayWorkPoint(ComponentDefinition provider, Point3d location) : base(provider, location) { }
    }
}
