/*
 * Backs a native camera link with small managed helper bodies. GC handle slots keep managed
 * objects such as documents, menu providers and receivers reachable from native memory. Raw 32-bit
 * pointer code works on three-word vector headers holding a begin pointer, an end pointer and an
 * end-of-capacity pointer, over either 2-byte chars or 32-byte string records. A shared string
 * buffer is reached through a 16-byte header placed just before its characters. Bounded copy and
 * length routines report problems through integer result codes rather than exceptions. Camera
 * helpers find managed objects through handles stored at fixed offsets in the native object and
 * call into them.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;

using AutoCam;

internal partial class Module1
{
    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe void FreeGcHandle(GcHandleSlot* me) {
        // The slot's first 4 bytes hold a GCHandle as an integer, which is rebuilt into a GCHandle
        // so it can be freed. Writing 0 afterwards leaves the slot no longer referring to the
        // freed handle.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Free();
        *(int*)me = 0;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe DocumentHandleSlot* SetGcHandleDocument(DocumentHandleSlot* me, Autodesk.Catalyst.Components.Model.Objects.ModelDocument t) {
        // Retargets the existing handle in place instead of allocating a new one. The slot must
        // already hold a live handle, because the stored integer is turned back into a GCHandle
        // without any check. The slot pointer is returned so calls can be chained.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Target = t;
        return me;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe void FreeMenuGcHandle(MenuHandleSlot* me) {
        // Frees the menu slot's handle the same way FreeGcHandle does, then zeroes the slot.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Free();
        *(int*)me = 0;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe MenuHandleSlot* SetMenuGcHandleTarget(MenuHandleSlot* me, Autodesk.Catalyst.Components.AutoCamLink.IMenuProvider t) {
        // Retargets the menu slot's live handle to the given provider and returns the slot
        // unchanged.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Target = t;
        return me;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe void FreeAppGcHandle(CallbackHandleSlot* me) {
        // Frees the callback slot's handle, then zeroes the slot's first word.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Free();
        *(int*)me = 0;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe void FreeReceiverGcHandle(ReceiverHandleSlot* me) {
        // Frees the receiver slot's handle, then zeroes the slot.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Free();
        *(int*)me = 0;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe void FreeAppReceiverGcHandle(AppReceiverHandle* me) {
        // Frees the app receiver handle and clears its stored integer to 0.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Free();
        *(int*)me = 0;
    }

    [DebuggerStepThrough,
     System.Security.SecurityCritical]
    internal static unsafe AppReceiverHandle* SetAppReceiverGcTarget(AppReceiverHandle* me, Autodesk.Catalyst.Components.Interfaces.Autocam.IAppReceiver t) {
        // Points the already allocated handle at the given receiver without freeing or
        // reallocating it.
        GCHandle gch = (GCHandle)new IntPtr(*(int*)me);
        gch.Target = t;
        return me;
    }

    /// <summary>
    /// Copies the vector's first word, its begin pointer, into the result iterator, giving an
    /// iterator to the first char.
    /// </summary>
    internal static unsafe std.CharIteratorRef* CopyFirstWord(std.CharVectorProxy* me, std.CharIteratorRef* _Result) {
        *(int*)_Result = *(int*)me;
        return _Result;
    }

    /// <summary>
    /// Copies the second word, the end pointer 4 bytes into the header, so the result marks one
    /// past the last char.
    /// </summary>
    internal static unsafe std.CharIteratorRef* CopySecondWord(std.CharVectorProxy* me, std.CharIteratorRef* _Result) {
        *(int*)_Result = *(int*)((nint)me + 4);
        return _Result;
    }

    internal static unsafe void ClearBuffer(std.CharVectorProxy* me) {
        // Only a non-null begin pointer owns a block. Iterators are orphaned before the block is
        // deleted, and then all three words are zeroed, so the vector reads as empty whether or
        // not a block existed.
        if (*(int*)me != 0)
        {
            OrphanAllIterators((std._Container_base0*)me);
            delete((void*)*(int*)me);
        }
        *(int*)me = 0;
        *(int*)((nint)me + 4) = 0;
        *(int*)((nint)me + 8) = 0;
    }

    /// <summary>
    /// Sets the begin, end and capacity words to zero. The allocator argument is never read.
    /// </summary>
    internal static unsafe std.EmptyBufferProxy* InitEmptyBuffer(std.EmptyBufferProxy* me, std.AllocatorTag* _Al) {
        *(int*)me = 0;
        *(int*)((nint)me + 4) = 0;
        *(int*)((nint)me + 8) = 0;
        return me;
    }

    /// <summary>
    /// Does nothing, because an initialized empty buffer owns no memory.
    /// </summary>
    internal static unsafe void ReleaseEmptyBuffer(std.EmptyBufferProxy* me) {
    }

    internal static unsafe uint GetElementCount(std.ElementVectorProxy* me) {
        // The count is (end − begin) >> 5 because each element is 32 bytes. For example, begin
        // 0x1000 and end 0x1060 give 0x60 >> 5 = 3 elements.
        return (uint)(*(int*)((nint)me + 4) - *(int*)me >> 5);
    }

    /// <summary>
    /// Same pattern as ClearBuffer, but every element's string state is reset before the block is
    /// freed.
    /// </summary>
    internal static unsafe void ClearElements(std.ElementVectorProxy* me) {
        if (*(int*)me != 0)
        {
            OrphanAllIterators((std._Container_base0*)me);
            // The allocator passed here lives 12 bytes into the vector header, after the three
            // pointer words.
            DestroyElements((DelayLoadDependencies._structModules*)*(int*)me, (DelayLoadDependencies._structModules*)*(int*)((nint)me + 4), (std.NativeMovable*)((nint)me + 12));
            delete((void*)*(int*)me);
        }
        *(int*)me = 0;
        *(int*)((nint)me + 4) = 0;
        *(int*)((nint)me + 8) = 0;
    }

    /// <summary>
    /// Zeroes the three header words and ignores the allocator argument.
    /// </summary>
    internal static unsafe std.EmptyVectorProxy* InitEmptyVector(std.EmptyVectorProxy* me, std.NativeMovable* _Al) {
        *(int*)me = 0;
        *(int*)((nint)me + 4) = 0;
        *(int*)((nint)me + 8) = 0;
        return me;
    }

    /// <summary>
    /// Has nothing to release, since the vector was only zeroed.
    /// </summary>
    internal static unsafe void ReleaseEmptyVector(std.EmptyVectorProxy* me) {
    }

    /// <summary>
    /// Returns the allocator pointer itself.
    /// </summary>
    internal static unsafe std.NativeMovable* GetAllocatorSelf(std.NativeMovable* me) {
        return me;
    }

    [SpecialName]
    internal static unsafe std.NativeMovable* CopyAllocator(std.NativeMovable* me, std.NativeMovable* _Right) {
        // No state is copied from _Right; the left operand is returned as is.
        return me;
    }

    /// <summary>
    /// The iterator's single word is set to the element pointer. The container pointer is not
    /// stored.
    /// </summary>
    internal static unsafe std.IteratorSlot* InitIteratorAt(std.IteratorSlot* me, DelayLoadDependencies._structModules* _Parg, std._Container_base0* _Pvector) {
        *(int*)me = (int)_Parg;
        return me;
    }

    /// <summary>
    /// Reads the element address held in the iterator's only word.
    /// </summary>
    internal static unsafe DelayLoadDependencies._structModules* GetIteratorPointer(std.IteratorSlot* me) {
        return (DelayLoadDependencies._structModules*)*(int*)me;
    }

    /// <summary>
    /// Moves the iterator forward by 32 bytes, which is exactly one element.
    /// </summary>
    internal static unsafe std.IteratorSlot* AdvanceIterator32(std.IteratorSlot* me) {
        *(int*)me = *(int*)me + 32;
        return me;
    }

    /// <summary>
    /// Sets the iterator to null.
    /// </summary>
    internal static unsafe std.IteratorProxy* ResetIterator(std.IteratorProxy* me) {
        *(int*)me = 0;
        return me;
    }

    [SpecialName]
    internal static unsafe std.NativeCopyable* AssignIterator(std.NativeCopyable* _Result, std.NativeCopyable* _Right) {
        // Nothing is copied; the destination pointer is simply returned.
        return _Result;
    }

    /// <summary>
    /// The string object's word points at the characters, and the header sits 16 bytes before them.
    /// AttachStringData performs the reverse step.
    /// </summary>
    internal static unsafe ATL.CStringData* GetStringData(ATL.hf* me) {
        return (ATL.CStringData*)(*(int*)me - 16);
    }

    /// <summary>
    /// Reads the third word, so this is the capacity and not the used length. Bytes are halved into
    /// 2-byte chars: 0x40 bytes gives 32 chars.
    /// </summary>
    internal static unsafe uint GetBufferLength(std.CharVectorProxy* me) {
        return (uint)(*(int*)((nint)me + 8) - *(int*)me >> 1);
    }

    /// <summary>
    /// Returns a fixed upper bound, the same constant GrowCapacity uses to detect an over-large
    /// growth step.
    /// </summary>
    internal static unsafe uint GetMaxSize(std.CharVectorProxy* me) {
        return 2147483647u;
    }

    /// <summary>
    /// Leaves the vector untouched for any range.
    /// </summary>
    internal static unsafe void NoOpAssignRange(std.CharVectorProxy* me, char* _First, char* _Last) {
    }

    internal static unsafe uint GrowCapacity(std.CharVectorProxy* me, uint _Count) {
        // Current capacity in chars, taken from the capacity word.
        uint num = (uint)(*(int*)((nint)me + 8) - *(int*)me >> 1);
        // The proposed growth is half the current capacity.
        uint num2 = num >> 1;
        uint num3;
        // Checks whether current + half would exceed the maximum without overflowing. If it would,
        // the proposal becomes 0, and the request then wins at the comparison below.
        if (2147483647u - num2 < num)
        {
            num3 = 0u;
        }
        else
        {
            num3 = num2 + num;
        }
        uint num4 = num3;
        // Takes the larger of the grown size and the request. With capacity 10, a request of 12
        // gives 10 + 5 = 15, while a request of 20 gives 20.
        if (num3 < _Count)
        {
            num4 = _Count;
        }
        return num4;
    }

    internal static unsafe uint GetVectorCount(std.ElementVectorProxy* me) {
        // Uses the capacity word, so the result is the allocated room in elements. GetElementCount
        // uses the end word instead.
        return (uint)(*(int*)((nint)me + 8) - *(int*)me >> 5);
    }

    internal static unsafe uint GetMaxElementCount(std.ElementVectorProxy* me) {
        // Equals 2^27 − 1, so that count × 32 bytes stays below 2^32.
        return 134217727u;
    }

    internal static unsafe void DestroyRange(std.ElementVectorProxy* me, DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last) {
        // Forwards the range to DestroyElements together with the allocator stored at offset 12.
        DestroyElements(_First, _Last, (std.NativeMovable*)((nint)me + 12));
    }

    internal static unsafe uint GrowElementCapacity(std.ElementVectorProxy* me, uint _Count) {
        // Grows the same way as GrowCapacity but in 32-byte elements. A capacity of 4 with a
        // request of 5 yields 4 + 2 = 6.
        uint num = (uint)(*(int*)((nint)me + 8) - *(int*)me >> 5);
        uint num2 = num >> 1;
        uint num3;
        if (134217727u - num2 < num)
        {
            num3 = 0u;
        }
        else
        {
            num3 = num2 + num;
        }
        uint num4 = num3;
        if (num3 < _Count)
        {
            num4 = _Count;
        }
        return num4;
    }

    internal static unsafe void DeallocateBlock(std.NativeMovable* me, DelayLoadDependencies._structModules* _Ptr, uint _Size) {
        // Frees the block with delete; the size argument is not used.
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Offsets the iterator by _Off whole elements, which is _Off × 32 bytes. A negative _Off moves
    /// it back, so −2 subtracts 64 bytes.
    /// </summary>
    internal static unsafe std.IteratorSlot* OffsetIterator(std.IteratorSlot* me, int _Off) {
        *(int*)me = *(int*)me + _Off * 32;
        return me;
    }

    /// <summary>
    /// Stores the element pointer in the destination iterator and ignores the container argument.
    /// </summary>
    internal static unsafe std.IteratorProxy* SetIteratorPointer(std.IteratorProxy* _Dest, DelayLoadDependencies._structModules* _Parg, std._Container_base0* _Pvector) {
        *(int*)_Dest = (int)_Parg;
        return _Dest;
    }

    /// <summary>
    /// Returns the element address the iterator holds.
    /// </summary>
    internal static unsafe DelayLoadDependencies._structModules* GetIteratorTarget(std.IteratorProxy* me) {
        return (DelayLoadDependencies._structModules*)*(int*)me;
    }

    /// <summary>
    /// Advances the iterator by one 32-byte element.
    /// </summary>
    internal static unsafe std.IteratorProxy* AdvanceIteratorPlain(std.IteratorProxy* me) {
        *(int*)me = *(int*)me + 32;
        return me;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.IteratorProxy* me, std.IteratorProxy* _Right) {
        // Returns true when the two stored pointers differ.
        return *(int*)me != *(int*)_Right;
    }

    /// <summary>
    /// Stores the char pointer as the iterator's only word.
    /// </summary>
    internal static unsafe std.CharIteratorRef* InitCharIterator(std.CharIteratorRef* me, char* _Parg, std._Container_base0* _Pvector) {
        *(int*)me = (int)_Parg;
        return me;
    }

    /// <summary>
    /// Offsets by _Off chars, shifting left by 1 because each char is 2 bytes. For example, 3
    /// becomes 6 bytes.
    /// </summary>
    internal static unsafe std.CharIteratorRef* OffsetCharIterator(std.CharIteratorRef* me, int _Off) {
        *(int*)me = *(int*)me + (_Off << 1);
        return me;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CharIteratorsEqual(std.CharIteratorProxy* me, std.CharIteratorProxy* _Right) {
        // Returns true when the two char pointers differ.
        return *(int*)me != *(int*)_Right;
    }

    internal static unsafe DelayLoadDependencies._structModules* AllocateElements(std.NativeMovable* _Al, uint _Count) {
        // Delegates to AllocateElementStorage with the element count; the allocator argument is
        // not consulted.
        return AllocateElementStorage(_Count, 0);
    }

    internal static unsafe uint GetMaxAllocCount(std.NativeMovable* me) {
        // Returns the same element bound as GetMaxElementCount.
        return 134217727u;
    }

    /// <summary>
    /// Moves the iterator by _Off × 32 bytes.
    /// </summary>
    internal static unsafe std.IteratorProxy* OffsetIteratorPlain(std.IteratorProxy* me, int _Off) {
        *(int*)me = *(int*)me + _Off * 32;
        return me;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEqualsOther(std.IteratorProxy* me, std.IteratorProxy* _Right) {
        // Returns true only when both iterators hold the same address.
        return *(int*)me == *(int*)_Right;
    }

    /// <summary>
    /// Writes the char pointer into the destination iterator and returns it.
    /// </summary>
    internal static unsafe std.CharIteratorProxy* InitCharIteratorAt(std.CharIteratorProxy* _Dest, char* _Parg, std._Container_base0* _Pvector) {
        *(int*)_Dest = (int)_Parg;
        return _Dest;
    }

    /// <summary>
    /// Moves the char iterator by _Off × 2 bytes.
    /// </summary>
    internal static unsafe std.CharIteratorProxy* OffsetCharIteratorAt(std.CharIteratorProxy* me, int _Off) {
        *(int*)me = *(int*)me + (_Off << 1);
        return me;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CharIteratorEqualsOther(std.CharIteratorProxy* me, std.CharIteratorProxy* _Right) {
        // Returns true when both char iterators hold the same address.
        return *(int*)me == *(int*)_Right;
    }

    /// <summary>
    /// Leaves both iterators as they are.
    /// </summary>
    internal static unsafe void NoOpIteratorCopy(std.IteratorProxy* me, std.IteratorProxy* _Val) {
    }

    /// <summary>
    /// Leaves both char iterators untouched.
    /// </summary>
    internal static unsafe void NoOpCharIteratorCopy(std.CharIteratorProxy* me, std.CharIteratorProxy* _Val) {
    }

    /// <summary>
    /// A null pointer is treated as a const object and raises InvalidOperationException. Non-null
    /// pointers pass with no further check.
    /// </summary>
    internal static unsafe void ThrowIfConstVector3(Vector3* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    internal static unsafe void ThrowIfConstVector2(Vector2* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    internal static unsafe void ThrowIfConstBox2(Box2* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    /// <summary>
    /// Applies the same null check to camera parameters before they are modified.
    /// </summary>
    internal static unsafe void ThrowIfConstCameraParameters(CameraParameters* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    internal static unsafe void ThrowIfConstIcon2D(Icon2D* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    internal static unsafe void ThrowIfConstDynamicIcon2D(DynamicIcon2D* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    /// <summary>
    /// Applies the same null check to a story pointer.
    /// </summary>
    internal static unsafe void ThrowIfConstStory(Story* p) {
        if (p == null)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }

    }

    /// <summary>Fill uninitialized elements with a value.</summary><param name="_Count">Number of objects to fill.</param>
    /// <param name="_Pval">Value to fill with.</param>
    /// <param name="_Al">Allocator to use.</param>
    internal static unsafe void UninitFillElements(DelayLoadDependencies._structModules* _First, uint _Count, DelayLoadDependencies._structModules* _Pval, std.NativeMovable* _Al) {
        // Passes a default non-scalar tag, selecting the tagged overload that handles the 32-byte
        // string records.
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        UninitFillElementsTagged(_First, _Count, _Pval, _Al, 0, tag);
    }

    /// <summary>Copy a range to a destination.</summary><param name="_First">The start of the range to copy.</param>
    /// <param name="_Last">The end of the range to copy.</param><param name="_Dest">The destination of the range
    /// copy.</param>
    internal static unsafe char* CopyChars(char* _First, char* _Last, char* _Dest) {
        // The byte count is rounded down to whole chars as ((last − first) >> 1) × 2, so 7 bytes
        // becomes 6. memmove tolerates overlapping ranges.
        uint num = (uint)(((nint)_Last - (nint)_First >> 1) * 2);
        memmove((void*)_Dest, (void*)_First, num);
        // Returns the destination advanced past the copied chars.
        return (char*)((nint)_Dest + (int)num);
    }

    /// <summary>Copy a range to a destination.</summary><param name="_First">The start of the range to copy.</param>
    /// <param name="_Last">The end of the range to copy.</param><param name="_Dest">The destination of the range
    /// copy.</param>
    internal static unsafe DelayLoadDependencies._structModules* MoveElements(DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, DelayLoadDependencies._structModules* _Dest) {
        DelayLoadDependencies._structModules* ptr = _Dest;
        DelayLoadDependencies._structModules* ptr2 = _First;
        // An empty range copies nothing and returns _Dest unchanged.
        if ((nint)_First != (nint)_Last)
        {
            // num is the fixed distance from destination to source, so ptr + num addresses the
            // same source element that ptr2 points to.
            int num = (int)((nint)_First - (nint)_Dest);
            do
            {
                // Assigns the whole string, from position 0 with the maximum count, and then
                // copies the trailing 4-byte field at offset 28 separately.
                AssignSubstring((std.NativeBuffer*)ptr, (std.NativeBuffer*)ptr2, 0u, uint.MaxValue);
                *(int*)((nint)ptr + 28) = *(int*)((nint)ptr + num + 28);
                ptr = (DelayLoadDependencies._structModules*)((nint)ptr + 32);
                ptr2 = (DelayLoadDependencies._structModules*)((nint)ptr2 + 32);
            }while ((nint)ptr2 != (nint)_Last);
        }
        // Returns one past the last destination element written.
        return ptr;
    }

    /// <summary>Move a range to a destination.</summary><param name="_First">The start of the range to move.</param>
    /// <param name="_Last">The end of the range to move.</param><param name="_Ptr">The destination of the range
    /// move.</param>
    internal static unsafe char* CopyCharsAndAdvance(std.CharVectorProxy* me, char* _First, char* _Last, char* _Ptr) {
        uint num = (uint)(((nint)_Last - (nint)_First >> 1) * 2);
        // Returns memmove's result, the destination, advanced by the byte count.
        return (char*)((nint)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
    }

    /// <summary>Destroy a range.</summary><param name="_First">The start of the range to destroy.</param>
    /// <param name="_Last">The end of the range to destroy.</param>
    internal static unsafe void NoOpDestroyChars(char* _First, char* _Last, std.AllocatorTag* _Al) {
    }

    /// <summary>Move a range to a destination.</summary><param name="_First">The start of the range to move.</param>
    /// <param name="_Last">The end of the range to move.</param><param name="_Ptr">The destination of the range
    /// move.</param>
    internal static unsafe DelayLoadDependencies._structModules* MoveElementsWithAlloc(std.ElementVectorProxy* me, DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, DelayLoadDependencies._structModules* _Ptr) {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // Moves the range into uninitialized storage using the allocator at offset 12 of the
        // vector.
        return UninitMoveElementsTagged(_First, _Last, _Ptr, (std.NativeMovable*)((nint)me + 12), 0, tag);
    }

    /// <summary>Destroy a range.</summary><param name="_First">The start of the range to destroy.</param>
    /// <param name="_Last">The end of the range to destroy.</param>
    internal static unsafe void DestroyElements(DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, std.NativeMovable* _Al) {
        DelayLoadDependencies._structModules* ptr = _First;
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                uint* ptr2 = (uint*)((nint)ptr + 20);
                // A capacity word of 8 or more at offset 20 means the characters live in a
                // separate block pointed to by the first word, and that block is freed. The
                // element is then reset to capacity 7, length 0 and a zero first char, so it reads
                // as an empty inline string.
                if (8u <= (uint)(*(int*)ptr2))
                {
                    delete((void*)(*(uint*)ptr));
                }
                *(int*)ptr2 = 7;
                *(uint*)((nint)ptr + 16) = 0u;
                *(short*)ptr = 0;
                ptr = (DelayLoadDependencies._structModules*)((nint)ptr + 32);
            }while ((nint)ptr != (nint)_Last);
        }
    }

    internal static unsafe ATL.he* AssignCString(ATL.he* me, char* pszSrc) {
        int length;
        // A null source counts as length 0 and is still passed on.
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            char* ptr = pszSrc;
            // Scans 2-byte chars up to the terminating zero, so "abc" gives a length of 3.
            if (*(short*)pszSrc != 0)
            {
                do
                {
                    ptr++;
                }while (*(short*)ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        // SetStringChars receives the source pointer together with the measured length.
        SetStringChars((ATL.hf*)me, pszSrc, length);
        return me;
    }

    internal static unsafe ATL.hf* AssignCStringToBuffer(ATL.hf* me, char* pszSrc) {
        int length;
        // Measures the source the same way as AssignCString, with null counting as 0.
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            char* ptr = pszSrc;
            if (*(short*)pszSrc != 0)
            {
                do
                {
                    ptr++;
                }while (*(short*)ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        SetStringChars(me, pszSrc, length);
        return me;
    }

    internal static unsafe void AttachStringData(ATL.hf* me, ATL.CStringData* pData) {
        *(int*)me = (int)((nint)pData + 16);
    }

    internal static unsafe void SetStringFromPointer(ATL.hf* me, char* pszSrc) {
        int length;
        // Same length scan as AssignCString, but nothing is returned.
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            char* ptr = pszSrc;
            if (*(short*)pszSrc != 0)
            {
                do
                {
                    ptr++;
                }while (*(short*)ptr != 0);
            }
            length = (int)(ptr - pszSrc);
        }
        SetStringChars(me, pszSrc, length);
    }

    internal static unsafe int GetStringLength(char* psz) {
        int result;
        // Counts chars before the first zero; a null pointer gives 0.
        if (psz == null)
        {
            result = 0;
        }
        else
        {
            char* ptr = psz;
            if (*(short*)psz != 0)
            {
                do
                {
                    ptr++;
                }while (*(short*)ptr != 0);
            }
            result = (int)(ptr - psz);
        }
        return result;
    }

    internal static unsafe char* PrepareStringBuffer(ATL.hf* me, int nMinBufferLength) {
        // A negative length raises an error through AtlThrow before the buffer is touched.
        if (0 > nMinBufferLength)
        {
            AtlThrow(-2147024809);
        }
        // The header sits 16 bytes before the chars.
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)me - 16);
        // The OR is negative when the sharing count at offset 12 exceeds 1 or when the allocated
        // length at offset 8 is below the request. With count 1, size 10 and request 12, 0 | −2 <
        // 0, so the buffer is reallocated. With a request of 8, 0 | 2 leaves it alone. A negative,
        // locked count makes 1 − count positive, so only the size decides.
        if ((1 - *(int*)((nint)ptr + 12) | *(int*)((nint)ptr + 8) - nMinBufferLength) < 0)
        {
            ReallocateStringBuffer(me, nMinBufferLength);
        }
        // Returns the string's char pointer, which may have moved if reallocation happened.
        return *(char**)me;
    }

    internal static unsafe char* GetStringBuffer(ATL.hf* me) {
        // Returns the stored char pointer without any checks.
        return *(char**)me;
    }

    /// <summary>Copy a range of characters from one string to another.</summary><param name="pchDest">Destination
    /// buffer.</param>
    /// <param name="nDestLen">Character length of destination buffer.</param>
    /// <param name="pchSrc">Source string.</param>
    /// <param name="nChars">Number of characters in source string.</param>
    internal static unsafe void CopyCharsSafe(char* pchDest, uint nDestLen, char* pchSrc, int nChars) {
        // Both lengths are in chars and are doubled into bytes. The destination size bounds the
        // copy.
        memcpy_s(pchDest, nDestLen << 1, pchSrc, (uint)(nChars << 1));
    }

    internal static unsafe void MoveCharsSafe(char* pchDest, uint nDestLen, char* pchSrc, int nChars) {
        // Same conversion as CopyCharsSafe, but memmove_s allows the two ranges to overlap.
        memmove_s(pchDest, nDestLen << 1, pchSrc, (uint)(nChars << 1));
    }

    internal static unsafe char* GetStringBufferSetLength(ATL.hf* me, int nLength) {
        // Uses the same negative-length check and reallocation test as PrepareStringBuffer,
        // applied to nLength.
        if (0 > nLength)
        {
            AtlThrow(-2147024809);
        }
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)me - 16);
        if ((1 - *(int*)((nint)ptr + 12) | *(int*)((nint)ptr + 8) - nLength) < 0)
        {
            ReallocateStringBuffer(me, nLength);
        }
        return *(char**)me;
    }

    /// <summary>Ensure at least nLength characters are available in buffer (not including NULL terminator).</summary><param
    /// name="nLength">New length of string buffer (not including NULL terminator).</param>
    internal static unsafe void ReallocateStringBuffer(ATL.hf* me, int nLength) {
        ATL.CStringData* ptr = (ATL.CStringData*)(*(int*)me - 16);
        int num2;
        // The value at offset 4 is a floor for the request, so the new size never drops below it.
        int nLength2 = *(int*)((nint)ptr + 4);
        if (nLength2 > nLength)
        {
            nLength = nLength2;
        }
        // A shared buffer is detached through ForkStringBuffer instead of being grown in place.
        if (1 < *(int*)((nint)ptr + 12))
        {
            ForkStringBuffer(me, nLength);
        }
        else
        {
            // When the allocated length at offset 8 already suffices, nothing happens.
            int num = *(int*)((nint)ptr + 8);
            if (num < nLength)
            {
                num2 = num;
                // Up to 1073741824 chars, the buffer grows by half, so 100 becomes 150. Above
                // that, it grows by a fixed 1048576 chars.
                if (num2 > 1073741824)
                {
                    num2 += 1048576;
                }
                else
                {
                    num2 = num2 / 2 + num2;
                }
                // The request wins if it exceeds the growth step. With 100 allocated and 200
                // requested, the new size is 200.
                if (num2 < nLength)
                {
                    num2 = nLength;
                }
                ResizeStringBuffer(me, num2);
            }
        }
    }

    internal static void ThrowOutOfMemory() {
        // Passes a fixed error code to AtlThrow.
        AtlThrow(-2147024882);
    }

    internal static unsafe char* GetNullCharIterator(char* _Ptr) {
        // Always returns null, whatever pointer is passed.
        return null;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTag(char* _Ptr, char* _Other) {
        // Returns an empty tag whose only use is choosing an overload.
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe DelayLoadDependencies._structModules* GetNullStructIterator(DelayLoadDependencies._structModules* _Ptr) {
        return null;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonscalarIteratorTag(DelayLoadDependencies._structModules* _Ptr, DelayLoadDependencies._structModules* _Other) {
        // Returns an empty non-scalar tag that selects the element overloads.
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>Copy a range to a destination.</summary><param name="_First">The start of the range to copy.</param>
    /// <param name="_Last">The end of the range to copy.</param><param name="_Dest">The destination of the range
    /// copy.</param>
    internal static unsafe char* CopyCharsTagged(char* _First, char* _Last, char* _Dest, std._Scalar_ptr_iterator_tag _Tag) {
        // Copies whole chars with memmove and returns the advanced destination.
        uint num = (uint)(((nint)_Last - (nint)_First >> 1) * 2);
        memmove((void*)_Dest, (void*)_First, num);
        return (char*)((nint)_Dest + (int)num);
    }

    /// <summary>Copy a range to a destination.</summary><param name="_First">The start of the range to copy.</param>
    /// <param name="_Last">The end of the range to copy.</param><param name="_Dest">The destination of the range
    /// copy.</param>
    internal static unsafe DelayLoadDependencies._structModules* MoveElementsTagged(DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, DelayLoadDependencies._structModules* _Dest, std._Nonscalar_ptr_iterator_tag _Tag) {
        // Same as MoveElements, but both pointers advance directly and the trailing field at
        // offset 28 is read from _First.
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                AssignSubstring((std.NativeBuffer*)_Dest, (std.NativeBuffer*)_First, 0u, uint.MaxValue);
                *(int*)((nint)_Dest + 28) = *(int*)((nint)_First + 28);
                _Dest = (DelayLoadDependencies._structModules*)((nint)_Dest + 32);
                _First = (DelayLoadDependencies._structModules*)((nint)_First + 32);
            }while ((nint)_First != (nint)_Last);
        }
        // Returns the destination end, which equals _Dest when the range is empty.
        return _Dest;
    }

    /// <summary>Move a range to a destination.</summary><param name="_First">The start of the range to move.</param>
    /// <param name="_Last">The end of the range to move.</param><param name="_Dest">The destination of the range
    /// move.</param><param name="_Al">The allocator used for the container.</param>
    internal static unsafe char* CopyCharsAlloc(char* _First, char* _Last, char* _Dest, std.AllocatorTag* _Al) {
        uint num = (uint)(((nint)_Last - (nint)_First >> 1) * 2);
        // Rounds down to whole chars and returns memmove's destination plus the byte count.
        return (char*)((nint)memmove((void*)_Dest, (void*)_First, num) + (int)num);
    }

    /// <summary>Destroy a range.</summary><param name="_First">The start of the range to destroy.</param>
    /// <param name="_Last">The end of the range to destroy.</param>
    internal static unsafe void NoOpDestroyCharsTagged(char* _First, char* _Last, std.AllocatorTag* _Al, std._Scalar_ptr_iterator_tag _Tag) {
    }

    /// <summary>Move a range to a destination.</summary><param name="_First">The start of the range to move.</param>
    /// <param name="_Last">The end of the range to move.</param><param name="_Dest">The destination of the range
    /// move.</param><param name="_Al">The allocator used for the container.</param>
    internal static unsafe DelayLoadDependencies._structModules* MoveElementsAlloc(DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, DelayLoadDependencies._structModules* _Dest, std.NativeMovable* _Al) {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        // Builds a default tag and forwards to UninitMoveElementsTagged with the caller's
        // allocator.
        return UninitMoveElementsTagged(_First, _Last, _Dest, _Al, 0, tag);
    }

    /// <summary>Destroy a range.</summary><param name="_First">The start of the range to destroy.</param>
    /// <param name="_Last">The end of the range to destroy.</param>
    internal static unsafe void DestroyElementsTagged(DelayLoadDependencies._structModules* _First, DelayLoadDependencies._structModules* _Last, std.NativeMovable* _Al, std._Nonscalar_ptr_iterator_tag _Tag) {
        // Resets each 32-byte element exactly as DestroyElements does, until _First reaches _Last.
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                uint* ptr = (uint*)((nint)_First + 20);
                if (8u <= (uint)(*(int*)ptr))
                {
                    delete((void*)(*(uint*)_First));
                }
                *(int*)ptr = 7;
                *(uint*)((nint)_First + 16) = 0u;
                *(short*)_First = 0;
                _First = (DelayLoadDependencies._structModules*)((nint)_First + 32);
            }while ((nint)_First != (nint)_Last);
        }
    }

    internal static unsafe void DestroyElement(DelayLoadDependencies._structModules* me) {
        // Frees a heap block only when capacity is 8 or more, then leaves the element as an empty
        // inline string.
        uint* ptr = (uint*)((nint)me + 20);
        if (8u <= (uint)(*(int*)ptr))
        {
            delete((void*)(*(uint*)me));
        }
        *(int*)ptr = 7;
        *(uint*)((nint)me + 16) = 0u;
        *(short*)me = 0;
    }

    internal static unsafe DelayLoadDependencies._structModules* CopyElement(DelayLoadDependencies._structModules* me, DelayLoadDependencies._structModules* _Right) {
        // Assigns the full string, then copies the 4-byte field at offset 28, and returns the
        // target.
        AssignSubstring((std.NativeBuffer*)me, (std.NativeBuffer*)_Right, 0u, uint.MaxValue);
        *(int*)((nint)me + 28) = *(int*)((nint)_Right + 28);
        return me;
    }

    internal static unsafe DelayLoadDependencies._structModules* GetIteratorValue(std.IteratorSlot* me) {
        // Reads the element pointer stored in the iterator.
        return (DelayLoadDependencies._structModules*)*(int*)me;
    }

    internal static unsafe void FillChars(char* _Dest, uint _Count, char* _Val) {
        // Writes the single value _Count times; a count of 0 writes nothing.
        if (0u < _Count)
        {
            do
            {
                *(short*)_Dest = *(short*)_Val;
                _Count -= 1u;
                _Dest++;
            }while (0u < _Count);
        }
    }

    internal static unsafe void DestroyElementAt(std.NativeMovable* _Alval, DelayLoadDependencies._structModules* _Pdest) {
        // Same reset as DestroyElement; the allocator argument is unused.
        uint* ptr = (uint*)((nint)_Pdest + 20);
        if (8u <= (uint)(*(int*)ptr))
        {
            delete((void*)(*(uint*)_Pdest));
        }
        *(int*)ptr = 7;
        *(uint*)((nint)_Pdest + 16) = 0u;
        *(short*)_Pdest = 0;
    }

    internal static unsafe DelayLoadDependencies._structModules* GetElementIdentity(DelayLoadDependencies._structModules* _Arg) {
        // Returns its argument unchanged.
        return _Arg;
    }

    /// <summary>Move a range to a destination.</summary><param name="_First">The start of the range to move.</param>
    /// <param name="_Last">The end of the range to move.</param><param name="_Dest">The destination of the range
    /// move.</param>
    internal static unsafe char* CopyCharsWithTag(char* _First, char* _Last, char* _Dest, std.AllocatorTag* _Al, char* _Val, std._Scalar_ptr_iterator_tag _Tag) {
        uint num = (uint)(((nint)_Last - (nint)_First >> 1) * 2);
        // The fill value and allocator are unused, and chars are copied with memmove.
        return (char*)((nint)memmove((void*)_Dest, (void*)_First, num) + (int)num);
    }

    /// <summary>Destroy an element.</summary><param name="_Ptr">Pointer to data to destroy.</param>
    internal static unsafe void DestroyElementPtr(std.NativeMovable* _Al, DelayLoadDependencies._structModules* _Ptr) {
        // Performs the standard element reset, freeing characters only when they are heap-held.
        uint* ptr = (uint*)((nint)_Ptr + 20);
        if (8u <= (uint)(*(int*)ptr))
        {
            delete((void*)(*(uint*)_Ptr));
        }
        *(int*)ptr = 7;
        *(uint*)((nint)_Ptr + 16) = 0u;
        *(short*)_Ptr = 0;
    }

    internal static unsafe DelayLoadDependencies._structModules* GetElementIdentityAlt(DelayLoadDependencies._structModules* _Arg) {
        // Returns the pointer unchanged.
        return _Arg;
    }

    /// <summary>Destroy an element.</summary><param name="_Ptr">Pointer to data to destroy.</param>
    internal static unsafe void DestroyElementSimple(DelayLoadDependencies._structModules* _Ptr) {
        // Uses the same reset steps as DestroyElement.
        uint* ptr = (uint*)((nint)_Ptr + 20);
        if (8u <= (uint)(*(int*)ptr))
        {
            delete((void*)(*(uint*)_Ptr));
        }
        *(int*)ptr = 7;
        *(uint*)((nint)_Ptr + 16) = 0u;
        *(short*)_Ptr = 0;
    }

    /// <summary>Destroy an element and optionally free the memory allocated for it.</summary><param name="_Ptr">Pointer to data to destroy.</param>
    /// <param name="_Flags">When bit 0 is set, the element's memory is freed as well.</param>
    internal static unsafe void* FreeElementStorage(DelayLoadDependencies._structModules* _Ptr, uint _Flags) {
        uint* ptr = (uint*)((nint)_Ptr + 20);
        if (8u <= (uint)(*(int*)ptr))
        {
            delete((void*)(*(uint*)_Ptr));
        }
        *(int*)ptr = 7;
        *(uint*)((nint)_Ptr + 16) = 0u;
        *(short*)_Ptr = 0;
        // Only bit 0 frees the element itself. The pointer is returned either way, so callers must
        // not dereference it after a freeing call.
        if ((_Flags & 1u) != 0u)
        {
            delete((void*)_Ptr);
        }
        return _Ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStringShared(ATL.CStringData* me) {
        // The string counts as shared when the word at offset 12 exceeds 1.
        return 1 < *(int*)((nint)me + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStringLocked(ATL.CStringData* me) {
        // A negative value at offset 12 marks the string as locked.
        return 0 > *(int*)((nint)me + 12);
    }

    internal static unsafe void* GetStringDataPayload(ATL.CStringData* me) {
        // The characters begin immediately after the 16-byte header.
        return (void*)((nint)me + 16);
    }

    internal static unsafe ATL.CAtlException* InitAtlException(ATL.CAtlException* me, int hr) {
        *(int*)me = hr;
        return me;
    }

    internal static uint IdentityUint(uint sz) {
        // Returns the size unchanged.
        return sz;
    }

    internal static unsafe char* FindLastChar(char* _Str, [MarshalAs(UnmanagedType.U2)] char _Ch) {
        // wcsrchr returns the last occurrence of _Ch, or null when it is absent.
        return wcsrchr(_Str, _Ch);
    }

    /// <summary>Returns the number of TCHARs in a given string (not including the terminating NULL).</summary><param
    /// name="psz">Pointer to the string.</param>
    /// <param name="cchMax">Maximum allowable string size.</param>
    /// <param name="pcchLength">Returns number of TCHARs not including terminating NULL.</param>
    internal static unsafe int GetStringLengthChecked(char* psz, uint cchMax, uint* pcchLength) {
        int num = 0;
        uint num2 = cchMax;
        // Counting stops at a zero char or once cchMax chars have been examined.
        while (0u < cchMax && 0 != *(short*)psz)
        {
            psz++;
            cchMax -= 1u;
        }
        // Reaching cchMax means no terminator was found in range. For example, "abcde" with a
        // cchMax of 5 gives the error code and a length of 0.
        if (0u == cchMax)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            // On success, the length is the starting cchMax minus the remaining count. "abc" with
            // cchMax 5 stops at 2 remaining, giving 3.
            if (0 <= num)
            {
                *(uint*)pcchLength = num2 - cchMax;
            }
            else
            {
                *(int*)pcchLength = 0;
            }
        }
        return num;
    }

    /// <summary>Checks to make sure that destination buffers are valid</summary><param name="pszDest">Pointer
    /// to the destination buffer.</param>
    /// <param name="cchDest">Size of the destination buffer.</param><param name="cchMax">Maximum allowable string
    /// size.</param>
    internal static unsafe int ValidateBufferSize(char* pszDest, uint cchDest, uint cchMax) {
        int num = 0;
        // Returns an error code for a size of 0 or one above cchMax, and 0 otherwise.
        if (0u == cchDest || cchDest > cchMax)
        {
            num = -2147024809;
        }
        return num;
    }

    /// <summary>Copies as much of pszSrc to destination buffer as will fit and guarantees NULL terminated string</summary><param
    /// name="pszDest">Destination ptr.</param>
    /// <param name="cchDest">Destination size in TCHARs (includes NULL).</param>
    /// <param name="pcchNewDestLength">Returns new destination length.</param>
    /// <param name="pszSrc">Source ptr.</param>
    /// <param name="cchToCopy">Number of TCHARs to copy (NULL on src will cause exit).</param>
    internal static unsafe int CopyStringSafe(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy) {
        int num = 0;
        uint num2 = 0u;
        uint num3 = cchToCopy;
        // Copying stops when the destination is full, when cchToCopy chars have been copied, or
        // when the source terminator is reached.
        while (0u != cchDest && 0u != num3 && 0 != *(ushort*)pszSrc)
        {
            *(ushort*)pszDest = *(ushort*)pszSrc;
            pszDest++;
            pszSrc++;
            cchDest -= 1u;
            num3 -= 1u;
            num2 += 1u;
        }
        // When the destination is full, the last copied char is replaced by the terminator and the
        // truncation code is returned. With cchDest 4 and "hello", the result is "hel" with length
        // 3. ValidateCopyBufferSize returns an error for a cchDest of 0.
        if (0u == cchDest)
        {
            pszDest--;
            num2 -= 1u;
            num = -2147024774;
        }
        *(short*)pszDest = 0;
        // Writes the new length only when the out pointer is non-null.
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = num2;
        }
        return num;
    }

    /// <summary>Checks to make sure that destination buffers are valid</summary><param name="pszDest">Pointer
    /// to the destination buffer.</param>
    /// <param name="cchDest">Size of the destination buffer.</param><param name="cchMax">Maximum allowable string
    /// size.</param>
    internal static unsafe int ValidateCopyBufferSize(char* pszDest, uint cchDest, uint cchMax) {
        int num = 0;
        // Returns an error code for a size of 0 or one above cchMax.
        if (0u == cchDest || cchDest > cchMax)
        {
            num = -2147024809;
        }
        return num;
    }

    /// <summary>Copies as much of pszSrc to destination buffer as will fit and guarantees NULL terminated string</summary><param
    /// name="pszDest">Destination ptr.</param>
    /// <param name="cchDest">Destination size in TCHARs (includes NULL).</param>
    /// <param name="pcchNewDestLength">Returns new destination length.</param>
    /// <param name="pszSrc">Source ptr.</param>
    /// <param name="cchToCopy">Number of TCHARs to copy (NULL on src will cause exit).</param>
    internal static unsafe int CopyStringBounded(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy) {
        int num = 0;
        uint num2 = 0u;
        uint num3 = cchToCopy;
        // Same copy loop as CopyStringSafe: it stops on a full destination, an exhausted count or
        // a source terminator.
        while (0u != cchDest && 0u != num3 && 0 != *(ushort*)pszSrc)
        {
            *(ushort*)pszDest = *(ushort*)pszSrc;
            pszDest++;
            pszSrc++;
            cchDest -= 1u;
            num3 -= 1u;
            num2 += 1u;
        }
        // Truncation backs up one char so the terminator still fits inside cchDest.
        if (0u == cchDest)
        {
            pszDest--;
            num2 -= 1u;
            num = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = num2;
        }
        return num;
    }

    /// <summary>Returns the number of TCHARs in a given string (not including the terminating NULL).</summary><param
    /// name="psz">Pointer to the string.</param>
    /// <param name="cchMax">Maximum allowable string size.</param>
    /// <param name="pcchLength">Returns number of TCHARs not including terminating NULL.</param>
    internal static unsafe int GetStringLengthBounded(char* psz, uint cchMax, uint* pcchLength) {
        int num = 0;
        uint num2 = cchMax;
        // Works like GetStringLengthChecked: the error code and a length of 0 are returned when no
        // terminator appears within cchMax.
        while (0u < cchMax && 0 != *(short*)psz)
        {
            psz++;
            cchMax -= 1u;
        }
        if (0u == cchMax)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            if (0 <= num)
            {
                *(uint*)pcchLength = num2 - cchMax;
            }
            else
            {
                *(int*)pcchLength = 0;
            }
        }
        return num;
    }

    internal static unsafe void RedrawActiveCamera(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* me) {
        // The document handle slot is stored 2384 bytes into the native object.
        DocumentHandleSlot* ptr = (DocumentHandleSlot*)((nint)me + 2384);
        // Each link from document to active sheet, camera and window is checked for null, so a
        // redraw is only requested when all of them exist. The handle is re-read at every step.
        if (GetDocument(ptr) != null)
        {
            if (ReadDocumentHandle(ptr).ActiveModelSheet != null)
            {
                if (ReadDocumentHandle(ptr).ActiveModelSheet.ActiveCamera != null)
                {
                    if (ReadDocumentHandle(ptr).ActiveModelSheet.ActiveCamera.Window != null)
                    {
                        // DrawLater requests a later redraw instead of drawing at once.
                        ReadDocumentHandle(ptr).ActiveModelSheet.ActiveCamera.Window.DrawLater();
                    }
                }
            }
        }
    }

    /// <summary>Notifies CLR code that a shot operation is about to begin.</summary><param name="pShot">The shot.</param>
    internal static unsafe void NotifyShotBegin(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* me, Shot* pShot) {
        // The camera operations handle sits 2388 bytes into the native object. pShot is not used.
        GetCameraOps((CameraOpsHandle*)((nint)me + 2388)).OnBeginShot();
    }

    /// <summary>Notifies CLR code that a shot operation has ended.</summary><param name="pShot">The shot.</param>
    internal static unsafe void NotifyShotEnd(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* me, Shot* pShot) {
        // Reports the end of the shot through the same handle; pShot is unused.
        GetCameraOps((CameraOpsHandle*)((nint)me + 2388)).OnEndShot();
    }

    internal static unsafe void RecalculateSelection(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* me) {
        // Asks the managed camera operations object to recompute the selection bounds.
        GetCameraOps((CameraOpsHandle*)((nint)me + 2388)).RecalculateSelectionBounds();
    }
}
