// Stand-in for the freeform modelling kernel behind FIFreeformCommonModel: its curve-net controllers, its
// point manipulators, its point and edge lists and its session, compiled into FIFreeformCommonModel; not
// the real API. Objects are made and deleted in native memory; queries return defaults or what was set on
// the object, and the calls that hand data over keep it so a caller can read it back. The kernel keeps the
// edges the platform hands it, each with its body and its curve (and whether a periodic face uses it):
// whether it models an edge or a body's edges, curve evaluation, closest points, G2 merge checks and the
// chains of edges joined with curvature continuity are computed on those curves with the Core.Math
// replacement, over the parameter domain 0..1. The view is the one last set (direction, up and height);
// a view point's y is measured from the view's bottom, as the code hands it, and the window point
// (x, height - y) is taken to the world as the host's model window takes it, one model unit to a pixel
// from the world origin, x along the view's right and the window's y along its up; a point is dragged to
// the view ray through the cursor, on the constraint plane when one is set, else at the depth where the
// drag started.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;

namespace awLinear
{
    public struct Point
    {
        public double x;
        public double y;
        public double z;
    }
}

namespace aiBase
{
    public static class Session
    {
        /// <summary>How many times the session's native memory was released.</summary>
        public static int ShutdownCount;

        public static void Shutdown() { ShutdownCount++; }
    }
}

namespace aiForm
{
    public unsafe struct PointList
    {
        public int m_nLength;
        public awLinear.Point* m_pData;
    }

    public unsafe struct EdgeList
    {
        public int m_nLength;
        public EDGE** m_pData;
    }

    public struct LineSeg
    {
        public awLinear.Point start;
        public awLinear.Point end;
    }

    public struct CurveManip
    {
    }

    public unsafe struct EdgePointManip
    {
        public UCEditEdgeController* Controller;
        public LineSeg* ExtensionLine;
        public PointList PreviewPts;
        public PointList* AlongCurvePreview;
        public PointList* OldCurvePreview;
        public EDGE* DragAlongCurve;
        public bool HasConstraintPlane;
        public awLinear.Point ConstraintOrigin;
        public awLinear.Point ConstraintNormal;
        public bool Dragging;
        public int DragIndex;
        public double DragX;
        public double DragY;
        public EDGE* DragEdge;
        /// <summary>Where the dragged point was when the drag started.</summary>
        public awLinear.Point DragStart;

        public static EdgePointManip* Create(UCEditEdgeController* controller)
        {
            EdgePointManip* manip = (EdgePointManip*)Marshal.AllocHGlobal(sizeof(EdgePointManip));
            *manip = new EdgePointManip();
            manip->Controller = controller;
            return manip;
        }

        public static void Delete(EdgePointManip* manip) { Marshal.FreeHGlobal((IntPtr)manip); }

        /// <summary>The point of the edge's curve whose view position is nearest (x, y), if within pixelTol of it.</summary>
        public static bool GetClosestPointToCurve(UCCurveNetController* controller, EDGE* edge, double x, double y, double pixelTol, awLinear.Point* result)
        {
            Curve3d curve = FreeformKernel.Curve(edge);
            Line3d ray;
            if (curve == null || !FreeformKernel.ViewRay(x, y, out ray))
            {
                return false;
            }
            Point3d onCurve = new Point3d();
            new Ray3d(ray.evalPoint(-1e6), ray.direction).closestPointTo(curve, ref onCurve);
            if (ray.distanceTo(onCurve) > pixelTol)
            {
                return false;
            }
            *result = FreeformKernel.ToPoint(onCurve);
            return true;
        }

        public bool IsSlideOnCurve(int ptIndex) { return false; }
        public bool IsSnapped() { return false; }
        public bool IsShapePoint(int ptIndex) { return false; }
        public bool IsEndPoint(int ptIndex) { return false; }
        public void SetDragAlongCurve(EDGE* edge) { DragAlongCurve = edge; }
        public void SetConstraintPlane(awLinear.Point* origin, awLinear.Point* normal) { HasConstraintPlane = true; ConstraintOrigin = *origin; ConstraintNormal = *normal; }
        public void ResetConstraintPlane() { HasConstraintPlane = false; }

