// Stand-in for the platform's body objects (bodies with their material, and their face collections, and edges
// that give their display points from their curves); not the real API.
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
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

        /// <summary>What the body belongs to (a component, or a sketch for a sketch's profile bodies).</summary>
        public object Owner { get; set; }
        public bool Visible { get; set; } = true;
        public bool Solid { get; set; }

        private Faces mFaces;

        public Faces Faces { get { return mFaces ?? (mFaces = new Faces(this)); } }

        public bool IsSolid() { return Solid; }

        /// <summary>The material the body was given.</summary>
        public ProteinMaterial ProteinMaterial { get; set; }
    }

    public partial class Face : Entity
    {
        public Surface Surface { get; set; }

        public bool HasProviderInformation() { return ProviderInformation != null; }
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

    public partial class Bodies : StorageObject, IEnumerable<Body>
    {
        public List<Body> Items { get; } = new List<Body>();
        public Body ActiveBody() { return Items.Count > 0 ? Items[0] : null; }

        public Bodies() { }
        public Bodies(IStorageProvider provider) : base(provider) { }

        public int Count { get { return Items.Count; } }

        public void Remove(Body body) { Items.Remove(body); }

        /// <summary>Removes every body.</summary>
        public void DeleteBodies() { Items.Clear(); }

        public IEnumerator<Body> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Add(Body body) { Items.Add(body); }
    }

    public partial class Meshes : List<Mesh>
    {
    }

    public partial class Mesh : Geometry, ITriangleMesh
    {
        public Material Material { get; set; }

        public Point3d GetVertex(int index) { return Point3d.kOrigin; }

        /// <summary>What the mesh belongs to (its body).</summary>
        public Payload Payload { get; set; }
    }

    /// <summary>What the providing modeller records about an entity (its tag, for the freeform modeller).</summary>
    public partial class EntityProviderInformation
    {
    }

    public partial class Entity : StorageObject
    {
        public EntityProviderInformation ProviderInformation { get; set; }

        /// <summary>Where the entity lies: the body it belongs to.</summary>
        public Payload Payload { get; set; }

        /// <summary>The indices of the entity's points in its payload's tessellation.</summary>
        public virtual List<int> PayloadIndices { get; } = new List<int>();

        /// <summary>The body the entity belongs to, from its payload.</summary>
        public Body Body { get { return Payload != null ? Payload.Body : null; } }
    }

    /// <summary>An edge along its curve; it is drawn through points of the curve at even steps of its parameter.</summary>
    public partial class Edge : Entity, Autodesk.Catalyst.Components.Interfaces.Display.IBaseMesh
    {
        private const int DisplayPointCount = 33;

        public Curve3d Curve { get; set; }

        /// <summary>One index for each display point; none without a curve.</summary>
        public override List<int> PayloadIndices { get { return Curve == null ? new List<int>() : Enumerable.Range(0, DisplayPointCount).ToList(); } }

        /// <summary>The curve's parameter at a display point.</summary>
        public double DisplayParameter(int index) { return Curve.interval.lower + index * (Curve.interval.upper - Curve.interval.lower) / (DisplayPointCount - 1); }

        /// <summary>A display point of the edge.</summary>
        public Point3d GetVertex(int index) { return Curve.evalPoint(DisplayParameter(index)); }

        /// <summary>An edge has no texture coordinates.</summary>
        int Autodesk.Catalyst.Components.Interfaces.Display.IBaseMesh.DecalTextureCoordinatesSetCount { get { return 0; } }
    }

    public partial class Payload
    {
        public Body Body { get; set; }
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
