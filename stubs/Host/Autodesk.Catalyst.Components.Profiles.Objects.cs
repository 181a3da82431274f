// Stand-in for the platform's profiles (closed 2D outlines made of paths of entities); not the real
// API. A profile gives back the discretization set on it.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Profiles.Objects
{
    public partial class Profile
    {
        private readonly List<Path> mPaths = new List<Path>();

        public List<Path> Paths { get { return mPaths; } }
        public Size CircumscribedBoundingBox { get; set; }

        /// <summary>The discretization: the points, the index loop of each boundary, and the index triples of the fill.</summary>
        public List<Point2d> Points { get; set; }
        public List<List<int>> Loops { get; set; }
        public List<int> TriangleIndices { get; set; }

        public void GetDiscretization(out List<Point2d> points, out List<List<int>> loops, out List<int> triangleIndices)
        {
            points = Points;
            loops = Loops;
            triangleIndices = TriangleIndices;
        }

        public void GetDiscretization(out List<Point2d> points, out List<List<int>> loops, out List<int> triangleIndices, int tolerance)
        {
            GetDiscretization(out points, out loops, out triangleIndices);
        }
    }

    public partial class Path
    {
        private readonly List<Entity2d> mEntities = new List<Entity2d>();

        public List<Entity2d> Entities { get { return mEntities; } }
    }
}
