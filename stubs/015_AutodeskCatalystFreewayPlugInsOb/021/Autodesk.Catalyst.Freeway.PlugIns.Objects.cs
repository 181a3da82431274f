// Stand-in for the platform's Freeway document model as the command framework (021) reaches it: the
// document's 3D sheet and creation context (active sketch and component), sketches and their grid,
// occurrence paths with their net transformation, component instances, preview bodies, mesh bodies,
// provider information of faces, bodies and vertices, and the error glyph a document shows. Properties
// hold what was set; compiled into part 015's assembly because it needs the part's own types; not the real
// API.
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

        public FreewayDocument() { Sheet3D = new FreewaySheet3D(); ActiveModelSheet = Sheet3D; }

        public FreewaySheet3D Sheet3D { get; set; }

        /// <summary>The statuses shown in the error glyph, in order.</summary>
        public List<FreewayStatus> ShownErrors { get { return mShownErrors; } }

        public void ShowErrorGlyph(FreewayStatus status) { mShownErrors.Add(status); }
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

        public Matrix3d NetTransformation { get; set; }
    }

    public enum FreewayBodyType
    {
        Alias,
        Sketch,
    }

    public partial class FreewayComponentInstance : ComponentInstance
    {
    }

    public partial class FreewayPreviewBodies : StorageObject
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
