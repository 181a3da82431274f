// Stand-in for the platform's body and mesh adorners (a body or a face drawn highlighted in a style), as part
// 019 creates them; not the real API.
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Body.Adorners
{
    public enum MeshAdornerStyles
    {
        kFaceHighlight,
        kSelectHighlight,
    }

    public partial class FreewayMeshAdorner : Adorner
    {
        public FreewayMeshAdorner(PathedObject adornedObject, MeshAdornerStyles style) { AdornedObject = adornedObject; Style = style; }

        public MeshAdornerStyles Style { get; private set; }
    }

    public partial class FreewayBodyAdorner : Adorner
    {
        public FreewayBodyAdorner(PathedObject adornedObject, MeshAdornerStyles style) { AdornedObject = adornedObject; Style = style; }

        public MeshAdornerStyles Style { get; private set; }
    }
}
