// Stand-in for the C++ runtime's heap (operator new/delete and the unwind helper the compiler emits
// around a constructor). The module keeps native pointers in 32-bit slots, as a 32-bit process does;
// so that those slots hold on a 64-bit machine, blocks come from an arena mapped below 2 GiB where
// the system allows it (Linux), and from the ordinary heap elsewhere. Blocks are zeroed and are not
// reused.
using System;
using System.Runtime.InteropServices;

internal static unsafe class NativeHeap
{
    private const int PROT_READ = 1;
    private const int PROT_WRITE = 2;
    private const int MAP_PRIVATE = 2;
    private const int MAP_ANONYMOUS = 0x20;
    private const int MAP_FIXED_NOREPLACE = 0x100000;
    private const long ArenaSize = 64L * 1024 * 1024;
    private const long Below2GiB = 0x80000000L;

    private static readonly object mLock = new object();
    private static byte* mArena;
    private static long mUsed;
    private static bool mTried;

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap", SetLastError = true)]
    private static extern int munmap(IntPtr address, UIntPtr length);

    // Maps the arena at the first free low address tried; a kernel that does not know
    // MAP_FIXED_NOREPLACE takes the address as a hint, so the result is checked either way.
    private static byte* MapLowArena()
    {
        for (long address = 0x10000000L; address + ArenaSize <= Below2GiB; address += 0x10000000L)
        {
            IntPtr arena = mmap(new IntPtr(address), (UIntPtr)(ulong)ArenaSize, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, IntPtr.Zero);
            if (arena == new IntPtr(-1))
            {
                continue;
            }
            if (arena.ToInt64() + ArenaSize <= Below2GiB)
            {
                return (byte*)arena;
            }
            munmap(arena, (UIntPtr)(ulong)ArenaSize);
        }
        return null;
    }

    internal static void* Allocate(uint size)
    {
        lock (mLock)
        {
            if (!mTried)
            {
                mTried = true;
                if (Environment.OSVersion.Platform == PlatformID.Unix && IntPtr.Size == 8)
                {
                    try
                    {
                        mArena = MapLowArena();
                    }
                    catch (Exception)
                    {
                        mArena = null;
                    }
                }
            }

            long rounded = ((long)size + 15) & ~15L;
            if (mArena != null && mUsed + rounded <= ArenaSize)
            {
                byte* block = mArena + mUsed;
                mUsed += rounded;
                return block;
            }
        }

        byte* memory = (byte*)Marshal.AllocHGlobal((int)Math.Max(size, 1u));
        for (uint i = 0; i < size; i++)
        {
            memory[i] = 0;
        }
        return memory;
    }

    internal static void Free(void* memory)
    {
    }
}

internal unsafe partial class Module1
{
    internal static void* @new(uint size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static void* @new(uint size, OGS.Objects.IMemoryAllocator* allocator)
    {
        return NativeHeap.Allocate(size);
    }

    internal static void* OperatorNew(uint size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static void* AllocateNative(uint size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static void* AllocateObject(uint size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static void delete(void* memory)
    {
        NativeHeap.Free(memory);
    }

    internal static void delete(int memory)
    {
        NativeHeap.Free((void*)memory);
    }

    internal static void DeleteNative(void* memory)
    {
        NativeHeap.Free(memory);
    }

    internal static void OperatorDelete(void* memory)
    {
        NativeHeap.Free(memory);
    }

    internal static void DeleteObject(void* memory)
    {
        NativeHeap.Free(memory);
    }

    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> deleter, void* memory)
    {
        deleter(memory);
    }
}
