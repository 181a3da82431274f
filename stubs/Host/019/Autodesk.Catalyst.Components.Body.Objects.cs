// Stand-in for the platform's body objects, the part that part 019 reads: what an entity belongs to (its
// payload's body), faces and vertices as entities, a body's owner and faces, and bodies as a collection; not
// the real API. Properties hold what was set.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    /// <summary>What an entity belongs to.</summary>
    public partial class EntityPayload
    {
        public Body Body { get; set; }
    }

    public partial class Entity
    {
        public EntityPayload Payload { get; set; }
    }

    public partial class Face : Entity
    {
    }

    public partial class Vertex : Entity
    {
    }

    public partial class Body
    {
        private Faces mFaces;

        /// <summary>The component (or sketch) the body belongs to.</summary>
        public object Owner { get; set; }

        public Faces Faces { get { return mFaces ?? (mFaces = new Faces(this)); } }
    }

    public partial class Bodies : IEnumerable<Body>
    {
        public int Count { get { return Items.Count; } }

        public void Add(Body body) { Items.Add(body); }

        public IEnumerator<Body> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
