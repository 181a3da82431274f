// Stand-in for the platform's Freeway bodies, the freeform modeller's provider information for an edge,
// 3D annotation dimensions, the sketch model (points, curves and their kinds, solve results) as the 2D
// solver part reads and writes it, and the document's tag database, lookup of an entity by its tag (none found)
// and processing of change requests (the request is executed and kept so a caller can read it back),
// compiled into part 015's assembly; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayBody : Body
    {
    }

    public partial class FreewayProviderInformationForEdge : EntityProviderInformation
    {
        public TagIdType mEdgeID;
    }

    public partial class Freeway3DADimension : StorageObject
    {
    }

    /// <summary>A change to the document, carried out when the document processes it.</summary>
    public abstract partial class FreewayChangeRequest
    {
        public abstract void Execute(ref FreewayStatus status);
    }

    public partial class FreewayDocument
    {
        private readonly FINameTagDatabase mTagDatabase = new FINameTagDatabase();
        private readonly List<FreewayChangeRequest> mProcessedRequests = new List<FreewayChangeRequest>();

        public FINameTagDatabase FINameTagDatabase { get { return mTagDatabase; } }

        public List<FreewayChangeRequest> ProcessedRequests { get { return mProcessedRequests; } }

        public Entity GetEntityFromTag(TagIdType tag) { return null; }

        public void ProcessChangeRequest(FreewayChangeRequest request, ref FreewayStatus status)
        {
            request.Execute(ref status);
            mProcessedRequests.Add(request);
        }
    }

    public partial class SketchGeometry
    {
    }

    public partial class SketchPoint : SketchGeometry
    {
        public SketchPoint() { CurveUses = new List<SketchCurve>(); }

        public Point3d Position { get; set; }

        /// <summary>The curves that start, end or are centred at the point.</summary>
        public List<SketchCurve> CurveUses { get; private set; }
    }

    public partial class SketchCurve : SketchGeometry
    {
        public SketchPoint StartPoint { get; set; }
        public SketchPoint EndPoint { get; set; }
        public bool Degenerate { get; set; }
        public bool Bounded { get; set; }
        public Curve3d Curve3d { get; set; }
    }

    public partial class SketchLine : SketchCurve
    {
    }

    public partial class SketchCircArc : SketchCurve
    {
        public SketchPoint CenterPoint { get; set; }
        public double Radius { get; set; }
    }

    public partial class SketchEllipArc : SketchCurve
    {
        public SketchPoint CenterPoint { get; set; }
        public Vector3d MajorAxis { get; set; }
        public Vector3d MinorAxis { get; set; }
    }

    public partial class SketchSpline : SketchCurve
    {
        public NurbCurve3d NurbCurve3d { get; set; }
    }

    public enum SketchSolveErrCode
    {
        seNone,
        seOverConstrained,
    }

    /// <summary>The result of solving a sketch.</summary>
    public partial struct SketchSolveErr
    {
        public SketchSolveErrCode ErrorCode;
    }
}
