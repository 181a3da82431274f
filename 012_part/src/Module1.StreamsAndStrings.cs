/*
 * Wraps native containers, streams and strings that are laid out in memory and reached by fixed
 * byte offsets, with every pointer stored as a 32-bit value. Vector helpers read the first three
 * slots as begin, end of elements and end of storage, and an iterator is one stored pointer that
 * moves 4 bytes per element. File-stream helpers share a C file handle at offset 84, a conversion
 * facet at offset 68, a one-byte put-back buffer at offset 72 and saved read bounds at offsets 60
 * and 64. Opening, locale changes, put-back and closing must keep these slots consistent with each
 * other. String helpers pick an inline buffer or a heap pointer from the capacity slot, and the
 * remaining members forward to native scene, texture, tree and handle routines.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Appends the pointer held at _Val to the vector and moves the end slot forward by 4 bytes. It
    /// takes a separate path when _Val points into the vector's own elements, because growing the
    /// storage could move that element.
    /// </summary>
    internal static unsafe void AppendPointer(std.StdVectorCore* c, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** ptr;
        // num5 is the current end-of-elements pointer, the slot where the new element will be
        // written.
        uint num5 = (uint)*(int*)((nint)c + 4);
        int num8;
        // The element is inside the vector only when begin <= _Val < end, the same test that
        // IsPointerInRange makes.
        if (!((nuint)_Val >= num5) && !((uint)*(int*)c > (nuint)_Val))
        {
            num8 = 1;
        }
        else
        {
            num8 = 0;
        }

        CDWFSectionInstance** ptr5;
        if ((byte)num8 != 0)
        {
            // Stores the element's index instead of its address so it can be found again after
            // ReserveVector moves the storage. For example, begin 0x1000 and _Val 0x1008 give
            // index 2.
            nint num9 = (nint)_Val - *(int*)c >> 2;
            // Storage grows by one slot only when end of elements equals end of storage, that is,
            // when the vector is full.
            if ((int)num5 == *(int*)((nint)c + 8))
            {
                ReserveVector(c, 1u);
            }

            // Rebuilds the source address from the stored index and the current begin. If the
            // storage moved to 0x2000, index 2 now reads from 0x2008.
            CDWFSectionInstance** ptr2 = (CDWFSectionInstance**)(num9 * 4 + *(int*)c);
            // The end slot is read again after the reserve, because ReserveVector can change it.
            ptr = (CDWFSectionInstance**)*(int*)((nint)c + 4);
            CDWFSectionInstance** ptr3 = ptr;
            bool stored = false;
            try
            {
                if (ptr != null)
                {
                    *(int*)ptr = *(int*)ptr2;
                }

                stored = true;
            }
            finally
            {
                // If the store did not complete, PlacementDelete is called on the target slot, and
                // the end slot is not advanced.
                if (!stored)
                {
                    PlacementDelete(ptr3, ptr);
                }
            }

            *(int*)((nint)c + 4) += 4;
            return;
        }

        // Path for a value from outside the vector: _Val cannot move, so it can be read after
        // reserving.
        if ((int)num5 == *(int*)((nint)c + 8))
        {
            ReserveVector(c, 1u);
        }

        void* target = (void*)*(int*)((nint)c + 4);
        ptr5 = (CDWFSectionInstance**)target;
        bool copied = false;
        try
        {
            if (target != null)
            {
                *(int*)target = *(int*)_Val;
            }

            copied = true;
        }
        finally
        {
            if (!copied)
            {
                PlacementDelete(ptr5, target);
            }
        }

        *(int*)((nint)c + 4) += 4;
    }

    /// <summary>
    /// Uses the first 32 bits of c as a GCHandle value and replaces that handle's target with t.
    /// The slot must already hold a handle that was allocated, or this cast fails.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ContextStringSlot* SetHandleTarget(ContextStringSlot* c, string t)
    {
        nint handle = new IntPtr(*(int*)c);
        GCHandle handle2 = (GCHandle)handle;
        handle2.Target = t;
        return c;
    }

    /// <summary>
    /// Frees the storage, if any, and zeroes begin, end and capacity, so the vector is left empty.
    /// The zeroing runs even when begin was already null.
    /// </summary>
    internal static unsafe void ResetVector(std.StdVectorBase* c)
    {
        if (*(int*)c != 0)
        {
            ReleaseContainerBase((std._Container_base0*)c);
            DeallocateMemory((void*)*(int*)c);
        }

        *(int*)c = 0;
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
    }

    /// <summary>
    /// Copies the begin pointer into the caller's iterator e and returns e, so the iterator starts
    /// at the first element.
    /// </summary>
    internal static unsafe std.StdVectorIterator* GetFirstIterator(std.StdVectorBase* c, std.StdVectorIterator* e)
    {
        *(int*)e = *(int*)c;
        return e;
    }

    /// <summary>
    /// Copies the end-of-elements pointer into e, giving the one-past-last position that iteration
    /// loops compare against.
    /// </summary>
    internal static unsafe std.StdVectorIterator* GetLastIterator(std.StdVectorBase* c, std.StdVectorIterator* e)
    {
        *(int*)e = *(int*)((nint)c + 4);
        return e;
    }

    internal static unsafe DWFToolkit.DWFDefinedObjectInstance** DereferenceIterator(std.StdVectorIterator* c)
    {
        return (DWFToolkit.DWFDefinedObjectInstance**)*(int*)c;
    }

    /// <summary>
    /// Moves the iterator forward by one 4-byte element slot.
    /// </summary>
    internal static unsafe std.StdVectorIterator* AdvanceIterator(std.StdVectorIterator* c)
    {
        *(int*)c += 4;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualIterator(std.StdVectorConstIterator* c, std.StdVectorConstIterator* _Right)
    {
        // Two iterators differ only when their stored pointers differ, so only iterators from the
        // same vector can be compared in a useful way.
        return !(*(int*)c == *(int*)_Right);
    }

    /// <summary>
    /// The file handle at offset 84 is locked only when it is nonzero. A stream with no file open
    /// skips the call, and so does UnlockStream.
    /// </summary>
    internal static unsafe void LockStream(std.StdFileStream* c)
    {
        uint num = (uint)*(int*)((nint)c + 84);
        if (num != 0)
        {
            _lock_file((_iobuf*)num);
        }
    }

    internal static unsafe void UnlockStream(std.StdFileStream* c)
    {
        uint num = (uint)*(int*)((nint)c + 84);
        if (num != 0)
        {
            _unlock_file((_iobuf*)num);
        }
    }

    /// <summary>
    /// Puts _Meta back into the stream and returns it, returns 0 when _Meta is -1 and the read
    /// position can step back, and returns -1 on failure. It tries three ways in turn.
    /// </summary>
    internal static unsafe int PutBackChar(std.StdFileStream* c, int _Meta)
    {
        // First way: there is a read area and at least one byte has already been read from it.
        if (GetReadPosition((std.StdStreamBuffer*)c) != null && (nuint)GetReadBegin((std.StdStreamBuffer*)c) < (nuint)GetReadPosition((std.StdStreamBuffer*)c))
        {
            // The byte is compared through a byte cast, so stored bytes of 0x80 or more compare as
            // 128 to 255, the same range as _Meta. For example, read position 0x105 holding 'a' at
            // 0x104 with _Meta 0x61 steps back to 0x104.
            if (-1 == _Meta || (byte)*(sbyte*)((nint)GetReadPosition((std.StdStreamBuffer*)c) - 1) == _Meta)
            {
                DecrementReadPosition((std.StdStreamBuffer*)c);
                int result;
                // -1 becomes 0 so that a successful step back with no particular character is not
                // reported as end of file.
                if (_Meta == -1)
                {
                    result = 0;
                }
                else
                {
                    result = _Meta;
                }

                return result;
            }
        }

        std.StdFileStream* ptr;
        uint num = (uint)*(int*)((nint)c + 84);
        // The other two ways need an open file and a real character. When _Meta is -1 and the
        // first way failed, the result is -1.
        if (num != 0 && -1 != _Meta)
        {
            // ungetc is used only when no conversion facet is stored at offset 68. With a facet,
            // the bytes in the C file are not the characters the caller sees.
            if (*(int*)((nint)c + 68) == 0)
            {
                _iobuf* @object = (_iobuf*)num;
                int num2;
                if (ungetc((byte)_Meta, @object) != -1)
                {
                    num2 = 1;
                }
                else
                {
                    num2 = 0;
                }

                if ((byte)num2 != 0)
                {
                    return _Meta;
                }
            }

            // Third way: store the byte in the local one-byte buffer at offset 72. If reading is
            // already in that buffer, a second put-back cannot be stored and -1 is returned.
            ptr = (std.StdFileStream*)((nint)c + 72);
            if ((nint)GetReadPosition((std.StdStreamBuffer*)c) != (nint)ptr)
            {
                *(sbyte*)ptr = (sbyte)_Meta;
                // Switches the read area to the one-byte buffer after saving the previous read
                // bounds, which ResetStreamBuffer restores later.
                UseLocalStreamBuffer(c);
                return _Meta;
            }

            return -1;
        }

        return -1;
    }

    /// <summary>
    /// Changes the C-level buffer of the open file through setvbuf and, on success, rebinds the
    /// stream's buffer pointers to the file. It returns null when no file is open or setvbuf fails.
    /// </summary>
    internal static unsafe std.StdStreamBuffer* SetStreamBuffer(std.StdFileStream* c, sbyte* _Buffer, long _Count)
    {
        int num = default(int);
        uint num2 = (uint)*(int*)((nint)c + 84);
        if (num2 != 0)
        {
            // The mode argument is 4 only when both the buffer is null and the count is zero, and
            // 0 in every other case. The count is cut to 32 bits.
            if (_Buffer == null && _Count == 0L)
            {
                num = 4;
            }
            else
            {
                num = 0;
            }

            if (setvbuf((_iobuf*)num2, _Buffer, num, (uint)_Count) == 0)
            {
                // Re-runs InitializeStream on the same file handle so the get and put pointers
                // track the file's buffer fields again after setvbuf.
                InitializeStream(c, (_iobuf*)*(int*)((nint)c + 84), std.StdFileStream._Initfl._Openfl);
                return (std.StdStreamBuffer*)c;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the conversion facet from _Loc. A facet that reports no conversion is stored as null
    /// at offset 68, which lets PutBackChar use ungetc again.
    /// </summary>
    internal static unsafe void SetStreamLocale(std.StdFileStream* c, std.locale* _Loc)
    {
        std.StdCodecvt* ptr = GetCodecvtFacet(_Loc);
        if (IsNoConversion((std.codecvt_base*)ptr))
        {
            *(int*)((nint)c + 68) = 0;
        }
        else
        {
            *(int*)((nint)c + 68) = (int)ptr;
            // A real facet resets the buffer pointers so that no bytes read without conversion
            // stay visible in the read area.
            InitializeStreamBuffer((std.StdStreamBuffer*)c);
        }
    }

    /// <summary>
    /// Returns the start of the string's characters. A capacity of 16 or more at offset 20 means
    /// the data is on the heap and offset 0 holds its pointer, while capacity 15 means the
    /// characters are stored inline at c.
    /// </summary>
    internal static unsafe std.StdStringIterator* GetStringData(std.NativeString* c, std.StdStringIterator* e)
    {
        sbyte* ptr;
        if (16u <= (uint)*(int*)((nint)c + 20))
        {
            ptr = (sbyte*)*(int*)c;
        }
        else
        {
            ptr = (sbyte*)c;
        }

        *(int*)e = (int)ptr;
        return e;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerInRange(std.StdVectorCore* c, CDWFSectionInstance** _Ptr)
    {
        int num;
        // True only when _Ptr lies in [begin, end of elements). The end of storage is not
        // included, so spare capacity counts as outside.
        if (!((nuint)_Ptr >= (uint)*(int*)((nint)c + 4)) && !((uint)*(int*)c > (nuint)_Ptr))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        return (byte)num != 0;
    }

    internal static unsafe void ClearRange(std.StdVectorCore* c, CDWFSectionInstance** _First, CDWFSectionInstance** _Last)
    {
    }

    /// <summary>
    /// Does the same as ResetVector: it frees the storage when begin is nonzero and then zeroes all
    /// three slots.
    /// </summary>
    internal static unsafe void ResetVectorState(std.StdVectorBase* c)
    {
        if (*(int*)c != 0)
        {
            ReleaseContainerBase((std._Container_base0*)c);
            DeallocateMemory((void*)*(int*)c);
        }

        *(int*)c = 0;
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
    }

    internal static unsafe void EmptyBlockRelease(std.StdVectorBlock* c)
    {
    }

    internal static unsafe void DisposeDefinedObjects(DWFToolkit.NativeFlagSet* c)
    {
    }

    /// <summary>
    /// The container argument _Pvector is ignored. The iterator stores only _Parg.
    /// </summary>
    internal static unsafe std.StdVectorIterator* CreateIteratorFromPointer(std.StdVectorIterator* c, DWFToolkit.DWFDefinedObjectInstance** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)c = (int)_Parg;
        return c;
    }

    internal static unsafe DWFToolkit.DWFDefinedObjectInstance** GetIteratorPointer(std.StdVectorConstIterator* c)
    {
        return (DWFToolkit.DWFDefinedObjectInstance**)*(int*)c;
    }

    internal static unsafe std.StdVectorConstIterator* AdvanceIteratorCursor(std.StdVectorConstIterator* c)
    {
        *(int*)c += 4;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIteratorEqual(std.StdVectorConstIterator* c, std.StdVectorConstIterator* _Right)
    {
        return *(int*)c == *(int*)_Right;
    }

    /// <summary>
    /// Closes the file and always resets the stream state, even when closing fails. It returns c on
    /// full success and null if no file was open, EndWrite failed or fclose returned nonzero.
    /// </summary>
    internal static unsafe std.StdFileStream* CloseStream(std.StdFileStream* c)
    {
        std.StdFileStream* ptr = c;
        if (*(int*)((nint)c + 84) == 0)
        {
            ptr = null;
        }
        else
        {
            // EndWrite runs before fclose, while the handle at offset 84 is still valid.
            if (!EndWrite(c))
            {
                ptr = null;
            }

            int num = fclose((_iobuf*)*(int*)((nint)c + 84));
            if (num != 0)
            {
                ptr = null;
            }
        }

        *(sbyte*)((nint)c + 80) = 0;
        *(sbyte*)((nint)c + 73) = 0;
        InitializeStreamBuffer((std.StdStreamBuffer*)c);
        *(int*)((nint)c + 84) = 0;
        *(int*)((nint)c + 76) = StreamInitialState;
        *(int*)((nint)c + 68) = 0;
        return ptr;
    }

    /// <summary>
    /// Binds the stream to _File, or to no file when _File is null, and resets its flags, state and
    /// conversion facet. SetStreamBuffer calls this again after setvbuf.
    /// </summary>
    internal static unsafe void InitializeStream(std.StdFileStream* c, _iobuf* _File, std.StdFileStream._Initfl _Which)
    {
        _iobuf* ptr;
        sbyte** ptr2;
        sbyte num;
        // The byte at offset 80 is set to 1 only for _Openfl. CloseStream clears it.
        if (_Which == std.StdFileStream._Initfl._Openfl)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        *(sbyte*)((nint)c + 80) = num;
        *(sbyte*)((nint)c + 73) = 0;
        // The buffer pointers are cleared first, so a null _File leaves the stream with no buffer
        // at all.
        InitializeStreamBuffer((std.StdStreamBuffer*)c);
        if (_File != null)
        {
            ptr2 = (sbyte**)((nint)_File + 8);
            ptr = (_iobuf*)((nint)_File + 4);
            // Both the get and the put pointer sets point at the same three fields of the C file
            // (offsets 0, 4 and 8). Reads and writes then move the file's own buffer cursor
            // directly.
            InitializeStreamBuffer((std.StdStreamBuffer*)c, ptr2, (sbyte**)_File, (int*)ptr, ptr2, (sbyte**)_File, (int*)ptr);
        }

        *(int*)((nint)c + 84) = (int)_File;
        *(int*)((nint)c + 76) = StreamInitialState;
        *(int*)((nint)c + 68) = 0;
    }

    /// <summary>
    /// Same as SetStreamLocale, but the facet is passed in directly instead of being looked up from
    /// a locale.
    /// </summary>
    internal static unsafe void SetStreamCodecvt(std.StdFileStream* c, std.StdCodecvt* _Newpcvt)
    {
        if (IsNoConversion((std.codecvt_base*)_Newpcvt))
        {
            *(int*)((nint)c + 68) = 0;
        }
        else
        {
            *(int*)((nint)c + 68) = (int)_Newpcvt;
            InitializeStreamBuffer((std.StdStreamBuffer*)c);
        }
    }

    /// <summary>
    /// Leaves the one-byte put-back buffer and restores the saved read area, with reading resuming
    /// at its saved begin.
    /// </summary>
    internal static unsafe void ResetStreamBuffer(std.StdFileStream* c)
    {
        // Does nothing unless reading is currently from the put-back buffer at offset 72. This
        // means the saved bounds at 60 and 64 are used only after UseLocalStreamBuffer has filled
        // them.
        if ((nint)GetReadBegin((std.StdStreamBuffer*)c) == (nint)c + 72)
        {
            sbyte* savedEnd = (sbyte*)*(int*)((nint)c + 64);
            SetReadArea((std.StdStreamBuffer*)c, (sbyte*)*(int*)((nint)c + 60), (sbyte*)*(int*)((nint)c + 60), savedEnd);
        }
    }

    /// <summary>
    /// Makes the one-byte buffer at offset 72 the whole read area, with begin and position at 72
    /// and end at 73. For c at 0x1000, the area is [0x1048, 0x1049).
    /// </summary>
    internal static unsafe void UseLocalStreamBuffer(std.StdFileStream* c)
    {
        std.StdFileStream* ptr = (std.StdFileStream*)((nint)c + 72);
        // The current read bounds are saved only when they are not already the local buffer. A
        // repeated call would otherwise overwrite the real saved area with the one-byte buffer.
        if ((nint)GetReadBegin((std.StdStreamBuffer*)c) != (nint)ptr)
        {
            *(int*)((nint)c + 60) = (int)GetReadBegin((std.StdStreamBuffer*)c);
            *(int*)((nint)c + 64) = (int)GetReadEnd((std.StdStreamBuffer*)c);
        }

        SetReadArea((std.StdStreamBuffer*)c, (sbyte*)ptr, (sbyte*)ptr, (sbyte*)((nint)c + 73));
    }

    internal static unsafe sbyte* GetBufferPointer(std.StdStringIterator* c)
    {
        return (sbyte*)*(int*)c;
    }

    internal static unsafe sbyte* GetStringPointer(std.StdStringRef* c)
    {
        return (sbyte*)*(int*)c;
    }

    /// <summary>
    /// Capacity in elements is (end of storage - begin) / 4. For example, begin 0x1000 and end of
    /// storage 0x1020 give 8.
    /// </summary>
    internal static unsafe uint GetCapacity(std.StdVectorCore* c)
    {
        return (uint)(*(int*)((nint)c + 8) - *(int*)c >> 2);
    }

    /// <summary>
    /// Size in elements is (end of elements - begin) / 4, and an empty or zeroed vector gives 0.
    /// </summary>
    internal static unsafe uint GetSize(std.StdVectorCore* c)
    {
        return (uint)(*(int*)((nint)c + 4) - *(int*)c >> 2);
    }

    internal static unsafe uint GetMaxSize(std.StdVectorCore* c)
    {
        // The maximum is 1073741823 elements, the largest count whose byte size fits in 32 bits.
        return uint.MaxValue >> 2;
    }

    /// <summary>
    /// Returns the new capacity: the current capacity plus half of it, or _Count if that is larger.
    /// For example, capacity 10 gives 15, or 20 when _Count is 20.
    /// </summary>
    internal static unsafe uint CalculateGrowth(std.StdVectorCore* c, uint _Count)
    {
        uint result = default(uint);
        uint num = (uint)(*(int*)((nint)c + 8) - *(int*)c >> 2);
        uint num2 = num >> 1;
        // When adding half would go past the maximum element count, the grown value becomes 0, and
        // the result then falls back to _Count.
        if ((uint.MaxValue >> 2) - num2 < num)
        {
            result = 0u;
        }
        else
        {
            result = num2 + num;
        }

        uint num3 = result;
        if (result < _Count)
        {
            num3 = _Count;
        }

        return num3;
    }

    internal static unsafe void DestroyRange(std.StdVectorBase* c, DWFToolkit.DWFDefinedObjectInstance** _First, DWFToolkit.DWFDefinedObjectInstance** _Last)
    {
    }

    /// <summary>
    /// The count is ignored, and the whole block is freed through DeallocateMemory.
    /// </summary>
    internal static unsafe void DeallocateBlock(DWFToolkit.NativeFlagSet* c, DWFToolkit.DWFDefinedObjectInstance** _Ptr, uint count)
    {
        DeallocateMemory((void*)_Ptr);
    }

    internal static unsafe std.StdAllocatorReference* ReturnSameReference(std.StdAllocatorReference* c)
    {
        return c;
    }

    internal static unsafe std.StdVectorConstIterator* ConstructIterator(std.StdVectorConstIterator* c, DWFToolkit.DWFDefinedObjectInstance** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)c = (int)_Parg;
        return c;
    }

    internal static unsafe void DestroyIterator(std.StdVectorConstIterator* c, std.StdVectorConstIterator* e)
    {
    }

    internal static unsafe std.StdStringIterator* CreateStringRef(std.StdStringIterator* c, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)c = (int)_Parg;
        return c;
    }

    internal static unsafe std.StdStringRef* CreateWideStringRef(std.StdStringRef* c, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(int*)c = (int)_Parg;
        return c;
    }

    /// <summary>
    /// The null pointer argument only selects the element type for AllocateArray. No element is
    /// read from it.
    /// </summary>
    internal static unsafe CDWFSectionInstance** AllocateElements(std.StdAllocator* c, uint _Count)
    {
        return AllocateArray(_Count, (CDWFSectionInstance**)null);
    }

    internal static unsafe uint GetMaxAllocationCount(std.StdAllocator* c)
    {
        return uint.MaxValue >> 2;
    }

    internal static unsafe CDWFSectionInstance** ReturnPointer(CDWFSectionInstance** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies one 4-byte pointer value from _Src into _Pdest when _Pdest is not null. If the copy
    /// does not complete, PlacementDelete is called with the target, and the other construct and
    /// assign helpers below follow the same pattern.
    /// </summary>
    internal static unsafe void ConstructElementAt(std.StdAllocator* _Alval, CDWFSectionInstance** _Pdest, CDWFSectionInstance** _Src)
    {
        CDWFSectionInstance** original = _Pdest;
        bool stored = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
            }

            stored = true;
        }
        finally
        {
            if (!stored)
            {
                PlacementDelete(original, _Pdest);
            }
        }
    }

    /// <summary>
    /// Same as ConstructElementAt. The target is also kept as an untyped pointer and passed as the
    /// second PlacementDelete argument.
    /// </summary>
    internal static unsafe void ConstructElementAtWithPointer(std.StdAllocator* _Alval, CDWFSectionInstance** _Pdest, CDWFSectionInstance** _Src)
    {
        CDWFSectionInstance** original;
        void* num = _Pdest;
        original = _Pdest;
        bool stored = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
            }

            stored = true;
        }
        finally
        {
            if (!stored)
            {
                PlacementDelete(original, num);
            }
        }
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) to _Dest with memmove, so overlapping ranges are
    /// allowed, and returns one past the last slot written. For example, First 0x100 and Last 0x10C
    /// copy 3 elements, 12 bytes, and return _Dest + 12.
    /// </summary>
    internal static unsafe CDWFSectionInstance** CopyPointerRange(CDWFSectionInstance** _First, CDWFSectionInstance** _Last, CDWFSectionInstance** _Dest)
    {
        // The shift and multiply round the byte distance down to whole 4-byte elements. An empty
        // range copies 0 bytes and returns _Dest.
        uint num = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        memmove(_Dest, _First, num);
        return (CDWFSectionInstance**)((int)num + (nint)_Dest);
    }

    internal static unsafe CDWFSectionInstance** CopyRangeToPointerWithAllocator(std.StdVectorCore* c, CDWFSectionInstance** _First, CDWFSectionInstance** _Last, CDWFSectionInstance** _Ptr)
    {
        uint num = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        // memmove returns its destination, so adding the byte count gives the end of the copied
        // range.
        return (CDWFSectionInstance**)((nint)memmove(_Ptr, _First, num) + (int)num);
    }

    internal static unsafe void DestroyPointerRange(DWFToolkit.DWFDefinedObjectInstance** _First, DWFToolkit.DWFDefinedObjectInstance** _Last, DWFToolkit.NativeFlagSet* _Al)
    {
    }

    internal static unsafe void ConstructElementPointer(std.StdAllocator* c, CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original;
        void* num = _Ptr;
        original = _Ptr;
        bool stored = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }

            stored = true;
        }
        finally
        {
            if (!stored)
            {
                PlacementDelete(original, num);
            }
        }
    }

    internal static unsafe CDWFSectionInstance** ReturnElementArg(CDWFSectionInstance** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void InitializeElementAt(std.StdAllocator* c, CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original = _Ptr;
        bool stored = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }

            stored = true;
        }
        finally
        {
            if (!stored)
            {
                PlacementDelete(original, _Ptr);
            }
        }
    }

    internal static unsafe CDWFSectionInstance** ReturnPointerArg(CDWFSectionInstance** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Tagged overload with the same result as the untagged CopyPointerRange. The tag only selects
    /// this overload.
    /// </summary>
    internal static unsafe CDWFSectionInstance** CopyPointerRange(CDWFSectionInstance** _First, CDWFSectionInstance** _Last, CDWFSectionInstance** _Dest, std._Scalar_ptr_iterator_tag tag)
    {
        uint num = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        memmove(_Dest, _First, num);
        return (CDWFSectionInstance**)((int)num + (nint)_Dest);
    }

    internal static unsafe CDWFSectionInstance** CopyRangeWithAllocator(CDWFSectionInstance** _First, CDWFSectionInstance** _Last, CDWFSectionInstance** _Dest, std.StdAllocator* _Al)
    {
        uint num = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CDWFSectionInstance**)((nint)memmove(_Dest, _First, num) + (int)num);
    }

    /// <summary>
    /// Returns a default tag value whose only use is to choose the tagged overloads of the copy and
    /// destroy helpers.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag GetIteratorCategory(DWFToolkit.DWFDefinedObjectInstance** _First, DWFToolkit.DWFDefinedObjectInstance** _Last)
    {
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    internal static unsafe void DestroyPointerRange(DWFToolkit.DWFDefinedObjectInstance** _First, DWFToolkit.DWFDefinedObjectInstance** _Last, DWFToolkit.NativeFlagSet* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe void AssignElementAt(CDWFSectionInstance** _Ptr, CDWFSectionInstance** _Val)
    {
        CDWFSectionInstance** original;
        void* num = _Ptr;
        original = _Ptr;
        bool stored = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }

            stored = true;
        }
        finally
        {
            if (!stored)
            {
                PlacementDelete(original, num);
            }
        }
    }

    /// <summary>
    /// Returns null whatever _Arg holds.
    /// </summary>
    internal static unsafe CDWFSectionInstance** GetNullPointer(CDWFSectionInstance** _Arg)
    {
        return null;
    }

    /// <summary>
    /// The allocator and the _Unused pointer are ignored. The copy is a memmove whose result is the
    /// end of the destination range, as in CopyPointerRange.
    /// </summary>
    internal static unsafe CDWFSectionInstance** CopyRangeForward(CDWFSectionInstance** _First, CDWFSectionInstance** _Last, CDWFSectionInstance** _Dest, std.StdAllocator* _Al, CDWFSectionInstance** _Unused, std._Scalar_ptr_iterator_tag tag)
    {
        uint num = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (CDWFSectionInstance**)((nint)memmove(_Dest, _First, num) + (int)num);
    }

    /// <summary>
    /// nLength is the buffer size in wide characters, and the secure formatter keeps the output and
    /// its terminator within that bound.
    /// </summary>
    internal static unsafe int FormatWideStringBounded(char* pszBuffer, uint nLength, char* pszFormat, sbyte* args)
    {
        return vswprintf_s(pszBuffer, nLength, pszFormat, args);
    }

    /// <summary>
    /// Returns the number of wide characters the format would produce, not counting the terminator,
    /// and nothing is written.
    /// </summary>
    internal static unsafe int MeasureFormattedWideString(char* pszFormat, sbyte* args)
    {
        return _vscwprintf(pszFormat, args);
    }

    internal static unsafe void DisposeLocaleFacet(std.locale.facet* c)
    {
        DestroyFacet(c);
    }

    /// <summary>
    /// Sets capacity 15, size 0 and a zero first byte, which is an empty inline string, and then
    /// appends _Count copies of _Ch. With _Count 0 the string stays empty.
    /// </summary>
    internal static unsafe std.NativeString* InitializeNarrowString(std.NativeString* _Result, uint _Count, sbyte _Ch)
    {
        *(int*)((nint)_Result + 20) = 15;
        *(int*)((nint)_Result + 16) = 0;
        *(sbyte*)_Result = 0;
        AppendRepeatedChar(_Result, _Count, _Ch);
        return _Result;
    }

    internal static int GetEndOfFileValue()
    {
        return -1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIntPointersEqual(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }

    /// <summary>
    /// Allocates 84 bytes for a view-data object, constructs it there and stores the result at
    /// scene offset 160. If allocation returns null, the slot is set to null.
    /// </summary>
    internal static unsafe void CreateViewData(CDWFModelScene* c)
    {
        CViewData* p = (CViewData*)AllocateMemory(84u);
        bool constructed = false;
        CViewData* ptr;
        try
        {
            if (p == null)
            {
                ptr = null;
            }
            else
            {
                ptr = ConstructViewData(p);
            }

            constructed = true;
        }
        finally
        {
            // If the constructor did not complete, the raw memory is freed and the scene slot is
            // not written.
            if (!constructed)
            {
                DeleteObject(p);
            }
        }

        *(int*)((nint)c + 160) = (int)ptr;
    }

    internal static unsafe CViewData* GetViewData(CDWFModelScene* c)
    {
        return (CViewData*)*(int*)((nint)c + 160);
    }

    internal static unsafe void ReleaseSceneResources(CDWFModelScene* c)
    {
    }

    internal static unsafe void DisposeModelScene(CDWFModelScene* c)
    {
        DestroyDwfModelScene((DWFToolkit.DWFModelScene*)c);
    }

    /// <summary>
    /// Chooses a handler by the opcode value. Values 34, 36 and 37 cast the handler to a color or
    /// matrix type and apply it to the instance info stored at scene offset 140, and all other
    /// opcodes are ignored.
    /// </summary>
    internal static unsafe void DispatchOpcodeHandler(CDWFModelScene* c, BBaseOpcodeHandler* pHandler, void* pTag)
    {
        int num = GetOpcode(pHandler);
        switch (num)
        {
            case 34:
                ApplyColorOverride((CInstanceInfo*)*(int*)((nint)c + 140), (TK_Color*)pHandler);
                break;
            case 36:
                SetTextureMatrix((CInstanceInfo*)*(int*)((nint)c + 140), (TK_Matrix*)pHandler);
                break;
            case 37:
                SetMatrix((CInstanceInfo*)*(int*)((nint)c + 140), (TK_Matrix*)pHandler);
                break;
        }
    }

    internal static unsafe void SetSceneVisibility(CDWFModelScene* c, [MarshalAs(UnmanagedType.U1)] bool bVisibility)
    {
        // Uses the instance info pointer at scene offset 164, not the one at offset 140 that
        // DispatchOpcodeHandler uses.
        SetVisibility((CInstanceInfo*)*(int*)((nint)c + 164), bVisibility);
    }

    /// <summary>
    /// Allocates a normal GCHandle for the table and stores its 32-bit value in c. The handle keeps
    /// the table reachable until it is freed.
    /// </summary>
    internal static unsafe HashtableHandle* AllocateHandleForTable(HashtableHandle* c, System.Collections.Hashtable t)
    {
        IntPtr obj = (nint)GCHandle.Alloc(t);
        *(int*)c = (int)obj.ToPointer();
        return c;
    }

    internal static unsafe int CopyWideString(a.WideCharBuffer* _Dest, char* _Source)
    {
        // The destination is taken to hold exactly 256 wide characters, including the terminator.
        return wcscpy_s((char*)_Dest, 256u, _Source);
    }

    internal static unsafe uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        // Returns the number of characters copied without the terminator, the required size
        // including the terminator when nSize is too small, or 0 when the variable does not exist.
        return GetEnvironmentVariableW(lpName, lpBuffer, nSize);
    }

    internal static unsafe void DisposeXmlCallback(DWFXMLParserCallback* c)
    {
        DestroyXmlCallback((DWFCore.DWFXMLCallback*)c);
    }

    internal static unsafe void OnNamespaceDeclared(DWFXMLParserCallback* c, sbyte* zPrefix, sbyte* zURI)
    {
    }

    internal static unsafe void OnNamespaceEnd(DWFXMLParserCallback* c, sbyte* zPrefix)
    {
    }

    internal static unsafe byte* GetTextureBytes(TextureData* c)
    {
        return (byte*)*(int*)((nint)c + 36);
    }

    internal static unsafe void ReleaseBitVectorBase(std.StdBitMapBase* c)
    {
        DestroyStringMap((std.StdMapBase*)c);
    }

    internal static unsafe void ReleaseBitListBase(std.StdBitListBase* c)
    {
        DestroyIntMap((std.StdListBase*)c);
    }

    /// <summary>
    /// Always runs the destructor, but frees the memory only when bit 0 of flags is set. c is
    /// returned in both cases, even after it has been freed.
    /// </summary>
    internal static unsafe void* DeleteTextureData(TextureData* c, uint flags)
    {
        DestroyTextureData(c);
        if ((flags & 1) != 0)
        {
            DeleteObject(c);
        }

        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryAddTexture(CTextureService* c, DWFToolkit.DWFImageResource* pTexImage)
    {
        int num;
        if (AddTexture(c, pTexImage))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }

        return num != 0;
    }

    /// <summary>
    /// Finds the zero terminator to get _Ptr's length in characters and passes it to the counted
    /// overload. For example, "ab" moves the pointer 4 bytes, giving a length of 2, and an empty
    /// string gives 0.
    /// </summary>
    internal static unsafe uint FindWideString(std.StdWideString* c, char* _Ptr, uint _Off)
    {
        char* ptr = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                ptr = (char*)((nint)ptr + 2);
            } while (*(short*)ptr != 0);
        }

        uint num = (uint)(int)((nint)ptr - (nint)_Ptr >> 1);
        return FindWideString(c, _Ptr, _Off, num);
    }

    internal static unsafe int AssignWideString(std.StdWideString* c, char* _Ptr)
    {
        char* ptr = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                ptr = (char*)((nint)ptr + 2);
            } while (*(short*)ptr != 0);
        }

        uint num = (uint)(int)((nint)ptr - (nint)_Ptr >> 1);
        // Replaces the whole current content, from position 0 for the size held at offset 16, with
        // the characters of _Ptr, so this acts as an assignment.
        return ReplaceWideString(c, 0u, (uint)*(int*)((nint)c + 16), _Ptr, num);
    }

    internal static unsafe std.StdMapIterator* GetFirstMapIterator(std.StdMapBase* c, std.StdMapIterator* e)
    {
        *(int*)e = *(int*)((nint)c + 4);
        return e;
    }

    internal static unsafe std.StdListIterator* GetFirstListIterator(std.StdListBase* c, std.StdListIterator* e)
    {
        *(int*)e = *(int*)((nint)c + 4);
        return e;
    }

    internal static unsafe std.StdMapValue* GetNodeValue(std.StdMapIterator* c)
    {
        return (std.StdMapValue*)(*(int*)c + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualBitNode(std.StdBitIterator* c, std.StdBitIterator* _Right)
    {
        return *(int*)c != *(int*)_Right;
    }

    internal static unsafe DWFCore.DWFInputStreamHolder* SetInputStream(DWFCore.DWFInputStreamHolder* c, DWFCore.DWFInputStream* pT)
    {
        *(int*)((nint)c + 8) = (int)pT;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInputStreamNull(DWFCore.DWFInputStreamHolder* c)
    {
        return *(int*)((nint)c + 8) == 0;
    }

    internal static unsafe DWFCore.DWFInputStream* GetInputStream(DWFCore.DWFInputStreamHolder* c)
    {
        return (DWFCore.DWFInputStream*)*(int*)((nint)c + 8);
    }

    internal static unsafe std.DequeValue* GetListNodeValue(std.StdStringTarget* c)
    {
        return (std.DequeValue*)(*(int*)c + 12);
    }

    internal static unsafe std.StdNodeValue* GetTreeNodeValue(std.StdListIterator* c)
    {
        return (std.StdNodeValue*)(*(int*)c + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualTreeIterator(std.StdBitNodeRef* c, std.StdBitNodeRef* _Right)
    {
        return *(int*)c != *(int*)_Right;
    }

    internal static unsafe void DisposeDWFString(std.StdMapValue* c)
    {
        ReleaseDwfString((DWFCore.DWFString*)c);
    }

    internal static unsafe void DisposeDWFStringRef(std.StdStringKeyValue* c)
    {
        ReleaseDwfString((DWFCore.DWFString*)c);
    }

    /// <summary>
    /// Starts as an empty inline wide string with capacity 7, size 0 and a zero first character,
    /// and then copies _Count characters of _Right from _Roff.
    /// </summary>
    internal static unsafe std.StdWideString* InitializeWideString(std.StdWideString* c, std.StdWideString* _Right, uint _Roff, uint _Count, std.StdAllocatorTag* _Al)
    {
        *(int*)((nint)c + 20) = 7;
        *(int*)((nint)c + 16) = 0;
        *(short*)c = 0;
        AssignWideSubstring(c, _Right, _Roff, _Count);
        return c;
    }

    /// <summary>
    /// Returns the index of the first match of _Ptr's _Count characters at or after _Off, or
    /// uint.MaxValue when there is none.
    /// </summary>
    internal static unsafe uint FindWideString(std.StdWideString* c, char* _Ptr, uint _Off, uint _Count)
    {
        // An empty needle matches at _Off whenever _Off is no larger than the size, including at
        // the very end.
        if (0u == _Count && _Off <= (uint)*(int*)((nint)c + 16))
        {
            return _Off;
        }

        uint num = (uint)*(int*)((nint)c + 16);
        if (_Off < num)
        {
            uint num2 = num - _Off;
            if (_Count <= num2)
            {
                // num3 is the number of start positions where the needle still fits. For example,
                // size 5, _Off 1 and a needle of 2 give 4 - 2 + 1 = 3.
                uint num3 = 1u - _Count + num2;
                uint num4 = (uint)*(int*)((nint)c + 20);
                char* ptr;
                // Wide strings use the inline buffer up to capacity 7 and a heap pointer from
                // capacity 8 up.
                if (8u <= num4)
                {
                    ptr = (char*)*(int*)c;
                }
                else
                {
                    ptr = (char*)c;
                }

                char* ptr2 = (char*)((int)(_Off * 2) + (nint)ptr);
                while (0u < num3)
                {
                    uint num5 = num3;
                    char* ptr3 = ptr2;
                    ushort num6 = *(ushort*)_Ptr;
                    // Scans for the needle's first character among the remaining num3 starts and
                    // gives up when they run out. In "abcab", searching for "ab" from index 1
                    // stops at index 3.
                    while (*(ushort*)ptr3 != num6)
                    {
                        ptr3 = (char*)((nint)ptr3 + 2);
                        num5--;
                        if (0u >= num5)
                        {
                            return uint.MaxValue;
                        }
                    }

                    if (ptr3 == null)
                    {
                        return uint.MaxValue;
                    }

                    // Only once the first character matches are all _Count characters compared. A
                    // match returns the index in characters from the data start, which is 3 in the
                    // example.
                    if (CompareWideChars(ptr3, _Ptr, _Count) == 0)
                    {
                        char* ptr4;
                        if (8u <= num4)
                        {
                            ptr4 = (char*)*(int*)c;
                        }
                        else
                        {
                            ptr4 = (char*)c;
                        }

                        return (uint)(int)((nint)ptr3 - (nint)ptr4 >> 1);
                    }

                    // When the full compare fails, the start positions already used plus the
                    // failed one are removed from num3, and the scan resumes one character after
                    // ptr3.
                    num3 = (uint)(int)(-1 - ((nint)ptr3 - (nint)ptr2 >> 1) + (int)num3);
                    ptr2 = (char*)((nint)ptr3 + 2);
                }
            }
        }

        return uint.MaxValue;
    }

    /// <summary>
    /// Stores the result of LowerBoundByString in e. Whether that node's key equals _Keyval is not
    /// checked here.
    /// </summary>
    internal static unsafe std.StdMapIterator* FindValueByKey(std.StdMapBase* c, std.StdMapIterator* e, DWFCore.DWFString* _Keyval)
    {
        *(int*)e = (int)LowerBoundByString(c, _Keyval);
        return e;
    }

    /// <summary>
    /// Frees a whole subtree. It recurses into the child at offset 8, then follows the child at
    /// offset 0 in a loop, so recursion happens only on one branch.
    /// </summary>
    internal static unsafe void DestroyTreeNodes(std.StdMapBase* c, std.StdStringTree._Node* _Rootnode)
    {
        std.StdStringTree._Node* ptr = _Rootnode;
        // A nonzero byte at offset 49 marks the sentinel node, which stops the walk and is never
        // freed.
        if (0 == *(sbyte*)((nint)_Rootnode + 49))
        {
            do
            {
                DestroyTreeNodes(c, (std.StdStringTree._Node*)*(int*)((nint)ptr + 8));
                // The next node is read before the current one is deleted, and the key string at
                // offset 12 is released before the node's memory is freed.
                ptr = (std.StdStringTree._Node*)*(int*)ptr;
                ReleaseDwfString((DWFCore.DWFString*)((nint)_Rootnode + 12));
                DeleteObject(_Rootnode);
                _Rootnode = ptr;
            }
            while (0 == *(sbyte*)((nint)ptr + 49));
        }
    }

    internal static unsafe std.StdStringTree._Node** GetTreeHeadNode(std.StdMapBase* c)
    {
        return (std.StdStringTree._Node**)*(int*)((nint)c + 4);
    }

    internal static unsafe std.StdStringTree._Node** GetTreeNilNode(std.StdMapBase* c)
    {
        // Returns the address of the slot at offset 8 inside the head node whose pointer is stored
        // at offset 4 of the container.
        return (std.StdStringTree._Node**)(*(int*)((nint)c + 4) + 8);
    }

    internal static unsafe std.StdStringTree._Node** GetTreeRootNode(std.StdMapBase* c)
    {
        // Returns the address of the slot at offset 4 of the same head node.
        return (std.StdStringTree._Node**)(*(int*)((nint)c + 4) + 4);
    }

    internal static unsafe void DeleteNodeList(std.StdTreeList* c)
    {
        DeleteObject((void*)*(int*)((nint)c + 4));
    }

    internal static unsafe DWFCore.DWFString* GetNodeKey(std.StdStringTree._Node* _Pnode)
    {
        // Node keys start 12 bytes into each node, after the three link slots. The value accessors
        // use the same offset.
        return (DWFCore.DWFString*)((nint)_Pnode + 12);
    }

    internal static unsafe std.NativeListHandle* ReturnListRef(std.NativeListHandle* c)
    {
        return c;
    }

    /// <summary>
    /// As with FindValueByKey, this stores the integer-tree lower bound without checking that the
    /// key is equal.
    /// </summary>
    internal static unsafe std.StdListIterator* FindIteratorByKey(std.StdListBase* c, std.StdListIterator* e, int* _Keyval)
    {
        *(int*)e = (int)LowerBoundByInt(c, _Keyval);
        return e;
    }

    internal static unsafe std.StdIntTree._Node** GetMapHeadNode(std.StdListBase* c)
    {
        return (std.StdIntTree._Node**)*(int*)((nint)c + 4);
    }

    internal static unsafe std.StdIntTree._Node** GetMapNilNode(std.StdListBase* c)
    {
        return (std.StdIntTree._Node**)(*(int*)((nint)c + 4) + 8);
    }

    internal static unsafe std.StdIntTree._Node** GetMapRootNode(std.StdListBase* c)
    {
        return (std.StdIntTree._Node**)(*(int*)((nint)c + 4) + 4);
    }

    internal static unsafe void DeleteMapNodeList(std.StdListList* c)
    {
        DeleteObject((void*)*(int*)((nint)c + 4));
    }

    internal static unsafe int* GetMapNodeKey(std.StdIntTree._Node* _Pnode)
    {
        return (int*)((nint)_Pnode + 12);
    }

    internal static unsafe std.NativeMapHandle* ReturnMapRef(std.NativeMapHandle* c)
    {
        return c;
    }

    internal static unsafe std.StdMapIterator* CreateListIterator(std.StdMapIterator* c, std.StdStringTree._Node* _Pnode, std.StdTreeList* _Plist)
    {
        *(int*)c = (int)_Pnode;
        return c;
    }

    internal static unsafe std.StdMapValue* GetListIteratorValue(std.StdMapIterator* c)
    {
        return (std.StdMapValue*)(*(int*)c + 12);
    }

    internal static unsafe std.StdMapIterator* ClearListStorage(std.StdMapIterator* c)
    {
        ReleaseListHandle((std.StdListHandle*)c);
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualNodeRef(std.StdBitIterator* c, std.StdBitIterator* _Right)
    {
        return *(int*)c == *(int*)_Right;
    }

    internal static unsafe std.StdStringTree._Node* GetNodeHead(std.StdListHandle* c)
    {
        return (std.StdStringTree._Node*)*(int*)c;
    }

    internal static unsafe std.StdListIterator* CreateMapIterator(std.StdListIterator* c, std.StdIntTree._Node* _Pnode, std.StdListList* _Plist)
    {
        *(int*)c = (int)_Pnode;
        return c;
    }

    internal static unsafe std.StdNodeValue* GetMapIteratorValue(std.StdListIterator* c)
    {
        return (std.StdNodeValue*)(*(int*)c + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualMapNodeRef(std.StdBitNodeRef* c, std.StdBitNodeRef* _Right)
    {
        return *(int*)c == *(int*)_Right;
    }

    internal static unsafe std.StdIntTree._Node* GetMapHeadPointer(std.StdTreeHandle* c)
    {
        return (std.StdIntTree._Node*)*(int*)c;
    }

    /// <summary>
    /// Copies the integer key into the first 4 bytes, then clones the string's shared data and
    /// stores the clone's character pointer at offset 4.
    /// </summary>
    internal static unsafe std.StdNodeValue* InitializeCStringData(std.StdNodeValue* _Myval, int* _Val1, ATL.AtlObject* _Val2)
    {
        *(int*)_Myval = *_Val1;
        ATL.CStringData* ptr;
        ATL.AtlObject* ptr2 = (ATL.AtlObject*)((nint)_Myval + 4);
        // The data header sits 16 bytes before the character pointer. For example, characters at
        // 0x5010 mean the header is at 0x5000, and a clone at 0x6000 is stored as 0x6010.
        ptr = CloneStringData((ATL.CStringData*)(*(int*)_Val2 - 16));
        *(int*)ptr2 = (int)((nint)ptr + 16);
        return _Myval;
    }

    /// <summary>
    /// Returns the address of the byte at offset 49 that DestroyTreeNodes checks to find the
    /// sentinel.
    /// </summary>
    internal static unsafe sbyte* GetNodeFlagPointer(std.StdStringTree._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 49);
    }
}
