// Stand-in for the platform's Freeway bodies, the freeform modeller's provider information for an edge,
// 3D annotation dimensions, and the document's tag database, lookup of an entity by its tag (none found)
// and processing of change requests (the request is executed and kept so a caller can read it back),
// compiled into part 015's assembly; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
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

    public partial class Freeway3DADimension : StorageObject
    {
    }

    /// <summary>A change to the document, carried out when the document processes it.</summary>
    public abstract partial class FreewayChangeRequest
    {
        public abstract void Execute(ref FreewayStatus status);
    }

    public partial class FreewayDocument
    {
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
}
