// Stand-in for the platform's common style library (Autodesk.Catalyst.Components.Styles.Objects): the arrow
// heads of leaders. The arrow comes back as an empty triangle set on the given storage; its shape is not
// computed. Not the real API.
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Styles.Objects
{
    public enum ArrowType
    {
        ARROW_SOLID,
        Filled,
    }

    public static partial class CommonStyle
    {
        public static partial class LeaderLibrary
        {
            public static Geometry CreateLeader(IStorageProvider provider, Vector3d direction, Point3d tip, Vector3d normal, double size, ArrowType type, Color color)
            {
                return new Triangles(provider);
            }
        }
    }
}
