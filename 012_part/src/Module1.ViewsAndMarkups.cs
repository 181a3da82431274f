using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Model.Objects;

internal partial class Module1
{
	/// <summary>
	/// Copy-constructs a two-word value at _Ptr from _Val. Word 0 and the word at byte offset 4 are
	/// copied as 32-bit integers. A null _Ptr is accepted and leaves nothing written, and the
	/// allocator is never read. The constructed flag is set only after the copy, so the finally
	/// block calls delete on the target only if the copy did not finish.
	/// </summary>
	internal static unsafe void CopyPairInPlace(std.InstanceMapAllocator* allocator, std.InstanceMapValue* _Ptr, std.InstanceMapValue* _Val)
	{
		std.InstanceMapValue* target = _Ptr;
		bool constructed = default(bool);
		try
		{
			// A null destination counts as finished, so the finally block never passes a null
			// target to delete.
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			*(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
			constructed = true;
		}
		finally
		{
			// Constructed is still false here only when an exception left the try block before the
			// copy completed.
			if (!constructed)
			{
				delete((void*)target, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Returns its argument unchanged and never dereferences it, so null passes straight through.
	/// </summary>
	internal static unsafe std.ForwardedValueA* ReturnRawPointer(std.ForwardedValueA* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same pass-through as ReturnRawPointer, for the ForwardedValueB pointer type.
	/// </summary>
	internal static unsafe std.ForwardedValueB* ReturnRawPointerB(std.ForwardedValueB* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same two-word copy as CopyPairInPlace, for ObjectMapValue. A null _Ptr writes nothing and
	/// the allocator is ignored.
	/// </summary>
	internal static unsafe void CopyPairInPlaceB(std.ObjectMapAllocator* allocator, std.ObjectMapValue* _Ptr, std.ObjectMapValue* _Val)
	{
		std.ObjectMapValue* target = _Ptr;
		bool constructed = default(bool);
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			*(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Its body matches CopyPairInPlace line for line, so either one gives the same result for
	/// InstanceMapValue destinations.
	/// </summary>
	internal static unsafe void CopyPairInPlaceC(std.InstanceMapAllocator* allocator, std.InstanceMapValue* _Ptr, std.InstanceMapValue* _Val)
	{
		std.InstanceMapValue* target = _Ptr;
		bool constructed = default(bool);
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			*(int*)((nint)_Ptr + 4) = *(int*)((nint)_Val + 4);
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Assigns both 32-bit words of _Right into this_ and returns this_, so assignments can chain.
	/// Neither pointer is null-checked, so both must be valid.
	/// </summary>
	internal static unsafe std.ObjectMapValue* AssignPairA(std.ObjectMapValue* this_, std.ObjectMapValue* _Right)
	{
		*(int*)this_ = *(int*)_Right;
		*(int*)((nint)this_ + 4) = *(int*)((nint)_Right + 4);
		return this_;
	}

	/// <summary>
	/// Same two-word assignment as AssignPairA, for InstanceMapValue.
	/// </summary>
	internal static unsafe std.InstanceMapValue* AssignPairB(std.InstanceMapValue* this_, std.InstanceMapValue* _Right)
	{
		*(int*)this_ = *(int*)_Right;
		*(int*)((nint)this_ + 4) = *(int*)((nint)_Right + 4);
		return this_;
	}

	/// <summary>
	/// Identical to AssignPairA.
	/// </summary>
	internal static unsafe std.ObjectMapValue* AssignPairC(std.ObjectMapValue* this_, std.ObjectMapValue* _Right)
	{
		*(int*)this_ = *(int*)_Right;
		*(int*)((nint)this_ + 4) = *(int*)((nint)_Right + 4);
		return this_;
	}

	/// <summary>
	/// Identical to AssignPairB.
	/// </summary>
	internal static unsafe std.InstanceMapValue* AssignPairD(std.InstanceMapValue* this_, std.InstanceMapValue* _Right)
	{
		*(int*)this_ = *(int*)_Right;
		*(int*)((nint)this_ + 4) = *(int*)((nint)_Right + 4);
		return this_;
	}

	/// <summary>
	/// Fills a key pair. Word 0 gets the integer read from _Val1, and word 4 gets the object
	/// pointer stored at _Val2, kept as 32 bits. Both arguments are dereferenced without checks.
	/// Example: _Val1 pointing at 7 and _Val2 holding an object at 0x1000 leaves the pair as (7,
	/// 0x1000).
	/// </summary>
	internal static unsafe std.ObjectKeyPair* AssignIntAndObject(std.ObjectKeyPair* this_, int* _Val1, DWFToolkit.DWFObject** _Val2)
	{
		*(int*)this_ = *_Val1;
		*(int*)((nint)this_ + 4) = *(int*)_Val2;
		return this_;
	}

	/// <summary>
	/// Same layout as AssignIntAndObject, but word 4 receives a DWFInstance pointer.
	/// </summary>
	internal static unsafe std.InstanceKeyPair* AssignIntAndInstance(std.InstanceKeyPair* this_, int* _Val1, DWFToolkit.DWFInstance** _Val2)
	{
		*(int*)this_ = *_Val1;
		*(int*)((nint)this_ + 4) = *(int*)_Val2;
		return this_;
	}

	/// <summary>
	/// Identical to AssignIntAndObject.
	/// </summary>
	internal static unsafe std.ObjectKeyPair* AssignIntAndObjectB(std.ObjectKeyPair* this_, int* _Val1, DWFToolkit.DWFObject** _Val2)
	{
		*(int*)this_ = *_Val1;
		*(int*)((nint)this_ + 4) = *(int*)_Val2;
		return this_;
	}

	/// <summary>
	/// Identical to AssignIntAndInstance.
	/// </summary>
	internal static unsafe std.InstanceKeyPair* AssignIntAndInstanceB(std.InstanceKeyPair* this_, int* _Val1, DWFToolkit.DWFInstance** _Val2)
	{
		*(int*)this_ = *_Val1;
		*(int*)((nint)this_ + 4) = *(int*)_Val2;
		return this_;
	}

	/// <summary>
	/// Pass-through that returns the same int pointer, null included.
	/// </summary>
	internal static unsafe int* ReturnIntPointer(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Pass-throughs: these return the given object or instance pointer unchanged.
	/// </summary>
	internal static unsafe DWFToolkit.DWFObject** ReturnObjectPointer(DWFToolkit.DWFObject** _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFToolkit.DWFInstance** ReturnInstancePointer(DWFToolkit.DWFInstance** _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* ReturnIntPointerB(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* ReturnIntPointerC(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFToolkit.DWFObject** ReturnObjectPointerB(DWFToolkit.DWFObject** _Arg)
	{
		return _Arg;
	}

	internal static unsafe DWFToolkit.DWFInstance** ReturnInstancePointerB(DWFToolkit.DWFInstance** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Runs DestroyViewData on the object, then frees its memory only when bit 0 of maxHeap is set.
	/// Example: maxHeap 1 destroys and frees, while maxHeap 0 or 2 only destroys and leaves the
	/// memory to its owner. The same address is returned in both cases, and after a free it must
	/// not be dereferenced.
	/// </summary>
	internal static unsafe void* ReleaseViewData(CViewData* this_, uint maxHeap)
	{
		DestroyViewData(this_);
		if ((maxHeap & 1) != 0)
		{
			delete((void*)this_);
		}
		return this_;
	}

	/// <summary>
	/// Stores the importer context pointer as a 32-bit value in the field at byte offset 192. It
	/// then hands the same context and the content to the model scene embedded at byte offset 16.
	/// Because the store comes first, the field already holds the new context while
	/// SetModelSceneContext runs.
	/// </summary>
	internal static unsafe void SetImporterContentContext(CViewsImporter* this_, CHoopsImporterContext* hoopsImporterContext, DWFToolkit.DWFContent* pContent)
	{
		*(int*)((nint)this_ + 192) = (int)hoopsImporterContext;
		SetModelSceneContext((CDWFModelScene*)((nint)this_ + 16), hoopsImporterContext, pContent);
	}

	/// <summary>
	/// Same as SetImporterContentContext, except that the embedded model scene receives an object
	/// definition instead of content.
	/// </summary>
	internal static unsafe void SetImporterObjectContext(CViewsImporter* this_, CHoopsImporterContext* hoopsImporterContext, DWFToolkit.DWFObjectDefinition* pObjectDefinition)
	{
		*(int*)((nint)this_ + 192) = (int)hoopsImporterContext;
		SetModelSceneContext((CDWFModelScene*)((nint)this_ + 16), hoopsImporterContext, pObjectDefinition);
	}

	/// <summary>
	/// Sets the vector's three words to zero. As the helpers below read them, word 0 is the storage
	/// start, word 4 the end of the used elements and word 8 the end of storage. An all-zero vector
	/// has size 0 and capacity 0.
	/// </summary>
	internal static unsafe std.ViewDataVector* InitEmptyVector(std.ViewDataVector* this_)
	{
		*(int*)this_ = 0;
		*(int*)((nint)this_ + 4) = 0;
		*(int*)((nint)this_ + 8) = 0;
		return this_;
	}

	/// <summary>
	/// Releases the container base and deletes the storage only when the start word is non-zero,
	/// then zeroes all three words. A second call therefore finds start 0 and only rewrites zeros.
	/// The objects the elements point to are not deleted.
	/// </summary>
	internal static unsafe void ClearVector(std.ViewDataVector* this_)
	{
		if (*(int*)this_ != 0)
		{
			ReleaseContainerBase((std._Container_base0*)this_);
			delete((void*)(*(int*)this_));
		}
		*(int*)this_ = 0;
		*(int*)((nint)this_ + 4) = 0;
		*(int*)((nint)this_ + 8) = 0;
	}

	/// <summary>
	/// Copies the start word into the iterator, so begin of an empty vector is null.
	/// </summary>
	internal static unsafe std.ViewDataIterator* CopyVectorBegin(std.ViewDataVector* this_, std.ViewDataIterator* _Result)
	{
		*(int*)_Result = *(int*)this_;
		return _Result;
	}

	/// <summary>
	/// Copies the end-of-used word, so begin equals end when the vector is empty.
	/// </summary>
	internal static unsafe std.ViewDataIterator* CopyVectorEnd(std.ViewDataVector* this_, std.ViewDataIterator* _Result)
	{
		*(int*)_Result = *(int*)((nint)this_ + 4);
		return _Result;
	}

	/// <summary>
	/// Count is (end of used − start) &gt;&gt; 2, because each element is a 4-byte pointer.
	/// Example: start 0x2000 and end 0x200C give 12 bytes, which is 3 elements.
	/// </summary>
	internal static unsafe uint GetVectorSize(std.ViewDataVector* this_)
	{
		return (uint)(*(int*)((nint)this_ + 4) - *(int*)this_ >> 2);
	}

	/// <summary>
	/// Appends one pointer and adds one slot of room first when end of used equals end of storage.
	/// The first branch handles a _Val that points at an element of this same vector. It records
	/// the element's index before ReserveViewDataCapacity runs, because a reallocation moves the
	/// elements and leaves _Val pointing at the old storage. It then reads the value back through
	/// that index in the current storage.
	/// </summary>
	internal static unsafe void InsertViewDataAt(std.ViewDataVector* this_, CViewData** _Val)
	{
		uint last = (uint)(*(int*)((nint)this_ + 4));
		// True when start <= _Val < end of used, meaning _Val addresses one of the vector's own
		// elements.
		if (!((nuint)(nint)_Val >= last) && (uint)(*(int*)this_) <= (nuint)(nint)_Val)
		{
			// Element index: a _Val 8 bytes past start gives index 2.
			nint index = (nint)_Val - *(int*)this_ >> 2;
			// The vector is full when end of used equals end of storage, and only then does the
			// reserve run.
			if ((int)last == *(int*)((nint)this_ + 8))
			{
				ReserveViewDataCapacity(this_, 1u);
			}
			// Rebuilt from the start word as it is after any reserve, so it stays valid after a
			// reallocation.
			CViewData** source = (CViewData**)(index * 4 + *(int*)this_);
			CViewData** slot = (CViewData**)(*(int*)((nint)this_ + 4));
			CViewData** slotCopy = slot;
			bool constructed = default(bool);
			try
			{
				// When the slot is null nothing is written, yet the end word still advances by 4
				// below.
				if (slot != null)
				{
					*(int*)slot = *(int*)source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)slotCopy, (void*)slot);
				}
			}
			*(int*)((nint)this_ + 4) = *(int*)((nint)this_ + 4) + 4;
		}
		else
		{
			// Here _Val lies outside the vector, so a reallocation cannot move it and it is read
			// directly.
			if ((int)last == *(int*)((nint)this_ + 8))
			{
				ReserveViewDataCapacity(this_, 1u);
			}
			void* slot = (void*)(*(int*)((nint)this_ + 4));
			CViewData** slotCopy = (CViewData**)slot;
			bool constructed = default(bool);
			try
			{
				if (slot != null)
				{
					*(int*)slot = *(int*)_Val;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)slotCopy, slot);
				}
			}
			*(int*)((nint)this_ + 4) = *(int*)((nint)this_ + 4) + 4;
		}
	}

	/// <summary>
	/// Returns the element address held in the iterator's single word.
	/// </summary>
	internal static unsafe CViewData** GetVectorIteratorPointer(std.ViewDataIterator* this_)
	{
		return (CViewData**)(*(int*)this_);
	}

	/// <summary>
	/// True when the two iterators hold different positions.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsNotEqual(std.ViewDataConstIterator* this_, std.ViewDataConstIterator* _Right)
	{
		return *(int*)this_ != *(int*)_Right;
	}

	/// <summary>
	/// Half-open test against the used elements: true when start &lt;= _Ptr &lt; end of used.
	/// Example: with start 0x2000 and end 0x2008, 0x2004 is inside and 0x2008 is not. An empty
	/// vector, where start equals end, contains no pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInVectorRange(std.ViewDataVector* this_, CViewData** _Ptr)
	{
		int result;
		if (!((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)this_ + 4))) && (uint)(*(int*)this_) <= (nuint)(nint)_Ptr)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Same steps as ClearVector: storage is released and deleted only when present, and all three
	/// words end at zero.
	/// </summary>
	internal static unsafe void ClearViewDataVector(std.ViewDataVector* this_)
	{
		if (*(int*)this_ != 0)
		{
			ReleaseContainerBase((std._Container_base0*)this_);
			delete((void*)(*(int*)this_));
		}
		*(int*)this_ = 0;
		*(int*)((nint)this_ + 4) = 0;
		*(int*)((nint)this_ + 8) = 0;
	}

	/// <summary>
	/// Does nothing. The elements are plain pointers, so this range needs no work.
	/// </summary>
	internal static unsafe void ReserveViewDataNoOp(std.ViewDataVector* this_, CViewData** _First, CViewData** _Last)
	{
	}

	/// <summary>
	/// Zeroes the three words of the vector value. The allocator argument is not read.
	/// </summary>
	internal static unsafe std.ViewDataVectorValue* InitViewDataVector(std.ViewDataVectorValue* this_, std.ViewDataAllocator* _Al)
	{
		*(int*)this_ = 0;
		*(int*)((nint)this_ + 4) = 0;
		*(int*)((nint)this_ + 8) = 0;
		return this_;
	}

	internal static unsafe void DestroyAllocatorNoOp(std.ViewDataVectorValue* this_)
	{
	}

	/// <summary>
	/// Returns the allocator itself. It carries no state that would need copying.
	/// </summary>
	internal static unsafe std.ViewDataAllocator* GetAllocatorRef(std.ViewDataAllocator* this_)
	{
		return this_;
	}

	/// <summary>
	/// Returns this_ and copies nothing from _Right.
	/// </summary>
	[SpecialName]
	internal static unsafe std.ViewDataAllocator* AssignAllocator(std.ViewDataAllocator* this_, std.ViewDataAllocator* _Right)
	{
		return this_;
	}

	/// <summary>
	/// Stores the element address as the iterator's position. The container argument is not kept.
	/// </summary>
	internal static unsafe std.ViewDataIterator* InitViewDataIterator(std.ViewDataIterator* this_, CViewData** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)this_ = (int)_Parg;
		return this_;
	}

	/// <summary>
	/// Steps one element forward by adding 4 bytes, with no check against end.
	/// </summary>
	internal static unsafe std.ViewDataIterator* AdvanceViewDataIterator(std.ViewDataIterator* this_)
	{
		*(int*)this_ = *(int*)this_ + 4;
		return this_;
	}

	internal static unsafe CViewData** GetIteratorPointer(std.ViewDataConstIterator* this_)
	{
		return (CViewData**)(*(int*)this_);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.ViewDataConstIterator* this_, std.ViewDataConstIterator* _Right)
	{
		return *(int*)this_ == *(int*)_Right;
	}

	/// <summary>
	/// Returns (end of storage − start) &gt;&gt; 2, which is the capacity rather than the used
	/// count. Example: storage for 8 elements with 3 in use returns 8.
	/// </summary>
	internal static unsafe uint GetViewDataCount(std.ViewDataVector* this_)
	{
		return (uint)(*(int*)((nint)this_ + 8) - *(int*)this_ >> 2);
	}

	/// <summary>
	/// Fixed element limit that does not depend on the vector's contents.
	/// </summary>
	internal static unsafe uint GetMaxVectorSize(std.ViewDataVector* this_)
	{
		return 1073741823u;
	}

	internal static unsafe void NoOpRangeErase(std.ViewDataVector* this_, CViewData** _First, CViewData** _Last)
	{
	}

	/// <summary>
	/// Proposes a new capacity: the current capacity plus half of it, raised to _Count when that is
	/// smaller. Example: capacity 10 gives 15, and with _Count 20 the result is 20. Capacity 0
	/// gives 0, so _Count is returned. If adding the half would pass 1073741823, the proposal
	/// becomes 0 and _Count is returned.
	/// </summary>
	internal static unsafe uint GetGrowthCapacity(std.ViewDataVector* this_, uint _Count)
	{
		uint capacity = (uint)(*(int*)((nint)this_ + 8) - *(int*)this_ >> 2);
		uint half = capacity >> 1;
		uint result;
		// Written as a subtraction so that the test itself cannot overflow when the capacity is
		// near the limit.
		if (1073741823u - half < capacity)
		{
			result = 0u;
		}
		else
		{
			result = half + capacity;
		}
		uint growth = result;
		if (result < _Count)
		{
			growth = _Count;
		}
		return growth;
	}

	/// <summary>
	/// Deletes the storage block; count is not read.
	/// </summary>
	internal static unsafe void FreeViewDataStorage(std.ViewDataAllocator* this_, CViewData** _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Same as InitViewDataIterator, but for the const iterator type.
	/// </summary>
	internal static unsafe std.ViewDataConstIterator* InitViewDataPosition(std.ViewDataConstIterator* this_, CViewData** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)this_ = (int)_Parg;
		return this_;
	}

	/// <summary>
	/// Moves 4 bytes forward, one pointer slot, with no bounds check.
	/// </summary>
	internal static unsafe std.ViewDataConstIterator* AdvanceIterator(std.ViewDataConstIterator* this_)
	{
		*(int*)this_ = *(int*)this_ + 4;
		return this_;
	}

	/// <summary>
	/// Leaves both iterators unchanged.
	/// </summary>
	internal static unsafe void NoOpIteratorAssign(std.ViewDataConstIterator* this_, std.ViewDataConstIterator* _Result)
	{
	}

	/// <summary>
	/// Forwards the element count to AllocateViewDataArray with a null second argument.
	/// </summary>
	internal static unsafe CViewData** AllocateViewDataStorage(std.ViewDataAllocator* this_, uint _Count)
	{
		return AllocateViewDataArray(_Count, null);
	}

	internal static unsafe uint GetMaxAllocationSize(std.ViewDataAllocator* this_)
	{
		return 1073741823u;
	}

	internal static unsafe CViewData** ReturnViewDataPointer(CViewData** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one pointer from _Src into the slot at _Pdest. A null _Pdest writes nothing, and the
	/// allocator is not read. The delete in the finally block runs only if the copy threw.
	/// </summary>
	internal static unsafe void ConstructViewDataElement(std.ViewDataAllocator* _Alval, CViewData** _Pdest, CViewData** _Src)
	{
		CViewData** target = _Pdest;
		bool constructed = default(bool);
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Pdest = *(int*)_Src;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same as ConstructViewDataElement, with the target address also kept as void* for the delete
	/// call.
	/// </summary>
	internal static unsafe void ConstructViewDataElementB(std.ViewDataAllocator* _Alval, CViewData** _Pdest, CViewData** _Src)
	{
		void* raw = _Pdest;
		CViewData** target = (CViewData**)raw;
		bool constructed = default(bool);
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Pdest = *(int*)_Src;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, raw);
			}
		}
	}

	/// <summary>
	/// Copies [_First, _Last) to _Dest with memmove and returns the slot just past the last one
	/// written. The byte count is the element count times 4, so 3 elements move 12 bytes and the
	/// result is _Dest + 12. Because memmove tolerates overlap, elements can shift in either
	/// direction within one vector.
	/// </summary>
	internal static unsafe CViewData** CopyViewDataRange(CViewData** _First, CViewData** _Last, CViewData** _Dest)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		memmove((void*)_Dest, (void*)_First, count);
		return (CViewData**)((int)count + (nint)_Dest);
	}

	/// <summary>
	/// Same copy as CopyViewDataRange. memmove returns its destination, so the result is _Ptr plus
	/// the byte count. The vector argument is not read.
	/// </summary>
	internal static unsafe CViewData** CopyViewDataRangeToPointer(std.ViewDataVector* this_, CViewData** _First, CViewData** _Last, CViewData** _Ptr)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		void* moved = memmove((void*)_Ptr, (void*)_First, count);
		return (CViewData**)((nint)moved + (int)count);
	}

	/// <summary>
	/// Does nothing. The elements are plain pointers, so the objects they point to are neither
	/// destroyed nor freed here.
	/// </summary>
	internal static unsafe void NoOpDestroyRange(CViewData** _First, CViewData** _Last, std.ViewDataAllocator* _Al)
	{
	}

	/// <summary>
	/// Writes *_Val into *_Ptr unless _Ptr is null. The allocator argument is not read.
	/// </summary>
	internal static unsafe void ConstructViewDataPointer(std.ViewDataAllocator* this_, CViewData** _Ptr, CViewData** _Val)
	{
		void* raw = _Ptr;
		CViewData** target = (CViewData**)raw;
		bool constructed = default(bool);
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, raw);
			}
		}
	}

	internal static unsafe CViewData** ReturnViewDataPointerB(CViewData** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same single-pointer construct as ConstructViewDataPointer.
	/// </summary>
	internal static unsafe void ConstructViewDataPointerB(std.ViewDataAllocator* this_, CViewData** _Ptr, CViewData** _Val)
	{
		CViewData** target = _Ptr;
		bool constructed = default(bool);
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)_Ptr);
			}
		}
	}

	internal static unsafe CViewData** ReturnViewDataPointerC(CViewData** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns a default tag. CopyViewDataRangeTagged and NoOpDestroyRangeTagged take such a tag
	/// and do not read it.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorTag(CViewData** first, CViewData** last)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Same memmove copy as CopyViewDataRange; the tag is ignored.
	/// </summary>
	internal static unsafe CViewData** CopyViewDataRangeTagged(CViewData** _First, CViewData** _Last, CViewData** _Dest, std._Scalar_ptr_iterator_tag tag)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		memmove((void*)_Dest, (void*)_First, count);
		return (CViewData**)((int)count + (nint)_Dest);
	}

	/// <summary>
	/// Same copy; the allocator is ignored, and the result is memmove's destination plus the byte
	/// count.
	/// </summary>
	internal static unsafe CViewData** CopyViewDataRangeAlloc(CViewData** _First, CViewData** _Last, CViewData** _Dest, std.ViewDataAllocator* _Al)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		void* moved = memmove((void*)_Dest, (void*)_First, count);
		return (CViewData**)((nint)moved + (int)count);
	}

