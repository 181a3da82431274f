// Stand-in for the platform's body entities (Autodesk.Catalyst.Components.Body.Objects) as the command
// framework (021) reads them: faces and edges with their geometry, vertices, the body an entity belongs to
// and what owns the body. Properties hold what was set; not the real API.
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Entity
    {
        /// <summary>Where the entity lies: the body it belongs to.</summary>
        public Payload Payload { get; set; }
    }

    public partial class Payload
    {
        public Body Body { get; set; }
    }

    public partial class Body
    {
        /// <summary>What the body belongs to (a component, or a sketch for a sketch's profile bodies).</summary>
        public object Owner { get; set; }
    }

    public partial class Face : Entity
    {
        public Surface Surface { get; set; }
    }

    public partial class Edge
    {
        public Curve3d Curve { get; set; }
    }

    public partial class Vertex : Entity
    {
        public Point3d Point { get; set; }
    }
}