        /// <summary>Starts at the edge's curve point under (x, y), or at (x, y) on the view plane through the origin.</summary>
        public void StartDrag(int ptIndex, double x, double y, EDGE* edge)
        {
            Dragging = true; DragIndex = ptIndex; DragX = x; DragY = y; DragEdge = edge;
            Curve3d curve = FreeformKernel.Curve(edge);
            OldCurvePreview = FreeformKernel.Tessellate(curve);
            AlongCurvePreview = FreeformKernel.Tessellate(FreeformKernel.Curve(DragAlongCurve));
            Line3d ray;
            if (!FreeformKernel.ViewRay(x, y, out ray))
            {
                return;
            }
            Point3d start = ray.pointOnLine;
            if (curve != null)
            {
                new Ray3d(ray.evalPoint(-1e6), ray.direction).closestPointTo(curve, ref start);
            }
            DragStart = FreeformKernel.ToPoint(start);
        }

        /// <summary>
        /// Moves the point to where the view ray through (x, y) meets the constraint plane, or, without one,
        /// the view plane through the drag's start; the extension line runs from the start to it.
        /// </summary>
        public bool OnDrag(double x, double y, awLinear.Point* result)
        {
            DragX = x; DragY = y;
            Line3d ray;
            if (!FreeformKernel.ViewRay(x, y, out ray))
            {
                return false;
            }
            Point3d start = new Point3d(DragStart.x, DragStart.y, DragStart.z);
            Plane plane = HasConstraintPlane
                ? new Plane(new Point3d(ConstraintOrigin.x, ConstraintOrigin.y, ConstraintOrigin.z), new Vector3d(ConstraintNormal.x, ConstraintNormal.y, ConstraintNormal.z))
                : new Plane(start, ray.direction);
            Point3d moved = new Point3d();
            if (!ray.intersectWith(plane, ref moved))
            {
                return false;
            }
            *result = FreeformKernel.ToPoint(moved);
            if (ExtensionLine == null)
            {
                ExtensionLine = (LineSeg*)Marshal.AllocHGlobal(sizeof(LineSeg));
                PreviewPts.m_pData = (awLinear.Point*)Marshal.AllocHGlobal(sizeof(awLinear.Point));
            }
            ExtensionLine->start = DragStart;
            ExtensionLine->end = *result;
            PreviewPts.m_pData[0] = *result;
            PreviewPts.m_nLength = 1;
            return true;
        }
        public void EndDrag(double x, double y) { Dragging = false; DragX = x; DragY = y; }
        public bool GetTJunctionFrame(int ptIndex, awLinear.Point* frame) { return false; }
    }

    public unsafe struct EndPointManip
    {
        public UCEditEdgeController* Controller;
        public bool IsLine;
        public bool Dragging;

        public static EndPointManip* Create(UCEditEdgeController* controller, bool isLine)
        {
            EndPointManip* manip = (EndPointManip*)Marshal.AllocHGlobal(sizeof(EndPointManip));
            *manip = new EndPointManip();
            manip->Controller = controller;
            manip->IsLine = isLine;
            manip->Dragging = true;
            return manip;
        }

        public static void Delete(EndPointManip* manip) { Marshal.FreeHGlobal((IntPtr)manip); }

        public void EndDrag() { Dragging = false; }
    }

    /// <summary>The kernel's queries about its edges and bodies.</summary>
    public static unsafe class FreeformKernel
    {
        private static readonly Dictionary<long, Curve3d> mCurves = new Dictionary<long, Curve3d>();
        private static readonly Dictionary<long, long> mBodies = new Dictionary<long, long>();
        private static readonly HashSet<long> mPeriodicFaceEdges = new HashSet<long>();

        /// <summary>The platform hands the kernel an edge of a body with its curve, and whether a face with a periodic surface uses it.</summary>
        public static void SetEdge(EDGE* edge, void* body, Curve3d curve, bool periodicFaces)
        {
            lock (mCurves)
            {
                mCurves[(long)edge] = curve;
                mBodies[(long)edge] = (long)body;
                if (periodicFaces)
                    mPeriodicFaceEdges.Add((long)edge);
                else
                    mPeriodicFaceEdges.Remove((long)edge);
            }
        }

        /// <summary>The curve kept for the edge, or null.</summary>
        internal static Curve3d Curve(EDGE* edge)
        {
            Curve3d curve;
            lock (mCurves)
            {
                return mCurves.TryGetValue((long)edge, out curve) ? curve : null;
            }
        }

