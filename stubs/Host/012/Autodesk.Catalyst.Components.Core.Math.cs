// Stand-in for the platform's Autodesk.Catalyst.Components.Core.Math: a working replacement (real formulas)
// for the members folder 012 (DWF translator) calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Math
{
    public partial struct Point3d
    {
        public double x, y, z;
        public Point3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public partial struct Point3f
    {
        public float x, y, z;
        public Point3f(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public partial struct Vector3d
    {
        public double x, y, z;
        public Vector3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public double length() { return System.Math.Sqrt(x * x + y * y + z * z); }
        public void normalize() { double l = length(); if (l > 0) { x /= l; y /= l; z /= l; } }
        public Vector3d crossProduct(Vector3d v) { return new Vector3d(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }
        public static explicit operator Vector3f(Vector3d v) { return new Vector3f((float)v.x, (float)v.y, (float)v.z); }
    }

    public partial struct Vector3f
    {
        public float x, y, z;
        public Vector3f(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>The vector from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public Vector3f(Point3f from, Point3f to) { x = to.x - from.x; y = to.y - from.y; z = to.z - from.z; }
        public Vector3f crossProduct(Vector3f v) { return new Vector3f(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }
    }

    /// <summary>4x4 matrix acting on column vectors; element (row, col) at m[row * 4 + col].</summary>
    public partial struct Matrix3d
    {
        private double m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
        public double this[int row, int col]
        {
            get { switch (row * 4 + col) { case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03; case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13; case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23; case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33; default: throw new IndexOutOfRangeException(); } }
            set { switch (row * 4 + col) { case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break; case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break; case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break; case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break; default: throw new IndexOutOfRangeException(); } }
        }
        public void makeIdentity() { for (int i = 0; i < 16; i++) this[i / 4, i % 4] = (i % 5 == 0) ? 1.0 : 0.0; }
        public double[] getColMajor()
        {
            double[] r = new double[16];
            for (int row = 0; row < 4; row++) for (int col = 0; col < 4; col++) r[col * 4 + row] = this[row, col];
            return r;
        }
        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            Matrix3d r = default(Matrix3d);
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++)
            {
                double s = 0; for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                r[i, j] = s;
            }
            return r;
        }
        public static Point3d operator *(Matrix3d a, Point3d p)
        {
            double w = a[3, 0] * p.x + a[3, 1] * p.y + a[3, 2] * p.z + a[3, 3];
            if (w == 0) w = 1;
            return new Point3d((a[0, 0] * p.x + a[0, 1] * p.y + a[0, 2] * p.z + a[0, 3]) / w,
                               (a[1, 0] * p.x + a[1, 1] * p.y + a[1, 2] * p.z + a[1, 3]) / w,
                               (a[2, 0] * p.x + a[2, 1] * p.y + a[2, 2] * p.z + a[2, 3]) / w);
        }
        public static Vector3d operator *(Matrix3d a, Vector3d v)
        {
            return new Vector3d(a[0, 0] * v.x + a[0, 1] * v.y + a[0, 2] * v.z,
                                a[1, 0] * v.x + a[1, 1] * v.y + a[1, 2] * v.z,
                                a[2, 0] * v.x + a[2, 1] * v.y + a[2, 2] * v.z);
        }
    }

    /// <summary>Rotation quaternion (X, Y, Z vector part, W scalar part).</summary>
    public partial struct Quatd
    {
        public double X, Y, Z, W;
        /// <summary>The rotation of the matrix's upper 3x3 block.</summary>
        public Quatd(Matrix3d r)
        {
            double t = r[0, 0] + r[1, 1] + r[2, 2];
            if (t > 0)
            {
                double s = System.Math.Sqrt(t + 1.0) * 2;
                W = 0.25 * s; X = (r[2, 1] - r[1, 2]) / s; Y = (r[0, 2] - r[2, 0]) / s; Z = (r[1, 0] - r[0, 1]) / s;
            }
            else if (r[0, 0] > r[1, 1] && r[0, 0] > r[2, 2])
            {
                double s = System.Math.Sqrt(1.0 + r[0, 0] - r[1, 1] - r[2, 2]) * 2;
                W = (r[2, 1] - r[1, 2]) / s; X = 0.25 * s; Y = (r[0, 1] + r[1, 0]) / s; Z = (r[0, 2] + r[2, 0]) / s;
            }
            else if (r[1, 1] > r[2, 2])
            {
                double s = System.Math.Sqrt(1.0 + r[1, 1] - r[0, 0] - r[2, 2]) * 2;
                W = (r[0, 2] - r[2, 0]) / s; X = (r[0, 1] + r[1, 0]) / s; Y = 0.25 * s; Z = (r[1, 2] + r[2, 1]) / s;
            }
            else
            {
                double s = System.Math.Sqrt(1.0 + r[2, 2] - r[0, 0] - r[1, 1]) * 2;
                W = (r[1, 0] - r[0, 1]) / s; X = (r[0, 2] + r[2, 0]) / s; Y = (r[1, 2] + r[2, 1]) / s; Z = 0.25 * s;
            }
        }
    }

    public partial class Tol
    {
        public static Tol defaultTol = new Tol(1e-10);
        public double equalPoint;
        public Tol(double equalPoint) { this.equalPoint = equalPoint; }
        public bool isEqual(double a, double b) { return System.Math.Abs(a - b) <= equalPoint; }
    }

    public partial class LineSeg3d
    {
        public Point3d startPoint, endPoint;
        public LineSeg3d(Point3d start, Point3d end) { startPoint = start; endPoint = end; }
    }

    /// <summary>Circular arc through three points.</summary>
    public partial class CircArc3d
    {
        public Point3d startPoint, midPoint, endPoint;
        public Point3d center;
        public double radius;
        public CircArc3d(Point3d start, Point3d mid, Point3d end)
        {
            startPoint = start; midPoint = mid; endPoint = end;
            Vector3d a = start - end, b = mid - end;
            Vector3d n = a.crossProduct(b);
            double nn = n.x * n.x + n.y * n.y + n.z * n.z;
            if (nn == 0) { center = start; return; }
            double aa = a.x * a.x + a.y * a.y + a.z * a.z, bb = b.x * b.x + b.y * b.y + b.z * b.z;
            Vector3d u = new Vector3d(aa * b.x - bb * a.x, aa * b.y - bb * a.y, aa * b.z - bb * a.z).crossProduct(n);
            center = new Point3d(end.x + u.x / (2 * nn), end.y + u.y / (2 * nn), end.z + u.z / (2 * nn));
            radius = (start - center).length();
        }
    }

    public partial class EllipArc3d
    {
        public Point3d center;
        public Vector3d majorAxis, minorAxis;
        public double startAngle, endAngle;
        public EllipArc3d(Point3d center, Vector3d majorAxis, Vector3d minorAxis, double startAngle, double endAngle)
        {
            this.center = center; this.majorAxis = majorAxis; this.minorAxis = minorAxis;
            this.startAngle = startAngle; this.endAngle = endAngle;
        }
    }

    public partial class KnotVector
    {
        public List<double> knots;
        public KnotVector(List<double> knots) { this.knots = knots; }
    }

    public partial class NurbCurve3d
    {
        public int degree;
        public KnotVector knots;
        public List<Point3d> controlPoints;
        public List<double> weights;
        public bool periodic;
        public NurbCurve3d(int degree, KnotVector knots, List<Point3d> controlPoints, List<double> weights, bool periodic)
        {
            this.degree = degree; this.knots = knots; this.controlPoints = controlPoints; this.weights = weights; this.periodic = periodic;
        }
    }
}
