// Stand-in for the rest of the platform's Freeway document model (documents, components, preview bodies,
// surface groups, assembly constraints, status codes), compiled into this part's assembly because it
// needs the part's own types; not the real API.
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayDocument : StorageObject
    {
        public FreewayDocument(IStorageProvider provider) : base(provider) { }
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
}