        /// <summary>The curve's parameter for a kernel parameter of the domain 0..1.</summary>
        internal static double CurveParam(Curve3d curve, double param)
        {
            return curve.interval.lower + param * (curve.interval.upper - curve.interval.lower);
        }

        internal static awLinear.Point ToPoint(Point3d point)
        {
            awLinear.Point p = new awLinear.Point();
            p.x = point.x;
            p.y = point.y;
            p.z = point.z;
            return p;
        }

        internal static awLinear.Point ToPoint(Vector3d vector)
        {
            return ToPoint(Point3d.kOrigin + vector);
        }

        /// <summary>The line along the view direction through the view point (x, y); false while no view is set.</summary>
        internal static bool ViewRay(double x, double y, out Line3d ray)
        {
            ray = null;
            Vector3d direction = new Vector3d(ViewDirection.x, ViewDirection.y, ViewDirection.z);
            Vector3d up = new Vector3d(ViewUp.x, ViewUp.y, ViewUp.z);
            Vector3d right = direction.crossProduct(up);
            if (right.isZeroLength())
            {
                return false;
            }
            up = right.crossProduct(direction).normal();
            ray = new Line3d(Point3d.kOrigin + right.normal() * x + up * (ViewHeight - y), direction);
            return true;
        }

        /// <summary>The curve as a polyline of 33 points evenly spaced in parameter, in new native memory; null for no curve.</summary>
        internal static PointList* Tessellate(Curve3d curve)
        {
            if (curve == null)
            {
                return null;
            }
            PointList* points = (PointList*)Marshal.AllocHGlobal(sizeof(PointList));
            Tessellate(curve, points);
            return points;
        }

        internal static void Tessellate(Curve3d curve, PointList* points)
        {
            const int count = 33;
            points->m_nLength = count;
            points->m_pData = (awLinear.Point*)Marshal.AllocHGlobal(count * sizeof(awLinear.Point));
            for (int i = 0; i < count; i++)
            {
                points->m_pData[i] = ToPoint(curve.evalPoint(CurveParam(curve, (double)i / (count - 1))));
            }
        }

        /// <summary>
        /// The edge, then the edges of its body joined to it one after another where their curves meet at an end
        /// and run on with the same tangent and curvature, in new native memory; none for an edge without a curve.
        /// </summary>
        public static void GetG2ContinuousEdges(EDGE* edge, EdgeList* found)
        {
            List<long> chain = new List<long>();
            lock (mCurves)
            {
                if (mCurves.ContainsKey((long)edge))
                {
                    chain.Add((long)edge);
                }
                for (int i = 0; i < chain.Count; i++)
                {
                    foreach (KeyValuePair<long, Curve3d> other in mCurves)
                    {
                        if (!chain.Contains(other.Key) && mBodies[other.Key] == mBodies[chain[i]] && G2Joined(mCurves[chain[i]], other.Value))
                        {
                            chain.Add(other.Key);
                        }
                    }
                }
            }
            found->m_nLength = chain.Count;
            found->m_pData = (EDGE**)Marshal.AllocHGlobal(System.Math.Max(chain.Count, 1) * sizeof(EDGE*));
            for (int i = 0; i < chain.Count; i++)
            {
                found->m_pData[i] = (EDGE*)chain[i];
            }
        }

