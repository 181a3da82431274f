// Stands in for the C++ runtime, ATL and Win32 functions the recovered native half calls without a body
// (operator new/delete, memmove, std string/vector internals, ATL string internals, exit handlers,
// GetEnvironmentVariableW, FreeLibrary, SetCursorPos). The allocator really allocates, SetCursorPos keeps
// where it put the cursor; the rest return defaults.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>operator new: a block of size bytes from the process heap.</summary>
    internal static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    /// <summary>operator delete.</summary>
    internal static void delete(void* pointer)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }

    /// <summary>operator new[].</summary>
    internal static void* AllocateArray(uint size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)size);
    }

    /// <summary>operator delete[].</summary>
    internal static void DeleteArray(void* pointer)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }

    internal static void* memmove(void* dest, void* source, uint count)
    {
        Buffer.MemoryCopy(source, dest, count, count);
        return dest;
    }

    internal static void memcpy_s(char* dest, uint destSize, char* source, uint count)
    {
        Buffer.MemoryCopy(source, dest, destSize, count);
    }

    internal static void memmove_s(char* dest, uint destSize, char* source, uint count)
    {
        Buffer.MemoryCopy(source, dest, destSize, count);
    }

    internal static void ExitHandlerOne()
    {
    }

    internal static void ExitHandlerTwo()
    {
    }

    /// <summary>
    /// The handler is dropped and never runs, unlike the C runtime, which calls it at exit.
    /// </summary>
    internal static void _atexit_m(delegate*<void> handler)
    {
    }

    internal static void __ExceptionPtrCopy(std._Exception_ptr* self, std._Exception_ptr* right)
    {
    }

    internal static void DestroyException(std.exception* self)
    {
    }

    internal static void AddLocaleReference(int implementation)
    {
    }

    internal static void OrphanAllIterators(std._Container_base0* self)
    {
    }

    internal static NativeBuffer* AssignSubstring(NativeBuffer* self, NativeBuffer* right, uint offset, uint count)
    {
        return self;
    }

    internal static NativeBuffer* AssignChars(NativeBuffer* self, char* chars, uint count)
    {
        return self;
    }

    internal static NativeBuffer* AssignCharsAtOffset(NativeBuffer* self, uint offset, char* chars, uint count)
    {
        return self;
    }

    internal static char* GetStringBuffer(NativeBuffer* self)
    {
        return null;
    }

    internal static void ReserveVectorSpace(StdVector* self, uint count)
    {
    }

    internal static NativeBuffer* AllocateStringStorage(uint count, void* hint)
    {
        return null;
    }

    internal static char* AllocateCharStorage(uint count, void* hint)
    {
        return null;
    }

    internal static NativeBuffer* UninitializedCopyStringsTagged(NativeBuffer* first, NativeBuffer* last, NativeBuffer* dest, Allocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        return null;
    }

    internal static DelayLoadDependencies._structModules* AllocateElementStorage(uint count, int unused)
    {
        return null;
    }

    internal static void UninitFillElementsTagged(DelayLoadDependencies._structModules* first, uint count, DelayLoadDependencies._structModules* value, std.NativeMovable* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
    }

    internal static DelayLoadDependencies._structModules* UninitMoveElementsTagged(DelayLoadDependencies._structModules* first, DelayLoadDependencies._structModules* last, DelayLoadDependencies._structModules* dest, std.NativeMovable* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        return null;
    }

    internal static void SetStringChars(ATL.hf* self, char* source, int length)
    {
    }

    internal static void ForkStringBuffer(ATL.hf* self, int length)
    {
    }

    internal static void ResizeStringBuffer(ATL.hf* self, int length)
    {
    }

    /// <summary>AtlThrow: raises the HRESULT as an exception.</summary>
    internal static void AtlThrow(int hr)
    {
        Marshal.ThrowExceptionForHR(hr);
    }

    /// <summary>
    /// Always gives null in this stub, unlike the C runtime, which returns a pointer to the last ch
    /// in str when there is one.
    /// </summary>
    internal static char* wcsrchr(char* str, char ch)
    {
        return null;
    }

    /// <summary>
    /// Always returns 0 and leaves buffer untouched, so every variable reads as unset; the Win32
    /// function returns the value's length when the variable exists.
    /// </summary>
    internal static uint GetEnvironmentVariableW(char* name, char* buffer, uint size)
    {
        return 0u;
    }

    internal static void FreeLibrary(uint library)
    {
    }

    /// <summary>Where SetCursorPos last put the cursor, in screen coordinates.</summary>
    internal static System.Drawing.Point CursorPosition { get; private set; }

    /// <summary>
    /// Only records the point; unlike Win32, the cursor does not move and no BOOL result comes
    /// back.
    /// </summary>
    internal static void SetCursorPos(int x, int y)
    {
        CursorPosition = new System.Drawing.Point(x, y);
    }
}
