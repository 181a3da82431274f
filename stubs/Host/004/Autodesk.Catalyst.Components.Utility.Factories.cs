// Stand-in for the platform's geometry factory; not the real API. A plane is the two triangles of the
// four corners given, in order.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Utility.Factories
{
    public static partial class Geometry
    {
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
}
