// Stand-in for the native allocator behind FIBodyUtil's native half (see Module1.Natives.cs): memory below
// 2 GB on a 64-bit Linux process, so that the 32-bit pointer fields hold it; not the real API. Compiled into
// FIDCM2Solver too, whose operator new stands on it.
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

    internal static void* AllocateAsmBuffer(uint size)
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
}
