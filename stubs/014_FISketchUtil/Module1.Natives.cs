// Stand-in for the native functions FISketchUtil's native half calls and has no body for: the C++
// runtime's allocation, container and exception helpers and the kernel's reference counting. Allocators
// really allocate; the rest do nothing. Not the real API.
using System;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.Components.FISketchUtil;
using std;

internal unsafe partial class Module1
{
    internal static void __ExceptionPtrCopy(_Exception_ptr* target, _Exception_ptr* rhs) { }
    internal static void DestroyException(exception* error) { }
    internal static void AddErrorReference(int errorInfo) { }
    internal static void LocaleAddReference(int impl) { }
    internal static void DeleteBody(uint handle) { }
    internal static void InitTimeValue(time_val* target, long seconds, int fraction, long ticks) { }
    internal static void OrphanAll(_Container_base0* container) { }
    internal static void ReserveDoubles(double_vector* values, uint count) { }
    internal static void ReservePoints(point_vector* points, uint count) { }
    internal static double* AllocateDoubleArray(uint count, int hint) { return (double*)Marshal.AllocHGlobal((int)count * sizeof(double)); }
    internal static AcGePoint3d* AllocatePointArray(uint count, int hint) { return (AcGePoint3d*)Marshal.AllocHGlobal((int)count * sizeof(AcGePoint3d)); }
    internal static AcGePoint3d* UninitializedCopyPoints(AcGePoint3d* first, AcGePoint3d* last, AcGePoint3d* destination, point_allocator* allocator, int unused, _Nonscalar_ptr_iterator_tag category) { return destination; }
    internal static void DestroyNurbCurve(AcGeNurbCurve3d* curve) { }
    internal static void DestroyProfileBuilder(ProfileBuilder* builder) { }
    internal static void @delete(void* pointer) { }
}
