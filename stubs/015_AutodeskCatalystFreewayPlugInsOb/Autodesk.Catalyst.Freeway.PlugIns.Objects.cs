// Stand-in for the rest of the platform's Freeway document model (documents, components, preview bodies,
// surface groups, assembly constraints, status codes), compiled into this part's assembly because it
// needs the part's own types; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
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

        /// <summary>The body, face or edge of the tag among the bodies of the document's components, or null.</summary>
        public Entity GetEntityFromTag(TagIdType tag)
        {
            List<FreewayBody> bodies = new List<FreewayBody>();
            if (RootComponent != null)
                RootComponent.GetAllBodies(true, ref bodies);
            foreach (FreewayBody body in bodies)
            {
                if (body.Tag == tag)
                    return body;
                Entity entity = (Entity)body.GetFaceFromTag(tag) ?? body.GetEdgeFromTag(tag);
                if (entity != null)
                    return entity;
            }
            return null;
        }

        public void ProcessChangeRequest(FreewayChangeRequest request, ref FreewayStatus status)
        {
            request.Execute(ref status);
            mProcessedRequests.Add(request);
        }

        private readonly List<FreewayStatus> mShownErrors = new List<FreewayStatus>();

        public FreewayDocument() { Sheet3D = new FreewaySheet3D { ModelDocument = this }; ActiveModelSheet = Sheet3D; ActiveSheet = Sheet3D; }

        public FreewaySheet3D Sheet3D { get; set; }

        /// <summary>The statuses shown in the error glyph, in order.</summary>
        public List<FreewayStatus> ShownErrors { get { return mShownErrors; } }

        public void ShowErrorGlyph(FreewayStatus status) { mShownErrors.Add(status); }

        /// <summary>Clears the statuses shown in the error glyph.</summary>
        public void FlushErrorGlyph() { mShownErrors.Clear(); }

        public bool IsCurrentStatusOK() { return true; }

        public FreewayComponent RootComponent { get; set; }

        /// <summary>The path to the occurrence being edited (the top of the assembly here).</summary>
        public FreewayOccurrencePath FreewayActiveOccurrencePath() { return new FreewayOccurrencePath(); }
    }

    public partial class FreewayComponent : ComponentDefinition
    {
        public FreewayComponent() { AssyConstraints = new AssyConstraints(); Bodies = new FreewayBodies(); }

        public AssyConstraints AssyConstraints { get; private set; }

        public PhysicalProperty PhysicalProperty { get; set; }
        public OriginWorkGeometry Origin { get; } = new OriginWorkGeometry();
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

    public partial class FreewayPreviewBody : FreewayBody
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
        public FreewayBodyType BodyType { get; set; }
        public TagIdType Tag { get; set; }
        public PhysicalProperty PhysicalProperty { get; set; }

        public double CalculateBodyVolume() { return 0.0; }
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
        public Sketch Sketch { get; set; }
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
        public LineSeg3d LineSeg3d { get { return Curve3d as LineSeg3d; } }
        public Line3d Line3d { get; set; }
    }

    public partial class SketchCircArc : SketchCurve
    {
        public SketchPoint CenterPoint { get; set; }
        public double Radius { get; set; }

        public CircArc3d CircArc3d { get { return Curve3d as CircArc3d; } }
    }

    public partial class SketchEllipArc : SketchCurve
    {
        public SketchPoint CenterPoint { get; set; }
        public Vector3d MajorAxis { get; set; }
        public Vector3d MinorAxis { get; set; }

        public EllipArc3d EllipArc3d { get { return Curve3d as EllipArc3d; } }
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

    /// <summary>The 3D sheet of a Freeway document, with the context new geometry is created in.</summary>
    public partial class FreewaySheet3D : ModelSheet3D
    {
        public FreewaySheet3D() { Freeway3DCreationContext = new Freeway3DCreationContext(); }

        public Freeway3DCreationContext Freeway3DCreationContext { get; set; }
    }

    public partial class Freeway3DCreationContext
    {
        public Sketch ActiveSketch { get; set; }
        public FreewayComponent ActiveComponent { get; set; }
    }

    public partial class Sketch
    {
        public Sketch() { Transform = Matrix3d.Identity; Curves = new List<SketchCurve>(); }

        public static bool UseNewSketchConstraint { get; set; }

        public Matrix3d Transform { get; set; }
        public List<SketchCurve> Curves { get; private set; }
        public bool Snap { get; set; }
        public Grid Grid { get; set; }
        public bool Closed { get; private set; }
        public Matrix3d GlobalTransform { get; set; } = Matrix3d.Identity;
        public List<SketchPoint> Points { get; } = new List<SketchPoint>();

        /// <summary>What the sketch is listed under in the browser.</summary>
        public object BrowserParent() { return null; }

        public void Close() { Closed = true; }
    }

    public partial class Grid
    {
        public double GridSpacingX { get; set; }
        public double GridSpacingY { get; set; }
        public bool GridVisible { get; set; }
    }

    /// <summary>A path from the top of the assembly to an occurrence, with the transformation it nets.</summary>
    public partial class FreewayOccurrencePath : PathedObject
    {
        private Matrix3d? mNetTransformation;

        public FreewayOccurrencePath() { }

        public FreewayOccurrencePath(PathedObject pathedObject) : base(pathedObject) { }

        /// <summary>The path of one entry.</summary>
        public FreewayOccurrencePath(object pathEntry) : base(new object[] { pathEntry }) { }

        /// <summary>The transformation set, or else the placements of the path's instances, root first.</summary>
        public Matrix3d NetTransformation
        {
            get
            {
                if (mNetTransformation != null)
                    return mNetTransformation.Value;
                Matrix3d net = Matrix3d.Identity;
                foreach (object entry in Path)
                {
                    ComponentInstance instance = entry as ComponentInstance;
                    if (instance != null)
                        net = net * instance.ChildToParentTransform;
                }
                return net;
            }
            set { mNetTransformation = value; }
        }
        public string ObjectPath { get; set; }

        public bool IsLeafVisible() { return true; }

        /// <summary>The scene path of a sketch profile's face (none here).</summary>
        public static PathedObject ConvertProfileToScenePath(PathedObject profilePath, Face face) { return null; }

        /// <summary>The scene path of an occurrence's component (none here).</summary>
        public static PathedObject ConvertFreewayOccurrenceToComponentScenePath(FreewayOccurrencePath occurrencePath) { return null; }
    }

    public enum FreewayBodyType
    {
        Alias,
        Sketch,
        eBodyTypeSolid,
        eFreewayBodyTypeExternalBody,
        Empty,
        Extruded,
        kSheetBody,
        SurfaceBody,
    }

    public partial class FreewayComponentInstance : ComponentInstance
    {
        public Autodesk.Catalyst.Components.Framework.Objects.Application Application { get; set; }
    }

    /// <summary>The material properties of a body or component.</summary>
    public partial class PhysicalProperty
    {
        public double Density { get; set; }
    }

    public partial class FreewayPreviewBodies : Bodies
    {
        public FreewayPreviewBodies(IStorageProvider provider) : base(provider) { }
    }

    public partial class FreewayMeshBody : Body
    {
    }

    public partial class FreewayFace : Face
    {
    }

    public partial class FreewayVertex : Vertex
    {
    }

    public partial class FreewayProviderInformationForFace : EntityProviderInformation
    {
        public TagIdType mFaceID;
    }

    public partial class FreewayProviderInformationForBody : EntityProviderInformation
    {
        public TagIdType mBodyID;
    }

    public partial class FreewayProviderInformationForVertex : EntityProviderInformation
    {
        public TagIdType mVertexID;
    }
}
