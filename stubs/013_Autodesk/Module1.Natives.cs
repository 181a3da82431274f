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
    internal static void* Malloc(uint byteCount) { return (void*)Marshal.AllocHGlobal((int)byteCount); }
    internal static double* AllocateDoubleStorage(uint count, int hint) { return (double*)Marshal.AllocHGlobal((int)count * sizeof(double)); }
    internal static EdgeNodeList._Node* AllocateEdgeNodeStorage(uint count, int hint) { return (EdgeNodeList._Node*)Marshal.AllocHGlobal((int)count * 32); }
    /// <summary>
    /// Releases nothing, unlike C++ operator delete, so memory from Malloc and the Allocate helpers
    /// stays held; AllocHGlobal blocks are released only through FreeHGlobal.
    /// </summary>
    internal static void delete(void* pointer) { }
    internal static void delete(int pointer) { }
    internal static void* memmove(void* destination, void* source, uint count) { Buffer.MemoryCopy(source, destination, count, count); return destination; }
    /// <summary>
    /// Copies nothing and returns destination itself, unlike the C++ library's uninitialized copy,
    /// which constructs each element of [first, last) there and returns the position after the last
    /// one.
    /// </summary>
    internal static double* UninitializedCopyDoublesTagged(DoubleCursor first, DoubleCursor last, double* destination, BlankSetRecord* allocator, _Nonscalar_ptr_iterator_tag tag) { return destination; }
    internal static void __ExceptionPtrCopy(_Exception_ptr* target, _Exception_ptr* source) { }
    internal static void AdvanceListIterator(ListHandle* iterator) { }
    internal static void InsertEdgeNode(EdgeList* self, mi* result, EdgeNodeList._Node* node, bool left) { }
    internal static EdgeNodeList._Node* BuildEdgeNode(EdgeNodeListOwner* self, EDGE** value) { return null; }
    internal static void AssignSubstring(StringBuffer* self, StringBuffer* right, uint offset, uint count) { }
    internal static void AddHandleReference(int handle) { }
    internal static void AddLocaleReference(int locale) { }
    internal static void Free(void* points) { }
    internal static void Free(uint data) { }
    internal static void AddStringReference(int handle) { }
    internal static void DestroyException(exception* error) { }
    internal static void AssignVectorImpl(VectorImpl* target, VectorImpl* source) { }
    internal static void DestroyVectorImpl(VectorImpl* buffer) { }
    internal static void AddErrorInfoReference(int errorInfo) { }
    internal static void OrphanAllIterators(_Container_base0* container) { }

    // gcroot<EntitiesTracker> and gcroot<FreewayBody>: the slot holds a GCHandle as an int.
    internal static EntitiesTracker GetTrackerTarget(nc* slot) { return (EntitiesTracker)Target((int*)slot); }
    internal static FreewayBody GetBodyTarget(nd* slot) { return (FreewayBody)Target((int*)slot); }
    internal static void SetTrackerTarget(na* slot, EntitiesTracker tracker) { SetTarget((int*)slot, tracker); }
    internal static void SetBodyTarget(nb* slot, FreewayBody body) { SetTarget((int*)slot, body); }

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
