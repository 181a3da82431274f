/*
 * Low-level helpers for native data kept in raw memory: wide-character strings stored in 28-byte
 * records, vectors of those records, Windows-style bounded string copy and length checks, and
 * disposal and handle setters for camera-related native objects. Every structure is reached by
 * byte offsets and 32-bit pointer words, so the layouts assume a 32-bit process. A string record
 * holds inline characters or a heap pointer at offset 0, its length at 16 and its capacity at 20.
 * A capacity of 7 or less means the characters are inline; 8 or more means offset 0 points to a
 * heap block. Vectors keep begin, end and capacity-end pointers at 0, 4 and 8 and step by 28
 * bytes, and they build and destroy elements through the string helpers here, where AssignString
 * moves the heap block and empties the source.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.AutoCamLink;

internal partial class Module1
{
    /// <summary>
    /// Copies the exception pointer held by _Rhs into self through __ExceptionPtrCopy and returns
    /// self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Exception_ptr* CopyExceptionPointer(std._Exception_ptr* self, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }
    /// <summary>
    /// Compares _Count characters in order and stops at the first pair that differs. It returns -1
    /// when the left character is smaller, 1 when it is larger, and 0 when all match or _Count is
    /// 0. For example, "abd" against "abc" with count 3 returns 1 at the third character.
    /// Characters compare as unsigned 16-bit values.
    /// </summary>
    internal static unsafe int CompareWideChars(char* _First1, char* _First2, uint _Count)
    {
        char* left = _First1;
        char* right = _First2;
        uint remaining = _Count;
        int order = 0;
        while (remaining > 0u)
        {
            if (*left != *right)
            {
                int sign = -1;
                // Equality is ruled out above, so >= here means strictly greater and flips the
                // sign to 1.
                if (*left >= *right)
                {
                    sign = -sign;
                }
                order = sign;
                break;
            }
            left = left + 1;
            right = right + 1;
            remaining = remaining - 1u;
        }
        return order;
    }
    /// <summary>
    /// Counts characters up to, but not including, the first zero character: an empty string gives
    /// 0 and "ab" gives 2. The scan has no limit, so the input must be zero-terminated.
    /// </summary>
    internal static unsafe uint WideStringLength(char* _First)
    {
        char* end = _First;
        // The first check handles the empty string without entering the do-while, which always
        // advances at least once.
        if (*((short*)_First) != 0)
        {
            do
            {
                end = end + 1;
            }
            while ((0 != *((short*)end)));
        }
        return (uint)(end - _First);
    }
    /// <summary>
    /// memmove takes a byte count, so the character count is doubled; memmove allows the two ranges
    /// to overlap.
    /// </summary>
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, uint _Count)
    {
        return (char*)memmove(_First1, _First2, _Count * 2);
    }
    internal static unsafe void AssignWideChar(char* _Left, char* _Right)
    {
        _Left[0] = _Right[0];
        return;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WideCharsEqual(char* _Left, char* _Right)
    {
        return _Left[0] == _Right[0];
    }
    /// <summary>
    /// Copies the first word of _Parent into self; with a null _Parent, self is left as it was.
    /// </summary>
    internal static unsafe void SetIteratorContainer(std._Iterator_base12* self, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)self = *(int*)_Parent;
        }
        return;
    }
    /// <summary>
    /// Returns self unchanged; nothing is read from source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CqBase* CopyCqState(CqBase* self, CqBase* source)
    {
        return self;
    }
    /// <summary>
    /// Releases the exception state by passing the object to DestroyException as its base type; the
    /// two methods below do the same.
    /// </summary>
    internal static unsafe void DestroyRuntimeError(std.runtime_error* self)
    {
        DestroyException((std.exception*)self);
    }
    /// <summary>
    /// Both locales end up sharing one implementation object, so its reference count is raised once
    /// for the new holder.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.locale* CopyLocale(std.locale* self, std.locale* _Right)
    {
        int implementation = *((int*)_Right);
        *(int*)self = implementation;
        AddLocaleReference(implementation);
        return self;
    }
    internal static unsafe void DestroySystemError(std.system_error* self)
    {
        DestroyException((std.exception*)self);
    }
    internal static unsafe void DestroyIosFailure(std.ios_base.failure* self)
    {
        DestroyException((std.exception*)self);
    }
    /// <summary>
    /// Hands the address of ExitHandlerOne to _atexit_m; each call registers it again.
    /// </summary>
    internal static unsafe void RegisterExitHandlerOne()
    {
        _atexit_m(&ExitHandlerOne);
    }
    internal static unsafe void RegisterExitHandlerTwo()
    {
        _atexit_m(&ExitHandlerTwo);
    }
    /// <summary>
    /// Sets self to the empty inline state first (capacity 7, length 0, zero first character) so
    /// AssignSubstring sees a valid empty target. It then copies _Right from position 0 with the
    /// count 0xFFFFFFFF.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeBuffer* InitStringFromString(NativeBuffer* self, NativeBuffer* _Right)
    {
        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        AssignSubstring(self, _Right, 0u, 0xFFFFFFFF);
        return self;
    }
    /// <summary>
    /// Sets self empty, measures _Ptr up to its terminator and hands the characters to AssignChars;
    /// for "abc" the length passed is 3.
    /// </summary>
    internal static unsafe NativeBuffer* InitStringFromCString(NativeBuffer* self, char* _Ptr)
    {
        char* end;
        uint length;

        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        end = _Ptr;
        if (*((short*)_Ptr) != 0)
        {
            do
            {
                end = end + 1;
            }
            while ((0 != *((short*)end)));
        }
        length = (uint)(end - _Ptr);
        AssignChars(self, _Ptr, length);
        return self;
    }
    /// <summary>
    /// A capacity of 8 or more means offset 0 holds a heap block, which is freed here. The record
    /// is then set to the empty inline state, so a second call frees nothing.
    /// </summary>
    internal static unsafe void ReleaseString(NativeBuffer* self)
    {
        if (8u <= *((uint*)((sbyte*)self + 20)))
        {
            delete((void*)*((int*)self));
        }
        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        return;
    }
    /// <summary>
    /// Measures _Ptr up to its terminator and passes that length, with _Off, to
    /// AssignCharsAtOffset.
    /// </summary>
    internal static unsafe NativeBuffer* AssignCStringAtOffset(NativeBuffer* self, uint _Off, char* _Ptr)
    {
        char* end;
        end = _Ptr;
        if (*((short*)_Ptr) != 0)
        {
            do
            {
                end = end + 1;
            }
            while ((0 != *((short*)end)));
        }
        return AssignCharsAtOffset(self, _Off, _Ptr, (uint)(end - _Ptr));
    }
    /// <summary>
    /// Length in characters, not counting the terminator.
    /// </summary>
    internal static unsafe uint GetStringLength(NativeBuffer* self)
    {
        return *((uint*)((sbyte*)self + 16));
    }
    /// <summary>
    /// Zero begin, end and capacity-end pointers form an empty vector that FreeVector and the size
    /// helpers accept.
    /// </summary>
    internal static unsafe StdVector* InitVector(StdVector* self)
    {
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return self;
    }
    /// <summary>
    /// Appends a string by moving _Val's contents into the next 28-byte slot, growing storage first
    /// when end equals capacity-end. _Val is left empty afterwards, because AssignString takes its
    /// buffer.
    /// </summary>
    internal static unsafe void EmplaceBackString(StdVector* self, NativeBuffer* _Val)
    {
        uint last;
        bool inside;

        last = *((uint*)((sbyte*)self + 4));
        // _Val lies inside the vector when begin <= _Val < end; in that case it may be an element
        // of this same vector.
        if (!(_Val >= (NativeBuffer*)last) && !((NativeBuffer*)*((int*)self) > _Val))
        {
            inside = true;
        }
        else
        {
            inside = false;
        }
        if (inside)
        {
            // The position is saved as an index because ReserveVectorSpace may move the storage
            // and leave _Val pointing into the old block. For example, _Val at begin + 56 gives
            // index 2, and source is rebuilt from the new begin as begin + 2 * 28.
            nint index = ((nint)_Val - *((int*)self)) / 28;
            if (last == *((uint*)((sbyte*)self + 8)))
            {
                ReserveVectorSpace(self, 1u);
            }
            NativeBuffer* source = (NativeBuffer*)(index * 28 + *((int*)self));
            // The slot is read after any reserve, so it lies in the current block.
            NativeBuffer* slot = (NativeBuffer*)*((int*)((sbyte*)self + 4));
            NativeBuffer* placement = slot;
            bool constructed = false;
            try
            {
                // With a null slot nothing is written, and constructed is still set so the finally
                // block does nothing.
                if (null == slot)
                {
                    constructed = true;
                }
                else
                {
                    *((int*)((sbyte*)slot + 20)) = 7;
                    *((int*)((sbyte*)slot + 16)) = 0;
                    *((short*)slot) = 0;
                    AssignString(slot, source);
                    constructed = true;
                }
            }
            finally
            {
                // If AssignString throws, the placement delete runs and does nothing; the
                // exception then skips the end-pointer advance, so the slot is not counted.
                if (!constructed)
                {
                    delete(placement, slot);
                }
            }
            *((int*)((sbyte*)self + 4)) = *((int*)((sbyte*)self + 4)) + 28;
        }
        else
        {
            // Outside the vector, _Val is unaffected by reallocation and can be used directly.
            if (last == *((uint*)((sbyte*)self + 8)))
            {
                ReserveVectorSpace(self, 1u);
            }
            NativeBuffer* slot = (NativeBuffer*)*((int*)((sbyte*)self + 4));
            NativeBuffer* placement = slot;
            bool constructed = false;
            try
            {
                if (null == slot)
                {
                    constructed = true;
                }
                else
                {
                    *((int*)((sbyte*)slot + 20)) = 7;
                    *((int*)((sbyte*)slot + 16)) = 0;
                    *((short*)slot) = 0;
                    AssignString(slot, _Val);
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete(placement, slot);
                }
            }
            *((int*)((sbyte*)self + 4)) = *((int*)((sbyte*)self + 4)) + 28;
        }
    }
    /// <summary>
    /// Destroys all elements and frees the storage through FreeVector, leaving an empty vector with
    /// no capacity.
    /// </summary>
    internal static unsafe void ClearVector(StdVector* self)
    {
        FreeVector(self);
    }
    /// <summary>
    /// There is no bounds check, so _Pos must be below the size; position 2 gives begin + 56 bytes.
    /// </summary>
    internal static unsafe NativeBuffer* GetVectorElementAt(StdVector* self, uint _Pos)
    {
        return (NativeBuffer*)((int)(_Pos * 28u) + *((int*)self));
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe StdAllocator* CopyDzState(StdAllocator* self, StdAllocator* source)
    {
        return self;
    }
    /// <summary>
    /// Moves _Right into self: self's own heap block is freed, short strings are copied inline,
    /// long ones hand over their heap pointer, and _Right is then set empty. When self and _Right
    /// are the same record it is returned untouched, so its content is not freed before it is read.
    /// </summary>
    internal static unsafe NativeBuffer* AssignString(NativeBuffer* self, NativeBuffer* _Right)
    {
        if (self != _Right)
        {
            if (8u <= *((uint*)((sbyte*)self + 20)))
            {
                delete((void*)*((int*)self));
            }
            *((int*)((sbyte*)self + 20)) = 7;
            *((int*)((sbyte*)self + 16)) = 0;
            *((short*)self) = 0;
            // Inline characters live inside the record and must be copied. Heap strings pass their
            // pointer, and _Right's pointer is cleared so only one record refers to the block.
            if (*((uint*)((sbyte*)_Right + 20)) < 8u)
            {
                // Copies length plus one characters so the terminator comes along; a length of 3
                // copies 8 bytes.
                memmove(self, _Right, (uint)(*((int*)((sbyte*)_Right + 16)) * 2 + 2));
            }
            else
            {
                *((int*)self) = *((int*)_Right);
                *((int*)_Right) = 0;
            }

            *((int*)((sbyte*)self + 16)) = *((int*)((sbyte*)_Right + 16));
            *((int*)((sbyte*)self + 20)) = *((int*)((sbyte*)_Right + 20));
            *((int*)((sbyte*)_Right + 20)) = 7;
            *((int*)((sbyte*)_Right + 16)) = 0;
            *((short*)_Right) = 0;
        }

        return self;
    }
    /// <summary>
    /// Measures _Ptr up to its terminator and replaces self's content with those characters through
    /// AssignChars.
    /// </summary>
    internal static unsafe NativeBuffer* AssignCString(NativeBuffer* self, char* _Ptr)
    {
        char* end;
        end = _Ptr;
        if (*((short*)_Ptr) != 0)
        {
            do
            {
                end = end + 1;
            }
            while ((0 != *((short*)end)));
        }
        return AssignChars(self, _Ptr, (uint)(end - _Ptr));
    }
    /// <summary>
    /// Searches backward for the _Count characters at _Ptr, starting at the lower of _Off and size
    /// - _Count. It returns the index of the first match it meets, or uint.MaxValue when there is
    /// none. With size 10, _Count 3 and _Off 20, the scan starts at 7 and moves toward 0.
    /// </summary>
    internal static unsafe uint FindStringPosition(NativeBuffer* self, char* _Ptr, uint _Off, uint _Count)
    {
        uint size;

        // An empty pattern matches at once, and the result is _Off capped at the size.
        if (_Count == 0u)
        {
            size = *((uint*)((sbyte*)self + 16));
            if (_Off < size)
            {
                return _Off;
            }
            return size;
        }
        size = *((uint*)((sbyte*)self + 16));
        // A pattern longer than the string cannot match, so the search is skipped and
        // uint.MaxValue is returned.
        if (_Count <= size)
        {
            uint lastStart = size - _Count;
            uint start;
            if (_Off < lastStart)
            {
                start = _Off;
            }
            else
            {
                start = lastStart;
            }
            uint capacity = *((uint*)((sbyte*)self + 20));
            char* data;
            // Same capacity rule as elsewhere: 8 or more means the characters are on the heap.
            if (8u <= capacity)
            {
                data = (char*)*((int*)self);
            }
            else
            {
                data = (char*)self;
            }
            char* candidate = data + start;
            char first = *_Ptr;
            while (true)
            {
                // The first character is tested before the full compare; a position matches only
                // when all _Count characters agree.
                if (*candidate == first)
                {
                    uint remaining = _Count;
                    char* pattern = _Ptr;
                    char* current = candidate;
                    while (*current == *pattern)
                    {
                        current = current + 1;
                        pattern = pattern + 1;
                        remaining = remaining - 1u;
                        if (remaining == 0u)
                        {
                            return (uint)(candidate - data);
                        }
                    }
                }
                // The loop ends once candidate reaches the pointer from GetStringBuffer, after
                // that position has been tested.
                if (candidate == GetStringBuffer(self))
                {
                    break;
                }
                candidate = candidate - 1;
            }
        }

        return uint.MaxValue;
    }
    /// <summary>
    /// The allocator types here carry no state, so construction, destruction, copy and address-of
    /// return self and do nothing else.
    /// </summary>
    internal static unsafe AllocatorHolder* ConstructAllocatorHolder(AllocatorHolder* self, AllocatorTag* _Al)
    {
        return self;
    }
    internal static unsafe void DestroyAllocatorHolder(AllocatorHolder* self)
    {
        return;
    }
    internal static unsafe AllocatorTag* GetCharAllocatorAddress(AllocatorTag* self)
    {
        return self;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe AllocatorTag* CopyCharAllocator(AllocatorTag* self, AllocatorTag* source)
    {
        return self;
    }
    /// <summary>
    /// Uses the same begin &lt;= _Ptr &lt; end test as EmplaceBackString, so the end pointer itself
    /// counts as outside.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInVectorRange(StdVector* self, NativeBuffer* _Ptr)
    {
        int inside;

        if (!(_Ptr >= (NativeBuffer*)*((int*)((sbyte*)self + 4))) && !((NativeBuffer*)*((int*)self) > _Ptr))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }

        return inside != 0;
    }
    /// <summary>
    /// Orphans iterators first, then releases each element's heap block, frees the element array
    /// and zeroes all three pointers. A vector whose begin is null goes straight to zeroing, so a
    /// second call only zeroes the pointers again.
    /// </summary>
    internal static unsafe void FreeVector(StdVector* self)
    {
        NativeBuffer* current;
        NativeBuffer* end;

        if (0 != *((int*)self))
        {
            OrphanAllIterators((std._Container_base0*)self);
            end = (NativeBuffer*)*((int*)((sbyte*)self + 4));
            current = (NativeBuffer*)*((int*)self);
            if (current != end)
            {
                do
                {
                    if (8u <= *((uint*)((sbyte*)current + 20)))
                    {
                        delete((void*)*((int*)current));
                    }
                    *((int*)((sbyte*)current + 20)) = 7;
                    *((int*)((sbyte*)current + 16)) = 0;
                    *((short*)current) = 0;
                    // Elements are 28 bytes apart.
                    current = (NativeBuffer*)((sbyte*)current + 28);
                }
                while (current != end);
            }
            delete((void*)*((int*)self));
        }
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return;
    }
    /// <summary>
    /// Accepts any range; no check is made.
    /// </summary>
    internal static unsafe void ValidateVectorRange(StdVector* self, NativeBuffer* first, NativeBuffer* last)
    {
        return;
    }

    /// <summary>
    /// Zeroes the three pointer words; _Al is not used.
    /// </summary>
    internal static unsafe AllocatedVector* InitAllocatedVector(AllocatedVector* self, Allocator* _Al)
    {
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return self;
    }
    internal static unsafe void DestroyAllocatedVector(AllocatedVector* self)
    {
        return;
    }
    internal static unsafe Allocator* GetAllocatorReference(Allocator* self)
    {
        return self;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Allocator* CopyAllocatorReference(Allocator* self, Allocator* source)
    {
        return self;
    }
    /// <summary>
    /// Sets self empty before moving _Right into it, so AssignString does not free whatever bytes
    /// self held. Use it only on raw memory or a released record.
    /// </summary>
    internal static unsafe NativeBuffer* AssignStringCopy(NativeBuffer* self, NativeBuffer* _Right)
    {
        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        AssignString(self, _Right);
        return self;
    }
    /// <summary>
    /// Copies _Right whole by calling AssignSubstring from position 0 with count 0xFFFFFFFF.
    /// </summary>
    internal static unsafe NativeBuffer* AssignStringWhole(NativeBuffer* self, NativeBuffer* _Right)
    {
        return AssignSubstring(self, _Right, 0u, 0xFFFFFFFF);
    }
    /// <summary>
    /// Returns the given allocator; self is not read.
    /// </summary>
    internal static unsafe AllocatorTag* GetStringAllocator(NativeBuffer* self, AllocatorTag* allocator)
    {
        return allocator;
    }
    /// <summary>
    /// Sets the length and writes a terminator at that position without checking capacity, so
    /// _Newsize must not exceed the current capacity. Shrinking "hello" to 2 leaves "he".
    /// </summary>
    internal static unsafe void ResizeString(NativeBuffer* self, uint _Newsize)
    {
        *((int*)((sbyte*)self + 16)) = (int)_Newsize;
        char* data;
        if (8u <= *((uint*)((sbyte*)self + 20)))
        {
            data = (char*)*((int*)self);
        }
        else
        {
            data = (char*)self;
        }

        *((short*)(data + _Newsize)) = 0;
        return;
    }
    /// <summary>
    /// True only when _Ptr points at one of the current characters, from data up to but not
    /// including data + length; null and the terminator position give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerInString(NativeBuffer* self, char* _Ptr)
    {

        if (_Ptr != null)
        {
            char* data;
            uint capacity;
            capacity = *((uint*)((sbyte*)self + 20));
            if (8u <= capacity)
            {
                data = (char*)*((int*)self);
            }
            else
            {
                data = (char*)self;
            }
            if ((_Ptr >= data))
            {
                if (8u <= capacity)
                {
                    data = (char*)*((int*)self);
                }
                else
                {
                    data = (char*)self;
                }
                if ((data + *((int*)((sbyte*)self + 16)) > _Ptr))
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Frees _Ptr; the count is not used.
    /// </summary>
    internal static unsafe void DeallocateChars(AllocatorTag* self, char* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
        return;
    }
    /// <summary>
    /// Capacity in elements is capacity-end minus begin, divided by 28, so 84 bytes give 3.
    /// </summary>
    internal static unsafe uint GetVectorCapacity(StdVector* self)
    {
        return (uint)((*((int*)((sbyte*)self + 8)) - *((int*)self)) / 28);
    }
    /// <summary>
    /// Element count is end minus begin, divided by 28.
    /// </summary>
    internal static unsafe uint GetVectorSize(StdVector* self)
    {
        return (uint)((*((int*)((sbyte*)self + 4)) - *((int*)self)) / 28);
    }
    /// <summary>
    /// A fixed limit, the same one used by CalculateVectorGrowth and GetAllocatorMaxSize.
    /// </summary>
    internal static unsafe uint GetVectorMaxSize(StdVector* self)
    {
        return 153391689u;
    }
    /// <summary>
    /// Releases each element from _First up to but not including _Last and leaves it empty; the
    /// storage block itself is not freed. Equal pointers do nothing.
    /// </summary>
    internal static unsafe void DestroyVectorRange(StdVector* self, NativeBuffer* _First, NativeBuffer* _Last)
    {
        NativeBuffer* current;

        current = _First;
        if (_First != _Last)
        {
            do
            {
                if (8u <= *((uint*)((sbyte*)current + 20)))
                {
                    delete((void*)*((int*)current));
                }
                *((int*)((sbyte*)current + 20)) = 7;
                *((int*)((sbyte*)current + 16)) = 0;
                *((short*)current) = 0;
                current = (NativeBuffer*)((sbyte*)current + 28);
            }
            while (current != _Last);
        }
        return;
    }
    /// <summary>
    /// The new capacity is the current one plus half of it, raised to _Count when _Count is larger.
    /// With capacity 10 and _Count 11 the result is 15; with _Count 20 it is 20. When adding half
    /// would pass the fixed limit, growth falls back to 0 and the result is just _Count.
    /// </summary>
    internal static unsafe uint CalculateVectorGrowth(StdVector* self, uint _Count)
    {
        uint grown;
        uint capacity;
        uint half;
        uint result;

        capacity = (uint)((*((int*)((sbyte*)self + 8)) - *((int*)self)) / 28);
        half = capacity / 2;
        // Written as limit - half < capacity rather than as a sum, so the test itself cannot
        // overflow.
        if (153391689u - half < capacity)
        {
            grown = 0u;
        }
        else
        {
            grown = half + capacity;
        }
        result = grown;
        if (grown < _Count)
        {
            result = _Count;
        }

        return result;
    }
    /// <summary>
    /// Frees the element block; the count is not used.
    /// </summary>
    internal static unsafe void DeallocateStrings(Allocator* self, NativeBuffer* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
        return;
    }
    /// <summary>
    /// Same whole-string copy as AssignStringWhole.
    /// </summary>
    internal static unsafe NativeBuffer* AssignStringFull(NativeBuffer* self, NativeBuffer* _Right)
    {
        return AssignSubstring(self, _Right, 0u, 0xFFFFFFFF);
    }
    internal static unsafe uint GetStringMaxSize(NativeBuffer* self)
    {
        return 2147483646u;
    }
    /// <summary>
    /// Gets storage for _Count string records from AllocateStringStorage.
    /// </summary>
    internal static unsafe NativeBuffer* AllocateStrings(Allocator* self, uint _Count)
    {
        return AllocateStringStorage(_Count, null);
    }
    internal static unsafe uint GetAllocatorMaxSize(Allocator* self)
    {
        return 153391689u;
    }
    /// <summary>
    /// Gets storage for _Count characters from AllocateCharStorage.
    /// </summary>
    internal static unsafe char* AllocateChars(AllocatorTag* self, uint _Count)
    {
        return AllocateCharStorage(_Count, null);
    }
    internal static unsafe uint GetCharAllocatorMaxSize(AllocatorTag* self)
    {
        return 2147483647u;
    }
    internal static unsafe NativeBuffer* IdentityString(NativeBuffer* _Val)
    {
        return _Val;
    }
    internal static unsafe NativeBuffer* IdentityStringArg(NativeBuffer* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Builds a string at _Pdest by making it empty and then moving _Src into it, which leaves _Src
    /// empty. A null _Pdest does nothing. If AssignString throws, the placement delete runs and
    /// does nothing.
    /// </summary>
    internal static unsafe void ConstructStringAt(Allocator* _Alval, NativeBuffer* _Pdest, NativeBuffer* _Src)
    {
        NativeBuffer* placement;
        bool constructed;

        placement = _Pdest;
        constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }
            *((int*)((sbyte*)_Pdest + 20)) = 7;
            *((int*)((sbyte*)_Pdest + 16)) = 0;
            *((short*)_Pdest) = 0;
            AssignString(_Pdest, _Src);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(placement, _Pdest);
            }
        }

        return;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocatorNeverEqual(AllocatorTag* _Left, AllocatorTag* _Right)
    {
        return false;
    }
    internal static unsafe AllocatorTag* IdentityAllocator(AllocatorTag* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// The vector's allocator sits at offset 12, after the three pointer words, and is passed on
    /// with the range.
    /// </summary>
    internal static unsafe NativeBuffer* UninitializedCopyStringsFromVector(StdVector* self, NativeBuffer* _First, NativeBuffer* _Last, NativeBuffer* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopyStringsTagged(_First, _Last, _Ptr, ((Allocator*)((sbyte*)self + 12)), 0, tag);
    }
    /// <summary>
    /// Releases each element in [_First, _Last) as DestroyVectorRange does; _Al is not used.
    /// </summary>
    internal static unsafe void DestroyStringRange(NativeBuffer* _First, NativeBuffer* _Last, Allocator* _Al)
    {
        NativeBuffer* current;

        current = _First;
        if (_First != _Last)
        {
            do
            {
                if (8u <= *((uint*)((sbyte*)current + 20)))
                {
                    delete((void*)*((int*)current));
                }
                *((int*)((sbyte*)current + 20)) = 7;
                *((int*)((sbyte*)current + 16)) = 0;
                *((short*)current) = 0;
                current = (NativeBuffer*)((sbyte*)current + 28);
            }
            while (current != _Last);
        }
        return;
    }
    /// <summary>
    /// Same steps as ConstructStringAt: empty the target, then move _Val in, leaving _Val empty.
    /// </summary>
    internal static unsafe void ConstructStringCopy(Allocator* self, NativeBuffer* _Ptr, NativeBuffer* _Val)
    {
        NativeBuffer* placement;
        bool constructed;

        placement = _Ptr;
        constructed = false;
        try
        {
            if (_Ptr == null)
            {
                constructed = true;
                return;
            }
            *((int*)((sbyte*)_Ptr + 20)) = 7;
            *((int*)((sbyte*)_Ptr + 16)) = 0;
            *((short*)_Ptr) = 0;
            AssignString(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(placement, _Ptr);
            }
        }

        return;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocatorAlwaysEqual(AllocatorTag* self, AllocatorTag* other)
    {
        return true;
    }
    internal static unsafe NativeBuffer* UninitializedCopyStrings(NativeBuffer* _First, NativeBuffer* _Last, NativeBuffer* _Dest, Allocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopyStringsTagged(_First, _Last, _Dest, _Al, 0, tag);
    }
    internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonscalarIteratorTag(NativeBuffer* first, NativeBuffer* last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Advances _First itself while releasing each element; _First == _Last does nothing.
    /// </summary>
    internal static unsafe void DestroyStringRangeTagged(NativeBuffer* _First, NativeBuffer* _Last, Allocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if (_First != _Last)
        {
            do
            {
                if (8u <= *((uint*)((sbyte*)_First + 20)))
                {
                    delete((void*)*((int*)_First));
                }
                *((int*)((sbyte*)_First + 20)) = 7;
                *((int*)((sbyte*)_First + 16)) = 0;
                *((short*)_First) = 0;
                _First = (NativeBuffer*)((sbyte*)_First + 28);
            }
            while (_First != _Last);
        }
        return;
    }
    internal static unsafe NativeBuffer* NullString(NativeBuffer* self)
    {
        return null;
    }
    /// <summary>
    /// Releases the heap block and resets the record; unlike DeleteStringWithFlags, the record
    /// itself stays allocated. The next two methods do the same.
    /// </summary>
    internal static unsafe void DestroyStringAt(Allocator* _Alval, NativeBuffer* _Pdest)
    {
        if (8u <= *((uint*)((sbyte*)_Pdest + 20)))
        {
            delete((void*)*((int*)_Pdest));
        }
        *((int*)((sbyte*)_Pdest + 20)) = 7;
        *((int*)((sbyte*)_Pdest + 16)) = 0;
        *((short*)_Pdest) = 0;
        return;
    }
    internal static unsafe void ResetStringAllocation(Allocator* self, NativeBuffer* _Ptr)
    {
        if (8u <= *((uint*)((sbyte*)_Ptr + 20)))
        {
            delete((void*)*((int*)_Ptr));
        }
        *((int*)((sbyte*)_Ptr + 20)) = 7;
        *((int*)((sbyte*)_Ptr + 16)) = 0;
        *((short*)_Ptr) = 0;
        return;
    }
    internal static unsafe void ResetStringValue(NativeBuffer* _Ptr)
    {
        if (8u <= *((uint*)((sbyte*)_Ptr + 20)))
        {
            delete((void*)*((int*)_Ptr));
        }
        *((int*)((sbyte*)_Ptr + 20)) = 7;
        *((int*)((sbyte*)_Ptr + 16)) = 0;
        *((short*)_Ptr) = 0;
        return;
    }
    /// <summary>
    /// Releases the string's heap block and resets it. When bit 0 of flags is set the record itself
    /// is freed as well, so self must not be used afterwards; flags 0 leaves the record for reuse.
    /// </summary>
    internal static unsafe void* DeleteStringWithFlags(NativeBuffer* self, uint flags)
    {
        if (8u <= *((uint*)((sbyte*)self + 20)))
        {
            delete((void*)*((int*)self));
        }
        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// The placement form does nothing, so a failed in-place construction never frees the caller's
    /// memory.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
        return;
    }
    /// <summary>
    /// Placement allocation takes no memory and returns the given address.
    /// </summary>
    internal static unsafe void* PlacementAllocate(uint __unnamed000, void* _Where)
    {
        return _Where;
    }
    /// <summary>
    /// Forwards to GetEnvironmentVariableW unchanged; nSize counts characters.
    /// </summary>
    internal static unsafe uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        return GetEnvironmentVariableW(lpName, lpBuffer, nSize);
    }
    /// <summary>
    /// The character count is doubled into the byte count memmove expects.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return (char*)memmove(_S1, _S2, _N * 2);
    }
    /// <summary>
    /// Same result rule as CompareWideChars, returning at the first difference.
    /// </summary>
    internal static unsafe int wmemcmp(char* _S1, char* _S2, uint _N)
    {
        while (0u < _N)
        {
            if (*_S1 != *_S2)
            {
                int order = -1;
                if ((_S1[0] >= _S2[0]))
                {
                    order = -order;
                }
                return order;
            }
            _S1 = _S1 + 1;
            _S2 = _S2 + 1;
            _N = _N - 1u;
        }
        return 0;
    }
    internal static unsafe void NoOpIteratorInit(std._Iterator_base0* self, void* container)
    {
        return;
    }
    /// <summary>
    /// Rejects a destination size of 0 or above 2147483647 with a negative status. Otherwise it
    /// copies through CopyStringWithLength without an output length, and a nonnegative result means
    /// success.
    /// </summary>
    internal static unsafe int StringCchCopyW(char* pszDest, uint cchDest, char* pszSrc)
    {
        int status;

        status = 0;
        if (((cchDest == 0u) || (cchDest > 2147483647u)))
        {
            status = -2147024809;
        }
        int result;
        result = status;
        // -1 < status means the status is 0 or positive.
        if (-1 < status)
        {
            result = CopyStringWithLength(pszDest, cchDest, null, pszSrc, 2147483646u);
        }
        return result;
    }
    /// <summary>
    /// Needs a non-null psz and a cchMax of at most 2147483647. On any failure, including a string
    /// with no terminator within cchMax, *pcchLength is set to 0 when a pointer is given.
    /// </summary>
    internal static unsafe int StringCchLengthW(char* psz, uint cchMax, uint* pcchLength)
    {
        int status;

        if (((psz != null) && (cchMax <= 2147483647u)))
        {
            status = CountStringChars(psz, cchMax, pcchLength);
        }
        else
        {
            status = -2147024809;
        }
        if (status < 0)
        {
            if (pcchLength != null)
            {
                *((int*)pcchLength) = 0;
            }
        }
        return status;
    }
    /// <summary>
    /// Scans at most cchMax characters for a terminator, and the length is cchMax minus what
    /// remains. For "abc" with cchMax 10 the loop stops with 7 left, giving 3. When the count runs
    /// out first the status is negative, so "abc" with cchMax 3 fails and cchMax 0 always fails.
    /// </summary>
    internal static unsafe int CountStringChars(char* psz, uint cchMax, uint* pcchLength)
    {
        int status;
        uint limit;

        status = 0;
        limit = cchMax;
        while (cchMax != 0u)
        {
            if (*((short*)psz) == 0)
            {
                break;
            }
            psz = psz + 1;
            cchMax = cchMax - 1u;
        }
        if (cchMax == 0u)
        {
            status = -2147024809;
        }

        if (pcchLength != null)
        {
            if (-1 < status)
            {
                *((int*)pcchLength) = (int)(limit - cchMax);
            }
            else
            {
                *((int*)pcchLength) = 0;
            }
        }
        return status;
    }
    /// <summary>
    /// Checks only the size: the status is negative when cchDest is 0 or above cchMax. pszDest is
    /// not read.
    /// </summary>
    internal static unsafe int ValidateBufferSize10(char* pszDest, uint cchDest, uint cchMax)
    {
        int status;

        status = 0;
        if (((cchDest == 0u) || (cchDest > cchMax)))
        {
            status = -2147024809;
        }
        return status;
    }
    /// <summary>
    /// Copies characters until the source terminator, until cchToCopy characters are copied, or
    /// until the destination is full, and then writes a terminator.
    /// </summary>
    internal static unsafe int CopyStringWithLength(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint copied;
        uint remaining;
        char current;
        int status;

        status = 0;
        copied = 0u;
        if (cchDest != 0u)
        {
            remaining = cchToCopy;
            do
            {
                if (remaining == 0u)
                {
                    break;
                }
                current = *pszSrc;
                if (current == '\0')
                {
                    break;
                }
                *pszDest = current;
                pszDest = pszDest + 1;
                pszSrc = pszSrc + 1;
                cchDest = cchDest - 1u;
                remaining = remaining - 1u;
                copied = copied + 1u;
            }
            while (cchDest != 0u);
        }
        // When the destination is full, the last copied character is overwritten by the terminator
        // and a different negative status signals truncation. With cchDest 4 and "hello", "hell"
        // is copied, then index 3 becomes the terminator, giving "hel" and a count of 3. "hi"
        // gives "hi", a count of 2 and status 0.
        if (cchDest == 0u)
        {
            pszDest = pszDest - 1;
            copied = copied - 1u;
            status = -2147024774;
        }

        *((short*)pszDest) = 0;
        if (pcchNewDestLength != null)
        {
            *((int*)pcchNewDestLength) = (int)copied;
        }
        return status;
    }
    /// <summary>
    /// The library handle lives at offset 28; after FreeLibrary it is zeroed, so a second call
    /// frees nothing.
    /// </summary>
    internal static unsafe void UnloadDelayLoadModule(DelayLoadDependencies._structModules* module)
    {
        uint library;

        library = *((uint*)((sbyte*)module + 28));
        if (library != 0u)
        {
            FreeLibrary(library);
            *((int*)((sbyte*)module + 28)) = 0;
        }
    }
    /// <summary>
    /// Releases the object's contents, then frees the object itself when bit 0 of flags is set, and
    /// returns self either way. The other Destroy methods below that take flags apply the same bit
    /// 0 rule.
    /// </summary>
    internal static unsafe void* DestroyVector3(AutoCam.Vector3* self, uint flags)
    {
        ReleaseVector3(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Calls ConvertCursorPoint on self before the flags rule is applied.
    /// </summary>
    internal static unsafe void* DestroyVector2(AutoCam.Vector2* self, uint flags)
    {
        ConvertCursorPoint(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    internal static unsafe void* DestroyBox2(AutoCam.Box2* self, uint flags)
    {
        ReleaseBox2(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    internal static unsafe void* DestroyCameraParameters(AutoCam.CameraParameters* self, uint flags)
    {
        ReleaseCameraParameters(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// The document is stored through the handle slot at byte 2384 of the native object.
    /// </summary>
    internal static unsafe void SetCameraDocument(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* self, ModelDocument pDoc)
    {
        SetGcHandleDocument((DocumentHandleSlot*)((sbyte*)self + 2384), pDoc);
    }
    /// <summary>
    /// The menu provider goes into the handle slot at byte 152.
    /// </summary>
    internal static unsafe void SetRendererMenuProvider(Autodesk.Catalyst.Components.AutoCamLink.RendererNative* self, IMenuProvider p)
    {
        SetMenuGcHandleTarget((MenuHandleSlot*)((sbyte*)self + 152), p);
    }
    /// <summary>
    /// The receiver goes into the handle slot at byte 168.
    /// </summary>
    internal static unsafe void SetRendererAppReceiver(Autodesk.Catalyst.Components.AutoCamLink.RendererNative* self, IAppReceiver p)
    {
        SetAppReceiverGcTarget((AppReceiverHandle*)((sbyte*)self + 168), p);
    }

    /// <summary>
    /// Writes one byte at offset 172.
    /// </summary>
    internal static unsafe void SetRendererFlag(Autodesk.Catalyst.Components.AutoCamLink.RendererNative* self, [MarshalAsAttribute(UnmanagedType.U1)] bool bD)
    {
        *((bool*)((sbyte*)self + 172)) = bD;
    }
    internal static unsafe void* DestroyRewindHistory(AutoCam.RewindHistory* self, uint flags)
    {
        ReleaseRewindHistory(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    internal static unsafe void* DestroyStory(AutoCam.Story* self, uint flags)
    {
        ReleaseStory(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    internal static unsafe void* DestroySequence(AutoCam.Sequence* self, uint flags)
    {
        ReleaseSequence(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Initializes self as the CameraParameters it begins with at offset 0; nothing is copied from
    /// elsewhere.
    /// </summary>
    internal static unsafe AutoCam.ShotSpecification.RecordedElement* CopyRecordedElement(AutoCam.ShotSpecification.RecordedElement* self)
    {
        InitCameraParameters((AutoCam.CameraParameters*)self);
        return self;
    }
    /// <summary>
    /// Releases the CameraParameters part at offset 0, then applies the flags rule.
    /// </summary>
    internal static unsafe void* DestroyRecordedElement(AutoCam.ShotSpecification.RecordedElement* self, uint flags)
    {
        ReleaseCameraParameters((AutoCam.CameraParameters*)self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    internal static unsafe void* DestroyShotSpecification(AutoCam.ShotSpecification* self, uint flags)
    {
        ReleaseShotSpecification(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Same release as DestroyRecordedElement, without freeing the element.
    /// </summary>
    internal static unsafe void ReleaseRecordedElement(AutoCam.ShotSpecification.RecordedElement* self)
    {
        ReleaseCameraParameters((AutoCam.CameraParameters*)self);
        return;
    }
    /// <summary>
    /// The buffer's first word holds the character pointer.
    /// </summary>
    internal static unsafe char* GetAtlBufferPointer(AtlStringBuffer* self)
    {
        return (char*)*((int*)self);
    }
    /// <summary>
    /// Sets the empty inline state without freeing any heap block, so use it only on raw memory or
    /// a released record.
    /// </summary>
    internal static unsafe NativeBuffer* ResetString(NativeBuffer* self)
    {
        *((int*)((sbyte*)self + 20)) = 7;
        *((int*)((sbyte*)self + 16)) = 0;
        *((short*)self) = 0;
        return self;
    }
    /// <summary>
    /// Measures _Ptr up to its terminator and assigns those characters through AssignChars.
    /// </summary>
    internal static unsafe NativeBuffer* AssignWholeCString(NativeBuffer* self, char* _Ptr)
    {
        char* end;
        end = _Ptr;
        if (*((short*)_Ptr) != 0)
        {
            do
            {
                end = end + 1;
            }
            while ((0 != *((short*)end)));
        }
        return AssignChars(self, _Ptr, (uint)(end - _Ptr));
    }
    /// <summary>
    /// Zero begin, end and capacity-end pointers mean an empty buffer.
    /// </summary>
    internal static unsafe CharVectorProxy* InitWideStringBuffer(CharVectorProxy* self)
    {
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return self;
    }
    /// <summary>
    /// Orphans iterators and frees the character block when there is one, then zeroes the pointers;
    /// characters need no release one by one.
    /// </summary>
    internal static unsafe void DestroyWideStringBuffer(CharVectorProxy* self)
    {
        if (0 != *((int*)self))
        {
            OrphanAllIterators((std._Container_base0*)self);
            delete((void*)*((int*)self));
        }
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return;
    }
    /// <summary>
    /// The byte distance is halved to give characters, so 10 bytes are 5 characters.
    /// </summary>
    internal static unsafe uint GetWideBufferLength(CharVectorProxy* self)
    {
        return (uint)((*((int*)((sbyte*)self + 4)) - *((int*)self)) >> 1);
    }
    /// <summary>
    /// There is no bounds check; position 3 is begin + 6 bytes.
    /// </summary>
    internal static unsafe char* GetWideBufferAt(CharVectorProxy* self, uint _Pos)
    {
        return (char*)((int)(_Pos * 2u) + *((int*)self));
    }
    /// <summary>
    /// Zeroes the three pointer words to form an empty vector.
    /// </summary>
    internal static unsafe ElementVectorProxy* InitStringVector(ElementVectorProxy* self)
    {
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return self;
    }
    /// <summary>
    /// Unlike the character buffer, its elements are first destroyed through DestroyElements, with
    /// the allocator at offset 12, before the block is freed.
    /// </summary>
    internal static unsafe void DestroyStringVector(ElementVectorProxy* self)
    {
        if (0 != *((int*)self))
        {
            OrphanAllIterators((std._Container_base0*)self);
            DestroyElements((DelayLoadDependencies._structModules*)*((int*)self), (DelayLoadDependencies._structModules*)*((int*)((sbyte*)self + 4)), ((NativeMovable*)((sbyte*)self + 12)));
            delete((void*)*((int*)self));
        }
        *((int*)self) = 0;
        *((int*)((sbyte*)self + 4)) = 0;
        *((int*)((sbyte*)self + 8)) = 0;
        return;
    }
    /// <summary>
    /// Copies the begin pointer into the caller's iterator slot and returns that slot.
    /// </summary>
    internal static unsafe IteratorSlot* GetStringVectorBegin(ElementVectorProxy* self, IteratorSlot* iterator)
    {
        *((int*)iterator) = *((int*)self);
        return iterator;
    }
    /// <summary>
    /// Copies the end pointer into the caller's iterator slot and returns that slot.
    /// </summary>
    internal static unsafe IteratorSlot* GetStringVectorEnd(ElementVectorProxy* self, IteratorSlot* iterator)
    {
        *((int*)iterator) = *((int*)((sbyte*)self + 4));
        return iterator;
    }
    internal static unsafe IteratorSlot* InitIteratorNull(IteratorSlot* self)
    {
        *((int*)self) = 0;
        return self;
    }
    internal static unsafe DelayLoadDependencies._structModules* GetIteratorPointer2(IteratorSlot* self)
    {
        return (DelayLoadDependencies._structModules*)*((int*)self);
    }
    /// <summary>
    /// Allocates a GCHandle for t, which keeps the observer from being collected until the handle
    /// is freed. The handle's pointer value is stored as a 32-bit word in the slot.
    /// </summary>
    internal static unsafe GcHandleSlot* InitObserverHandle(GcHandleSlot* self, OperationObserver t)
    {
        IntPtr handle;
        handle = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *((int*)self) = (int)handle.ToPointer();
        return self;
    }

}
