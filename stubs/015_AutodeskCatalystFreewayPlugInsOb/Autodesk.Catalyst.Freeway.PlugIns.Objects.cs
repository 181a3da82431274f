// Stand-in for the rest of the platform's Freeway document model (documents, components, preview bodies,
// surface groups, assembly constraints, status codes), compiled into this part's assembly because it
// needs the part's own types; not the real API.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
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

        public void ShowErrorGlyph(FreewayStatus status) { mShownErrors.Add(status); }

        /// <summary>Clears the statuses shown in the error glyph.</summary>
        public void FlushErrorGlyph() { mShownErrors.Clear(); }

        public bool IsCurrentStatusOK() { return true; }

        public FreewayComponent RootComponent { get; set; }

        /// <summary>The path to the occurrence being edited (the top of the assembly here).</summary>
        public FreewayOccurrencePath FreewayActiveOccurrencePath() { return new FreewayOccurrencePath(); }

        public ProteinMaterials ProteinMaterials { get; } = new ProteinMaterials();
        public ComponentDefinition ActiveComponent { get; set; }
        /// <summary>The components of the document: the root and each one placed below it, once each.</summary>
        public int ComponentCount
        {
            get
            {
                HashSet<ComponentDefinition> components = new HashSet<ComponentDefinition>();
                if (RootComponent != null)
                    AddComponents(RootComponent, components);
                return components.Count;
            }
        }

        private static void AddComponents(ComponentDefinition definition, HashSet<ComponentDefinition> components)
        {
            if (components.Add(definition))
                foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
                    AddComponents(instance.Child, components);
        }

        /// <summary>The body of the tag in the active component, or null.</summary>
        public Body GetBodyFromTag(TagIdType tag)
        {
            FreewayComponent component = Sheet3D.Freeway3DCreationContext.ActiveComponent;
            return component != null ? component.GetBodyFromTag(tag) : null;
        }

        public void VisitAnnotations(FreewayAnnotationUpdater updater) { }

        public Materials Materials { get; } = new Materials();

        /// <summary>The occurrence paths of the document: the root's, then one per component instance below it.</summary>
        public PathedObjectSet GetOccurrencePaths()
        {
            PathedObjectSet paths = new PathedObjectSet();
            paths.Add(new FreewayOccurrencePath());
            if (RootComponent != null)
                AddOccurrencePaths(RootComponent, new List<object>(), paths);
            return paths;
        }

        private static void AddOccurrencePaths(ComponentDefinition definition, List<object> parents, PathedObjectSet paths)
        {
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
            {
                List<object> path = new List<object>(parents);
                path.Add(instance);
                paths.Add(new FreewayOccurrencePath(new PathedObject(path.ToArray())));
                AddOccurrencePaths(instance.Child, path, paths);
            }
        }
    }

    public partial class FreewayComponent : ComponentDefinition
    {
        public FreewayComponent() { AssyConstraints = new AssyConstraints(); Bodies = new FreewayBodies(); }

        public AssyConstraints AssyConstraints { get; private set; }

        public PhysicalProperty PhysicalProperty { get; set; }
        public OriginWorkGeometry Origin { get; } = new OriginWorkGeometry();

        public List<FreewayMeshBody> MeshBodies { get; } = new List<FreewayMeshBody>();
        public Sketches Sketches { get; } = new Sketches();
        public FreewayWorkGeometries WorkFeatures { get; } = new FreewayWorkGeometries();
        public FreewaySurfaceGroups FreewaySurfaceGroups { get; } = new FreewaySurfaceGroups();
        public List<FreewayAnnotationPlane> AnnotationPlanes { get; } = new List<FreewayAnnotationPlane>();

        public Body GetBodyFromTag(TagIdType tag)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    FreewayBody freewayBody = body as FreewayBody;
                    if (freewayBody != null && freewayBody.Tag == tag)
                        return body;
                }
            }
            return null;
        }

        public Face GetFaceFromId(TagIdType tag)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    FreewayBody freewayBody = body as FreewayBody;
                    Face face = freewayBody != null ? freewayBody.GetFaceFromTag(tag) : null;
                    if (face != null)
                        return face;
                }
            }
            return null;
        }

        /// <summary>Adds the component's bodies, and with recursive those of the components it places.</summary>
        public void GetAllBodies(bool recursive, ref List<FreewayBody> bodies)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    if (body is FreewayBody)
                        bodies.Add(body as FreewayBody);
                }
            }
            if (!recursive)
                return;
            foreach (ComponentInstance instance in ReferencedComponentInstances)
            {
                FreewayComponent child = instance.Child as FreewayComponent;
                if (child != null)
                    child.GetAllBodies(true, ref bodies);
            }
        }

        public Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject GraphicsCache { get; set; }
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
        public FreewayPreviewBody() { }

        public FreewayPreviewBody(FreewayPreviewBodies owner) { Owner = owner; }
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

        public List<FreewayBody> Bodies { get; } = new List<FreewayBody>();
        public int BodyCount { get { return Bodies.Count; } }
        public FreewayComponent FreewayComponent { get { return Component; } }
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

        public string FreewayDisplayName { get; set; }

        public Edge GetEdgeFromTag(TagIdType tag)
        {
            return Edges.Find(e => e.ProviderInformation is FreewayProviderInformationForEdge &&
                ((FreewayProviderInformationForEdge)e.ProviderInformation).mEdgeID == tag);
        }

        public Face GetFaceFromTag(TagIdType tag)
        {
            foreach (Face face in Faces)
            {
                FreewayProviderInformationForFace info = face.ProviderInformation as FreewayProviderInformationForFace;
                if (info != null && info.mFaceID == tag)
                    return face;
            }
            return null;
        }

        public Material Material { get; set; }
    }

    public partial class FreewayProviderInformationForEdge : EntityProviderInformation
    {
        public TagIdType mEdgeID;
    }

    public partial class Freeway3DADimension : StorageObject
    {
        public bool Locked { get; set; }
        public bool FadeColor { get; set; }

        public void UpdateDimensionDisplayNode(Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags flags) { }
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

        public FreewayOccurrencePath ActiveOccurrencePath { get; set; } = new FreewayOccurrencePath();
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

        /// <summary>Two occurrence paths are equal when they lead through the same component instances, whatever entity they end at.</summary>
        public override bool Equals(object obj)
        {
            FreewayOccurrencePath other = obj as FreewayOccurrencePath;
            if (other == null)
                return base.Equals(obj);
            return AllInstances().SequenceEqual(other.AllInstances());
        }

        public override int GetHashCode() { return AllInstances().Count; }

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

        /// <summary>The path, cut back to its last component instance when occurrenceOnly.</summary>
        public FreewayOccurrencePath(PathedObject path, bool occurrenceOnly) : this(path)
        {
            if (occurrenceOnly)
                PopToLast(typeof(ComponentInstance), true);
        }

        /// <summary>The component instances of the path, root first.</summary>
        public List<ComponentInstance> AllInstances()
        {
            List<ComponentInstance> instances = new List<ComponentInstance>();
            for (int i = 0; i < Count; i++)
            {
                ComponentInstance instance = this[i] as ComponentInstance;
                if (instance != null)
                    instances.Add(instance);
            }
            return instances;
        }

        public ComponentInstance LeafComponentInstance
        {
            get
            {
                List<ComponentInstance> instances = AllInstances();
                return instances.Count > 0 ? instances[instances.Count - 1] : null;
            }
        }

        public FreewayComponent LeafFreewayComponent
        {
            get
            {
                ComponentInstance leaf = LeafComponentInstance;
                return leaf != null ? leaf.Child as FreewayComponent : null;
            }
        }

        /// <summary>True when this path starts with every object of the other.</summary>
        public bool BeginsWith(PathedObject other)
        {
            if (other == null || other.Count > Count)
                return false;
            for (int i = 0; i < other.Count; i++)
            {
                if (!Equals(this[i], other[i]))
                    return false;
            }
            return true;
        }

        public bool Contains(PathedObject other) { return BeginsWith(other); }

        /// <summary>The path of an edge seen through the occurrence.</summary>
        public static PathedObject ConvertEdgeToScenePath(FreewayOccurrencePath occurrencePath, Edge edge)
        {
            List<object> path = new List<object>(occurrencePath.ToArray());
            path.Add(edge);
            return new PathedObject(path.ToArray());
        }
    }

    public enum FreewayBodyType
    {
        Alias,
        Sketch,
        eFreewayBodyTypeExternalBody,
        Empty,
        Extruded,
        kSheetBody,
        SurfaceBody,
        /// <summary>The solid body type, which the project also calls Extruded.</summary>
        eBodyTypeSolid = Extruded,
    }

    public partial class FreewayComponentInstance : ComponentInstance
    {
        public Autodesk.Catalyst.Components.Framework.Objects.Application Application { get; set; }

        public string FreewayDisplayName { get; set; }
    }

    /// <summary>The material properties of a body or component.</summary>
    public partial class PhysicalProperty
    {
        public double Density { get; set; }
    }

    public partial class FreewayPreviewBodies : Bodies, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode
    {
        public FreewayPreviewBodies(IStorageProvider provider) : base(provider) { }

        public FreewayPreviewBodies(Bodies bodies) : this((Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider)null) { }

        public Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject GraphicsCache { get; set; }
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

    public partial class FreewayBodies : Bodies
    {
    }

    public partial class Sketches : List<Sketch>
    {
    }

    public partial class FreewayWorkGeometries : List<WorkGeometry>
    {
    }

    public partial class FreewaySurfaceGroups : List<FreewaySurfaceGroup>
    {
        public List<FreewayBody> Bodies { get; } = new List<FreewayBody>();
        public int BodyCount { get { return Bodies.Count; } }

        public FreewaySurfaceGroup GetDefaultGroup() { return Count > 0 ? this[0] : null; }
    }

    public partial class FreewayAnnotationPlane
    {
        public List<Freeway3DADimension> Freeway3DADimensions { get; } = new List<Freeway3DADimension>();
    }

    /// <summary>Visits the document's annotations to bring them up to date.</summary>
    public partial class FreewayAnnotationUpdater
    {
    }

    /// <summary>A feature of a component, with the faces it made.</summary>
    public partial class FreewayFeature
    {
        public FreewayComponent Component { get; set; }
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayFaceSet
    {
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayPatternOccurrence
    {
        public FreewayPattern Pattern { get; set; }
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayPattern
    {
        public FreewayComponent Component { get; set; }
    }

    /// <summary>An error status code.</summary>
    public partial class FreewayErrorCode : FreewayStatusCode
    {
        public FreewayErrorCode(int code) : base(code, code.ToString()) { }
    }

    /// <summary>The status codes the commands report (errors are negative).</summary>
    public static partial class FreewayStatusCodes
    {
        public const int FWY_ERROR_EDIT_EDGE_FACES_INTERSECTED = -1;
    }
}
