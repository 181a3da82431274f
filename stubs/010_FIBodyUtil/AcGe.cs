// Stand-in for the geometry library's native points, vectors, curves and arrays that FIBodyUtil uses, and
// its curve fit, compiled into FIBodyUtil; not the real API. The fit keeps the points and tangents it is
// handed; the fitted curve's definition is what was set in FitDefinition (none unless a caller sets one).
using System.Collections.Generic;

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

/// <summary>The definition the stand-in fit reports for the curves it makes.</summary>
internal static class FitDefinition
{
    public static int Degree;
    public static bool Rational;
    public static bool Periodic;
    public static double[] Knots = new double[0];
    public static AcGePoint3d[] ControlPoints = new AcGePoint3d[0];
    public static double[] Weights = new double[0];

    public static List<AcGePoint3d> LastFitPoints = new List<AcGePoint3d>();
    public static AcGeVector3d LastStartTangent;
    public static AcGeVector3d LastEndTangent;
}

internal unsafe partial class Module1
{
    /// <summary>AcGeNurbCurve3d(fitPoints, startTangent, endTangent).</summary>
    internal static AcGeNurbCurve3d* acge_fit_nurb_curve_(Point3dVector* fitPoints, AcGeVector3d* startTangent, AcGeVector3d* endTangent)
    {
        FitDefinition.LastFitPoints.Clear();
        AcGePoint3d* data = (AcGePoint3d*)(*(int*)fitPoints);
        for (int i = 0; i < *(int*)((byte*)fitPoints + 8); i++)
        {
            FitDefinition.LastFitPoints.Add(data[i]);
        }
        FitDefinition.LastStartTangent = *startTangent;
        FitDefinition.LastEndTangent = *endTangent;
        return (AcGeNurbCurve3d*)AllocateAsmBuffer(8u);
    }

    /// <summary>getDefinitionData(degree, rational, periodic, knots, controlPoints, weights).</summary>
    internal static void acge_nurb_definition_(AcGeNurbCurve3d* curve, int* degree, bool* rational, bool* periodic, DoubleVector* knots, Point3dVector* controlPoints, DoubleVector* weights)
    {
        *degree = FitDefinition.Degree;
        *rational = FitDefinition.Rational;
        *periodic = FitDefinition.Periodic;
        foreach (double knot in FitDefinition.Knots)
        {
            double value = knot;
            ajl(knots, *(int*)((byte*)knots + 8), &value);
        }
        foreach (AcGePoint3d controlPoint in FitDefinition.ControlPoints)
        {
            AcGePoint3d value = controlPoint;
            ajm(controlPoints, *(int*)((byte*)controlPoints + 8), &value);
        }
        foreach (double weight in FitDefinition.Weights)
        {
            double value = weight;
            ajl(weights, *(int*)((byte*)weights + 8), &value);
        }
    }

    /// <summary>AcGeDoubleArray::insertAt.</summary>
    internal static void ajl(DoubleVector* self, int index, double* value)
    {
        double* data = (double*)InsertSlot((int*)self, index, 8);
        *data = *value;
    }

    /// <summary>AcGePoint3dArray::insertAt.</summary>
    internal static void ajm(Point3dVector* self, int index, AcGePoint3d* value)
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
