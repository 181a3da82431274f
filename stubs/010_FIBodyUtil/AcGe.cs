// Stand-in for the geometry library's native points, vectors, curves and arrays that FIBodyUtil uses, and
// its curve fit, compiled into FIBodyUtil; not the real API. The fit is a cubic B-spline through the points,
// parameterised by chord length, with the end tangents given (scaled by the chord length; a zero tangent
// takes the end chord's direction), kept as a NURBS curve of the math library under the native curve it
// hands back until that curve is destroyed; points that do not span a length give a curve with no definition.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

internal struct AcGePoint3d
{
    public double x;
    public double y;
    public double z;
}

internal struct AcGeVector3d
{
    public double x;
    public double y;
    public double z;
}

internal struct AcGeCurve3d
{
}

internal struct AcGeNurbCurve3d
{
}

internal unsafe partial class Module1
{
    private static readonly Dictionary<long, NurbCurve3d> mFitCurves = new Dictionary<long, NurbCurve3d>();

    /// <summary>AcGeNurbCurve3d(fitPoints, startTangent, endTangent).</summary>
    internal static AcGeNurbCurve3d* acge_fit_nurb_curve_(Point3dVector* fitPoints, AcGeVector3d* startTangent, AcGeVector3d* endTangent)
    {
        AcGeNurbCurve3d* curve = (AcGeNurbCurve3d*)AllocateAsmBuffer(8u);
        AcGePoint3d* data = (AcGePoint3d*)(*(int*)fitPoints);
        List<Point3d> points = new List<Point3d>();
        for (int i = 0; i < *(int*)((byte*)fitPoints + 8); i++)
        {
            points.Add(new Point3d(data[i].x, data[i].y, data[i].z));
        }
        int n = points.Count - 1;
        double[] parameters = new double[n + 1];
        for (int i = 1; i <= n; i++)
        {
            parameters[i] = parameters[i - 1] + points[i].distanceTo(points[i - 1]);
        }
        double chord = parameters[n];
        if (n < 1 || chord == 0.0)
        {
            return curve;
        }
        for (int i = 1; i <= n; i++)
        {
            parameters[i] /= chord;
        }

        // Knots 0,0,0,0, the inner parameters, 1,1,1,1; control points P0..Pn+2: the ends are the end points,
        // P1 and Pn+1 follow from the end tangents, the rest interpolate the inner points.
        List<double> knots = new List<double> { 0, 0, 0, 0 };
        for (int i = 1; i < n; i++)
        {
            knots.Add(parameters[i]);
        }
        knots.AddRange(new double[] { 1, 1, 1, 1 });
        Vector3d start = new Vector3d(startTangent->x, startTangent->y, startTangent->z);
        Vector3d end = new Vector3d(endTangent->x, endTangent->y, endTangent->z);
        start = (start.isZeroLength(Tol.defaultTol) ? points[1] - points[0] : start).normal() * chord;
        end = (end.isZeroLength(Tol.defaultTol) ? points[n] - points[n - 1] : end).normal() * chord;
        Point3d[] control = new Point3d[n + 3];
        control[0] = points[0];
        control[1] = points[0] + start * (knots[4] / 3);
        control[n + 1] = points[n] - end * ((1 - knots[n + 2]) / 3);
        control[n + 2] = points[n];

        // Row k (inner point k) of N(j, u_k) P_j = Q_k, with the known P0, P1, Pn+1, Pn+2 moved to the right.
        int unknowns = n - 1;
        double[,] matrix = new double[unknowns, unknowns];
        Vector3d[] right = new Vector3d[unknowns];
        for (int k = 1; k < n; k++)
        {
            right[k - 1] = points[k] - Point3d.kOrigin;
            for (int j = 0; j < n + 3; j++)
            {
                double basis = Basis(knots, j, 3, parameters[k]);
                if (j >= 2 && j <= n)
                {
                    matrix[k - 1, j - 2] = basis;
                }
                else
                {
                    right[k - 1] = right[k - 1] - (control[j] - Point3d.kOrigin) * basis;
                }
            }
        }
        // Gaussian elimination with partial pivoting.
        for (int c = 0; c < unknowns; c++)
        {
            int pivot = c;
            for (int r = c + 1; r < unknowns; r++)
            {
                if (System.Math.Abs(matrix[r, c]) > System.Math.Abs(matrix[pivot, c]))
                {
                    pivot = r;
                }
            }
            for (int j = 0; j < unknowns; j++)
            {
                double swap = matrix[c, j];
                matrix[c, j] = matrix[pivot, j];
                matrix[pivot, j] = swap;
            }
            Vector3d swapRight = right[c];
            right[c] = right[pivot];
            right[pivot] = swapRight;
            for (int r = c + 1; r < unknowns; r++)
            {
                double factor = matrix[r, c] / matrix[c, c];
                for (int j = c; j < unknowns; j++)
                {
                    matrix[r, j] -= factor * matrix[c, j];
                }
                right[r] = right[r] - right[c] * factor;
            }
        }
        for (int r = unknowns - 1; r >= 0; r--)
        {
            Vector3d value = right[r];
            for (int j = r + 1; j < unknowns; j++)
            {
                value = value - (control[j + 2] - Point3d.kOrigin) * matrix[r, j];
            }
            control[r + 2] = Point3d.kOrigin + value / matrix[r, r];
        }

        List<double> weights = new List<double>();
        foreach (Point3d point in control)
        {
            weights.Add(1.0);
        }
        lock (mFitCurves)
        {
            mFitCurves[(long)curve] = new NurbCurve3d(3, new KnotVector(knots), new List<Point3d>(control), weights, false);
        }
        return curve;
    }

