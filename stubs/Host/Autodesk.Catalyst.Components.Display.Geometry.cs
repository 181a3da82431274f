// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Geometry (display geometry kinds)
// used by folder 012 (DWF translator).
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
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

        public const byte kDefaultPriority = 64;
        public const int kDefaultPickPriority = 128;

        public int PickPriority { get; set; }

        public static Geometry CreateCylinder(IStorageProvider provider, Point3d basePoint, Vector3d direction, double radius1, double radius2, double length) { return new Geometry(); }
        public static Geometry CreateDisc(IStorageProvider provider, Point3d center, Vector3d normal, double radius) { return new Geometry(); }
        public static Geometry CreateDisc(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double radius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Geometry CreateCircle(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double radius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Geometry CreateRing(IStorageProvider provider, Point3d center, Vector3d normal, Vector3d reference, double innerRadius, double outerRadius, int segments, double startAngle, double endAngle) { return new Geometry(); }
        public static Lines CreateCircle(IStorageProvider provider, Point3d center, Vector3d normal, double radius) { return new Lines(provider, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Line); }
        public static Triangles CreateSphere(IStorageProvider provider, Point3d center, double radius) { return new Triangles(provider); }
        public static Triangles CreateBox(IStorageProvider provider, Point3d center, double size) { return new Triangles(provider); }
        public static Geometry CreateEllipArc(IStorageProvider provider, Point3d center, Vector3d majorAxis, Vector3d minorAxis, double startAngle, double endAngle, int segments) { return new Geometry(); }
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
        public Text() { }

        public Text(IStorageProvider provider, string text)
            : base(provider)
        {
            String = text;
        }

        public string String { get; set; }
        public Point3d Position { get; set; }
        public Color Color { get; set; }
        public int FontSize { get; set; }
        public bool Bold { get; set; }

        public void ComputeSize()
        {
        }
    }

    public partial class Lines : Geometry
    {
        public Lines(IStorageProvider provider, LineFormat format) : base(provider) { Format = format; }

        public LineFormat Format { get; private set; }

        /// <summary>How the points of a line set join.</summary>
        public enum Joins
        {
            kSegment,
        }

        public Lines(IStorageProvider provider, Joins joins) : base(provider) { }

        public Color[] Colors { get; set; }
        public float[] Normals { get; set; }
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
