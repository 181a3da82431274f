// Stand-in for the platform's body objects, the part that part 019 reads: a body's faces, straight edges, and
// bodies as a collection; not the real API. Properties hold what was set.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Entity
    {
        /// <summary>The body the entity belongs to, from its payload.</summary>
        public Body Body { get { return Payload != null ? Payload.Body : null; } }
    }

    public partial class Body
    {
        private Faces mFaces;

        public Faces Faces { get { return mFaces ?? (mFaces = new Faces(this)); } }
    }

    /// <summary>A straight edge.</summary>
    public partial class Line : Edge
    {
    }

    public partial class Bodies : IEnumerable<Body>
    {
        public int Count { get { return Items.Count; } }

        public void Add(Body body) { Items.Add(body); }

        public IEnumerator<Body> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
