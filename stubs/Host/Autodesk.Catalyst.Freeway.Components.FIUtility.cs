// Stand-in for the freeform kernel's utilities (Autodesk.Catalyst.Freeway.Components.FIUtility): curve
// operations (reversed and trimmed copies come back as the curve given; lengths, derivatives and closest
// points are not computed), the memory monitor (off) and the union of an instance's bodies (no tag). Not
// the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.Components.FIUtility
{
    public static partial class FICurveUtil
    {
        public static Curve3d GetReversedCurve(Curve3d curve) { return curve; }
        public static NurbCurve3d GetTrimmedCurve(NurbCurve3d curve, double startParam, double endParam) { return curve; }
        public static double GetCurveLength(Curve3d curve) { return 0.0; }
        public static bool GetSplineDerivative(NurbCurve3d curve, double param, int order, List<double> derivative) { return false; }
        public static bool ClosestPointTo(Line3d line, Curve3d curve, ref Point3d point, double tolerance) { return false; }
        public static bool IsOn(Curve3d curve, Point3d point) { return false; }
    }

    public static partial class MemoryDumpUtil
    {
        public static bool MemoryMonitoringStarted() { return false; }
        public static void DumpMemoryStatistics(string commandId) { }
    }

    public static partial class FIUtil
    {
        public static TagIdType GetUnionedBodyTag(FINameTagDatabase tagDatabase, ComponentDefinition component) { return null; }
    }
}
