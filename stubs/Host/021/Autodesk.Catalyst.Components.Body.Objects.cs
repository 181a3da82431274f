// Stand-in for the platform's body entities (Autodesk.Catalyst.Components.Body.Objects) as the command
// framework (021) reads them: faces and edges with their geometry, vertices, the body an entity belongs to
// and what owns the body, the bodies of a component (enumerable, removable). Properties hold what was set;
// not the real API.
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Entity
    {
        /// <summary>Where the entity lies: the body it belongs to.</summary>
        public Payload Payload { get; set; }

        /// <summary>The indices of the entity's points in its payload's tessellation.</summary>
        public List<int> PayloadIndices { get; } = new List<int>();
    }

    public partial class Payload
    {
        public Body Body { get; set; }
    }

    public partial class Body
    {
        /// <summary>What the body belongs to (a component, or a sketch for a sketch's profile bodies).</summary>
        public object Owner { get; set; }
        public bool Visible { get; set; } = true;
        public bool Solid { get; set; }

        private Faces mFaces;

        public Faces Faces { get { return mFaces ?? (mFaces = new Faces(this)); } }

        public bool IsSolid() { return Solid; }
    }

    public partial class Bodies : StorageObject, IEnumerable<Body>
    {
        public Bodies() { }
        public Bodies(IStorageProvider provider) : base(provider) { }

        public int Count { get { return Items.Count; } }

        public void Remove(Body body) { Items.Remove(body); }

        /// <summary>Removes every body.</summary>
        public void DeleteBodies() { Items.Clear(); }

        public IEnumerator<Body> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Face : Entity
    {
        public Surface Surface { get; set; }

        public bool HasProviderInformation() { return ProviderInformation != null; }
    }

    public partial class Edge
    {
        public Curve3d Curve { get; set; }
    }

    public partial class Mesh
    {
        public Point3d GetVertex(int index) { return Point3d.kOrigin; }
    }

    /// <summary>A straight edge.</summary>
    public partial class Line : Edge
    {
    }

    public partial class Vertex : Entity
    {
        public Point3d Point { get; set; }
    }
}
