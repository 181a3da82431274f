// Stand-in for the rest of the platform's Freeway document model (documents, components, preview bodies,
// surface groups, assembly constraints, status codes), compiled into this part's assembly because it
// needs the part's own types; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayDocument : ModelDocument
    {
        public FreewayDocument(IStorageProvider provider) : base(provider) { }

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

    public partial class FreewayComponent
    {
        public FreewayComponent() { AssyConstraints = new AssyConstraints(); }

        public AssyConstraints AssyConstraints { get; private set; }
    }

    /// <summary>One status: zero is OK, a positive code a warning, a negative code an error.</summary>
    public partial class FreewayStatusCode
    {
        private readonly int mCode;
        private readonly string mText;

        public FreewayStatusCode(int code, string text) { mCode = code; mText = text; }

        public bool IsOK() { return mCode == 0; }
        public bool IsWarning() { return mCode > 0; }
        public bool IsError() { return mCode < 0; }
        public string StatusString() { return mText; }
    }

    public partial class FreewayPreviewBody : Body
    {
    }

    public partial class FreewayPreviewFace : Face
    {
        public int PreviewFaceId { get; set; }
        public bool UglyForRefaceting { get; set; }
    }

    public enum SurfaceGroupType
    {
        Defective,
    }

    public partial class FreewaySurfaceGroup : StorageObject
    {
        public FreewaySurfaceGroup(IRegisteredTypeActivationContext context) : base(context) { }
        public FreewaySurfaceGroup(FreewayComponent freewayComponent) : base((IStorageProvider)null) { Component = freewayComponent; }

        public FreewayComponent Component { get; private set; }
        public virtual SurfaceGroupType SurfaceGroupType { get { return SurfaceGroupType.Defective; } }
        public virtual bool IsNameEditable() { return true; }
    }

    public partial class FreewayAssyConstraint
    {
        public FreewayAssyConstraint(FreewayComponent parentComponent) { ParentComponent = parentComponent; }

        public FreewayComponent ParentComponent { get; private set; }
        public bool Valid { get; private set; }
        public bool Suppressed { get; private set; }

        public void SetValidity(bool valid, bool preview, bool notify) { Valid = valid; }
        public void SetSuppressed(bool suppressed, bool notify, bool preview) { Suppressed = suppressed; }
    }

    /// <summary>The assembly constraints of a component, as the browser lists them.</summary>
    public partial class AssyConstraints
    {
        public void UpdateBrowser(bool preview) { }
    }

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