    /// <summary>The B-spline basis function N(index, degree) at the parameter (Cox-de Boor), the last span closed.</summary>
    private static double Basis(List<double> knots, int index, int degree, double parameter)
    {
        if (degree == 0)
        {
            bool last = parameter == knots[knots.Count - 1] && knots[index] < parameter && knots[index + 1] == parameter;
            return (knots[index] <= parameter && parameter < knots[index + 1]) || last ? 1.0 : 0.0;
        }
        double value = 0.0;
        double span = knots[index + degree] - knots[index];
        if (span > 0)
        {
            value += (parameter - knots[index]) / span * Basis(knots, index, degree - 1, parameter);
        }
        span = knots[index + degree + 1] - knots[index + 1];
        if (span > 0)
        {
            value += (knots[index + degree + 1] - parameter) / span * Basis(knots, index + 1, degree - 1, parameter);
        }
        return value;
    }

    /// <summary>getDefinitionData(degree, rational, periodic, knots, controlPoints, weights) of a fitted curve.</summary>
    internal static void acge_nurb_definition_(AcGeNurbCurve3d* curve, int* degree, bool* rational, bool* periodic, DoubleVector* knots, Point3dVector* controlPoints, DoubleVector* weights)
    {
        NurbCurve3d fitted;
        lock (mFitCurves)
        {
            if (!mFitCurves.TryGetValue((long)curve, out fitted))
            {
                return;
            }
        }
        *degree = fitted.knots.knots.Count - fitted.controlPoints.Count - 1;
        *rational = false;
        *periodic = false;
        foreach (double knot in fitted.knots.knots)
        {
            double value = knot;
            InsertDoubleAt(knots, *(int*)((byte*)knots + 8), &value);
        }
        foreach (Point3d controlPoint in fitted.controlPoints)
        {
            AcGePoint3d value = new AcGePoint3d { x = controlPoint.x, y = controlPoint.y, z = controlPoint.z };
            InsertPoint3dAt(controlPoints, *(int*)((byte*)controlPoints + 8), &value);
        }
        foreach (double weight in fitted.weights)
        {
            double value = weight;
            InsertDoubleAt(weights, *(int*)((byte*)weights + 8), &value);
        }
    }

    /// <summary>AcGeDoubleArray::insertAt.</summary>
    internal static void InsertDoubleAt(DoubleVector* self, int index, double* value)
    {
        double* data = (double*)InsertSlot((int*)self, index, 8);
        *data = *value;
    }

    /// <summary>AcGePoint3dArray::insertAt.</summary>
    internal static void InsertPoint3dAt(Point3dVector* self, int index, AcGePoint3d* value)
    {
        AcGePoint3d* data = (AcGePoint3d*)InsertSlot((int*)self, index, 24);
        *data = *value;
    }

    /// <summary>
    /// Opens a slot at index in an array laid out as buffer (+0), physical length (+4), logical length
    /// (+8) and grow length (+12), growing the buffer when it is full.
    /// </summary>
    private static byte* InsertSlot(int* fields, int index, int size)
    {
        if (fields[2] >= fields[1])
        {
            int length = fields[1] + (fields[3] > 0 ? fields[3] : 1);
            byte* buffer = (byte*)AllocateAsmBuffer((uint)(length * size));
            if (fields[0] != 0)
            {
                memmove(buffer, (void*)fields[0], (uint)(fields[2] * size));
            }
            fields[0] = (int)buffer;
            fields[1] = length;
        }
        byte* slot = (byte*)fields[0] + index * size;
        memmove(slot + size, slot, (uint)((fields[2] - index) * size));
        fields[2]++;
        return slot;
    }
}
