// Stand-in for the native functions FIFreeformCommonModel's native half calls and has no body for: the C
// and C++ runtime's allocation, memmove, container, locale and exception helpers, and msclr's gcroot
// handles (kept as GCHandles in the slot, as gcroot does). Allocators really allocate; the rest do
// nothing. Not the real API.
using System;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using std;

namespace msclr
{
    public static class _detail_class
    {
        public static readonly string _safe_true = "true";
        public static readonly string _safe_false = null;
    }
}

internal unsafe partial class Module1
{
    internal static void* aue(uint byteCount) { return (void*)Marshal.AllocHGlobal((int)byteCount); }
    internal static double* ags(uint count, int hint) { return (double*)Marshal.AllocHGlobal((int)count * sizeof(double)); }
    internal static EdgeNodeList._Node* aha(uint count, int hint) { return (EdgeNodeList._Node*)Marshal.AllocHGlobal((int)count * 32); }
    internal static void delete(void* pointer) { }
    internal static void delete(int pointer) { }
    internal static void* memmove(void* destination, void* source, uint count) { Buffer.MemoryCopy(source, destination, count, count); return destination; }
    internal static double* aih(DoubleCursor first, DoubleCursor last, double* destination, BlankSetRecord* allocator, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static void __ExceptionPtrCopy(_Exception_ptr* target, _Exception_ptr* source) { }
    internal static void abw(ListHandle* iterator) { }
    internal static void ahk(ListHandle* self) { }
    internal static void ahc(EdgeList* self, mi* result, EdgeNodeList._Node* node, bool left) { }
    internal static EdgeNodeList._Node* aho(EdgeNodeListOwner* self, EDGE** value) { return null; }
    internal static void akq(StringBuffer* self, StringBuffer* right, uint offset, uint count) { }
    internal static void ant(int handle) { }
    internal static void anu(int locale) { }
    internal static void anv(void* points) { }
    internal static void anv(uint data) { }
    internal static void anw(int handle) { }
    internal static void aoa(exception* error) { }
    internal static void apf(VectorImpl* target, VectorImpl* source) { }
    internal static void apg(VectorImpl* buffer) { }
    internal static void aph(int errorInfo) { }
    internal static void aqe(_Container_base0* container) { }

    // gcroot<EntitiesTracker> and gcroot<FreewayBody>: the slot holds a GCHandle as an int.
    internal static EntitiesTracker akk(nc* slot) { return (EntitiesTracker)Target((int*)slot); }
    internal static FreewayBody akp(nd* slot) { return (FreewayBody)Target((int*)slot); }
    internal static void akv(na* slot, EntitiesTracker tracker) { SetTarget((int*)slot, tracker); }
    internal static void akw(nb* slot, FreewayBody body) { SetTarget((int*)slot, body); }

    private static object Target(int* slot)
    {
        return *slot == 0 ? null : GCHandle.FromIntPtr(new IntPtr(*slot)).Target;
    }

    private static void SetTarget(int* slot, object target)
    {
        if (*slot == 0)
        {
            *slot = (int)GCHandle.ToIntPtr(GCHandle.Alloc(target));
        }
        else
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*slot));
            handle.Target = target;
        }
    }
}
