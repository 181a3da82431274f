// Stand-in for the platform's sketching requests (Autodesk.Catalyst.Freeway.Components.SketchingRequests):
// starting a sketch on a face or work plane at a picked point, and stopping the active sketch; processed by
// the document, which keeps them. Not the real API.
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.SketchingRequests
{
    public partial class StartSketchRequest : FreewayChangeRequest
    {
        public StartSketchRequest(PathedObject entity, FreewayDocument document, Point3d pickPoint, bool flip, bool activate, object context)
        {
            Entity = entity;
            Document = document;
            PickPoint = pickPoint;
        }

        public PathedObject Entity { get; private set; }
        public FreewayDocument Document { get; private set; }
        public Point3d PickPoint { get; private set; }

        /// <summary>A sketch can start on a face or a work plane.</summary>
        public static bool IsPermitted(PathedObject entity)
        {
            object obj = entity != null ? entity.Object : null;
            return obj is Face || obj is WorkPlane;
        }

        public override void Execute(ref FreewayStatus status) { }
    }

    public partial class StopSketchRequest : FreewayChangeRequest
    {
        public StopSketchRequest(FreewayDocument document) { Document = document; }

        public FreewayDocument Document { get; private set; }

        public override void Execute(ref FreewayStatus status) { }
    }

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
