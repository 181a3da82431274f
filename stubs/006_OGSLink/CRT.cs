// Stand-in for the C++ runtime's heap (operator new/delete and the unwind helper the compiler emits
// around a constructor). The module keeps native pointers in 32-bit slots, as a 32-bit process does;
// so that those slots hold on a 64-bit machine, blocks come from memory below 2 GiB where the
// system offers it (Linux on x86-64), and from the ordinary heap elsewhere. Blocks are zeroed and
// are not reused.
using System;
using System.Runtime.InteropServices;

internal static unsafe class NativeHeap
{
    private const int PROT_READ = 1;
    private const int PROT_WRITE = 2;
    private const int MAP_PRIVATE = 2;
    private const int MAP_ANONYMOUS = 0x20;
    private const int MAP_32BIT = 0x40;
    private const long ArenaSize = 64L * 1024 * 1024;

    private static readonly object mLock = new object();
    private static byte* mArena;
    private static long mUsed;
    private static bool mTried;

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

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
                        IntPtr arena = mmap(IntPtr.Zero, (UIntPtr)(ulong)ArenaSize, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, IntPtr.Zero);
                        if (arena != new IntPtr(-1))
                        {
                            mArena = (byte*)arena;
                        }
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

    internal static void* syk(uint size)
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

    internal static void suj(void* memory)
    {
        NativeHeap.Free(memory);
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
