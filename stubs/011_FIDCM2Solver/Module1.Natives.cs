// Stand-in for the C and C++ runtime calls FIDCM2Solver's native half makes and has no body for:
// operator new and delete, memmove, and the container, locale and exception helpers. Compiled into
// FIDCM2Solver; not the real API. The native half keeps pointers in 32-bit ints, so on a 64-bit Linux
// process operator new hands out memory mapped below 2 GB (asked of mmap, by the allocator shared
// with FIBodyUtil's stand-in); elsewhere it falls back
// to the process heap, which is right for a 32-bit process only. delete leaves memory in place.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // The arena allocator is FIBodyUtil's stand-in (stubs/010_FIBodyUtil/Module1.Allocator.cs), compiled in here too.
    internal static void* @new(uint size) { return AllocateAsmBuffer(size); }

    internal static void delete(void* memory) { }
    internal static int* AllocateIntStorage(uint count, int hint) { return (int*)@new(count * 4u); }
    internal static void* memmove(void* destination, void* source, uint count) { Buffer.MemoryCopy(source, destination, count, count); return destination; }
    internal static void __ExceptionPtrCopy(std._Exception_ptr* target, std._Exception_ptr* source) { }
    internal static void DestroyException(std.exception* error) { }
    internal static void AddLocaleReference(int localeImpl) { }
    internal static void OrphanAllIterators(std._Container_base0* container) { }
    internal static void aii(std.gk* self) { }
    internal static void aio(std.gm* self) { }
}
