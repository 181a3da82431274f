// Stand-in for the platform's drawable geometry (indexed lines and triangles); not the real API. Each
// keeps the positions, indices and primitive count it is given.
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public abstract partial class Primitive : StorageObject
    {
        protected Primitive(IStorageProvider provider) : base(provider) { }

        public float[] Positions { get; set; }
        public int[] Indices { get; set; }
        public int PrimitiveCount { get; set; }
    }

    public partial class Lines : Primitive
    {
        public Lines(IStorageProvider provider, LineFormat format) : base(provider) { Format = format; }

        public LineFormat Format { get; private set; }
    }

    public partial class Triangles : Primitive
    {
        public Triangles(IStorageProvider provider) : base(provider) { }
        public Triangles(IStorageProvider provider, TriangleFormat format) : base(provider) { Format = format; }

        public Triangles(IStorageProvider provider, TriangleFormat format, int primitiveCount, float[] positions, int[] indices) : this(provider, format)
        {
            PrimitiveCount = primitiveCount;
            Positions = positions;
            Indices = indices;
        }

        public TriangleFormat Format { get; private set; }
        public float[] Normals { get; set; }
        public bool TwoSided { get; set; }
    }
}
