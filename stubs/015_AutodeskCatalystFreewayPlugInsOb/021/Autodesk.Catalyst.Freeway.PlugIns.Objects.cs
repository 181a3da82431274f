// Stand-in for the platform's Freeway document model as the command framework (021) reaches it: the
// document's 3D sheet and creation context (active sketch and component), sketches and their grid,
// occurrence paths with their net transformation, component instances, preview bodies, mesh bodies,
// provider information of faces, bodies and vertices, and the error glyph a document shows; bodies with
// their kind, tag and physical property (volume not computed), components with their origin work geometry,
// sketch geometry with its sketch and curve. Properties hold what was set; compiled into part 015's
// assembly because it needs the part's own types; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayDocument
    {
        private readonly List<FreewayStatus> mShownErrors = new List<FreewayStatus>();

        public FreewayDocument() { Sheet3D = new FreewaySheet3D { ModelDocument = this }; ActiveModelSheet = Sheet3D; }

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

    /// <summary>The 3D sheet of a Freeway document, with the context new geometry is created in.</summary>
    public partial class FreewaySheet3D : ModelSheet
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
        public FreewayOccurrencePath() { NetTransformation = Matrix3d.Identity; }

        public FreewayOccurrencePath(PathedObject pathedObject) : base(pathedObject) { NetTransformation = Matrix3d.Identity; }

        /// <summary>The path of one entry.</summary>
        public FreewayOccurrencePath(object pathEntry) : base(new object[] { pathEntry }) { NetTransformation = Matrix3d.Identity; }

        public Matrix3d NetTransformation { get; set; }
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
    }

    public partial class FreewayComponentInstance : ComponentInstance
    {
        public Autodesk.Catalyst.Components.Framework.Objects.Application Application { get; set; }
    }

    public partial class FreewayComponent : ComponentDefinition
    {
        public PhysicalProperty PhysicalProperty { get; set; }
        public OriginWorkGeometry Origin { get; } = new OriginWorkGeometry();
    }

    public partial class FreewayBody
    {
        public FreewayBodyType BodyType { get; set; }
        public TagIdType Tag { get; set; }
        public PhysicalProperty PhysicalProperty { get; set; }

        public double CalculateBodyVolume() { return 0.0; }
    }

    /// <summary>The material properties of a body or component.</summary>
    public partial class PhysicalProperty
    {
        public double Density { get; set; }
    }

    public partial class SketchGeometry
    {
        public Sketch Sketch { get; set; }
    }

    public partial class SketchLine
    {
        public LineSeg3d LineSeg3d { get { return Curve3d as LineSeg3d; } }
        public Line3d Line3d { get; set; }
    }

    public partial class SketchCircArc
    {
        public CircArc3d CircArc3d { get { return Curve3d as CircArc3d; } }
    }

    public partial class SketchEllipArc
    {
        public EllipArc3d EllipArc3d { get { return Curve3d as EllipArc3d; } }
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