	internal static unsafe void NoOpDestroyRangeTagged(CViewData** _First, CViewData** _Last, std.ViewDataAllocator* _Al, std._Scalar_ptr_iterator_tag tag)
	{
	}

	/// <summary>
	/// Same single-pointer construct without an allocator argument. A null _Ptr writes nothing.
	/// </summary>
	internal static unsafe void ConstructViewDataPointerC(CViewData** _Ptr, CViewData** _Val)
	{
		void* raw = _Ptr;
		CViewData** target = (CViewData**)raw;
		bool constructed = default(bool);
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Ptr = *(int*)_Val;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, raw);
			}
		}
	}

	/// <summary>
	/// Returns null whatever the argument.
	/// </summary>
	internal static unsafe CViewData** GetNullViewDataPointer(CViewData** value)
	{
		return null;
	}

	/// <summary>
	/// Same memmove copy; allocator, unusedPointer and tag are not read.
	/// </summary>
	internal static unsafe CViewData** CopyViewDataRangeUnchecked(CViewData** _First, CViewData** _Last, CViewData** _Dest, std.ViewDataAllocator* allocator, CViewData** unusedPointer, std._Scalar_ptr_iterator_tag tag)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		void* moved = memmove((void*)_Dest, (void*)_First, count);
		return (CViewData**)((nint)moved + (int)count);
	}

	/// <summary>
	/// Assigns value into the DWFString embedded at byte offset 804 of the markup resource, through
	/// AssignDWFString. The five markup setters use offsets 804 to 932, 32 bytes apart.
	/// </summary>
	internal static unsafe void SetMarkupStringField1(DWFMarkupResource* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 804), value);
	}

	internal static unsafe void SetMarkupStringField2(DWFMarkupResource* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 836), value);
	}

	internal static unsafe void SetMarkupStringField3(DWFMarkupResource* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 868), value);
	}

	internal static unsafe void SetMarkupStringField4(DWFMarkupResource* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 900), value);
	}

	internal static unsafe void SetMarkupStringField5(DWFMarkupResource* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 932), value);
	}

	/// <summary>
	/// The eleven callout setters assign through AssignDWFString into offsets 52 to 372, in 32-byte
	/// steps.
	/// </summary>
	internal static unsafe void SetCalloutStringField1(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 52), value);
	}

	internal static unsafe void SetCalloutStringField2(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 84), value);
	}

	internal static unsafe void SetCalloutStringField3(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 116), value);
	}

	internal static unsafe void SetCalloutStringField4(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 148), value);
	}

	internal static unsafe void SetCalloutStringField5(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 180), value);
	}

	internal static unsafe void SetCalloutStringField6(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 212), value);
	}

	internal static unsafe void SetCalloutStringField7(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 244), value);
	}

	internal static unsafe void SetCalloutStringField8(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 276), value);
	}

	internal static unsafe void SetCalloutStringField9(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 308), value);
	}

	internal static unsafe void SetCalloutStringField10(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 340), value);
	}

	internal static unsafe void SetCalloutStringField11(Callout3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 372), value);
	}

	/// <summary>
	/// The annotation setters use offsets 52, 84, 116 and 148, the same first four offsets as the
	/// callout and text setters.
	/// </summary>
	internal static unsafe void SetAnnotationStringField1(AnnotationTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 52), value);
	}

	internal static unsafe void SetAnnotationStringField2(AnnotationTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 84), value);
	}

	internal static unsafe void SetAnnotationStringField3(AnnotationTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 116), value);
	}

	internal static unsafe void SetAnnotationStringField4(AnnotationTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 148), value);
	}

	/// <summary>
	/// The fifteen text setters cover offsets 52 to 500, in 32-byte steps.
	/// </summary>
	internal static unsafe void SetTextStringField1(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 52), value);
	}

	internal static unsafe void SetTextStringField2(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 84), value);
	}

	internal static unsafe void SetTextStringField3(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 116), value);
	}

	internal static unsafe void SetTextStringField4(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 148), value);
	}

	internal static unsafe void SetTextStringField5(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 180), value);
	}

	internal static unsafe void SetTextStringField6(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 212), value);
	}

	internal static unsafe void SetTextStringField7(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 244), value);
	}

	internal static unsafe void SetTextStringField8(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 276), value);
	}

	internal static unsafe void SetTextStringField9(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 308), value);
	}

	internal static unsafe void SetTextStringField10(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 340), value);
	}

	internal static unsafe void SetTextStringField11(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 372), value);
	}

	internal static unsafe void SetTextStringField12(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 404), value);
	}

	internal static unsafe void SetTextStringField13(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 436), value);
	}

	internal static unsafe void SetTextStringField14(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 468), value);
	}

	internal static unsafe void SetTextStringField15(TextTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 500), value);
	}

	/// <summary>
	/// The Dim3D setters use 52, 84 and 116 for fields 1 to 3, then 276 to 500 in 32-byte steps for
	/// fields 4 to 11.
	/// </summary>
	internal static unsafe void SetDim3DStringField1(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 52), value);
	}

	internal static unsafe void SetDim3DStringField2(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 84), value);
	}

	internal static unsafe void SetDim3DStringField3(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 116), value);
	}

	internal static unsafe void SetDim3DStringField4(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 276), value);
	}

	internal static unsafe void SetDim3DStringField5(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 308), value);
	}

	internal static unsafe void SetDim3DStringField6(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 340), value);
	}

	internal static unsafe void SetDim3DStringField7(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 372), value);
	}

	internal static unsafe void SetDim3DStringField8(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 404), value);
	}

	internal static unsafe void SetDim3DStringField9(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 436), value);
	}

	internal static unsafe void SetDim3DStringField10(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 468), value);
	}

	internal static unsafe void SetDim3DStringField11(Dim3DTag* this_, DWFCore.DWFString* value)
	{
		AssignDWFString((DWFCore.DWFString*)((nint)this_ + 500), value);
	}

	/// <summary>
	/// Returns true if any UTF-16 character of the BSTR has a non-zero high byte, meaning a code
	/// above 255. SysStringLen gives the length in characters, so byteLength is twice that. The
	/// high byte sits at odd offsets on little-endian and at even offsets on big-endian, which
	/// explains the start of 1 or 0 and the step of 2. Example: on little-endian, "AΩ" checks byte
	/// 1 (0x00 of 'A') and byte 3 (0x03 of 0x03A9) and returns true, while "Aé" returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNonZeroChar(CAnnotationsExporter* this_, char* str)
	{
		bool result = default(bool);
		int byteLength = (int)SysStringLen(str) << 1;
		// A length of zero skips the scan and returns false.
		if (byteLength > 0)
		{
			int start;
			if (!isBigEndian)
			{
				start = 1;
			}
			else
			{
				start = 0;
			}
			int offset = start;
			if (start <= byteLength)
			{
				do
				{
					if (*(sbyte*)(offset + (nint)str) != 0)
					{
						result = true;
						break;
					}
					offset += 2;
				}
				while (offset <= byteLength);
			}
		}
		return result;
	}

	/// <summary>
	/// Packs the colour as ((R*256+G)*256+B)*256+A and writes it in decimal with itoa. Example:
	/// R=1, G=0, B=0, A=255 gives 16777471. When R is 128 or more the sum passes int.MaxValue and
	/// wraps negative, so opaque white (255,255,255,255) gives -1 with a minus sign. retVal must
	/// hold up to 11 characters plus the terminator.
	/// </summary>
	internal static unsafe void FormatColorAsInt(CAnnotationsExporter* this_, Color color, sbyte* retVal)
	{
		int red = color.R;
		int green = color.G;
		int blue = color.B;
		int alpha = color.A;
		itoa(alpha + ((red * 256 + green) * 256 + blue) * 256, retVal, 10);
	}

	/// <summary>
	/// Allocates a normal GCHandle to t, which keeps t reachable until the handle is freed. The
	/// handle value is stored as 32 bits in the holder's first word. Nothing here frees it.
	/// </summary>
	internal static unsafe ComponentDefinitionHandle* AllocateComponentHandle(ComponentDefinitionHandle* this_, ComponentDefinition t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(int*)this_ = (int)value.ToPointer();
		return this_;
	}

	/// <summary>
	/// Appends one markup object pointer with the same steps as InsertViewDataAt. That includes
	/// recording the index of a _Val inside this vector before ReserveMarkupCapacity can move the
	/// storage.
	/// </summary>
	internal static unsafe void InsertMarkupObjectAt(std.MarkupObjectVector* this_, DWFMarkupObject** _Val)
	{
		uint last = (uint)(*(int*)((nint)this_ + 4));
		if (!((nuint)(nint)_Val >= last) && (uint)(*(int*)this_) <= (nuint)(nint)_Val)
		{
			// The index survives a reallocation, unlike the address in _Val.
			nint index = (nint)_Val - *(int*)this_ >> 2;
			if ((int)last == *(int*)((nint)this_ + 8))
			{
				ReserveMarkupCapacity(this_, 1u);
			}
			DWFMarkupObject** source = (DWFMarkupObject**)(index * 4 + *(int*)this_);
			DWFMarkupObject** slot = (DWFMarkupObject**)(*(int*)((nint)this_ + 4));
			DWFMarkupObject** slotCopy = slot;
			bool constructed = default(bool);
			try
			{
				if (slot != null)
				{
					*(int*)slot = *(int*)source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)slotCopy, (void*)slot);
				}
			}
			*(int*)((nint)this_ + 4) = *(int*)((nint)this_ + 4) + 4;
		}
		else
		{
			// _Val lies outside this vector, so it remains readable after the reserve.
			if ((int)last == *(int*)((nint)this_ + 8))
			{
				ReserveMarkupCapacity(this_, 1u);
			}
			void* slot = (void*)(*(int*)((nint)this_ + 4));
			DWFMarkupObject** slotCopy = (DWFMarkupObject**)slot;
			bool constructed = default(bool);
			try
			{
				if (slot != null)
				{
					*(int*)slot = *(int*)_Val;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)slotCopy, slot);
				}
			}
			*(int*)((nint)this_ + 4) = *(int*)((nint)this_ + 4) + 4;
		}
	}

	/// <summary>
	/// Creates a GCHandle with a null target and stores its value in the holder. SetHandleTarget
	/// can then fill it without allocating a new handle.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe GcHandleHolder* AllocateNullHandle(GcHandleHolder* this_)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)this_ = (int)(nint)value;
		return this_;
	}

	/// <summary>
	/// Frees the handle and zeroes the word. Converting a zero value back to GCHandle throws, so a
	/// second call on the same holder fails instead of freeing twice.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(GcHandleHolder* this_)
	{
		IntPtr intPtr = new IntPtr(*(int*)this_);
		GCHandle handle = (GCHandle)intPtr;
		handle.Free();
		*(int*)this_ = 0;
	}

	/// <summary>
	/// Replaces the handle's target with the boxed value t and returns the holder. The holder must
	/// already hold a live handle, such as one from AllocateNullHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe GcHandleHolder* SetHandleTarget(GcHandleHolder* this_, ValueType t)
	{
		IntPtr intPtr = new IntPtr(*(int*)this_);
		GCHandle handle = (GCHandle)intPtr;
		handle.Target = t;
		return this_;
	}

	/// <summary>
	/// Reads the target back as ValueType. A null target yields null, and a target that is not a
	/// value type throws InvalidCastException at the cast.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ValueType GetHandleTarget(GcHandleHolder* this_)
	{
		IntPtr intPtr = new IntPtr(*(int*)this_);
		GCHandle handle = (GCHandle)intPtr;
		return (ValueType)handle.Target;
	}

	/// <summary>
	/// Same half-open test as IsInVectorRange, for the markup vector: start &lt;= _Ptr &lt; end of
	/// used.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsMarkupIteratorValid(std.MarkupObjectVector* this_, DWFMarkupObject** _Ptr)
	{
		int result;
		if (!((nuint)(nint)_Ptr >= (uint)(*(int*)((nint)this_ + 4))) && (uint)(*(int*)this_) <= (nuint)(nint)_Ptr)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal static unsafe void NoOpMarkupRangeInsert(std.MarkupObjectVector* this_, DWFMarkupObject** first, DWFMarkupObject** last)
	{
	}

	/// <summary>
	/// Capacity is (end of storage − start) &gt;&gt; 2. For example, 24 bytes of storage gives 6.
	/// </summary>
	internal static unsafe uint GetMarkupCapacity(std.MarkupObjectVector* this_)
	{
		return (uint)(*(int*)((nint)this_ + 8) - *(int*)this_ >> 2);
	}

	/// <summary>
	/// Used count is (end of used − start) &gt;&gt; 2, so it is 0 for an all-zero vector.
	/// </summary>
	internal static unsafe uint GetMarkupCount(std.MarkupObjectVector* this_)
	{
		return (uint)(*(int*)((nint)this_ + 4) - *(int*)this_ >> 2);
	}

	internal static unsafe uint GetMarkupMaxSize(std.MarkupObjectVector* this_)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Same growth rule as GetGrowthCapacity: capacity 4 gives 6, and _Count wins when it is
	/// larger.
	/// </summary>
	internal static unsafe uint GetMarkupGrowthCapacity(std.MarkupObjectVector* this_, uint _Count)
	{
		uint capacity = (uint)(*(int*)((nint)this_ + 8) - *(int*)this_ >> 2);
		uint half = capacity >> 1;
		uint result;
		if (1073741823u - half < capacity)
		{
			result = 0u;
		}
		else
		{
			result = half + capacity;
		}
		uint growth = result;
		if (result < _Count)
		{
			growth = _Count;
		}
		return growth;
	}

	internal static unsafe void NoOpMarkupRangeErase(std.MarkupObjectVector* this_, DWFMarkupObject** _First, DWFMarkupObject** _Last)
	{
	}

	/// <summary>
	/// Deletes the block; count is ignored.
	/// </summary>
	internal static unsafe void FreeMarkupStorage(std.MarkupObjectAllocator* this_, DWFMarkupObject** _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Forwards the count to AllocateMarkupArray with a null second argument.
	/// </summary>
	internal static unsafe DWFMarkupObject** AllocateMarkupStorage(std.MarkupObjectAllocator* this_, uint _Count)
	{
		return AllocateMarkupArray(_Count, null);
	}

	internal static unsafe uint GetMarkupMaxAllocation(std.MarkupObjectAllocator* this_)
	{
		return 1073741823u;
	}

	internal static unsafe DWFMarkupObject** ReturnMarkupPointer(DWFMarkupObject** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one markup pointer into _Pdest unless it is null. The delete in the finally block
	/// runs only if the copy threw.
	/// </summary>
	internal static unsafe void ConstructMarkupElement(std.MarkupObjectAllocator* _Alval, DWFMarkupObject** _Pdest, DWFMarkupObject** _Src)
	{
		DWFMarkupObject** target = _Pdest;
		bool constructed = default(bool);
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Pdest = *(int*)_Src;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same as ConstructMarkupElement, with the target address also kept as void*.
	/// </summary>
	internal static unsafe void ConstructMarkupElementB(std.MarkupObjectAllocator* _Alval, DWFMarkupObject** _Pdest, DWFMarkupObject** _Src)
	{
		void* raw = _Pdest;
		DWFMarkupObject** target = (DWFMarkupObject**)raw;
		bool constructed = default(bool);
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
				return;
			}
			*(int*)_Pdest = *(int*)_Src;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, raw);
			}
		}
	}

	/// <summary>
	/// memmove copies (_Last − _First) bytes, element count times 4, allowing overlap, and the
	/// result is one past the last slot written. Example: 2 elements to _Ptr return _Ptr + 8.
	/// </summary>
	internal static unsafe DWFMarkupObject** CopyMarkupRangeToPointer(std.MarkupObjectVector* this_, DWFMarkupObject** _First, DWFMarkupObject** _Last, DWFMarkupObject** _Ptr)
	{
		uint count = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
		void* moved = memmove((void*)_Ptr, (void*)_First, count);
		DWFMarkupObject** end = (DWFMarkupObject**)((nint)moved + (int)count);
		return end;
	}

	/// <summary>
	/// Does nothing: the markup objects the pointers refer to are not destroyed here.
	/// </summary>
	internal static unsafe void NoOpDestroyMarkupRange(DWFMarkupObject** _First, DWFMarkupObject** _Last, std.MarkupObjectAllocator* _Al)
	{
	}
}
