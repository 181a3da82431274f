// Stand-in for the platform's body entities as the freeform model part reads them: entities with their
// provider information, edges, and a body's edges; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    /// <summary>What the providing modeller records about an entity (its tag, for the freeform modeller).</summary>
    public partial class EntityProviderInformation
    {
    }

    public partial class Entity : StorageObject
    {
        public EntityProviderInformation ProviderInformation { get; set; }
    }

    public partial class Edge : Entity
    {
    }

    public partial class Body : Entity
    {
        private readonly List<Edge> mEdges = new List<Edge>();

        public List<Edge> Edges { get { return mEdges; } }
    }
}
