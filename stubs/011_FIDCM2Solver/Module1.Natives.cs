// Stand-in for the C and C++ runtime calls FIDCM2Solver's native half makes and has no body for:
// operator new and delete, memmove, and the container, locale and exception helpers. Compiled into
// FIDCM2Solver; not the real API. The native half keeps pointers in 32-bit ints, so on a 64-bit Linux
// process operator new hands out memory mapped below 2 GB (asked of mmap); elsewhere it falls back
// to the process heap, which is right for a 32-bit process only. delete leaves memory in place.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private const int ArenaSize = 16 << 20;
    private static byte* mArena;
    private static int mArenaUsed = ArenaSize;

    [DllImport("libc", EntryPoint = "mmap")]
    private static extern IntPtr Map(IntPtr address, UIntPtr length, int protection, int flags, int file, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap")]
    private static extern int Unmap(IntPtr address, UIntPtr length);

    internal static void* @new(uint size)
    {
        lock (typeof(Module1))
        {
            int rounded = (int)((size + 15u) & ~15u);
            if (mArenaUsed + rounded > ArenaSize)
            {
                mArena = MapLowArena();
                mArenaUsed = 0;
            }
            byte* memory = mArena + mArenaUsed;
            mArenaUsed += rounded;
            for (int i = 0; i < rounded; i++)
            {
                memory[i] = 0;
            }
            return memory;
        }
    }

    private static byte* MapLowArena()
    {
        if (IntPtr.Size == 8 && Environment.OSVersion.Platform == PlatformID.Unix)
        {
            // Anonymous private read-write memory, asked for at addresses below 2 GB; an address the
            // kernel places elsewhere is given back and the next one is tried.
            for (long hint = 0x10000000; hint < 0x7F000000; hint += ArenaSize)
            {
                IntPtr arena = Map(new IntPtr(hint), (UIntPtr)ArenaSize, 3, 0x02 | 0x20, -1, IntPtr.Zero);
                if (arena.ToInt64() > 0 && arena.ToInt64() + ArenaSize < 0x7FFFFFFF)
                {
                    return (byte*)arena;
                }
                if (arena != new IntPtr(-1))
                {
                    Unmap(arena, (UIntPtr)ArenaSize);
                }
            }
        }
        return (byte*)Marshal.AllocHGlobal(ArenaSize);
    }

    internal static void delete(void* memory) { }
    internal static int* afq(uint count, int hint) { return (int*)@new(count * 4u); }
    internal static void* memmove(void* destination, void* source, uint count) { Buffer.MemoryCopy(source, destination, count, count); return destination; }
    internal static void __ExceptionPtrCopy(std._Exception_ptr* target, std._Exception_ptr* source) { }
    internal static void bjc(std.exception* error) { }
    internal static void bij(int localeImpl) { }
    internal static void bju(std._Container_base0* container) { }
    internal static void aii(std.gk* self) { }
    internal static void aio(std.gm* self) { }
}
