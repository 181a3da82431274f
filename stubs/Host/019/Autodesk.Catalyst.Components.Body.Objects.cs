// Stand-in for the platform's body objects, the part that part 019 reads: an entity's body, adding a body to a
// collection of bodies, a mesh's payload; not the real API.

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Entity
    {
        /// <summary>The body the entity belongs to, from its payload.</summary>
        public Body Body { get { return Payload != null ? Payload.Body : null; } }
    }

    public partial class Bodies
    {
        public void Add(Body body) { Items.Add(body); }
    }

    public partial class Mesh
    {
        /// <summary>What the mesh belongs to (its body).</summary>
        public Payload Payload { get; set; }
    }
}
