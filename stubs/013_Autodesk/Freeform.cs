// Stand-in for the freeform modelling kernel behind FIFreeformCommonModel: its curve-net controllers, its
// point manipulators, its point and edge lists and its session, compiled into FIFreeformCommonModel; not
// the real API. Objects are made and deleted in native memory; queries return defaults or what was set on
// the object, and the calls that hand data over keep it so a caller can read it back.
using System;
using System.Runtime.InteropServices;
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

        public static EdgePointManip* Create(UCEditEdgeController* controller)
        {
            EdgePointManip* manip = (EdgePointManip*)Marshal.AllocHGlobal(sizeof(EdgePointManip));
            *manip = new EdgePointManip();
            manip->Controller = controller;
            return manip;
        }

        public static void Delete(EdgePointManip* manip) { Marshal.FreeHGlobal((IntPtr)manip); }

        public static bool GetClosestPointToCurve(UCCurveNetController* controller, EDGE* edge, double x, double y, double pixelTol, awLinear.Point* result) { return false; }

        public bool IsSlideOnCurve(int ptIndex) { return false; }
        public bool IsSnapped() { return false; }
        public bool IsShapePoint(int ptIndex) { return false; }
        public bool IsEndPoint(int ptIndex) { return false; }
        public void SetDragAlongCurve(EDGE* edge) { DragAlongCurve = edge; }
        public void SetConstraintPlane(awLinear.Point* origin, awLinear.Point* normal) { HasConstraintPlane = true; ConstraintOrigin = *origin; ConstraintNormal = *normal; }
        public void ResetConstraintPlane() { HasConstraintPlane = false; }
        public void StartDrag(int ptIndex, double x, double y, EDGE* edge) { Dragging = true; DragIndex = ptIndex; DragX = x; DragY = y; DragEdge = edge; }
        public bool OnDrag(double x, double y, awLinear.Point* result) { DragX = x; DragY = y; return false; }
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
        public static void GetG2ContinuousEdges(EDGE* edge, EdgeList* found) { }
        public static bool HasPeriodicFaces(EDGE* edge) { return false; }
        public static bool IsModelled(EDGE* edge) { return false; }
        public static int EdgeCount(void* body) { return 0; }
        public static bool GetMirrorPlaneBoundary(void* body, awLinear.Point* center, awLinear.Point* normal, awLinear.Point* corners) { return false; }

        /// <summary>The view the kernel drags and snaps in, as last set.</summary>
        public static awLinear.Point ViewDirection;
        public static awLinear.Point ViewUp;

        public static void SetView(awLinear.Point* direction, awLinear.Point* up) { ViewDirection = *direction; ViewUp = *up; }
    }
}

namespace Autodesk.Catalyst.Freeway.Components.UCFreeformInterface
{
    /// <summary>The controller of a curve network; the controllers below start with it.</summary>
    public unsafe struct UCCurveNetController
    {
        public int BodyCheckLevel;
        public int HoldCurveCount;

        public bool EvalCurvePoint(EDGE* edge, double param, awLinear.Point* result) { return false; }
        public bool GetCurveParamDomain(EDGE* edge, double* min, double* max) { return false; }
        public bool EvalCurvature(EDGE* edge, double param, awLinear.Point* position, awLinear.Point* tangent, awLinear.Point* curvature) { return false; }
        public bool GetCurveTessellation(EDGE* edge, aiForm.PointList* points) { return false; }
        public int GetCurveForm(EDGE* edge) { return 0; }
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

        public bool ValidForG2Merge(EDGE* edge, EDGE* mergeEdge, int mergeType) { return false; }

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
