// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Geometry (display geometry kinds)
// used by folder 012 (DWF translator).
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public partial class Geometry : StorageObject, IVisitableGeometry
    {
        public Geometry() { }
        protected Geometry(IStorageProvider provider) : base(provider) { }

        public float[] Positions { get; set; }
        public int[] Indices { get; set; }
        public int PrimitiveCount { get; set; }

        public static Triangles CreatePlane(IStorageProvider provider, Point3d point1, Point3d point2, Point3d point3, Point3d point4)
        {
            Point3d[] corners = { point1, point2, point3, point4 };
            float[] positions = new float[12];
            for (int i = 0; i < corners.Length; i++)
            {
                positions[3 * i] = (float)corners[i].x;
                positions[3 * i + 1] = (float)corners[i].y;
                positions[3 * i + 2] = (float)corners[i].z;
            }
            return new Triangles(provider, TriangleFormat.Pos, 2, positions, new int[] { 0, 1, 2, 0, 2, 3 });
        }
    }

    public partial interface ILineMesh
    {
    }

    public partial interface ITriangleMesh
    {
    }

    public partial class Points : Geometry
    {
    }

    public partial class Text : Geometry
    {
    }

    public partial class Lines : Geometry
    {
        public Lines(IStorageProvider provider, LineFormat format) : base(provider) { Format = format; }

        public LineFormat Format { get; private set; }
    }

    public partial class Triangles : Geometry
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
