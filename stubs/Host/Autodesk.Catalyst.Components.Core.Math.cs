// Working replacement of the platform's math namespace (points, vectors, matrices, tolerance): the
// members the project calls compute for real with the plain formulas; not the real API.
// Matrices are 4x4 and act on column points (p' = M * p); angles are in radians.
using System.Collections.Generic;
using System.Globalization;
using System;

namespace Autodesk.Catalyst.Components.Core.Math
{
    /// <summary>Tolerances for comparing points, vectors and angles.</summary>
    public partial class Tol
    {
        public double equalPoint = 1e-8;
        public double equalVector = 1e-8;
        public double equalAngle = 1e-8;
        public double epsilon = 1e-12;

        public static readonly Tol defaultTol = new Tol();

        public Tol() { }

        public Tol(double equalPoint) { this.equalPoint = equalPoint; }

        public Tol(double equalPoint, double equalVector, double equalAngle)
        {
            this.equalPoint = equalPoint;
            this.equalVector = equalVector;
            this.equalAngle = equalAngle;
        }

        public bool isEqual(double a, double b) { return System.Math.Abs(a - b) <= equalPoint; }

        public bool isZero(double a) { return System.Math.Abs(a) <= equalPoint; }
    }

    public partial struct Point3d
    {
        public double x, y, z;

        public static readonly Point3d kOrigin = new Point3d(0, 0, 0);

        public Point3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public Point3d(Point3d point) { x = point.x; y = point.y; z = point.z; }

        public void set(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public Vector3d ToVector3d() { return new Vector3d(x, y, z); }

        /// <summary>Coordinate 0, 1 or 2.</summary>
        public double this[int index] { get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); } }

        public double distanceTo(Point3d point) { return (this - point).length(); }

        public bool isEqualTo(Point3d point) { return isEqualTo(point, Tol.defaultTol); }

        public bool isEqualTo(Point3d point, Tol tol) { return distanceTo(point) <= tol.equalPoint; }

