// Stand-in for the platform's revolve request (Autodesk.Catalyst.Freeway.Components.FIRequests): a body made
// by turning a profile about an axis. Executing does no modelling; the profile, axis, angle and kind of body
// it is handed are kept so a caller can read them back. Not the real API.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    public partial class FIRevolveRequest : FIBodyCreationRequest
    {
        public FIRevolveRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
        }

        public PathedObject Profile { get; set; }
        public Line3d Axis { get; set; }
        public double Angle { get; set; }
        public bool Solid { get; set; }
    }
}
