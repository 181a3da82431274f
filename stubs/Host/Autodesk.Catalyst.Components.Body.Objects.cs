// Stand-in for the platform's body objects (bodies and their face collections); not the real API.
using System.Collections.Generic;
using System.Collections;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Body : Entity
    {
        public Meshes Meshes { get; set; }

        private readonly List<Edge> mEdges = new List<Edge>();

        public List<Edge> Edges { get { return mEdges; } }
    }

    public partial class Face
    {
    }

    /// <summary>The faces of a body.</summary>
    public partial class Faces : IEnumerable<Face>
    {
        private readonly List<Face> mFaces = new List<Face>();

        public Faces(Body body) { Body = body; }

        public Body Body { get; private set; }

        public int Count { get { return mFaces.Count; } }

        public virtual void Add(Face entity) { mFaces.Add(entity); }

        public void Remove(Face entity) { mFaces.Remove(entity); }

        public IEnumerator<Face> GetEnumerator() { return mFaces.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Bodies
    {
        public List<Body> Items { get; } = new List<Body>();
        public Body ActiveBody() { return Items.Count > 0 ? Items[0] : null; }
    }

    public partial class Meshes : List<Mesh>
    {
    }

    public partial class Mesh : Geometry, ITriangleMesh
    {
        public Material Material { get; set; }
    }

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
}
