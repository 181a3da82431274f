// Stand-in for the platform's modelling requests that the request parts derive from (dimension update,
// body creation, multi-body modification with and without solve) and the reblend tweaker; not the real
// API. Executing does no modelling; the data a request is handed (bodies, reblend faces and radius) is
// kept so a caller can read it back.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    /// <summary>Base of the modelling requests: document, component, preview flag, dispose pattern.</summary>
    public abstract partial class FIRequest : FreewayChangeRequest, IDisposable
    {
        protected FIRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
        {
            Document = gcDocument;
            Component = gcComponent;
            ForPreview = bForPreview;
        }

        public FreewayDocument Document { get; private set; }
        public FreewayComponent Component { get; private set; }
        public bool ForPreview { get; private set; }
        public bool Disposed { get; private set; }

        public override void Execute(ref FreewayStatus status) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { Disposed = true; }
    }

    public partial class FIBaseDimensionRequest : FIRequest
    {
        protected Freeway3DADimension mgc3DADimension;

        public FIBaseDimensionRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, System.Drawing.Point cursorPoint, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
            CursorPoint = cursorPoint;
        }

        public System.Drawing.Point CursorPoint { get; private set; }
        public Freeway3DADimension Dimension { get { return mgc3DADimension; } }
    }

    public partial class FIBodyCreationRequest : FIRequest
    {
        public FIBodyCreationRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
            Bodies = new List<TagIdType>();
        }

        public List<TagIdType> Bodies { get; private set; }
        public bool CreateFromEmpty { get; private set; }
        public bool Surface { get; private set; }

        public FreewayDocument GetFreewayDocument() { return Document; }
        public void AddBody(TagIdType bodyId) { Bodies.Add(bodyId); }
        public void SetCreateFromEmpty(bool createFromEmpty) { CreateFromEmpty = createFromEmpty; }
        public void CreateSurface(bool surface) { Surface = surface; }
    }

    public partial class FIMultiBodyModificationRequest : FIRequest
    {
        public FIMultiBodyModificationRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
            Bodies = new List<KeyValuePair<TagIdType, FreewayBody>>();
        }

        public List<KeyValuePair<TagIdType, FreewayBody>> Bodies { get; private set; }

        public void AddBody(TagIdType bodyId, FreewayBody body) { Bodies.Add(new KeyValuePair<TagIdType, FreewayBody>(bodyId, body)); }
        public void Clear() { Bodies.Clear(); }
    }

    public partial class FIMultiBodyModificationWithSolveRequest : FIMultiBodyModificationRequest
    {
        public FIMultiBodyModificationWithSolveRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
            Tweaker = new FITweaker();
        }

        public FITweaker Tweaker { get; private set; }
    }

    /// <summary>The solver-driven tweak a modification request carries out.</summary>
    public partial class FITweaker
    {
        public FITweaker() { PrimaryReblendFaces = new List<TagIdType>(); }

        public List<TagIdType> PrimaryReblendFaces { get; private set; }
        public double PrimaryReblendRadius { get; private set; }

        public void AddPrimaryReblendFace(TagIdType faceId) { PrimaryReblendFaces.Add(faceId); }
        public void SetPrimaryReblendRadius(double radius) { PrimaryReblendRadius = radius; }
    }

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
