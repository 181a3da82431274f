// Stand-in for the platform's Freeway bodies, the freeform modeller's provider information for an edge,
// and the document's lookup of an entity by its tag (none found), compiled into part 015's assembly; not the real API.
using Autodesk.Catalyst.Components.Body.Objects;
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

    public partial class FreewayDocument
    {
        public Entity GetEntityFromTag(TagIdType tag) { return null; }
    }
}
