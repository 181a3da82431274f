// Working replacement for the platform's geometry value types (Autodesk.Catalyst.Components.Core.Math):
// the members folder 003 calls, computed for real.
namespace Autodesk.Catalyst.Components.Core.Math
{
    public partial struct Point2d
    {
        public double x;
        public double y;

        public Point2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public partial struct Vector2d
    {
        public double x;
        public double y;

        public Vector2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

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

        public void set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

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

        public void set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>A ray from an origin along a direction.</summary>
    public partial class Ray3d
    {
        public Point3d Origin;
        public Vector3d Direction;

        public Ray3d(Point3d origin, Vector3d direction)
        {
            Origin = origin;
            Direction = direction;
        }
    }
}