        /// <summary>Rotates this point by angle about the axis through center, and returns it.</summary>
        public Point3d rotateBy(double angle, Vector3d axis, Point3d center)
        {
            this = center + (this - center).rotateBy(angle, axis);
            return this;
        }

        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.x + v.x, p.y + v.y, p.z + v.z); }
        public static Point3d operator -(Point3d p, Vector3d v) { return new Point3d(p.x - v.x, p.y - v.y, p.z - v.z); }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

        /// <summary>The coordinates written with the given number of decimals.</summary>
        public string ToString(int precision)
        {
            string format = "F" + precision;
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
    }

    public partial struct Vector3d
    {
        public double x, y, z;

        public static readonly Vector3d kZeroVec = new Vector3d(0, 0, 0);
        public static readonly Vector3d kAxisX = new Vector3d(1, 0, 0);
        public static readonly Vector3d kAxisY = new Vector3d(0, 1, 0);
        public static readonly Vector3d kAxisZ = new Vector3d(0, 0, 1);

        public Vector3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public Vector3d(Vector3d vector) { x = vector.x; y = vector.y; z = vector.z; }

        /// <summary>The vector from one point to the other.</summary>
        public Vector3d(Point3d from, Point3d to) : this(to.x - from.x, to.y - from.y, to.z - from.z) { }

        public void set(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>Component 0, 1 or 2.</summary>
        public double this[int index] { get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); } }

        public double length() { return System.Math.Sqrt(x * x + y * y + z * z); }

        public double lengthSqrd() { return x * x + y * y + z * z; }

        public double dotProduct(Vector3d v) { return x * v.x + y * v.y + z * v.z; }

        public Vector3d crossProduct(Vector3d v) { return new Vector3d(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }

        /// <summary>The unit vector of this direction (the zero vector stays zero).</summary>
        public Vector3d normal()
        {
            double len = length();
            return len == 0 ? this : new Vector3d(x / len, y / len, z / len);
        }

        public Vector3d normalize()
        {
            this = normal();
            return this;
        }

        /// <summary>A vector perpendicular to this one (the arbitrary-axis choice).</summary>
        public Vector3d perpVector()
        {
            const double limit = 1.0 / 64;
            Vector3d v = normal();
            return (System.Math.Abs(v.x) < limit && System.Math.Abs(v.y) < limit) ? kAxisY.crossProduct(this) : kAxisZ.crossProduct(this);
        }

        /// <summary>The angle between the two vectors, from 0 to pi.</summary>
        public double angleTo(Vector3d v)
        {
            return System.Math.Atan2(crossProduct(v).length(), dotProduct(v));
        }

        /// <summary>The angle from this vector to v, counterclockwise about refVector, from 0 to 2 pi.</summary>
        public double angleTo(Vector3d v, Vector3d refVector)
        {
            Vector3d cross = crossProduct(v);
            double angle = System.Math.Atan2(cross.length(), dotProduct(v));
            if (cross.dotProduct(refVector) < 0)
                angle = 2 * System.Math.PI - angle;
            return angle;
        }

        /// <summary>The angle from reference to vector, counterclockwise about normal, from 0 to 2 pi.</summary>
        public static double getAngleBetweenVectors(Vector3d vector, Vector3d reference, Vector3d normal)
        {
            double angle = reference.angleTo(vector, normal);
            return angle >= 2 * System.Math.PI ? 0 : angle;
        }

        /// <summary>The parameters t1, t2 of the closest points point1 + t1 direction1 and point2 + t2 direction2 of two lines (0 when parallel).</summary>
        public static void intersect(Point3d point1, Vector3d direction1, Point3d point2, Vector3d direction2, out double t1, out double t2)
        {
            Vector3d w = point1 - point2;
            double a = direction1.dotProduct(direction1), b = direction1.dotProduct(direction2), c = direction2.dotProduct(direction2);
            double d = direction1.dotProduct(w), e = direction2.dotProduct(w), denominator = a * c - b * b;
            t1 = t2 = 0;
            if (System.Math.Abs(denominator) <= Tol.defaultTol.epsilon)
                return;
            t1 = (b * e - c * d) / denominator;
            t2 = (a * e - b * d) / denominator;
        }

        /// <summary>Rotates this vector by angle about axis (right hand rule), and returns it.</summary>
        public Vector3d rotateBy(double angle, Vector3d axis)
        {
            Vector3d k = axis.normal();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle);
            this = this * c + k.crossProduct(this) * s + k * (k.dotProduct(this) * (1 - c));
            return this;
        }

        public bool isZeroLength() { return isZeroLength(Tol.defaultTol); }

        public bool isZeroLength(Tol tol) { return length() <= tol.equalVector; }

        public bool isZero() { return isZero(Tol.defaultTol); }

        public bool isZero(Tol tol) { return isZeroLength(tol); }

        public bool isEqualTo(Vector3d v) { return isEqualTo(v, Tol.defaultTol); }

        public bool isEqualTo(Vector3d v, Tol tol) { return (this - v).length() <= tol.equalVector; }

        public bool isParallelTo(Vector3d v, Tol tol)
        {
            if (isZeroLength(tol) || v.isZeroLength(tol))
                return false;
            return normal().crossProduct(v.normal()).length() <= tol.equalVector;
        }

        public bool isCodirectionalTo(Vector3d v, Tol tol) { return isParallelTo(v, tol) && dotProduct(v) > 0; }

        public bool isColinearTo(Vector3d v, Tol tol) { return isParallelTo(v, tol); }

        public bool isPerpendicularTo(Vector3d v) { return isPerpendicularTo(v, Tol.defaultTol); }

        public bool isPerpendicularTo(Vector3d v, Tol tol)
        {
            if (isZeroLength(tol) || v.isZeroLength(tol))
                return false;
            return System.Math.Abs(normal().dotProduct(v.normal())) <= tol.equalVector;
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Point3d operator +(Vector3d v, Point3d p) { return p + v; }
        public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.x, -a.y, -a.z); }
        public static Vector3d operator *(Vector3d v, double s) { return new Vector3d(v.x * s, v.y * s, v.z * s); }
        public static Vector3d operator *(double s, Vector3d v) { return v * s; }
        public static Vector3d operator /(Vector3d v, double s) { return new Vector3d(v.x / s, v.y / s, v.z / s); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

        /// <summary>The components written with the given number of decimals.</summary>
        public string ToString(int precision)
        {
            string format = "F" + precision;
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
    }

    public static partial class CoordinateSystem3dAxis
    {
        public const int kCoordAxisX = 0;
        public const int kCoordAxisY = 1;
    }

    /// <summary>A 4x4 transform; m[row][column], the translation in the last column.</summary>
    public partial struct Matrix3d
    {
        public double m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix3d Identity { get { return new Matrix3d(true); } }

        public Matrix3d() : this(true) { }

        /// <summary>The identity when identity is true, else all zero.</summary>
        public Matrix3d(bool identity)
        {
            m00 = m01 = m02 = m03 = m10 = m11 = m12 = m13 = m20 = m21 = m22 = m23 = m30 = m31 = m32 = m33 = 0;
            if (identity)
                m00 = m11 = m22 = m33 = 1;
        }

        /// <summary>The translation by vector.</summary>
        public Matrix3d(Vector3d translation) : this(true) { setTranslation(translation); }

        /// <summary>The translation to the point in the XY plane.</summary>
        public Matrix3d(Point2d translation) : this(true) { setTranslation(translation); }

        public double this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
                    case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
                    case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
                    case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
                }
            }
        }

        public void makeIdentity() { this = new Matrix3d(true); }

        public bool isIdentity() { return IsWithin(0); }

        public bool isNearIdentity() { return IsWithin(Tol.defaultTol.equalVector); }

        private bool IsWithin(double tolerance)
        {
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    if (System.Math.Abs(this[r, c] - (r == c ? 1 : 0)) > tolerance)
                        return false;
            return true;
        }

        /// <summary>Sets the translation, keeping the rest.</summary>
        public void setTranslation(Vector3d translation) { m03 = translation.x; m13 = translation.y; m23 = translation.z; }

        public void setTranslation(Point3d translation) { setTranslation(translation - Point3d.kOrigin); }

        public void setTranslation(Point2d translation) { setTranslation(new Vector3d(translation.x, translation.y, 0)); }

        public Point3d getTranslation() { return new Point3d(m03, m13, m23); }

        /// <summary>The 16 entries column by column.</summary>
        public double[] getColMajor()
        {
            double[] data = new double[16];
            for (int c = 0; c < 4; c++)
                for (int r = 0; r < 4; r++)
                    data[c * 4 + r] = this[r, c];
            return data;
        }

        /// <summary>The image of the X (0), Y (1) or Z (2) axis: that column.</summary>
        public Vector3d getAxis(int axis) { return new Vector3d(this[0, axis], this[1, axis], this[2, axis]); }

        /// <summary>Scales the linear part by factor.</summary>
        public void scale(double factor)
        {
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    this[r, c] *= factor;
        }

        /// <summary>The transform taking the world axes to xAxis, yAxis, zAxis at origin.</summary>
        public void setCoordinateSystem(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis)
        {
            this = new Matrix3d(true);
            m00 = xAxis.x; m10 = xAxis.y; m20 = xAxis.z;
            m01 = yAxis.x; m11 = yAxis.y; m21 = yAxis.z;
            m02 = zAxis.x; m12 = zAxis.y; m22 = zAxis.z;
            setTranslation(origin);
        }

        /// <summary>The rotation by angle about axis (right hand rule) through origin.</summary>
        public void setRotation(Point3d origin, Vector3d axis, double angle)
        {
            Vector3d k = axis.normal();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle), t = 1 - c;
            this = new Matrix3d(true);
            m00 = t * k.x * k.x + c; m01 = t * k.x * k.y - s * k.z; m02 = t * k.x * k.z + s * k.y;
            m10 = t * k.x * k.y + s * k.z; m11 = t * k.y * k.y + c; m12 = t * k.y * k.z - s * k.x;
            m20 = t * k.x * k.z - s * k.y; m21 = t * k.y * k.z + s * k.x; m22 = t * k.z * k.z + c;
            // p' = R (p - o) + o
            Vector3d o = origin - Point3d.kOrigin;
            setTranslation(o - this * o);
        }

        /// <summary>The inverse (Gauss-Jordan with partial pivoting); a singular matrix gives the identity.</summary>
        public Matrix3d GetInverse()
        {
            Matrix3d a = this, inverse = new Matrix3d(true);
            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++)
                    if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[pivot, c]))
                        pivot = r;
                if (System.Math.Abs(a[pivot, c]) < 1e-300)
                    return new Matrix3d(true);
                for (int k = 0; k < 4; k++)
                {
                    double swap = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = swap;
                    swap = inverse[c, k]; inverse[c, k] = inverse[pivot, k]; inverse[pivot, k] = swap;
                }
                double d = a[c, c];
                for (int k = 0; k < 4; k++) { a[c, k] /= d; inverse[c, k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inverse[r, k] -= f * inverse[c, k]; }
                }
            }
            return inverse;
        }

        /// <summary>The same as GetInverse.</summary>
        public Matrix3d getInverseOf() { return GetInverse(); }

        public void invert() { this = GetInverse(); }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            Matrix3d m = new Matrix3d(false);
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return m;
        }

        public static Point3d operator *(Matrix3d m, Point3d p)
        {
            double w = m.m30 * p.x + m.m31 * p.y + m.m32 * p.z + m.m33;
            if (w == 0) w = 1;
            return new Point3d((m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03) / w,
                               (m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13) / w,
                               (m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23) / w);
        }

        /// <summary>The linear part applied to v (no translation).</summary>
        public static Vector3d operator *(Matrix3d m, Vector3d v)
        {
            return new Vector3d(m.m00 * v.x + m.m01 * v.y + m.m02 * v.z,
                                m.m10 * v.x + m.m11 * v.y + m.m12 * v.z,
                                m.m20 * v.x + m.m21 * v.y + m.m22 * v.z);
        }

        /// <summary>A transformed copy of the plane.</summary>
        public static Plane operator *(Matrix3d m, Plane plane) { return (Plane)new Plane(plane).transformBy(m); }
    }

    /// <summary>A 3x3 transform of the plane; the translation in the last column.</summary>
    public partial struct Matrix2d
    {
        public double m00, m01, m02, m10, m11, m12;

        public static Matrix2d Identity { get { Matrix2d m = new Matrix2d(); m.m00 = m.m11 = 1; return m; } }

        public void setTranslation(Point2d translation) { m02 = translation.x; m12 = translation.y; }
    }

    public partial struct Point2d
    {
        public double x, y;

        public static readonly Point2d kOrigin = new Point2d(0, 0);

        public Point2d(double x, double y) { this.x = x; this.y = y; }

        public Point2d(System.Drawing.Point point) { x = point.X; y = point.Y; }

        public void set(double x, double y) { this.x = x; this.y = y; }

        public double distanceTo(Point2d point) { return (this - point).length(); }

        public static Point2d operator +(Point2d p, Vector2d v) { return new Point2d(p.x + v.x, p.y + v.y); }
        public static Point2d operator -(Point2d p, Vector2d v) { return new Point2d(p.x - v.x, p.y - v.y); }
        public static Vector2d operator -(Point2d a, Point2d b) { return new Vector2d(a.x - b.x, a.y - b.y); }
    }

    public partial struct Vector2d
    {
        public double x, y;

        public static readonly Vector2d kZeroVec = new Vector2d(0, 0);
        public static readonly Vector2d kAxisX = new Vector2d(1, 0);

        public Vector2d(double x, double y) { this.x = x; this.y = y; }

        public double length() { return System.Math.Sqrt(x * x + y * y); }

        /// <summary>The angle from this vector to v, counterclockwise, from 0 to 2 pi.</summary>
        public double angle(Vector2d v) { return Interval.adjustPeriod2PI(System.Math.Atan2(x * v.y - y * v.x, x * v.x + y * v.y)); }

        public Vector2d normal()
        {
            double len = length();
            return len == 0 ? this : new Vector2d(x / len, y / len);
        }

        public Vector2d normalize()
        {
            this = normal();
            return this;
        }

        /// <summary>Rotates this vector counterclockwise by angle, and returns it.</summary>
        public Vector2d rotateBy(double angle)
        {
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle);
            this = new Vector2d(x * c - y * s, x * s + y * c);
            return this;
        }

        public static Vector2d operator -(Vector2d a) { return new Vector2d(-a.x, -a.y); }
        public static Vector2d operator *(Vector2d v, double s) { return new Vector2d(v.x * s, v.y * s); }
        public static Vector2d operator *(double s, Vector2d v) { return v * s; }
    }

    /// <summary>A range of parameters of a curve.</summary>
    public partial class Interval
    {
        public double lower;
        public double upper;

        public Interval(double lower, double upper) { this.lower = lower; this.upper = upper; }

        /// <summary>The angle brought into [0, 2 pi).</summary>
        public static double adjustPeriod2PI(double angle)
        {
            double period = 2 * System.Math.PI;
            angle %= period;
            return angle < 0 ? angle + period : angle;
        }
    }

    /// <summary>An axis-aligned box.</summary>
    public partial class BoundBlock3d
    {
        private Point3d mMin, mMax;

        public BoundBlock3d(Point3d point1, Point3d point2)
        {
            mMin = point1;
            mMax = point1;
            extend(point2);
        }

        public BoundBlock3d(Point3d point1, Point3d point2, Point3d point3) : this(point1, point2) { extend(point3); }

        public BoundBlock3d extend(Point3d point)
        {
            mMin = new Point3d(System.Math.Min(mMin.x, point.x), System.Math.Min(mMin.y, point.y), System.Math.Min(mMin.z, point.z));
            mMax = new Point3d(System.Math.Max(mMax.x, point.x), System.Math.Max(mMax.y, point.y), System.Math.Max(mMax.z, point.z));
            return this;
        }

        public void getMinMaxPoints(ref Point3d minPoint, ref Point3d maxPoint) { minPoint = mMin; maxPoint = mMax; }

        public bool isDisjoint(BoundBlock3d block)
        {
            return mMax.x < block.mMin.x || block.mMax.x < mMin.x || mMax.y < block.mMin.y || block.mMax.y < mMin.y
                || mMax.z < block.mMin.z || block.mMax.z < mMin.z;
        }
    }

    /// <summary>A 2D box spanned from basePoint by two directions, bounded by its axis-aligned extent.</summary>
    public partial class BoundBlock2d
    {
        public Point2d basePoint;
        public Vector2d direction1, direction2;

        public BoundBlock2d(Point2d basePoint, Vector2d direction1, Vector2d direction2) { set(basePoint, direction1, direction2); }

        public void set(Point2d basePoint, Vector2d direction1, Vector2d direction2)
        {
            this.basePoint = basePoint;
            this.direction1 = direction1;
            this.direction2 = direction2;
        }

        /// <summary>A block with no extent in one of its directions is empty.</summary>
        public bool isEmpty() { return direction1.length() == 0 || direction2.length() == 0; }

        public void getMinMaxPoints(ref Point2d minPoint, ref Point2d maxPoint)
        {
            Point2d[] corners = { basePoint, basePoint + direction1, basePoint + direction2, basePoint + direction1 + direction2 };
            minPoint = maxPoint = basePoint;
            foreach (Point2d c in corners)
            {
                minPoint = new Point2d(System.Math.Min(minPoint.x, c.x), System.Math.Min(minPoint.y, c.y));
                maxPoint = new Point2d(System.Math.Max(maxPoint.x, c.x), System.Math.Max(maxPoint.y, c.y));
            }
        }
    }

    /// <summary>
    /// The kinds of curve; several spellings that the project's calls use name one kind. kNurbs,
    /// which edge evaluation lists among the analytic kinds it refuses, is not the kind of a NURBS
    /// curve (kNurbCurve3d): no curve here is of it.
    /// </summary>
    public enum Entity3dType
    {
        kLineSeg3d,
        kCircArc3d,
        kEllipArc3d,
        kNurbCurve3d,
        kOffset,
        kProjectedPolException,
        kProjectedPolygon,
        kNurbs,
        kLinSeg3d = kLineSeg3d,
        LINESEG3D = kLineSeg3d,
        kLine = kLineSeg3d,
        CIRCARC3D = kCircArc3d,
        kCircle = kCircArc3d,
        kEllip3d = kEllipArc3d,
        ELLIPARC3D = kEllipArc3d,
        kEllipse = kEllipArc3d,
        kNC3d = kNurbCurve3d,
        NURB3D = kNurbCurve3d,
    }

    /// <summary>The kinds of surface; kPlanar and PLANE name one kind.</summary>
    public enum SurfaceType
    {
        kPlanar,
        CYLINDER,
        kCone,
        kTorus,
        PLANE = kPlanar,
    }

    public abstract partial class Entity3d
    {
        /// <summary>Transforms this entity in place and returns it.</summary>
        public abstract Entity3d transformBy(Matrix3d matrix);

        public Entity3d Clone() { return (Entity3d)MemberwiseClone(); }
    }

    /// <summary>A parametric curve: points evalPoint(t) for t in interval.</summary>
    public abstract partial class Curve3d : Entity3d
    {
        public abstract Entity3dType EntityType { get; }

        public abstract Interval interval { get; }

        public abstract Point3d evalPoint(double param);

        /// <summary>The point at param, and its first numDerivatives derivatives (central differences).</summary>
        public Point3d evalPoint(double param, int numDerivatives, out List<Vector3d> derivatives)
        {
            derivatives = new List<Vector3d>();
            double h = System.Math.Max(1e-6 * (interval.upper - interval.lower), 1e-9);
            Point3d before = evalPoint(param - h), at = evalPoint(param), after = evalPoint(param + h);
            if (numDerivatives >= 1)
                derivatives.Add((after - before) / (2 * h));
            if (numDerivatives >= 2)
                derivatives.Add(((after - at) - (at - before)) / (h * h));
            return at;
        }

        /// <summary>The parameter of the curve point nearest to point (sampled, then refined).</summary>
        public virtual double paramOf(Point3d point)
        {
            const int samples = 200;
            double lower = interval.lower, upper = interval.upper, step = (upper - lower) / samples;
            double best = lower, bestDistance = double.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                double d = evalPoint(lower + i * step).distanceTo(point);
                if (d < bestDistance) { bestDistance = d; best = lower + i * step; }
            }
            double a = System.Math.Max(lower, best - step), b = System.Math.Min(upper, best + step);
            for (int i = 0; i < 100; i++)
            {
                double m1 = a + (b - a) / 3, m2 = b - (b - a) / 3;
                if (evalPoint(m1).distanceTo(point) < evalPoint(m2).distanceTo(point)) b = m2; else a = m1;
            }
            return (a + b) / 2;
        }

        /// <summary>
        /// The tolerance is ignored in this stub, so this runs the same sampled search as the
        /// one-argument form; the platform's form uses the tolerance it is given.
        /// </summary>
        public double paramOf(Point3d point, Tol tol) { return paramOf(point); }

        public virtual Point3d closestPointTo(Point3d point) { return evalPoint(paramOf(point)); }

        public double distanceTo(Point3d point) { return closestPointTo(point).distanceTo(point); }

        public bool hasStartPoint(ref Point3d startPoint)
        {
            // In this stub this always reports a start point, even for an unbounded Line3d, where
            // evalPoint(-1e100) gives a point far back along the direction; a real unbounded curve
            // has no start point, and the call returns false.
            startPoint = evalPoint(interval.lower);
            return true;
        }

        public bool hasEndPoint(ref Point3d endPoint)
        {
            // In this stub this always reports an end point, even for an unbounded Line3d or
            // Ray3d, where evalPoint(1e100) gives a far point; a real unbounded curve has no end
            // point there, and the call returns false.
            endPoint = evalPoint(interval.upper);
            return true;
        }

        public virtual bool isClosed() { return evalPoint(interval.lower).isEqualTo(evalPoint(interval.upper)); }

        public bool isOn(Point3d point) { return isOn(point, Tol.defaultTol); }

        public bool isOn(Point3d point, Tol tol) { return distanceTo(point) <= tol.equalPoint; }

        /// <summary>True when every sampled point lies on the line through the end points; line is that line.</summary>
        public bool isLinear(out Line3d line)
        {
            line = null;
            LinearEnt3d linear = this as LinearEnt3d;
            if (linear != null)
            {
                line = new Line3d(linear.pointOnLine, linear.direction);
                return true;
            }
            Point3d start = evalPoint(interval.lower), end = evalPoint(interval.upper);
            if (start.isEqualTo(end))
                return false;
            Line3d candidate = new Line3d(start, end);
            for (int i = 1; i < 32; i++)
                if (candidate.distanceTo(evalPoint(interval.lower + i * (interval.upper - interval.lower) / 32)) > Tol.defaultTol.equalPoint)
                    return false;
            line = candidate;
            return true;
        }

        /// <summary>The box of the curve's points, sampled along its interval.</summary>
        public BoundBlock3d boundBlock()
        {
            const int samples = 256;
            BoundBlock3d block = new BoundBlock3d(evalPoint(interval.lower), evalPoint(interval.upper));
            for (int i = 1; i < samples; i++)
                block.extend(evalPoint(interval.lower + i * (interval.upper - interval.lower) / samples));
            return block;
        }
    }

    /// <summary>A straight curve through pointOnLine along the unit direction.</summary>
    public abstract partial class LinearEnt3d : Curve3d
    {
        protected Point3d mPoint;
        protected Vector3d mDirection;

        protected LinearEnt3d(Point3d point, Vector3d direction)
        {
            mPoint = point;
            mDirection = direction.normal();
        }

        public Point3d pointOnLine { get { return mPoint; } }

        public Vector3d direction { get { return mDirection; } }

        public override Entity3dType EntityType { get { return Entity3dType.kLineSeg3d; } }

        public override Interval interval { get { return new Interval(-1e100, 1e100); } }

        public override Point3d evalPoint(double param) { return mPoint + mDirection * param; }

        /// <summary>The distance along direction of point's projection, clamped to the interval.</summary>
        public override double paramOf(Point3d point)
        {
            double t = (point - mPoint).dotProduct(mDirection);
            return System.Math.Max(interval.lower, System.Math.Min(interval.upper, t));
        }

        public override bool isClosed() { return false; }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            Point3d end = matrix * (mPoint + mDirection);
            mPoint = matrix * mPoint;
            mDirection = (end - mPoint).normal();
            return this;
        }

        public bool isParallelTo(Plane plane, Tol tol) { return mDirection.isPerpendicularTo(plane.normal, tol); }

        public bool isColinearTo(LinearEnt3d line, Tol tol)
        {
            return mDirection.isParallelTo(line.mDirection, tol) && new Line3d(mPoint, mDirection).distanceTo(line.mPoint) <= tol.equalPoint;
        }

        /// <summary>The parameters on the two infinite lines of their closest points; false when parallel.</summary>
        private bool ClosestParameters(LinearEnt3d line, out double t, out double s)
        {
            Vector3d w = mPoint - line.mPoint;
            double b = mDirection.dotProduct(line.mDirection), d = mDirection.dotProduct(w), e = line.mDirection.dotProduct(w);
            double denominator = 1 - b * b;
            t = s = 0;
            if (denominator <= Tol.defaultTol.equalVector)
                return false;
            t = (b * e - d) / denominator;
            s = (e - b * d) / denominator;
            return true;
        }

        private bool InInterval(double t, Tol tol)
        {
            return t >= interval.lower - tol.equalPoint && t <= interval.upper + tol.equalPoint;
        }

        /// <summary>The point where the two (bounded) lines meet within tolerance.</summary>
        public bool intersectWith(LinearEnt3d line, ref Point3d point, Tol tol = null)
        {
            tol = tol ?? Tol.defaultTol;
            double t, s;
            if (line == null || !ClosestParameters(line, out t, out s) || !InInterval(t, tol) || !line.InInterval(s, tol))
                return false;
            Point3d p = mPoint + mDirection * t;
            if (p.distanceTo(line.mPoint + line.mDirection * s) > tol.equalPoint)
                return false;
            point = p;
            return true;
        }

        /// <summary>The same as intersectWith with a ref point; this spelling hands the point out.</summary>
        public bool intersectWith(Line3d line, out Point3d point, Tol tol)
        {
            point = new Point3d();
            return intersectWith(line, ref point, tol);
        }

        /// <summary>The point where the line meets the plane; false when parallel or outside the interval.</summary>
        public bool intersectWith(Plane plane, ref Point3d point, Tol tol = null)
        {
            tol = tol ?? Tol.defaultTol;
            double denominator = mDirection.dotProduct(plane.normal);
            if (System.Math.Abs(denominator) <= tol.equalVector)
                return false;
            double t = (plane.pointOnPlane - mPoint).dotProduct(plane.normal) / denominator;
            if (!InInterval(t, tol))
                return false;
            point = mPoint + mDirection * t;
            return true;
        }

        /// <summary>The closest points of the two lines (taken unbounded); false when parallel.</summary>
        public bool intersectWithClosest(LinearEnt3d line, out Point3d pointOnThis, out Point3d pointOnLine)
        {
            double t, s;
            bool found = ClosestParameters(line, out t, out s);
            pointOnThis = mPoint + mDirection * t;
            pointOnLine = line.mPoint + line.mDirection * s;
            return found;
        }
    }

    /// <summary>An infinite line through pointOnLine along direction.</summary>
    public partial class Line3d : LinearEnt3d
    {
        public Line3d(Point3d point, Vector3d direction) : base(point, direction) { }

        public Line3d(Point3d point1, Point3d point2) : base(point1, point2 - point1) { }
    }

    /// <summary>The segment from start to end; its parameter is the distance from start.</summary>
    public partial class LineSeg3d : LinearEnt3d
    {
        private double mLength;

        public LineSeg3d(Point3d start, Point3d end) : base(start, end - start) { mLength = start.distanceTo(end); }

        public Point3d start { get { return mPoint; } }

        public Point3d end { get { return mPoint + mDirection * mLength; } }

        public Point3d midPoint { get { return mPoint + mDirection * (mLength / 2); } }

        public override Interval interval { get { return new Interval(0, mLength); } }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            Point3d newStart = matrix * start, newEnd = matrix * end;
            mPoint = newStart;
            mDirection = (newEnd - newStart).normal();
            mLength = newStart.distanceTo(newEnd);
            return this;
        }
    }

    /// <summary>The half line from pointOnLine along direction.</summary>
    public partial class Ray3d : LinearEnt3d
    {
        public Ray3d(Point3d point, Vector3d direction) : base(point, direction) { }

        public override Interval interval { get { return new Interval(0, 1e100); } }

        /// <summary>The same as the out form, for callers that pass their points by ref.</summary>
        public bool intersectWithClosest(Ray3d ray, ref Point3d pointOnThis, ref Point3d pointOnRay)
        {
            return intersectWithClosest((LinearEnt3d)ray, out pointOnThis, out pointOnRay);
        }

        /// <summary>The point of this ray nearest to curve; pointOnCurve is the curve's point nearest to the ray.</summary>
        public Point3d closestPointTo(Curve3d curve, ref Point3d pointOnCurve)
        {
            const int samples = 200;
            Interval range = curve.interval;
            double lower = System.Math.Max(range.lower, -1e6), upper = System.Math.Min(range.upper, 1e6);
            double step = (upper - lower) / samples, best = lower, bestDistance = double.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                double d = distanceTo(curve.evalPoint(lower + i * step));
                if (d < bestDistance) { bestDistance = d; best = lower + i * step; }
            }
            double a = System.Math.Max(lower, best - step), b = System.Math.Min(upper, best + step);
            for (int i = 0; i < 100; i++)
            {
                double m1 = a + (b - a) / 3, m2 = b - (b - a) / 3;
                if (distanceTo(curve.evalPoint(m1)) < distanceTo(curve.evalPoint(m2))) b = m2; else a = m1;
            }
            pointOnCurve = curve.evalPoint((a + b) / 2);
            return closestPointTo(pointOnCurve);
        }

        public Point3d closestPointTo(Ray3d ray, ref Point3d pointOnRay, Tol tol)
        {
            // The tolerance is ignored in this stub, and the ray is handled as any sampled curve;
            // the platform's form uses the tolerance it is given.
            return closestPointTo((Curve3d)ray, ref pointOnRay);
        }
    }

    /// <summary>A circle (or arc from startAng to endAng) about normal, angles measured from refVec.</summary>
    public partial class CircArc3d : Curve3d
    {
        private Point3d mCenter;
        private Vector3d mNormal, mRefVec;
        private double mRadius, mStartAng, mEndAng;

        public CircArc3d(Point3d center, Vector3d normal, double radius)
            : this(center, normal, normal.perpVector(), radius, 0, 2 * System.Math.PI) { }

        public CircArc3d(Point3d center, Vector3d normal, Vector3d refVec, double radius, double startAng, double endAng)
        {
            mCenter = center;
            mNormal = normal.normal();
            mRefVec = (refVec - mNormal * refVec.dotProduct(mNormal)).normal();
            mRadius = radius;
            mStartAng = startAng;
            mEndAng = endAng;
        }

        /// <summary>The arc from point1 through point2 to point3.</summary>
        public CircArc3d(Point3d point1, Point3d point2, Point3d point3)
        {
            Vector3d a = point2 - point1, b = point3 - point1;
            Vector3d n = a.crossProduct(b);
            // The centre solves |c - p1| = |c - p2| = |c - p3| in the plane of the points.
            mCenter = point1 + (n.crossProduct(a) * b.lengthSqrd() + b.crossProduct(n) * a.lengthSqrd()) / (2 * n.lengthSqrd());
            mNormal = n.normal();
            mRefVec = (point1 - mCenter).normal();
            mRadius = point1.distanceTo(mCenter);
            mStartAng = 0;
            mEndAng = mRefVec.angleTo(point3 - mCenter, mNormal);
        }

        public Point3d center { get { return mCenter; } set { mCenter = value; } }
        public Vector3d normal { get { return mNormal; } }
        public Vector3d refVec { get { return mRefVec; } }
        public double radius { get { return mRadius; } }
        public double startAng { get { return mStartAng; } }
        public double endAng { get { return mEndAng; } }
        public Point3d startPoint { get { return evalPoint(mStartAng); } }
        public Point3d endPoint { get { return evalPoint(mEndAng); } }

        public override Entity3dType EntityType { get { return Entity3dType.kCircArc3d; } }

        public override Interval interval { get { return new Interval(mStartAng, mEndAng); } }

        public override Point3d evalPoint(double param)
        {
            return mCenter + mRefVec * (mRadius * System.Math.Cos(param)) + mNormal.crossProduct(mRefVec) * (mRadius * System.Math.Sin(param));
        }

        /// <summary>The angle of point about the centre, taken into the arc's range where it can be.</summary>
        public override double paramOf(Point3d point)
        {
            Vector3d v = point - mCenter;
            v = v - mNormal * v.dotProduct(mNormal);
            if (v.isZeroLength())
                return mStartAng;
            double angle = mStartAng + Interval.adjustPeriod2PI(mRefVec.angleTo(v, mNormal) - mStartAng);
            if (angle <= mEndAng)
                return angle;
            // Off the arc: the nearer end.
            return evalPoint(mStartAng).distanceTo(point) <= evalPoint(mEndAng).distanceTo(point) ? mStartAng : mEndAng;
        }

        public override bool isClosed() { return mEndAng - mStartAng >= 2 * System.Math.PI - Tol.defaultTol.equalAngle; }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            Point3d center = matrix * mCenter;
            Vector3d refVec = matrix * (mRefVec * mRadius), other = matrix * (mNormal.crossProduct(mRefVec) * mRadius);
            mCenter = center;
            mRadius = refVec.length();
            mRefVec = refVec.normal();
            mNormal = refVec.crossProduct(other).normal();
            return this;
        }

        /// <summary>The arc length between two angle parameters: radius times the angle swept.</summary>
        public double length(double fromParam, double toParam, double tolerance)
        {
            return mRadius * System.Math.Abs(toParam - fromParam);
        }
    }

    /// <summary>An ellipse arc: center + cos(t) majorAxis + sin(t) minorAxis for t from startAngParam to endAngParam.</summary>
    public partial class EllipArc3d : Curve3d
    {
        private Point3d mCenter;
        private Vector3d mMajorAxis, mMinorAxis;
        private double mStartAngParam, mEndAngParam;

        /// <summary>The axes carry the radii as their lengths.</summary>
        public EllipArc3d(Point3d center, Vector3d majorAxis, Vector3d minorAxis, double startAngParam, double endAngParam)
        {
            mCenter = center;
            mMajorAxis = majorAxis;
            mMinorAxis = minorAxis;
            mStartAngParam = startAngParam;
            mEndAngParam = endAngParam;
        }

        public Point3d center { get { return mCenter; } }
        public Vector3d majorAxis { get { return mMajorAxis; } }
        public Vector3d minorAxis { get { return mMinorAxis; } }
        public Vector3d majorAxisDir { get { return mMajorAxis.normal(); } }
        public Vector3d minorAxisDir { get { return mMinorAxis.normal(); } }
        public double startAngParam { get { return mStartAngParam; } }
        public double endAngParam { get { return mEndAngParam; } }

        public override Entity3dType EntityType { get { return Entity3dType.kEllipArc3d; } }

        public override Interval interval { get { return new Interval(mStartAngParam, mEndAngParam); } }

        public override Point3d evalPoint(double param)
        {
            return mCenter + mMajorAxis * System.Math.Cos(param) + mMinorAxis * System.Math.Sin(param);
        }

        /// <summary>The angle parameter t, in [0, 2 pi), of point = center + cos(t) majorAxis + sin(t) minorAxis.</summary>
        public static double decomposePointIntoAngParam(Point3d center, Vector3d majorAxis, Vector3d minorAxis, Point3d point)
        {
            Vector3d v = point - center;
            return Interval.adjustPeriod2PI(System.Math.Atan2(v.dotProduct(minorAxis) / minorAxis.lengthSqrd(), v.dotProduct(majorAxis) / majorAxis.lengthSqrd()));
        }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            mCenter = matrix * mCenter;
            mMajorAxis = matrix * mMajorAxis;
            mMinorAxis = matrix * mMinorAxis;
            return this;
        }
    }

    /// <summary>The knots of a NURBS curve.</summary>
    public partial class KnotVector
    {
        internal readonly List<double> mKnots;

        public KnotVector(List<double> knots) { mKnots = new List<double>(knots); }

        public List<double> knots { get { return mKnots; } }
    }

    /// <summary>A rational B-spline curve, evaluated with de Boor's algorithm.</summary>
    public partial class NurbCurve3d : Curve3d
    {
        private int mDegree;
        private KnotVector mKnots;
        private List<Point3d> mControlPoints;
        private List<double> mWeights;

        public NurbCurve3d(int degree, KnotVector knots, List<Point3d> controlPoints, List<double> weights, bool isPeriodic)
        {
            mDegree = degree;
            mKnots = knots;
            mControlPoints = new List<Point3d>(controlPoints);
            mWeights = weights != null && weights.Count == controlPoints.Count ? new List<double>(weights) : null;
        }

        public KnotVector knots { get { return mKnots; } }
        public List<Point3d> controlPoints { get { return mControlPoints; } }
        public List<double> weights { get { return mWeights; } }

        public override Entity3dType EntityType { get { return Entity3dType.kNurbCurve3d; } }

        public override Interval interval
        {
            get { return new Interval(mKnots.mKnots[mDegree], mKnots.mKnots[mControlPoints.Count]); }
        }

        public override Point3d evalPoint(double param)
        {
            List<double> u = mKnots.mKnots;
            int n = mControlPoints.Count, p = mDegree;
            param = System.Math.Max(u[p], System.Math.Min(u[n], param));
            int k = p;
            while (k < n - 1 && param >= u[k + 1])
                k++;
            // Homogeneous de Boor: weighted points (w x, w y, w z, w).
            double[,] d = new double[p + 1, 4];
            for (int j = 0; j <= p; j++)
            {
                Point3d c = mControlPoints[j + k - p];
                double w = mWeights == null ? 1 : mWeights[j + k - p];
                d[j, 0] = c.x * w; d[j, 1] = c.y * w; d[j, 2] = c.z * w; d[j, 3] = w;
            }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double span = u[j + 1 + k - r] - u[j + k - p];
                    double alpha = span == 0 ? 0 : (param - u[j + k - p]) / span;
                    for (int c = 0; c < 4; c++)
                        d[j, c] = (1 - alpha) * d[j - 1, c] + alpha * d[j, c];
                }
            return new Point3d(d[p, 0] / d[p, 3], d[p, 1] / d[p, 3], d[p, 2] / d[p, 3]);
        }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            // A new list, so that a clone sharing the old one keeps its points.
            mControlPoints = mControlPoints.ConvertAll(point => matrix * point);
            return this;
        }
    }

    public abstract partial class Surface : Entity3d
    {
        public abstract SurfaceType SurfaceType { get; }

        /// <summary>True for a plane, handed out in plane.</summary>
        public bool isPlanar(out Plane plane)
        {
            plane = this as Plane;
            return plane != null;
        }
    }

    public abstract partial class PlanarEnt : Surface
    {
        protected Point3d mPoint;
        protected Vector3d mNormal, mDirectionU, mDirectionV;

        public Point3d pointOnPlane { get { return mPoint; } }

        public Vector3d normal { get { return mNormal; } }

        public Vector3d directionU { get { return mDirectionU; } }

        public Vector3d directionV { get { return mDirectionV; } }

        public override SurfaceType SurfaceType { get { return SurfaceType.kPlanar; } }

        /// <summary>Sets the plane from a point and two in-plane axes; the normal is U x V.</summary>
        protected void Set(Point3d point, Vector3d directionU, Vector3d directionV)
        {
            mPoint = point;
            mDirectionU = directionU;
            mDirectionV = directionV;
            mNormal = directionU.crossProduct(directionV).normal();
        }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            Set(matrix * mPoint, matrix * mDirectionU, matrix * mDirectionV);
            return this;
        }

        public Point3d closestPointTo(Point3d point) { return point - mNormal * (point - mPoint).dotProduct(mNormal); }

        public Point3d closestPointTo(Point3d point, Tol tol) { return closestPointTo(point); }

        public bool isOn(Point3d point) { return isOn(point, Tol.defaultTol); }

        public bool isOn(Point3d point, Tol tol) { return System.Math.Abs((point - mPoint).dotProduct(mNormal)) <= tol.equalPoint; }

        public bool isParallelTo(PlanarEnt plane, Tol tol) { return mNormal.isParallelTo(plane.mNormal, tol); }

        public bool isCoplanarTo(PlanarEnt plane, Tol tol) { return isParallelTo(plane, tol) && isOn(plane.mPoint, tol); }
    }

    /// <summary>An infinite plane through pointOnPlane with a unit normal and unit in-plane axes U and V.</summary>
    public partial class Plane : PlanarEnt
    {
        /// <summary>The XY plane through the origin.</summary>
        public Plane() : this(Point3d.kOrigin, Vector3d.kAxisZ) { }

        public Plane(Point3d point, Vector3d normal)
        {
            Vector3d u = normal.perpVector().normal();
            Set(point, u, normal.normal().crossProduct(u));
        }

        /// <summary>The plane through point spanned by directionU and directionV; V is made square to U.</summary>
        public Plane(Point3d point, Vector3d directionU, Vector3d directionV)
        {
            Vector3d n = directionU.crossProduct(directionV).normal(), u = directionU.normal();
            Set(point, u, n.crossProduct(u));
        }

        public Plane(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis)
        {
            Set(origin, xAxis.normal(), yAxis.normal());
            mNormal = zAxis.normal();
        }

        public Plane(Plane plane) { Set(plane.mPoint, plane.mDirectionU, plane.mDirectionV); mNormal = plane.mNormal; }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            Vector3d u = (matrix * mDirectionU).normal(), v = (matrix * mDirectionV).normal();
            Set(matrix * mPoint, u, u.crossProduct(v).normal().crossProduct(u));
            return this;
        }

        /// <summary>The line where the two planes meet, or null when they are parallel.</summary>
        public Line3d Intersection(Plane plane)
        {
            Vector3d direction = mNormal.crossProduct(plane.mNormal);
            if (direction.isZeroLength())
                return null;
            // The point on both planes nearest to this plane's point.
            double d1 = mNormal.dotProduct(mPoint - Point3d.kOrigin), d2 = plane.mNormal.dotProduct(plane.mPoint - Point3d.kOrigin);
            Vector3d p = (plane.mNormal.crossProduct(direction) * d1 + direction.crossProduct(mNormal) * d2) / direction.lengthSqrd();
            return new Line3d(Point3d.kOrigin + p, direction);
        }
    }

    /// <summary>The parallelogram point1 = origin, point2 = origin + U, point3 = origin + U + V, point4 = origin + V.</summary>
    public partial class BoundedPlane : PlanarEnt
    {
        /// <summary>A unit square at point, square to normal.</summary>
        public BoundedPlane(Point3d point, Vector3d normal)
        {
            Vector3d u = normal.perpVector().normal();
            Set(point, u, normal.normal().crossProduct(u));
        }

        public BoundedPlane(Point3d origin, Vector3d directionU, Vector3d directionV) { Set(origin, directionU, directionV); }

        public Point3d point1 { get { return mPoint; } }
        public Point3d point2 { get { return mPoint + mDirectionU; } }
        public Point3d point3 { get { return mPoint + mDirectionU + mDirectionV; } }
        public Point3d point4 { get { return mPoint + mDirectionV; } }
        public Point3d Center { get { return mPoint + (mDirectionU + mDirectionV) / 2; } }

        /// <summary>Scales the parallelogram by factor about point, and returns it.</summary>
        public BoundedPlane scaleBy(double factor, Point3d point)
        {
            Set(point + (mPoint - point) * factor, mDirectionU * factor, mDirectionV * factor);
            return this;
        }
    }

    public partial class Cylinder : Surface
    {
        private Point3d mOrigin;
        private Vector3d mAxis;
        private double mRadius;

        /// <summary>The unit cylinder about the Z axis.</summary>
        public Cylinder() : this(1, Point3d.kOrigin, Vector3d.kAxisZ) { }

        public Cylinder(double radius, Point3d origin, Vector3d axisOfSymmetry)
        {
            mRadius = radius;
            mOrigin = origin;
            mAxis = axisOfSymmetry.normal();
        }

        public Point3d origin { get { return mOrigin; } }
        public Vector3d axisOfSymmetry { get { return mAxis; } }
        public double radius { get { return mRadius; } }

        public override SurfaceType SurfaceType { get { return SurfaceType.CYLINDER; } }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            mRadius = (matrix * mAxis.perpVector().normal()).length() * mRadius;
            mOrigin = matrix * mOrigin;
            mAxis = (matrix * mAxis).normal();
            return this;
        }
    }

    public partial class Cone : Surface
    {
        public override SurfaceType SurfaceType { get { return SurfaceType.kCone; } }

        /// <summary>
        /// In this stub the cone is returned unchanged, so any matrix leaves it where it was; the
        /// abstract transformBy of Entity3d, as the platform's surfaces do, moves the entity in
        /// place by the matrix.
        /// </summary>
        public override Entity3d transformBy(Matrix3d matrix) { return this; }
    }

    public partial class Torus : Surface
    {
        public Torus(Point3d center, Vector3d axis, double majorRadius, double minorRadius)
        {
            Center = center;
            Axis = axis.normal();
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
        }

        public Point3d Center { get; private set; }
        public Vector3d Axis { get; private set; }
        public double MajorRadius { get; private set; }
        public double MinorRadius { get; private set; }

        public override SurfaceType SurfaceType { get { return SurfaceType.kTorus; } }

        public override Entity3d transformBy(Matrix3d matrix)
        {
            double scale = (matrix * Axis.perpVector().normal()).length();
            Center = matrix * Center;
            Axis = (matrix * Axis).normal();
            MajorRadius *= scale;
            MinorRadius *= scale;
            return this;
        }
    }

    public partial struct Point3f
    {
        public float x, y, z;

        public Point3f(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public partial struct Vector3f
    {
        public float x, y, z;

        public Vector3f(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>The vector from one point to the other.</summary>
        public Vector3f(Point3f from, Point3f to) : this(to.x - from.x, to.y - from.y, to.z - from.z) { }

        /// <summary>Component 0, 1 or 2.</summary>
        public float this[int index] { get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException(); } }

        public Vector3f crossProduct(Vector3f v) { return new Vector3f(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }

        public static explicit operator Vector3f(Vector3d v) { return new Vector3f((float)v.x, (float)v.y, (float)v.z); }
    }

    /// <summary>The unit quaternion (X, Y, Z, W) of a matrix's rotation.</summary>
    public partial class Quatd
    {
        public double X, Y, Z, W;

        public Quatd(Matrix3d m)
        {
            double trace = m.m00 + m.m11 + m.m22;
            if (trace > 0)
            {
                double s = 2 * System.Math.Sqrt(trace + 1);
                W = s / 4; X = (m.m21 - m.m12) / s; Y = (m.m02 - m.m20) / s; Z = (m.m10 - m.m01) / s;
            }
            else if (m.m00 > m.m11 && m.m00 > m.m22)
            {
                double s = 2 * System.Math.Sqrt(1 + m.m00 - m.m11 - m.m22);
                W = (m.m21 - m.m12) / s; X = s / 4; Y = (m.m01 + m.m10) / s; Z = (m.m02 + m.m20) / s;
            }
            else if (m.m11 > m.m22)
            {
                double s = 2 * System.Math.Sqrt(1 + m.m11 - m.m00 - m.m22);
                W = (m.m02 - m.m20) / s; X = (m.m01 + m.m10) / s; Y = s / 4; Z = (m.m12 + m.m21) / s;
            }
            else
            {
                double s = 2 * System.Math.Sqrt(1 + m.m22 - m.m00 - m.m11);
                W = (m.m10 - m.m01) / s; X = (m.m02 + m.m20) / s; Y = (m.m12 + m.m21) / s; Z = s / 4;
            }
        }
    }

    /// <summary>A 2D curve of a profile path.</summary>
    public abstract partial class Entity2d
    {
    }

    /// <summary>Named by a using alias of the project; no member is called.</summary>
    public static partial class Util
    {
    }

    /// <summary>An unbounded 2D line.</summary>
    public partial class Line2d : Entity2d
    {
    }
}
