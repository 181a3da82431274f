// Stand-in for the platform's sketch requests that part 019 hands to the document (scale a sketch, rebuild its
// profiles); not the real API. They keep what they are handed so a caller can read it back.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.SketchingRequests
{
    /// <summary>The sketch a sketch request works on, with its plane and document.</summary>
    public partial class SketchRequestData
    {
        public SketchRequestData(Sketch sketch, Plane plane, FreewayDocument document) { Sketch = sketch; Plane = plane; }

        public Sketch Sketch { get; private set; }
        public Plane Plane { get; private set; }
    }

    public partial class ScaleSketchRequest : FreewayChangeRequest
    {
        public ScaleSketchRequest(SketchRequestData data) { Data = data; }

        public SketchRequestData Data { get; private set; }
        public Point3d ScaleCenterPt { get; set; }
        public double ScaleFactor { get; set; }
        public bool Preview { get; set; }

        public override void Execute(ref FreewayStatus status) { }
    }

    public partial class BuildProfilesSketchRequest : FreewayChangeRequest
    {
        public BuildProfilesSketchRequest(SketchRequestData data) { Data = data; }

        public SketchRequestData Data { get; private set; }

        public override void Execute(ref FreewayStatus status) { }
    }
}
