// Working replacement of the platform's math types (Autodesk.Catalyst.Components.Core.Math): the members
// the project calls compute for real.
using System;

namespace Autodesk.Catalyst.Components.Core.Math
{
    /// <summary>Tolerance for point comparisons.</summary>
    public partial struct Tol
    {
        public double equalPoint;

        public Tol(double equalPoint)
        {
            this.equalPoint = equalPoint;
        }

        public static Tol defaultTol = new Tol(1e-10);
    }

    /// <summary>A point in 3d space.</summary>
    public partial struct Point3d
    {
        public double x;
        public double y;
        public double z;

        public Point3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Coordinate 0, 1 or 2: x, y or z.</summary>
        public double this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); }
        }

        public void @set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>True when the distance between the points is within the tolerance.</summary>
        public bool isEqualTo(Point3d point, Tol tol)
        {
            double dx = x - point.x, dy = y - point.y, dz = z - point.z;
            return System.Math.Sqrt(dx * dx + dy * dy + dz * dz) <= tol.equalPoint;
        }
    }

    /// <summary>A vector in 3d space.</summary>
    public partial struct Vector3d
    {
        public double x;
        public double y;
        public double z;

        public Vector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Component 0, 1 or 2: x, y or z.</summary>
        public double this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); }
        }

        public void @set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>A vector of floats.</summary>
    public partial struct Vector3f
    {
        public float x;
        public float y;
        public float z;

        /// <summary>Component 0, 1 or 2: x, y or z.</summary>
        public float this[int index]
        {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); }
        }
    }

    /// <summary>A plane through a point, with its normal.</summary>
    public partial struct Plane
    {
        public Point3d pointOnPlane;
        public Vector3d normal;
    }
}
