// Stand-in for the geometry library's 2D types and curve calls that FIDCM2Solver uses (points, vectors,
// tolerance, curve objects; is-on, radius, start and end parameters, evaluation, conversion to a 3D
// NURBS). Compiled into FIDCM2Solver; not the real API. The calls return defaults.
using Autodesk.Catalyst.Components.Core.Math;

internal struct AcGePoint2d
{
    public double x;
    public double y;
}

internal struct AcGeVector2d
{
    public double x;
    public double y;
}

internal struct AcGeTol
{
}

internal struct AcGeCurve2d
{
}

internal struct AcGeCircArc2d
{
}

internal struct AcGeSplineEnt2d
{
}

internal struct AcGeNurbCurve2d
{
}

internal unsafe partial class Module1
{
    /// <summary>isOn.</summary>
    internal static int CurveIsOn(AcGeCurve2d* curve, AcGePoint2d* point, double* param, AcGeTol* tol) { return 0; }

    /// <summary>radius.</summary>
    internal static double ArcRadius(AcGeCircArc2d* arc) { return 0.0; }

    /// <summary>startParam.</summary>
    internal static double SplineStartParam(AcGeSplineEnt2d* spline) { return 0.0; }

    /// <summary>endParam.</summary>
    internal static double SplineEndParam(AcGeSplineEnt2d* spline) { return 0.0; }

    /// <summary>evalPoint.</summary>
    internal static void CurveEvalPoint(AcGeCurve2d* curve, AcGePoint2d* result, double param) { }

    /// <summary>evalPoint with the first derivative.</summary>
    internal static void CurveEvalDerivative(AcGeCurve2d* curve, AcGeVector2d* result, double param) { }

    /// <summary>The 2D NURBS as a 3D one in the sketch plane.</summary>
    internal static NurbCurve3d ToNurbCurve3d(AcGeNurbCurve2d* curve) { return null; }
}