        /// <summary>Whether the curves meet at an end where one runs on into the other with the same tangent and curvature.</summary>
        private static bool G2Joined(Curve3d curve, Curve3d other)
        {
            Tol tol = new Tol(1e-6, 1e-4, 1e-6);
            foreach (bool atEnd in new[] { false, true })
            {
                foreach (bool otherAtEnd in new[] { false, true })
                {
                    Point3d point, otherPoint;
                    Vector3d tangent, otherTangent, curvature, otherCurvature;
                    EndFrame(curve, atEnd, out point, out tangent, out curvature);
                    EndFrame(other, otherAtEnd, out otherPoint, out otherTangent, out otherCurvature);
                    // Leaving the curve through the joint and entering the other from it go the same way.
                    Vector3d leaving = atEnd ? tangent : -tangent, entering = otherAtEnd ? -otherTangent : otherTangent;
                    if (point.isEqualTo(otherPoint, tol) && leaving.isEqualTo(entering, tol) && curvature.isEqualTo(otherCurvature, tol))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>The point, unit tangent and curvature vector at an end of the curve, from differences taken inside it.</summary>
        private static void EndFrame(Curve3d curve, bool atEnd, out Point3d point, out Vector3d tangent, out Vector3d curvature)
        {
            double step = (atEnd ? -1e-4 : 1e-4) * (curve.interval.upper - curve.interval.lower);
            point = curve.evalPoint(atEnd ? curve.interval.upper : curve.interval.lower);
            Vector3d[] d = new Vector3d[4];
            for (int i = 1; i < 4; i++)
            {
                d[i] = curve.evalPoint((atEnd ? curve.interval.upper : curve.interval.lower) + i * step) - point;
            }
            Vector3d first = (d[1] * 4 - d[2]) / (2 * step), second = (d[2] * 4 - d[1] * 5 - d[3]) / (step * step);
            double speed = first.length();
            tangent = first / speed;
            curvature = first.crossProduct(second).crossProduct(first) / (speed * speed * speed * speed);
        }

        public static bool HasPeriodicFaces(EDGE* edge) { lock (mCurves) { return mPeriodicFaceEdges.Contains((long)edge); } }

        /// <summary>Whether the kernel was handed the edge.</summary>
        public static bool IsModelled(EDGE* edge) { return Curve(edge) != null; }

        /// <summary>How many of the edges handed to the kernel belong to the body.</summary>
        public static int EdgeCount(void* body)
        {
            int count = 0;
            lock (mCurves)
            {
                foreach (long edgeBody in mBodies.Values)
                {
                    if (edgeBody == (long)body)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        public static bool GetMirrorPlaneBoundary(void* body, awLinear.Point* center, awLinear.Point* normal, awLinear.Point* corners) { return false; }

        /// <summary>The view the kernel drags and snaps in, as last set.</summary>
        public static awLinear.Point ViewDirection;
        public static awLinear.Point ViewUp;
        public static double ViewHeight;

        public static void SetView(awLinear.Point* direction, awLinear.Point* up, double height) { ViewDirection = *direction; ViewUp = *up; ViewHeight = height; }
    }
}

namespace Autodesk.Catalyst.Freeway.Components.UCFreeformInterface
{
    /// <summary>The controller of a curve network; the controllers below start with it.</summary>
    public unsafe struct UCCurveNetController
    {
        public int BodyCheckLevel;
        public int HoldCurveCount;

        public bool EvalCurvePoint(EDGE* edge, double param, awLinear.Point* result)
        {
            Curve3d curve = aiForm.FreeformKernel.Curve(edge);
            if (curve == null)
            {
                return false;
            }
            *result = aiForm.FreeformKernel.ToPoint(curve.evalPoint(aiForm.FreeformKernel.CurveParam(curve, param)));
            return true;
        }

        public bool GetCurveParamDomain(EDGE* edge, double* min, double* max)
        {
            if (aiForm.FreeformKernel.Curve(edge) == null)
            {
                return false;
            }
            *min = 0.0;
            *max = 1.0;
            return true;
        }

        /// <summary>The point, unit tangent and curvature vector (towards the centre, of length 1 / radius) at param.</summary>
        public bool EvalCurvature(EDGE* edge, double param, awLinear.Point* position, awLinear.Point* tangent, awLinear.Point* curvature)
        {
            Curve3d curve = aiForm.FreeformKernel.Curve(edge);
            if (curve == null)
            {
                return false;
            }
            List<Vector3d> derivatives;
            Point3d point = curve.evalPoint(aiForm.FreeformKernel.CurveParam(curve, param), 2, out derivatives);
            Vector3d first = derivatives[0], second = derivatives[1];
            double speed = first.length();
            if (speed == 0.0)
            {
                return false;
            }
            *position = aiForm.FreeformKernel.ToPoint(point);
            *tangent = aiForm.FreeformKernel.ToPoint(first / speed);
            *curvature = aiForm.FreeformKernel.ToPoint(first.crossProduct(second).crossProduct(first) / (speed * speed * speed * speed));
            return true;
        }

        public bool GetCurveTessellation(EDGE* edge, aiForm.PointList* points)
        {
            Curve3d curve = aiForm.FreeformKernel.Curve(edge);
            if (curve == null)
            {
                return false;
            }
            aiForm.FreeformKernel.Tessellate(curve, points);
            return true;
        }

        /// <summary>
        /// The continuity the curve keeps across its knots: 2 (G2) for a curve without breaks, else the NURBS
        /// degree less the largest interior knot multiplicity, at most 2; 0 for an edge without a curve.
        /// </summary>
        public int GetCurveForm(EDGE* edge)
        {
            Curve3d curve = aiForm.FreeformKernel.Curve(edge);
            NurbCurve3d nurbs = curve as NurbCurve3d;
            if (nurbs == null)
            {
                return curve == null ? 0 : 2;
            }
            List<double> knots = nurbs.knots.knots;
            int degree = knots.Count - nurbs.controlPoints.Count - 1;
            int form = 2;
            for (int i = degree + 1; i < nurbs.controlPoints.Count; )
            {
                int multiplicity = 1;
                while (i + multiplicity < nurbs.controlPoints.Count && knots[i + multiplicity] == knots[i])
                {
                    multiplicity++;
                }
                form = System.Math.Min(form, degree - multiplicity);
                i += multiplicity;
            }
            return System.Math.Max(form, 0);
        }
        public void SetBodyCheckLevel(int level) { BodyCheckLevel = level; }
        public void AddHoldCurve(EDGE* edge) { HoldCurveCount++; }
        public void ClearHoldCurves() { HoldCurveCount = 0; }
        public void FindEdgesConnectedWithFitPoint(EDGE* edge, bool first, aiForm.EdgeList* found) { }
    }

    public unsafe struct UCEditEdgeController
    {
        public UCCurveNetController Net;

        public static UCEditEdgeController* Create() { return New<UCEditEdgeController>(); }
        public static void Delete(UCEditEdgeController* controller) { Marshal.FreeHGlobal((IntPtr)controller); }

        /// <summary>Whether the two edges' curves are different and meet at an end, where they can be merged.</summary>
        public bool ValidForG2Merge(EDGE* edge, EDGE* mergeEdge, int mergeType)
        {
            Curve3d curve = aiForm.FreeformKernel.Curve(edge), mergeCurve = aiForm.FreeformKernel.Curve(mergeEdge);
            if (curve == null || mergeCurve == null || edge == mergeEdge)
            {
                return false;
            }
            Point3d start = new Point3d(), end = new Point3d(), mergeStart = new Point3d(), mergeEnd = new Point3d();
            curve.hasStartPoint(ref start);
            curve.hasEndPoint(ref end);
            mergeCurve.hasStartPoint(ref mergeStart);
            mergeCurve.hasEndPoint(ref mergeEnd);
            return start.isEqualTo(mergeStart) || start.isEqualTo(mergeEnd) || end.isEqualTo(mergeStart) || end.isEqualTo(mergeEnd);
        }

        internal static T* New<T>() where T : unmanaged
        {
            T* controller = (T*)Marshal.AllocHGlobal(sizeof(T));
            *controller = default(T);
            return controller;
        }
    }

    public unsafe struct UCPlanarizeCurveController
    {
        public UCCurveNetController Net;

        public static UCPlanarizeCurveController* Create() { return UCEditEdgeController.New<UCPlanarizeCurveController>(); }
        public static void Delete(UCPlanarizeCurveController* controller) { Marshal.FreeHGlobal((IntPtr)controller); }

        public bool GetPlaneBoundary(awLinear.Point* corners) { return false; }
        public bool GetCurveTessellation(aiForm.PointList* points) { return false; }
    }

    public unsafe struct UCCurveEvaluationController
    {
        public UCCurveNetController Net;

        public static UCCurveEvaluationController* Create() { return UCEditEdgeController.New<UCCurveEvaluationController>(); }
        public static void Delete(UCCurveEvaluationController* controller) { Marshal.FreeHGlobal((IntPtr)controller); }
    }

    public unsafe struct UCTransformEdgeController
    {
        public UCCurveNetController Net;
        public bool Symmetry;

        public static UCTransformEdgeController* Create() { return UCEditEdgeController.New<UCTransformEdgeController>(); }
        public static void Delete(UCTransformEdgeController* controller) { Marshal.FreeHGlobal((IntPtr)controller); }

        public void RespectSymmetry(bool onOff) { Symmetry = onOff; }
    }

    public struct EditEdgeController
    {
    }
}
