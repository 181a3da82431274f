// Stand-in for the platform's modelling requests that the request parts derive from (dimension update,
// body creation, multi-body modification with and without solve) and the reblend tweaker; not the real
// API. Executing does no modelling, but for the copy-body request, which has the solid kernel copy its
// body and adds the copy, tagged, to its component; the data a request is handed (bodies, reblend faces
// and radius) is kept so a caller can read it back, the enclosure's modifier data is read from its tools'
// boxes, and the edit-edge request's edge points are where its own move-point steps set them, and it evaluates a
// percentage of an edge's length on the edge's curve.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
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

        private bool? mPreview;

        /// <summary>Whether the request runs as a preview; the construction flag until set.</summary>
        public bool Preview
        {
            get { return mPreview ?? ForPreview; }
            set { mPreview = value; }
        }

        public void SetPreviewFlag(bool preview) { Preview = preview; }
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

    /// <summary>A request that changes bodies, faces or edges seen through occurrence paths.</summary>
    public partial class FIModificationRequest : FIMultiBodyModificationRequest
    {
        public FIModificationRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            OccurrencePaths = new List<FreewayOccurrencePath>();
            Transformation = Matrix3d.Identity;
        }

        public List<FreewayOccurrencePath> OccurrencePaths { get; private set; }
        public Matrix3d Transformation { get; private set; }

        public void SetOccurrencePaths(List<FreewayOccurrencePath> paths) { OccurrencePaths = new List<FreewayOccurrencePath>(paths); }
        public void SetTransformationMatrix(Matrix3d matrix) { Transformation = matrix; }
        public void SetTransform(Matrix3d matrix) { Transformation = matrix; }
    }

    /// <summary>A body taken by a request with its transform into the occurrence it was picked in.</summary>
    public partial class FIRequestBody
    {
        public FIRequestBody(TagIdType id, FreewayBody body, Matrix3d transform) { Id = id; Body = body; Transform = transform; }

        public TagIdType Id { get; private set; }
        public FreewayBody Body { get; private set; }
        public Matrix3d Transform { get; private set; }
    }

    public partial class FIBooleanModificationRequest : FIModificationRequest
    {
        public FIBooleanModificationRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            ToolBodies = new List<FIRequestBody>();
        }

        public List<FIRequestBody> ToolBodies { get; private set; }
        public FreewayBody TargetBody { get; private set; }
        public Matrix3d TargetTransform { get; private set; }
        public int BooleanOption { get; private set; }

        public void ResetAllParameters() { ToolBodies.Clear(); TargetBody = null; BooleanOption = 0; }
        public void AddToolBody(TagIdType id, FreewayBody body, Matrix3d transform) { ToolBodies.Add(new FIRequestBody(id, body, transform)); }
        public void SetTargetBody(FreewayBody body, Matrix3d transform) { TargetBody = body; TargetTransform = transform; }
        public void SetBooleanOption(int option) { BooleanOption = option; }
    }

    public partial class FICopyBodyRequest : FIModificationRequest
    {
        public FICopyBodyRequest(FreewayDocument document, FreewayComponent component, TagIdType bodyId, FreewayBody body, bool preview)
            : base(document, component, preview)
        {
            AddBody(bodyId, body);
        }

        public TagIdType CopiedBodyId { get; set; }

        public TagIdType GetCopiedBodyId() { return CopiedBodyId; }

        /// <summary>
        /// The solid kernel copies the body, the copy is tagged and becomes a body of the request's component;
        /// its tag is the copied body id. A body the kernel does not know is not copied.
        /// </summary>
        public override unsafe void Execute(ref FreewayStatus status)
        {
            void* copy = ASM.Api.CopyBody(FITagUtil.FIGetBodyFromTag(Bodies[0].Key));
            if (copy == null)
                return;
            FINameTagManager.TagSatInBody(Document.FINameTagDatabase, new FIBody(copy));
            CopiedBodyId = FITagUtil.FIGetEntityTag(copy);
            FreewayBody body = new FreewayBody { BodyType = Bodies[0].Value.BodyType, Solid = Bodies[0].Value.Solid, Owner = Component, Tag = CopiedBodyId };
            body.ProviderInformation = new FreewayProviderInformationForBody { mBodyID = CopiedBodyId };
            Component.Bodies.Add(body);
        }
    }

    public partial class FICopyFaceRequest : FIModificationRequest
    {
        public FICopyFaceRequest(FreewayDocument document, FreewayComponent component, TagIdType bodyId, TagIdType faceId, FreewayBody body, bool preview)
            : base(document, component, preview)
        {
            SourceBodyId = bodyId;
            SourceFaceId = faceId;
            SourceBody = body;
        }

        public TagIdType SourceBodyId { get; private set; }
        public TagIdType SourceFaceId { get; private set; }
        public FreewayBody SourceBody { get; private set; }
        public TagIdType CopiedBodyId { get; set; }
        public TagIdType CopiedFaceId { get; set; }

        public void SetSourceBodyID(TagIdType id) { SourceBodyId = id; }
        public void SetSourceFaceID(TagIdType id) { SourceFaceId = id; }
        public void SetSourceBody(FreewayBody body) { SourceBody = body; }
        public TagIdType GetCopiedBodyId() { return CopiedBodyId; }
        public TagIdType GetCopiedFaceId() { return CopiedFaceId; }
    }

    public partial class FIDeleteBodyRequest : FIModificationRequest
    {
        public FIDeleteBodyRequest(FreewayDocument document, FreewayComponent component) : base(document, component, false) { }
    }

    /// <summary>A face taken by a request with its body.</summary>
    public partial class FIRequestFace
    {
        public FIRequestFace(TagIdType bodyId, FreewayBody body, TagIdType faceId) { BodyId = bodyId; Body = body; FaceId = faceId; }

        public TagIdType BodyId { get; private set; }
        public FreewayBody Body { get; private set; }
        public TagIdType FaceId { get; private set; }
    }

    public partial class FIDeleteFacesRequest : FIModificationRequest
    {
        public FIDeleteFacesRequest(FreewayDocument document, FreewayComponent component) : base(document, component, false)
        {
            Faces = new List<FIRequestFace>();
        }

        public List<FIRequestFace> Faces { get; private set; }

        public void AddFace(TagIdType bodyId, FreewayBody body, TagIdType faceId) { Faces.Add(new FIRequestFace(bodyId, body, faceId)); }
    }

    public partial class FIDeleteGroupRequest : FIRequest
    {
        public FIDeleteGroupRequest(FreewayDocument document, FreewayComponent component, FreewaySurfaceGroup group)
            : base(document, component, false)
        {
            Group = group;
        }

        public FreewaySurfaceGroup Group { get; private set; }
    }

    public enum DraftType
    {
        OneWay,
        Symmetric,
        TwoWay,
    }

    public enum PullDirection
    {
        Dir1,
        Dir2,
    }

    public partial class FIDraftFaceRequest : FIModificationRequest
    {
        public FIDraftFaceRequest(FreewayDocument document, FreewayComponent component, bool preview) : base(document, component, preview) { }

        public Dictionary<TagIdType, FreewayOccurrencePath> FacesToBeDrafted { get; private set; }
        public Plane NeutralPlane { get; private set; }
        public DraftType DraftType { get; private set; }
        public PullDirection PullDirection { get; private set; }
        public PullDirection SplitDirection { get; private set; }
        public double DraftAngle1 { get; private set; }
        public double DraftAngle2 { get; private set; }
        public bool CleanedUp { get; private set; }

        public void SetFacesToBeDrafted(Dictionary<TagIdType, FreewayOccurrencePath> faces) { FacesToBeDrafted = faces; }
        public void SetNeutralWorldPlane(Plane plane) { NeutralPlane = plane; }
        public void SetDraftType(DraftType type) { DraftType = type; }
        public void SetPullDirection(PullDirection direction) { PullDirection = direction; }
        public void SetSplitDirection(PullDirection direction) { SplitDirection = direction; }
        public void SetDraftAngle1(double angle) { DraftAngle1 = angle; }
        public void SetDraftAngle2(double angle) { DraftAngle2 = angle; }
        public void CleanUp(ref FreewayStatus status) { CleanedUp = true; }
    }

    public enum EnclosureType
    {
        eBox,
        eCylinder,
        eHemisphere,
    }

    public enum EnclosureDirType
    {
        FE_ENCLOSURE_DIR_TYPE_XAXIS,
        FE_ENCLOSURE_DIR_TYPE_YAXIS,
        FE_ENCLOSURE_DIR_TYPE_ZAXIS,
    }

    public partial class FIEnclosureRequest : FIModificationRequest
    {
        public FIEnclosureRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            Tools = new List<PathedObject>();
        }

        public List<PathedObject> Tools { get; private set; }
        public bool ComputeOuter { get; set; }
        public bool FlipShapeDirection { get; set; }
        public double OuterOffset { get; set; }
        public bool SplitResult { get; set; }
        public EnclosureType EnclosureType { get; private set; }
        public EnclosureDirType ShapeDirection { get; private set; }
        public FreewayOccurrencePath TargetComponentPath { get; private set; }
        public TagIdType EmptyBody { get; private set; }

        public void AddTool(PathedObject tool) { Tools.Add(tool); }
        public void RemoveTool(PathedObject tool) { Tools.Remove(tool); }
        public void SetEnclosureType(EnclosureType type) { EnclosureType = type; }
        public void SetShapeDirection(EnclosureDirType direction) { ShapeDirection = direction; }
        public void SetTargetComponentPath(FreewayOccurrencePath path) { TargetComponentPath = path; }
        public void SetEmptyBody(TagIdType body) { EmptyBody = body; }

        /// <summary>The input is taken as valid once a tool is held.</summary>
        public bool IsValidInput(bool preview, ref FreewayStatus status) { return Tools.Count > 0; }

        /// <summary>
        /// The centre of the face of the tools' box (the solid kernel's boxes of the tool bodies, in their own
        /// space) that lies along the shape direction, and that direction; false while no tool is a body.
        /// </summary>
        public bool GetModifierData(ref Point3d referencePoint, ref Vector3d forwardDirection)
        {
            BoundBlock3d box = null;
            Point3d min = new Point3d(), max = new Point3d();
            foreach (PathedObject tool in Tools)
            {
                FreewayBody body = tool.Object as FreewayBody;
                if (body != null)
                {
                    FIBodyUtility.GetBoundingBox(body.Tag).getMinMaxPoints(ref min, ref max);
                    box = box == null ? new BoundBlock3d(min, max) : box.extend(min).extend(max);
                }
            }
            if (box == null)
            {
                return false;
            }
            box.getMinMaxPoints(ref min, ref max);
            forwardDirection = ShapeDirection == EnclosureDirType.FE_ENCLOSURE_DIR_TYPE_XAXIS ? Vector3d.kAxisX
                : ShapeDirection == EnclosureDirType.FE_ENCLOSURE_DIR_TYPE_YAXIS ? Vector3d.kAxisY : Vector3d.kAxisZ;
            Point3d centre = min + (max - min) / 2;
            referencePoint = centre + forwardDirection * ((max - min).dotProduct(forwardDirection) / 2);
            return true;
        }
        public void CreatePreview(Bodies previewBodies) { }
    }

    public partial class FIInsertEdgeRequest : FIModificationRequest
    {
        public FIInsertEdgeRequest(FreewayDocument document, FreewayComponent component, bool preview) : base(document, component, preview) { }

        public FreewayComponent FreewayComponent { get; private set; }
        public FreewayDocument FreewayDocument { get; private set; }
        public TagIdType TargetFaceId { get; private set; }
        public FreewayOccurrencePath TargetFacePath { get; private set; }
        public LineSeg3d ToolWire { get; private set; }
        public Matrix3d ToolWireTransform { get; private set; }

        public void SetFreewayComponent(FreewayComponent component) { FreewayComponent = component; }
        public void SetFreewayDocument(FreewayDocument document) { FreewayDocument = document; }
        public void SetTargetFace(TagIdType bodyId, FreewayBody body, TagIdType faceId, FreewayOccurrencePath path) { TargetFaceId = faceId; TargetFacePath = path; }
        public void SetToolWire(LineSeg3d toolWire, Matrix3d transform) { ToolWire = toolWire; ToolWireTransform = transform; }
        public void CreatePreviewEdges(ref FreewayBody previewBody, ref FreewayStatus status) { }
    }

    /// <summary>One profile of a loft: the faces or curves it runs through.</summary>
    public partial class LoftProfile
    {
        public LoftProfile(List<Face> faces, List<TagIdType> faceIds, Point3d pointOnProfile, List<SketchCurve> sketchCurves,
            List<Body> sheetBodies, List<TagIdType> bodyIds, List<Matrix3d> transforms, int type, int startCondition,
            int endCondition, bool reversed, FreewayOccurrencePath path)
        {
            FaceIds = faceIds;
        }

        public List<TagIdType> FaceIds { get; private set; }
    }

    public partial class FILoftRequest : FIModificationRequest
    {
        public FILoftRequest(FreewayDocument document, FreewayComponent component, bool preview) : base(document, component, preview) { }

        public List<LoftProfile> Profiles { get; private set; }
        public bool ClosedLoft { get; private set; }
        public int BooleanOption { get; private set; }
        public bool CreatingNewBody { get; private set; }
        public FreewayOccurrencePath ToolBodyOwner { get; private set; }
        public FreewayBody UnionTarget { get; private set; }

        public void ResetAllParameters() { Profiles = null; UnionTarget = null; }
        public void SetProfiles(List<LoftProfile> profiles) { Profiles = new List<LoftProfile>(profiles); }
        public void SetClosedLoft(bool closed) { ClosedLoft = closed; }
        public void SetBooleanOption(int option) { BooleanOption = option; }
        public void SetCreatingNewBody(bool creating) { CreatingNewBody = creating; }
        public void SetToolBodyOwnerCI(FreewayOccurrencePath path) { ToolBodyOwner = path; }
        public void SetUnionTarget(FreewayOccurrencePath path, FreewayBody body, bool keep) { UnionTarget = body; }
    }

    public partial class FIMoveBodyRequest : FIModificationRequest
    {
        public FIMoveBodyRequest(FreewayDocument document, FreewayComponent component, List<FreewayBody> bodies, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            MovedBodies = bodies;
            SetTransformationMatrix(matrix);
        }

        public List<FreewayBody> MovedBodies { get; private set; }
    }

    public partial class FIMoveComponentInstanceRequest : FIModificationRequest
    {
        public FIMoveComponentInstanceRequest(FreewayDocument document, FreewayComponent component, List<ComponentInstance> instances, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            Instances = instances;
            SetTransformationMatrix(matrix);
        }

        public List<ComponentInstance> Instances { get; private set; }
    }

    public partial class FIMoveSketchRequest : FIModificationRequest
    {
        public FIMoveSketchRequest(FreewayDocument document, FreewayComponent component, List<Sketch> sketches, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            Sketches = sketches;
            SetTransformationMatrix(matrix);
        }

        public List<Sketch> Sketches { get; private set; }
    }

    public partial class FIMoveWorkPlaneRequest : FIModificationRequest
    {
        public FIMoveWorkPlaneRequest(FreewayDocument document, FreewayComponent component, List<FreewayWorkPlane> workPlanes, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            WorkPlanes = workPlanes;
            SetTransformationMatrix(matrix);
        }

        /// <summary>Scales the work planes about a center.</summary>
        public FIMoveWorkPlaneRequest(FreewayDocument document, FreewayComponent component, List<FreewayWorkPlane> workPlanes, Point3d center, double scaleFactor, bool preview)
            : base(document, component, preview)
        {
            WorkPlanes = workPlanes;
            ScaleCenter = center;
            ScaleFactor = scaleFactor;
        }

        public List<FreewayWorkPlane> WorkPlanes { get; private set; }
        public Point3d ScaleCenter { get; private set; }
        public double ScaleFactor { get; private set; }
    }

    public partial class FIMoveWorkAxisRequest : FIModificationRequest
    {
        public FIMoveWorkAxisRequest(FreewayDocument document, FreewayComponent component, List<FreewayWorkAxis> workAxes, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            WorkAxes = workAxes;
            SetTransformationMatrix(matrix);
        }

        public List<FreewayWorkAxis> WorkAxes { get; private set; }
    }

    public partial class FIMoveWorkPointRequest : FIModificationRequest
    {
        public FIMoveWorkPointRequest(FreewayDocument document, FreewayComponent component, List<FreewayWorkPoint> workPoints, Matrix3d matrix, bool preview)
            : base(document, component, preview)
        {
            WorkPoints = workPoints;
            SetTransformationMatrix(matrix);
        }

        public List<FreewayWorkPoint> WorkPoints { get; private set; }
    }

    public partial class FITweakFaceRequest : FIModificationRequest
    {
        public FITweakFaceRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            Faces = new List<FIRequestFace>();
        }

        /// <summary>The faces to move, in the order they were added.</summary>
        public List<FIRequestFace> Faces { get; private set; }
        public bool Cancelled { get; private set; }

        public void AddFace(TagIdType bodyId, FreewayBody body, TagIdType faceId) { Faces.Add(new FIRequestFace(bodyId, body, faceId)); }
        public void CancelTweakReblend(ref FreewayStatus status, bool restore) { Cancelled = true; }
    }

    public partial class FITweakFaceWithSolveRequest : FIModificationRequest
    {
        public FITweakFaceWithSolveRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            Faces = new List<FIRequestFace>();
        }

        public List<FIRequestFace> Faces { get; private set; }
        public bool Cancelled { get; private set; }

        public void AddFace(TagIdType bodyId, FreewayBody body, TagIdType faceId) { Faces.Add(new FIRequestFace(bodyId, body, faceId)); }
        public void CancelTweakReblend() { Cancelled = true; }
    }

    /// <summary>An edge taken by a request with its body.</summary>
    public partial class FIRequestEdge
    {
        public FIRequestEdge(TagIdType bodyId, FreewayBody body, TagIdType edgeId) { BodyId = bodyId; Body = body; EdgeId = edgeId; }

        public TagIdType BodyId { get; private set; }
        public FreewayBody Body { get; private set; }
        public TagIdType EdgeId { get; private set; }
    }

    public partial class FITweakEdgeRequest : FIModificationRequest
    {
        private readonly FITransformEdgeController mController = new FITransformEdgeController();

        public FITweakEdgeRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            Edges = new List<FIRequestEdge>();
        }

        public List<FIRequestEdge> Edges { get; private set; }
        public bool Symmetry { get; private set; }
        public bool Stitch { get; private set; }
        public bool DirectionChanged { get; private set; }
        public int PreviewLevel { get; private set; }

        public void AddEdge(TagIdType bodyId, FreewayBody body, TagIdType edgeId) { Edges.Add(new FIRequestEdge(bodyId, body, edgeId)); }
        public void RemoveEdge(TagIdType bodyId, FreewayBody body, TagIdType edgeId) { Edges.RemoveAll(e => e.EdgeId == edgeId); }
        public void RemoveAllEdges() { Edges.Clear(); }
        public void ReselectEdges() { }
        public void ResetIncrementalTransform() { SetTransform(Matrix3d.Identity); }
        public void RespectSymmetry(bool symmetry) { Symmetry = symmetry; }
        public void SetStitch(bool stitch) { Stitch = stitch; }
        public void SetDirectionChanged(bool changed) { DirectionChanged = changed; }
        public void SetPreviewFlag(int level) { PreviewLevel = level; }
        public void GetMirrorEdges(FreewayBody body, TagIdType edgeId, ref HashSet<TagIdType> mirrorEdgeIds) { }
        public void OnUndoRedo() { }
        public FITransformEdgeController GetCurveNetworkController() { return mController; }
    }

    /// <summary>
    /// Base of the freeform kernel's requests: the edited body and edges, the symmetry setting, the mirror
    /// plane a request was given, and the curve-net controller the request works through. The kernel is
    /// absent, so an edge's points are the edit points of the curve the document's edge holds, each where
    /// the request's own move-point steps last set it.
    /// </summary>
    public abstract partial class FIFreeformRequest : FIModificationRequest
    {
        protected bool mbHasMirrorPlane;
        protected Point3d mMirrorOrigin;
        protected Vector3d mMirrorNormal;
        /// <summary>Per edge, the points the request's move-point steps moved, by point id.</summary>
        protected readonly Dictionary<TagIdType, Dictionary<int, Point3d>> mMovedPoints = new Dictionary<TagIdType, Dictionary<int, Point3d>>();

        protected FIFreeformRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            SelectedEdges = new List<TagIdType>();
        }

        public FreewayBody EditBody { get; private set; }
        public List<TagIdType> SelectedEdges { get; private set; }
        public bool SMIManagedHistory { get; private set; }
        public bool Symmetry { get; private set; }
        public TagIdType LastUndoRedoBody { get; private set; }

        /// <summary>The kernel's server stand-in has nothing to start.</summary>
        public static bool StartupAliasServer() { return true; }

        public void SetEditBody(FreewayBody body) { EditBody = body; }
        public void SetFreewayComponent(FreewayComponent component) { }
        public void SetSMIManagedHistory(bool managed) { SMIManagedHistory = managed; }
        public void RespectSymmetry(bool symmetry) { Symmetry = symmetry; }
        public bool IsSymmetryOn() { return Symmetry; }
        public void SelectEdge(TagIdType edgeId) { SelectedEdges.Add(edgeId); }
        public void UnselectEdge(TagIdType edgeId) { SelectedEdges.Remove(edgeId); }
        public void UnselectAllEdges() { SelectedEdges.Clear(); }
        public void OnUndoRedo(TagIdType bodyId) { LastUndoRedoBody = bodyId; }
        public bool HasMirrorPlane() { return mbHasMirrorPlane; }

        /// <summary>The plane's origin and normal, and two directions in it.</summary>
        public void GetMirrorPlane(ref Point3d origin, ref Vector3d inPlane1, ref Vector3d inPlane2, ref Vector3d normal)
        {
            origin = mMirrorOrigin;
            normal = mMirrorNormal;
            inPlane1 = mMirrorNormal.perpVector();
            inPlane2 = mMirrorNormal.crossProduct(inPlane1);
        }

        /// <summary>
        /// The edit points of the document's edge curve (its ends, and a NURBS curve's points at its interior
        /// knots), each where a move-point step last moved it.
        /// </summary>
        public bool GetEdgePoints(TagIdType edgeId, ref ValueType[] points, ref int[] pointIds)
        {
            Edge edge = Document.GetEntityFromTag(edgeId) as Edge;
            Point3d start = Point3d.kOrigin, end = Point3d.kOrigin;
            if (edge == null || edge.Curve == null || !edge.Curve.hasStartPoint(ref start) || !edge.Curve.hasEndPoint(ref end))
                return false;
            List<ValueType> editPoints = new List<ValueType> { start };
            NurbCurve3d nurbs = edge.Curve as NurbCurve3d;
            if (nurbs != null)
            {
                foreach (double knot in nurbs.knots.knots)
                {
                    Point3d point = nurbs.evalPoint(knot);
                    if (knot > nurbs.interval.lower && knot < nurbs.interval.upper && !point.isEqualTo((Point3d)editPoints[editPoints.Count - 1]))
                        editPoints.Add(point);
                }
            }
            editPoints.Add(end);
            points = editPoints.ToArray();
            pointIds = new int[points.Length];
            Dictionary<int, Point3d> moved;
            mMovedPoints.TryGetValue(edgeId, out moved);
            for (int i = 0; i < pointIds.Length; i++)
            {
                pointIds[i] = i;
                if (moved != null && moved.ContainsKey(i))
                    points[i] = moved[i];
            }
            return true;
        }

        public void GetMirrorEdges(FreewayBody body, TagIdType edgeId, ref HashSet<TagIdType> mirrorEdgeIds) { }
    }

    /// <summary>Data of one edit-edge step.</summary>
    public partial class FIEditEdgeRequestData
    {
    }

    public partial class FIEditEdgeMovePointRequestData : FIEditEdgeRequestData
    {
        public FIEditEdgeMovePointRequestData(EditEdgeMovePointState state, int pointId, ValueType newPosition, TagIdType attachedEdgeId)
        {
            mState = state;
            mEditPointId = pointId;
            mNewPosition = newPosition;
            mAttachedEdgeId = attachedEdgeId;
        }

        public EditEdgeMovePointState mState;
        public int mEditPointId;
        public ValueType mNewPosition;
        public TagIdType mAttachedEdgeId;
    }

    public partial class FIEditEdgeAddPointRequestData : FIEditEdgeRequestData
    {
        /// <summary>A point added at an end of the edge, next to the given point.</summary>
        public FIEditEdgeAddPointRequestData(Point3d position, int pointId) { mNewPointPosition = position; mPointId = pointId; }

        /// <summary>A point added on the given edge.</summary>
        public FIEditEdgeAddPointRequestData(Point3d position, TagIdType edgeId) { mNewPointPosition = position; mEdgeId = edgeId; }

        public Point3d mNewPointPosition;
        public int mPointId = -1;
        public TagIdType mEdgeId;
        /// <summary>The index the kernel gave the new point; -1 until it adds one.</summary>
        public int mIdxOfNewPointAdded = -1;
    }

    public partial class FIEditEdgeDeletePointRequestData : FIEditEdgeRequestData
    {
        public FIEditEdgeDeletePointRequestData(int pointId, TagIdType edgeId) { mPointId = pointId; mEdgeId = edgeId; }

        public int mPointId;
        public TagIdType mEdgeId;
        /// <summary>The indices the kernel removed; -1 until it removes one.</summary>
        public int mIdxOfPointToBeDeleted = -1;
        public int mIdxOfTwinPointToBeDeleted = -1;
    }

    public partial class FIEditEdgeStraightenRequestData : FIEditEdgeRequestData
    {
    }

    public partial class FIEditEdgeG2MergeRequestData : FIEditEdgeRequestData
    {
        public FIEditEdgeG2MergeRequestData(TagIdType edgeId, G2MergeType mergeType, ValueType breakPoint)
        {
            mEdgeId = edgeId;
            mMergeType = mergeType;
            mBreakPoint = breakPoint;
        }

        public TagIdType mEdgeId;
        public G2MergeType mMergeType;
        public ValueType mBreakPoint;
    }

    public partial class FIEditEdgeSplitBodyRequestData : FIEditEdgeRequestData
    {
        public FIEditEdgeSplitBodyRequestData(TagIdType edgeId, TagIdType twinEdgeId, TagIdType bodyId)
        {
            mEdgeId = edgeId;
            mTwinEdgeId = twinEdgeId;
            mBodyId = bodyId;
        }

        public TagIdType mEdgeId;
        public TagIdType mTwinEdgeId;
        public TagIdType mBodyId;
    }

    public partial class FIEditEdgeRequest : FIFreeformRequest
    {
        private readonly FIEditEdgeController mController = new FIEditEdgeController();

        public FIEditEdgeRequest(FreewayDocument document, FreewayComponent component, bool preview, int previewLevel)
            : base(document, component, preview)
        {
            ProcessedData = new List<FIEditEdgeRequestData>();
        }

        public FIEditEdgeRequestData RequestData { get; private set; }
        /// <summary>The step data of each time the document processed the request.</summary>
        public List<FIEditEdgeRequestData> ProcessedData { get; private set; }
        public bool ShapePointMode { get; private set; }
        public int PreviewResolution { get; private set; }

        /// <summary>Keeps the step's data, and where a move-point step moves its point to.</summary>
        public override void Execute(ref FreewayStatus status)
        {
            if (RequestData != null)
            {
                ProcessedData.Add(RequestData);
            }
            FIEditEdgeMovePointRequestData move = RequestData as FIEditEdgeMovePointRequestData;
            if (move != null)
            {
                if (!mMovedPoints.ContainsKey(move.mAttachedEdgeId))
                    mMovedPoints[move.mAttachedEdgeId] = new Dictionary<int, Point3d>();
                mMovedPoints[move.mAttachedEdgeId][move.mEditPointId] = (Point3d)move.mNewPosition;
            }
        }

        public FIEditEdgeController GetCurveNetController() { return mController; }
        public void SetRequestData(FIEditEdgeRequestData data) { RequestData = data; }
        public void SetShapePointMode(bool shapePointMode) { ShapePointMode = shapePointMode; }
        public void SetPreviewResolution(int resolution) { PreviewResolution = resolution; }
        public void UpdateUI(FreewayStatus status) { }
        public void UpdateEdge(TagIdType edgeId) { }
        public bool CheckBody(int level) { return true; }
        /// <summary>Whether a selected edge's curve in the document is not yet straight.</summary>
        public bool CanEdgeBeStraightened()
        {
            foreach (TagIdType edgeId in SelectedEdges)
            {
                Edge edge = Document.GetEntityFromTag(edgeId) as Edge;
                Line3d line;
                if (edge != null && edge.Curve != null && !edge.Curve.isLinear(out line))
                    return true;
            }
            return false;
        }
        public bool IsPointNumChanged() { return false; }
        public bool NeedCurveReverse(TagIdType edgeId) { return false; }
        /// <summary>
        /// The point of the document's edge curve at the percentage (0 to 100) of the edge's length from its start,
        /// the length measured through the edge's display points; the point is left as it is for an edge the
        /// document does not hold.
        /// </summary>
        public void EvalByLength(TagIdType edgeId, double percentage, ref Point3d point)
        {
            Edge edge = Document.GetEntityFromTag(edgeId) as Edge;
            if (edge == null || edge.Curve == null)
                return;
            int count = edge.PayloadIndices.Count;
            double[] lengths = new double[count];
            for (int i = 1; i < count; i++)
                lengths[i] = lengths[i - 1] + edge.GetVertex(i - 1).distanceTo(edge.GetVertex(i));
            double length = lengths[count - 1] * percentage / 100.0;
            int segment = 1;
            while (segment < count - 1 && lengths[segment] < length)
                segment++;
            double part = lengths[segment] > lengths[segment - 1] ? (length - lengths[segment - 1]) / (lengths[segment] - lengths[segment - 1]) : 0;
            double start = edge.DisplayParameter(segment - 1);
            point = edge.Curve.evalPoint(start + part * (edge.DisplayParameter(segment) - start));
        }
        public void GetChangedEdges(ref List<TagIdType> edgeIds) { }
        public void GetMirroredEdge(TagIdType edgeId, ref TagIdType mirrorEdgeId, ref int mirrorType) { }
        public bool GetMirroredPoint(TagIdType edgeId, int pointId, ref TagIdType mirrorEdgeId, ref ValueType mirrorPosition, ref int mirrorPointId) { return false; }
    }

    public enum EPlanarizeActionType
    {
        PLANARIZE_ACTIONTYPE_PLANARIZE_FACE,
        PLANARIZE_ACTIONTYPE_APPLY_POSITION,
        PLANARIZE_ACTIONTYPE_FINISH_GESTURE,
    }

    public partial class FIPlanarizeRequest : FIFreeformRequest
    {
        private readonly FIPlanarizeCurveController mController = new FIPlanarizeCurveController();

        public FIPlanarizeRequest(FreewayDocument document, FreewayComponent component, bool preview) : base(document, component, preview) { }

        public TagIdType EditEdge { get; private set; }
        public EPlanarizeActionType ActionType { get; private set; }
        public bool FitPlane { get; private set; }
        public Vector3d PlaneNormal { get; private set; }
        public Point3d PointOnPlane { get; private set; }

        public FIPlanarizeCurveController GetCurveNetController() { return mController; }
        public void SetEditEdge(TagIdType edgeId) { EditEdge = edgeId; }
        public void SetActionType(EPlanarizeActionType actionType) { ActionType = actionType; }
        public void SetPlanarizeMethod(bool fitPlane) { FitPlane = fitPlane; }
        public void SetPlaneNormal(Vector3d normal) { PlaneNormal = normal; }
        public void SetPointOnPlane(Point3d point) { PointOnPlane = point; }
    }

    public partial class FIEdgeEvaluationRequest : FIFreeformRequest
    {
        private readonly FICurveEvaluationController mController = new FICurveEvaluationController();

        public FIEdgeEvaluationRequest(FreewayDocument document, FreewayComponent component, bool preview) : base(document, component, preview) { }

        public FICurveEvaluationController GetCurveNetController() { return mController; }
    }

    /// <summary>Data of one form-symmetry step.</summary>
    public partial class FIFormSymmetryRequestData
    {
        /// <summary>True when the step sets a new mirror plane.</summary>
        public bool mResetPlane;
    }

    public partial class FISetPlaneData : FIFormSymmetryRequestData
    {
        public FISetPlaneData(Point3d origin, Vector3d normal) { mOrigin = origin; mNormal = normal; mResetPlane = true; }

        public Point3d mOrigin;
        public Vector3d mNormal;
    }

    public partial class FISetPlaneFromEdgeData : FIFormSymmetryRequestData
    {
        public FISetPlaneFromEdgeData(TagIdType edgeId) { mEdgeId = edgeId; mResetPlane = true; }

        public TagIdType mEdgeId;
    }

    public partial class FISetTwinSymmetryData : FIFormSymmetryRequestData
    {
        public FISetTwinSymmetryData(TagIdType edgeA, TagIdType edgeB, bool remove) { mEdgeA = edgeA; mEdgeB = edgeB; mRemove = remove; }

        public TagIdType mEdgeA;
        public TagIdType mEdgeB;
        public bool mRemove;
    }

    public partial class FISetFaceSymmetryData : FIFormSymmetryRequestData
    {
        public FISetFaceSymmetryData(TagIdType faceA, TagIdType faceB, bool remove) { mFaceA = faceA; mFaceB = faceB; mRemove = remove; }

        public TagIdType mFaceA;
        public TagIdType mFaceB;
        public bool mRemove;
    }

    public partial class FISetOnPlaneData : FIFormSymmetryRequestData
    {
        public FISetOnPlaneData(TagIdType edgeId, bool remove) { mEdgeId = edgeId; mRemove = remove; }

        public TagIdType mEdgeId;
        public bool mRemove;
    }

    public partial class FISetSelfSymmetryData : FIFormSymmetryRequestData
    {
        public FISetSelfSymmetryData(TagIdType edgeId, bool remove) { mEdgeId = edgeId; mRemove = remove; }

        public TagIdType mEdgeId;
        public bool mRemove;
    }

    public partial class FIFormSymmetrySplitBodyRequestData : FIFormSymmetryRequestData
    {
        public FIFormSymmetrySplitBodyRequestData(TagIdType edgeA, TagIdType edgeB, TagIdType bodyId) { mEdgeA = edgeA; mEdgeB = edgeB; mBodyId = bodyId; }

        public TagIdType mEdgeA;
        public TagIdType mEdgeB;
        public TagIdType mBodyId;

        /// <summary>The move the split gives the body's parts; identity until the kernel splits.</summary>
        public Matrix3d MtVecDistance { get { return Matrix3d.Identity; } }
    }

    /// <summary>
    /// The form-symmetry request. It keeps the mirror plane that a plane step gives it, and the data of each
    /// step the document processes.
    /// </summary>
    public partial class FIFormSymmetryRequest : FIFreeformRequest
    {
        private readonly FIEditEdgeController mController = new FIEditEdgeController();
        private FreewayComponent mComponent;

        public FIFormSymmetryRequest(FreewayDocument document, FreewayComponent component, bool preview)
            : base(document, component, preview)
        {
            mComponent = component;
            ProcessedData = new List<FIFormSymmetryRequestData>();
        }

        public FIFormSymmetryRequestData RequestData { get; private set; }
        public List<FIFormSymmetryRequestData> ProcessedData { get; private set; }
        public bool ReadyToWrite { get; private set; }

        public override void Execute(ref FreewayStatus status)
        {
            if (RequestData == null)
                return;
            ProcessedData.Add(RequestData);
            FISetPlaneData planeData = RequestData as FISetPlaneData;
            if (planeData != null)
            {
                mbHasMirrorPlane = true;
                mMirrorOrigin = planeData.mOrigin;
                mMirrorNormal = planeData.mNormal;
            }
        }

        public FIEditEdgeController GetCurveNetController() { return mController; }
        public FreewayComponent GetFreewayComponent() { return mComponent; }
        public new void SetFreewayComponent(FreewayComponent component) { mComponent = component; }
        public FIFormSymmetryRequestData GetRequestData() { return RequestData; }
        public void SetRequestData(FIFormSymmetryRequestData data) { RequestData = data; }
        public void SetReadyToWrite(bool ready) { ReadyToWrite = ready; }
        public bool CrossesPlane(TagIdType edgeId) { return false; }
        public bool LegalToTwinSymmetric(TagIdType edgeA, TagIdType edgeB) { return true; }
        public void GetCandidatePlanes(List<Point3d> origins, List<Vector3d> normals) { }
        public void GetPlaneBoundary(Point3d origin, Vector3d normal, ref Point3d corner1, ref Point3d corner2, ref Point3d corner3, ref Point3d corner4) { }
        public void DetectSymmetry(ref List<TagIdType> twinEdges, ref List<TagIdType> selfEdges, ref List<TagIdType> onPlaneEdges, ref List<TagIdType> noSymmetryEdges) { }
    }
}
