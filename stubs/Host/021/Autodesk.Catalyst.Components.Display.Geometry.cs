// Stand-in for the platform's display geometry (Autodesk.Catalyst.Components.Display.Geometry) as the command
// framework (021) builds it: the geometry factories return empty geometry of the asked kind; lines keep their
// colours and normals, text what was set. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public partial class Geometry
    {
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

    public partial class Lines
    {
        /// <summary>How the points of a line set join.</summary>
        public enum Joins
        {
            kSegment,
        }

        public Lines(IStorageProvider provider, Joins joins) : base(provider) { }

        public Color[] Colors { get; set; }
        public float[] Normals { get; set; }
    }

    public partial class Text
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
}
