/*
 * Helpers for fixed-layout containers that treat pointers as 32-bit integers: growable arrays of
 * doubles and 3D points, curve and face pointer slots, tree and set nodes, and element records.
 * The vector helpers share one layout: data pointer at offset 0, physical length at 4, count at 8
 * and grow length at 12. InitDoubleVector or InitPoint3dVector sets that layout up before the
 * append helpers read the count, and the matching Free call releases the buffer. Each construct
 * and assign helper copies one value into a destination slot inside a try/finally that calls
 * delete only when the copy did not complete. Range moves use memmove for doubles and curve
 * pointers, and forward points, positions and elements to tagged move routines.
 */
using ASM;
using std;

internal partial class Module1
{
	/// <summary>
	/// Forwards to AllocateCurveStorage with a null hint. self is not read, so the result depends
	/// only on _Count.
	/// </summary>
	internal unsafe static AcGeCurve3d** AllocateCurveArray(CurveAllocator* self, uint _Count)
	{
		return Module1.AllocateCurveStorage(_Count, (AcGeCurve3d**)0);
	}

	/// <summary>
	/// Returns a fixed ceiling and does not read self, so every caller sees the same bound.
	/// </summary>
	internal unsafe static uint GetMaxCurveCount(CurveAllocator* self)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Stores only the node address in the iterator's first 32-bit field. _Plist is not kept.
	/// </summary>
	internal unsafe static ListIterator* InitListIterator(ListIterator* self, fu._Node* _Pnode, ListHead* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Moves the stored address by _Off elements of 8 bytes each. With _Off 3 the address grows by
	/// 24, and a negative _Off moves it back. self is returned so calls can be chained.
	/// </summary>
	internal unsafe static DoubleIterator* OffsetDoubleIterator(DoubleIterator* self, int _Off)
	{
		*(int*)self += _Off << 3;
		return self;
	}

	/// <summary>
	/// Keeps only _Parg in the first field and ignores _Pvector.
	/// </summary>
	internal unsafe static DoubleIteratorHolder* InitDoubleIteratorHolder(DoubleIteratorHolder* self, double* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	/// <summary>
	/// Like AllocateCurveArray, passes a null hint and lets AllocateCharStorage size the buffer
	/// from _Count.
	/// </summary>
	internal unsafe static char* AllocateCharBuffer(CharAllocator* self, uint _Count)
	{
		return Module1.AllocateCharStorage(_Count, (char*)0);
	}

	/// <summary>
	/// Fixed maximum for character buffers, independent of self.
	/// </summary>
	internal unsafe static uint GetMaxCharCount(CharAllocator* self)
	{
		return 2147483647u;
	}

	/// <summary>
	/// Fixed maximum face count, the same value GetMaxCurveCount returns.
	/// </summary>
	internal unsafe static uint GetMaxFaceCount(FaceAllocator* self)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Frees a chain of nodes starting at _Rootnode, together with each node's subtree.
	/// </summary>
	internal unsafe static void DestroyTreeNodes(TreeNodeAllocator* self, ff._Node* _Rootnode)
	{
		ff._Node* ptr = _Rootnode;
		// A nonzero byte at offset 29 marks a sentinel node, and passing one frees nothing. The
		// child at offset 8 is freed by recursion, while the chain through offset 0 is walked by
		// this loop rather than by the call stack. The next pointer is read before the node is
		// deleted, and the value's member is released through ReleaseValueMember before the node's memory goes.
		if (*(sbyte*)((int)_Rootnode + 29) == 0)
		{
			do
			{
				Module1.DestroyTreeNodes(self, *(ff._Node**)((int)ptr + 8));
				ptr = *(ff._Node**)ptr;
				// The stored value starts at offset 12 in the node, and ReleaseValueMember receives its member at
				// offset 4.
				di* nodeValue = (di*)((int)_Rootnode + 12);
				Module1.ReleaseValueMember((dg*)((int)nodeValue + 4));
				Module1.delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 29) == 0);
		}
	}

	/// <summary>
	/// Reads the head node address from offset 4 of the allocator and returns the address of that
	/// node's slot at offset 8. Writing through the result updates the head node in place, so the
	/// head pointer must already be set.
	/// </summary>
	internal unsafe static ff._Node** GetTreeHeadRightSlot(TreeNodeAllocator* self)
	{
		return (ff._Node**)(*(int*)((int)self + 4) + 8);
	}

	/// <summary>
	/// Uses the same head node as GetTreeHeadRightSlot but returns the address of its slot at
	/// offset 4.
	/// </summary>
	internal unsafe static ff._Node** GetTreeHeadLeftSlot(TreeNodeAllocator* self)
	{
		return (ff._Node**)(*(int*)((int)self + 4) + 4);
	}

	/// <summary>
	/// Writes nothing. The tag argument only selects this overload, and self comes back unchanged.
	/// </summary>
	internal unsafe static AllocatorRef* InitAllocatorRef(AllocatorRef* self, AllocatorArgTag _Parg)
	{
		return self;
	}

	/// <summary>
	/// Reads the holder's first 32-bit field and returns it as a node pointer.
	/// </summary>
	internal unsafe static ff._Node* GetNodePointer(NodePointerHolder* self)
	{
		return (ff._Node*)(*(int*)self);
	}

	/// <summary>
	/// Works like DestroyTreeNodes but for set nodes. The sentinel flag is the byte at offset 21,
	/// and each node's value member at offset 4 is released through FreeGcHandle before the node is
	/// deleted.
	/// </summary>
	internal unsafe static void DestroySetNodes(SetNodeAllocator* self, fo._Node* _Rootnode)
	{
		fo._Node* ptr = _Rootnode;
		if (*(sbyte*)((int)_Rootnode + 21) == 0)
		{
			do
			{
				Module1.DestroySetNodes(self, *(fo._Node**)((int)ptr + 8));
				ptr = *(fo._Node**)ptr;
				SetNodePointer* nodeValue = (SetNodePointer*)((int)_Rootnode + 12);
				Module1.FreeGcHandle((NodeAddress*)((int)nodeValue + 4));
				Module1.delete((void*)_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 21) == 0);
		}
	}

	/// <summary>
	/// Returns the address of the slot at offset 8 of the head node whose pointer sits at offset 4
	/// of the allocator. This is the same layout GetTreeHeadRightSlot reads.
	/// </summary>
	internal unsafe static fo._Node** GetSetHeadSlot(SetNodeAllocator* self)
	{
		return (fo._Node**)(*(int*)((int)self + 4) + 8);
	}

	/// <summary>
	/// Leaves self untouched and returns it.
	/// </summary>
	internal unsafe static AllocatorWrapper* InitAllocatorWrapper(AllocatorWrapper* self, AllocatorArg _Parg)
	{
		return self;
	}

	/// <summary>
	/// Same as InitListIterator: only the node address is stored.
	/// </summary>
	internal unsafe static ListIteratorHolder* InitListIteratorHolder(ListIteratorHolder* self, fu._Node* _Pnode, ListHead* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Same 8-byte step as OffsetDoubleIterator, applied to the holder's stored address.
	/// </summary>
	internal unsafe static DoubleIteratorHolder* OffsetDoubleIteratorHolder(DoubleIteratorHolder* self, int _Off)
	{
		*(int*)self += _Off << 3;
		return self;
	}

	/// <summary>
	/// Builds an empty vector with count 0 and the given physical and grow lengths, then allocates
	/// room for initPhysicalLength doubles if that length is positive. A zero or negative length
	/// allocates nothing and leaves the data pointer null.
	/// </summary>
	internal unsafe static DoubleVector* InitDoubleVector(DoubleVector* self, int initPhysicalLength, int initGrowLength)
	{
		*(int*)self = 0;
		*(int*)((int)self + 4) = initPhysicalLength;
		*(int*)((int)self + 8) = 0;
		*(int*)((int)self + 12) = initGrowLength;
		if (initPhysicalLength > 0)
		{
			int num;
			// 536870911 is the largest count whose byte size, count times 8, still fits in 32
			// bits; for example, 100 doubles need 800 bytes. A larger count requests size -1,
			// which as an unsigned value is the largest possible request.
			if ((uint)initPhysicalLength <= 536870911u)
			{
				num = initPhysicalLength << 3;
			}
			else
			{
				num = -1;
			}
			void* ptr = Module1.AllocateAsmBuffer((uint)num);
			*(int*)self = (int)ptr;
			// If AllocateAsmBuffer returns null, the physical length is reset to 0, so the vector
			// reports no capacity and keeps a null data pointer.
			if (ptr == null)
			{
				*(int*)((int)self + 4) = 0;
			}
		}
		return self;
	}

	/// <summary>
	/// Frees the buffer only when the pointer at offset 0 is nonzero. The length fields are left as
	/// they are.
	/// </summary>
	internal unsafe static void FreeDoubleVector(DoubleVector* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0u)
		{
			Module1.Free((void*)num);
		}
	}

	/// <summary>
	/// Inserts at an index equal to the current count at offset 8, so the new value lands after the
	/// last element.
	/// </summary>
	internal unsafe static int AppendDouble(DoubleVector* self, double* value)
	{
		Module1.InsertDoubleAt(self, *(int*)((int)self + 8), value);
		// The count at offset 8 is read again after InsertDoubleAt returns, and the result is that count
		// minus one. For example, a count of 6 after the append gives 5.
		return *(int*)((int)self + 8) - 1;
	}

	/// <summary>
	/// Same setup as InitDoubleVector, but for 24-byte points. Each allocated point is also set to
	/// (0, 0, 0) before the buffer pointer is stored in the vector.
	/// </summary>
	internal unsafe static Point3dVector* InitPoint3dVector(Point3dVector* self, int initPhysicalLength, int initGrowLength)
	{
		*(int*)self = 0;
		*(int*)((int)self + 4) = initPhysicalLength;
		*(int*)((int)self + 8) = 0;
		*(int*)((int)self + 12) = initGrowLength;
		if (initPhysicalLength > 0)
		{
			int num;
			// 178956970 is the largest count for which count times 24 still fits in 32 bits; for
			// example, 10 points need 240 bytes.
			if ((uint)initPhysicalLength <= 178956970u)
			{
				num = initPhysicalLength * 24;
			}
			else
			{
				num = -1;
			}
			AcGePoint3d* ptr = (AcGePoint3d*)Module1.AllocateAsmBuffer((uint)num);
			// flag is set on both branches once the try body finishes. Only an exception thrown
			// before that point leaves it false, and then the finally block frees the buffer.
			bool flag = false;
			AcGePoint3d* ptr2;
			try
			{
				if (ptr != null)
				{
					// num2 counts down from initPhysicalLength - 1 to 0, so the loop runs
					// initPhysicalLength times. ptr3 starts 16 bytes into the first point, so the
					// writes at -16, -8 and 0 clear its x, y and z before it steps 24 bytes ahead.
					int num2 = initPhysicalLength - 1;
					if (num2 >= 0)
					{
						AcGePoint3d* ptr3 = (AcGePoint3d*)((int)ptr + 16);
						do
						{
							*(double*)((int)ptr3 - 16) = 0.0;
							*(double*)((int)ptr3 - 8) = 0.0;
							*(double*)ptr3 = 0.0;
							ptr3 = (AcGePoint3d*)((int)ptr3 + 24);
							num2--;
						}
						while (num2 >= 0);
					}
					ptr2 = ptr;
					flag = true;
				}
				else
				{
					ptr2 = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.Free((void*)ptr);
				}
			}
			*(int*)self = (int)ptr2;
			// A failed allocation leaves ptr2 null and the physical length at 0, the same outcome
			// as in InitDoubleVector.
			if (ptr2 == null)
			{
				*(int*)((int)self + 4) = 0;
			}
		}
		return self;
	}

	/// <summary>
	/// Same release rule as FreeDoubleVector.
	/// </summary>
	internal unsafe static void FreePoint3dVector(Point3dVector* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0u)
		{
			Module1.Free((void*)num);
		}
	}

	/// <summary>
	/// Inserts at the current count, then returns the count read after the insert minus one, as
	/// AppendDouble does.
	/// </summary>
	internal unsafe static int AppendPoint3d(Point3dVector* self, AcGePoint3d* value)
	{
		Module1.InsertPoint3dAt(self, *(int*)((int)self + 8), value);
		return *(int*)((int)self + 8) - 1;
	}

	internal unsafe static ElementRecord* GetElementAddress(ElementRecord* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copy-constructs one element into _Pdest through ConstructElementRecord.
	/// </summary>
	internal unsafe static void CopyConstructElement(ElementAllocator* _Alval, ElementRecord* _Pdest, ElementRecord* _Src)
	{
		ElementRecord* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				// If ConstructElementRecord throws, flag stays false and the finally block calls delete on the
				// destination. A null destination skips the copy entirely.
				Module1.ConstructElementRecord(_Pdest, _Src);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same as CopyConstructElement, except the destination is captured as void* before the try,
	/// and that copy is what delete receives.
	/// </summary>
	internal unsafe static void CopyConstructElementSafe(ElementAllocator* _Alval, ElementRecord* _Pdest, ElementRecord* _Src)
	{
		ElementRecord* ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				Module1.ConstructElementRecord(_Pdest, _Src);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static double* GetDoubleAddress(double* _Val)
	{
		return _Val;
	}

	internal unsafe static double* GetDoubleArgument(double* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies one double from _Src into _Pdest. A null _Pdest copies nothing and leaves flag set,
	/// so delete is not reached.
	/// </summary>
	internal unsafe static void ConstructDoubleAt(DoubleAllocator* _Alval, double* _Pdest, double* _Src)
	{
		double* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Moves the bytes of [_First, _Last) to _Ptr with memmove, which allows the two ranges to
	/// overlap, and returns the address just past the last double written. The byte distance is
	/// shifted down to whole doubles and scaled back, so 5 doubles move 40 bytes and the result is
	/// _Ptr + 40.
	/// </summary>
	internal unsafe static double* MoveDoubleRange(DoubleRangeAllocator* self, double* _First, double* _Last, double* _Ptr)
	{
		uint num = (uint)(((int)_Last - (int)_First >> 3) * 8);
		return (double*)((int)Module1.memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static double* GetDoublePointer(double* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Same one-double copy and null check as ConstructDoubleAt.
	/// </summary>
	internal unsafe static void CopyConstructDouble(DoubleAllocator* _Alval, double* _Pdest, double* _Src)
	{
		double* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Assigns one double with the same null check. delete receives the void* copy taken before the
	/// try.
	/// </summary>
	internal unsafe static void AssignDoubleElement(DoubleAllocator* _Alval, double* _Pdest, double* _Src)
	{
		double* ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// Builds a non-scalar tag so that the al iterators go to the tagged MovePositionRangeTagged
	/// overload.
	/// </summary>
	internal unsafe static position* MovePositionRange(DynamicArray* self, al _First, al _Last, position* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		// Offset 12 of the array holds the allocator that is passed on to MovePositionRangeTagged.
		return Module1.MovePositionRangeTagged(_First, _Last, _Ptr, (PositionAllocator*)((int)self + 12), tag);
	}

	internal unsafe static position* GetPositionAddress(position* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies a 24-byte position as three 8-byte words at offsets 0, 8 and 16. A null destination
	/// is skipped.
	/// </summary>
	internal unsafe static void ConstructPositionAt(PositionAllocator* _Alval, position* _Pdest, position* _Src)
	{
		position* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				*(long*)((int)_Pdest + 8) = *(long*)((int)_Src + 8);
				*(long*)((int)_Pdest + 16) = *(long*)((int)_Src + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same 24-byte copy as ConstructPositionAt, with delete given the void* captured before the
	/// try.
	/// </summary>
	internal unsafe static void AssignPositionElement(PositionAllocator* _Alval, position* _Pdest, position* _Src)
	{
		position* ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(long*)_Pdest = *(long*)_Src;
				*(long*)((int)_Pdest + 8) = *(long*)((int)_Src + 8);
				*(long*)((int)_Pdest + 16) = *(long*)((int)_Src + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static SetIterator* InsertSetNode(SetNodeAllocator* self, SetIterator* result, SetSizeHolder _Where, SetNodePointer* _Val)
	{
		// BuildSetNode builds the node from _Val first. LinkSetNode then links it at _Where and writes the iterator
		// into result.
		Module1.LinkSetNode(self, result, _Where, Module1.BuildSetNode((fp*)self, _Val));
		return result;
	}

	internal unsafe static AcGePoint3d* GetPoint3dAddress(AcGePoint3d* _Val)
	{
		return _Val;
	}

	internal unsafe static AcGePoint3d* GetPoint3dArgument(AcGePoint3d* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the point's three coordinate doubles at offsets 0, 8 and 16. A null destination is
	/// skipped.
	/// </summary>
	internal unsafe static void ConstructPoint3dAt(Point3dAllocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src)
	{
		AcGePoint3d* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				*(double*)((int)_Pdest + 8) = *(double*)((int)_Src + 8);
				*(double*)((int)_Pdest + 16) = *(double*)((int)_Src + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Moves points through MovePoint3dRangeTagged rather than memmove. It passes the allocator at
	/// offset 12 of self, an extra 0 and a non-scalar tag.
	/// </summary>
	internal unsafe static AcGePoint3d* MovePoint3dRange(Point3dRangeAllocator* self, AcGePoint3d* _First, AcGePoint3d* _Last, AcGePoint3d* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MovePoint3dRangeTagged(_First, _Last, _Ptr, (Point3dAllocator*)((int)self + 12), 0, tag);
	}

	internal unsafe static AcGePoint3d* GetPoint3dValue(AcGePoint3d* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Same three-double copy as ConstructPoint3dAt.
	/// </summary>
	internal unsafe static void ConstructPoint3dElement(Point3dAllocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src)
	{
		AcGePoint3d* ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				*(double*)((int)_Pdest + 8) = *(double*)((int)_Src + 8);
				*(double*)((int)_Pdest + 16) = *(double*)((int)_Src + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same copy as ConstructPoint3dAt. delete gets the void* captured before the try.
	/// </summary>
	internal unsafe static void AssignPoint3dElement(Point3dAllocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src)
	{
		AcGePoint3d* ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Pdest = *(double*)_Src;
				*(double*)((int)_Pdest + 8) = *(double*)((int)_Src + 8);
				*(double*)((int)_Pdest + 16) = *(double*)((int)_Src + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static AcGeCurve3d** GetCurvePointerValue(AcGeCurve3d** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one 32-bit curve pointer. The curve it points to is not copied, so both slots then
	/// refer to the same curve.
	/// </summary>
	internal unsafe static void ConstructCurvePointerAt(CurveAllocator* _Alval, AcGeCurve3d** _Pdest, AcGeCurve3d** _Src)
	{
		AcGeCurve3d** ptr = _Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Pdest = *(int*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Pdest);
			}
		}
	}

	/// <summary>
	/// Same pointer copy and null check as ConstructCurvePointerAt.
	/// </summary>
	internal unsafe static void AssignCurvePointerAt(CurveAllocator* _Alval, AcGeCurve3d** _Pdest, AcGeCurve3d** _Src)
	{
		AcGeCurve3d** ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Pdest = *(int*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// The body is empty, so destroying a range of doubles runs no per-element code.
	/// </summary>
	internal unsafe static void DestroyDoubleRange(double* _First, double* _Last, DoubleAllocator* _Al)
	{
	}

	/// <summary>
	/// Reinterprets the pointer as an ENTITY** without reading through it.
	/// </summary>
	internal unsafe static ENTITY** GetEntityListPointer(SetNodePointer* _Val)
	{
		return (ENTITY**)((void*)_Val);
	}

	internal unsafe static NodeAddress* GetNodeAddressValue(NodeAddress* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Empty body: no code runs for the points in the range.
	/// </summary>
	internal unsafe static void DestroyPoint3dRange(AcGePoint3d* _First, AcGePoint3d* _Last, Point3dAllocator* _Al)
	{
	}

	internal unsafe static void DestroyNodeSlot(NodeAllocator* _Alval, fu._Node* _Pdest)
	{
	}

	internal unsafe static FACE** GetFacePointerValue(FACE** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one face pointer. The face object itself is shared, not copied.
	/// </summary>
	internal unsafe static void AssignFacePointerAt(FaceAllocator* _Alval, FACE** _Pdest, FACE** _Src)
	{
		FACE** ptr = _Pdest;
		void* ptr2 = (void*)_Pdest;
		bool flag = false;
		try
		{
			if (_Pdest == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Pdest = *(int*)_Src;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// Reads nothing from other and returns self unchanged.
	/// </summary>
	internal unsafe static NodeAllocator* InitNodeAllocator(NodeAllocator* self, FaceAllocator* other)
	{
		return self;
	}

	/// <summary>
	/// Moves element records through MoveElementRangeTagged, passing the allocator found at offset
	/// 12 of self and an extra 0.
	/// </summary>
	internal unsafe static ElementRecord* MoveElementRange(DdVector* self, ElementRecord* _First, ElementRecord* _Last, ElementRecord* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MoveElementRangeTagged(_First, _Last, _Ptr, (ElementAllocator*)((int)self + 12), 0, tag);
	}

	/// <summary>
	/// Same as MovePositionRange but takes raw position pointers. The extra 0 argument makes the
	/// call go to the six-argument MovePositionRangeTagged overload.
	/// </summary>
	internal unsafe static position* MovePositionRangeAlt(DynamicArray* self, position* _First, position* _Last, position* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MovePositionRangeTagged(_First, _Last, _Ptr, (PositionAllocator*)((int)self + 12), 0, tag);
	}

	internal unsafe static void DestroyPositionRange(position* _First, position* _Last, PositionAllocator* _Al)
	{
	}

	internal unsafe static void DestroyMapNodeAllocation(MapNodeAllocator* _Alval, fk._Node* _Pdest)
	{
	}

	internal unsafe static MapNodeAllocator* InitMapNodeAllocator(MapNodeAllocator* self, ei* other)
	{
		return self;
	}

	/// <summary>
	/// Curve pointers are 4 bytes, so the distance is rounded down to whole pointers. Three
	/// pointers move 12 bytes and the result is _Ptr + 12. memmove lets the ranges overlap.
	/// </summary>
	internal unsafe static AcGeCurve3d** MoveCurvePointerRange(CurvePointerRangeAllocator* self, AcGeCurve3d** _First, AcGeCurve3d** _Last, AcGeCurve3d** _Ptr)
	{
		uint num = (uint)(((int)_Last - (int)_First >> 2) * 4);
		return (AcGeCurve3d**)((int)Module1.memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static void DestroyCurvePointerRange(AcGeCurve3d** _First, AcGeCurve3d** _Last, CurveAllocator* _Al)
	{
	}

	/// <summary>
	/// Only DestroyElementRecord runs here. The memory that holds the records is not freed.
	/// </summary>
	internal unsafe static void DestroyElementRange(ElementRecord* _First, ElementRecord* _Last, ElementAllocator* _Al)
	{
		ElementRecord* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				Module1.DestroyElementRecord(ptr);
				// ElementRecord entries are 12 bytes apart. DestroyElementRecord runs on each one from _First up to
				// but not including _Last, and an empty range does nothing.
				ptr = (ElementRecord*)((int)ptr + 12);
			}
			while (ptr != _Last);
		}
	}

	/// <summary>
	/// Swaps the two bytes through a temporary. Passing the same address twice leaves the byte
	/// unchanged.
	/// </summary>
	internal unsafe static void SwapBytes(sbyte* _Left, sbyte* _Right)
	{
		sbyte temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	internal unsafe static di* GetTreeNodeAddress(di* _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyTreeHeadSlot(TreeHeadAllocator* _Alval, di* _Pdest)
	{
		// Only the value's member at offset 4 is released, through ReleaseValueMember. The slot's own memory is
		// not freed here.
		Module1.ReleaseValueMember((dg*)((int)_Pdest + 4));
	}

	internal unsafe static TreeAllocator* InitTreeAllocator(TreeAllocator* self, TreeHeadAllocator* other)
	{
		return self;
	}

	internal unsafe static SetNodePointer* GetSetNodeAddress(SetNodePointer* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Releases only the member at offset 4 through FreeGcHandle, the same step DestroySetNodes
	/// takes before delete.
	/// </summary>
	internal unsafe static void DestroySetNodeSlot(SetNodeSlotAllocator* _Alval, SetNodePointer* _Pdest)
	{
		Module1.FreeGcHandle((NodeAddress*)((int)_Pdest + 4));
	}

	internal unsafe static SetAllocator* InitSetAllocator(SetAllocator* self, SetNodeSlotAllocator* other)
	{
		return self;
	}

	/// <summary>
	/// Copies a face pointer into _Ptr. A null _Ptr is skipped, and delete runs only if the copy
	/// does not complete.
	/// </summary>
	internal unsafe static void ConstructFacePointerAt(FaceAllocator* self, FACE** _Ptr, FACE** _Val)
	{
		FACE** ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static void DestroyNodeSlotAt(NodeAllocator* self, fu._Node* _Ptr)
	{
	}

	/// <summary>
	/// Builds the element through ConstructElementRecord. If that throws, flag stays false and
	/// delete runs on the slot.
	/// </summary>
	internal unsafe static void ConstructElementInPlace(ElementAllocator* self, ElementRecord* _Ptr, ElementRecord* _Val)
	{
		ElementRecord* ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				Module1.ConstructElementRecord(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// One-double copy with the null-destination check.
	/// </summary>
	internal unsafe static void ConstructDoubleInPlace(DoubleAllocator* self, double* _Ptr, double* _Val)
	{
		double* ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static void CopyConstructDoubleInPlace(DoubleAllocator* self, double* _Ptr, double* _Val)
	{
		double* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// 24-byte position copy, as in ConstructPositionAt.
	/// </summary>
	internal unsafe static void ConstructPositionInPlace(PositionAllocator* self, position* _Ptr, position* _Val)
	{
		position* ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				*(long*)((int)_Ptr + 8) = *(long*)((int)_Val + 8);
				*(long*)((int)_Ptr + 16) = *(long*)((int)_Val + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// Same release as DestroyTreeHeadSlot: only the member at offset 4 goes through
	/// ReleaseValueMember.
	/// </summary>
	internal unsafe static void DestroyTreeHeadSlotAt(TreeHeadAllocator* self, di* _Ptr)
	{
		Module1.ReleaseValueMember((dg*)((int)_Ptr + 4));
	}

	internal unsafe static void DestroyMapNodeSlotAt(MapNodeAllocator* self, fk._Node* _Ptr)
	{
	}

	/// <summary>
	/// Same release as DestroySetNodeSlot.
	/// </summary>
	internal unsafe static void DestroySetNodeSlotAt(SetNodeSlotAllocator* self, SetNodePointer* _Ptr)
	{
		Module1.FreeGcHandle((NodeAddress*)((int)_Ptr + 4));
	}

	/// <summary>
	/// Three-double point copy with the null check.
	/// </summary>
	internal unsafe static void ConstructPoint3dInPlace(Point3dAllocator* self, AcGePoint3d* _Ptr, AcGePoint3d* _Val)
	{
		AcGePoint3d* ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				*(double*)((int)_Ptr + 8) = *(double*)((int)_Val + 8);
				*(double*)((int)_Ptr + 16) = *(double*)((int)_Val + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static void CopyConstructPoint3dInPlace(Point3dAllocator* self, AcGePoint3d* _Ptr, AcGePoint3d* _Val)
	{
		AcGePoint3d* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				*(double*)((int)_Ptr + 8) = *(double*)((int)_Val + 8);
				*(double*)((int)_Ptr + 16) = *(double*)((int)_Val + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Copies one curve pointer. The curve object is shared, not copied.
	/// </summary>
	internal unsafe static void ConstructCurvePointerInPlace(CurveAllocator* self, AcGeCurve3d** _Ptr, AcGeCurve3d** _Val)
	{
		AcGeCurve3d** ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// Reads the 32-bit value at offset 8 of the allocator and returns it as an unsigned size.
	/// </summary>
	internal unsafe static uint GetSetSize(SetNodeAllocator* self)
	{
		return (uint)(*(int*)((int)self + 8));
	}

	/// <summary>
	/// Writes zero directly into the first 32-bit field.
	/// </summary>
	internal unsafe static SetSizeHolder* ZeroAllocatorCount(SetSizeHolder* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static SetSizeHolder* ResetAllocatorSet(SetSizeHolder* self)
	{
		// Unlike ZeroAllocatorCount, this hands the storage to ResetCountHolder instead of writing zero
		// directly.
		Module1.ResetCountHolder((SetCountHolder*)self);
		return self;
	}

	/// <summary>
	/// Fixed upper bound on set size, returned without reading self.
	/// </summary>
	internal unsafe static uint GetSetMaxSize(SetNodeAllocator* self)
	{
		return 536870911u;
	}

	/// <summary>
	/// Resets the iterator's storage through ResetCountHolder, as ResetAllocatorSet does.
	/// </summary>
	internal unsafe static SetIterator* ResetSetIterator(SetIterator* self)
	{
		Module1.ResetCountHolder((SetCountHolder*)self);
		return self;
	}

	/// <summary>
	/// Zeroes the first 32-bit field directly and returns self.
	/// </summary>
	internal unsafe static SetCountHolder* InitSetCount(SetCountHolder* self)
	{
		*(int*)self = 0;
		return self;
	}

	internal unsafe static uint GetSetNodeMax(SetNodeSlotAllocator* self)
	{
		return 536870911u;
	}

	internal unsafe static ElementRecord* GetElementArgument(ElementRecord* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same ConstructElementRecord copy and delete-on-throw rule as CopyConstructElement.
	/// </summary>
	internal unsafe static void CopyConstructElementInPlace(ElementAllocator* self, ElementRecord* _Ptr, ElementRecord* _Val)
	{
		ElementRecord* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				Module1.ConstructElementRecord(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static ElementRecord* GetElementPointer(ElementRecord* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same memmove move as MoveDoubleRange, except the destination is passed in directly and _Al
	/// is not read.
	/// </summary>
	internal unsafe static double* MoveDoubleRangeDest(double* _First, double* _Last, double* _Dest, DoubleAllocator* _Al)
	{
		uint num = (uint)(((int)_Last - (int)_First >> 3) * 8);
		return (double*)((int)Module1.memmove((void*)_Dest, (void*)_First, num) + (int)num);
	}

	internal unsafe static double* GetDoubleAddressValue(double* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// One-double copy. A null destination is skipped.
	/// </summary>
	internal unsafe static void CopyConstructDoubleAt(DoubleAllocator* self, double* _Ptr, double* _Val)
	{
		double* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static double* GetDoublePointerValue(double* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Builds a non-scalar tag and forwards to MovePositionRangeTagged with the caller's allocator.
	/// </summary>
	internal unsafe static position* MovePositionRangeDest(al _First, al _Last, position* _Dest, PositionAllocator* _Al)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MovePositionRangeTagged(_First, _Last, _Dest, _Al, tag);
	}

	internal unsafe static position* GetPositionPointer(position* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// 24-byte position copy. A null destination is skipped.
	/// </summary>
	internal unsafe static void CopyConstructPositionAt(PositionAllocator* self, position* _Ptr, position* _Val)
	{
		position* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(long*)_Ptr = *(long*)_Val;
				*(long*)((int)_Ptr + 8) = *(long*)((int)_Val + 8);
				*(long*)((int)_Ptr + 16) = *(long*)((int)_Val + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static position* GetPositionPointerValue(position* _Arg)
	{
		return _Arg;
	}

	internal unsafe static SetNodePointer* GetSetNodePointer(SetNodePointer* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Forwards to MovePoint3dRangeTagged with the caller's allocator, an extra 0 and a non-scalar
	/// tag.
	/// </summary>
	internal unsafe static AcGePoint3d* MovePoint3dRangeDest(AcGePoint3d* _First, AcGePoint3d* _Last, AcGePoint3d* _Dest, Point3dAllocator* _Al)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MovePoint3dRangeTagged(_First, _Last, _Dest, _Al, 0, tag);
	}

	internal unsafe static AcGePoint3d* GetPoint3dPointer(AcGePoint3d* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Three-double point copy. A null destination is skipped.
	/// </summary>
	internal unsafe static void CopyConstructPoint3dAt(Point3dAllocator* self, AcGePoint3d* _Ptr, AcGePoint3d* _Val)
	{
		AcGePoint3d* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(double*)_Ptr = *(double*)_Val;
				*(double*)((int)_Ptr + 8) = *(double*)((int)_Val + 8);
				*(double*)((int)_Ptr + 16) = *(double*)((int)_Val + 16);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static AcGePoint3d* GetPoint3dPointerValue(AcGePoint3d* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AcGeCurve3d** GetCurvePointerAddress(AcGeCurve3d** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies one 32-bit curve pointer. A null destination is skipped.
	/// </summary>
	internal unsafe static void CopyConstructCurvePointerAt(CurveAllocator* self, AcGeCurve3d** _Ptr, AcGeCurve3d** _Val)
	{
		AcGeCurve3d** ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal unsafe static AcGeCurve3d** GetCurvePointerArgument(AcGeCurve3d** _Arg)
	{
		return _Arg;
	}

	internal unsafe static _Scalar_ptr_iterator_tag GetDoubleIteratorTag(double* first, double* last)
	{
		// Doubles and curve pointers get the scalar tag, which matches their memmove-based moves.
		// Points, positions and elements get the non-scalar tag and are moved through MovePoint3dRangeTagged, MovePositionRangeTagged and
		// MoveElementRangeTagged.
		_Scalar_ptr_iterator_tag result = default(_Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Empty scalar-tag overload: no code runs for a range of doubles.
	/// </summary>
	internal unsafe static void DestroyDoubleRange(double* _First, double* _Last, DoubleAllocator* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Points get the non-scalar tag.
	/// </summary>
	internal unsafe static _Nonscalar_ptr_iterator_tag GetPoint3dIteratorTag(AcGePoint3d* first, AcGePoint3d* last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void DestroyPoint3dRange(AcGePoint3d* _First, AcGePoint3d* _Last, Point3dAllocator* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal unsafe static FACE** GetFacePointerArgument(FACE** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Forwards element moves to MoveElementRangeTagged with the caller's allocator and an extra 0.
	/// </summary>
	internal unsafe static ElementRecord* MoveElementRangeDest(ElementRecord* _First, ElementRecord* _Last, ElementRecord* _Dest, ElementAllocator* _Al)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MoveElementRangeTagged(_First, _Last, _Dest, _Al, 0, tag);
	}

	/// <summary>
	/// Same as MovePositionRangeAlt, but the allocator comes from the caller instead of offset 12.
	/// </summary>
	internal unsafe static position* MovePositionRangeTo(position* _First, position* _Last, position* _Dest, PositionAllocator* _Al)
	{
		_Nonscalar_ptr_iterator_tag tag;
		tag = default(_Nonscalar_ptr_iterator_tag);
		return Module1.MovePositionRangeTagged(_First, _Last, _Dest, _Al, 0, tag);
	}

	/// <summary>
	/// Positions get the non-scalar tag.
	/// </summary>
	internal unsafe static _Nonscalar_ptr_iterator_tag GetPositionIteratorTag(position* first, position* last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void DestroyPositionRange(position* _First, position* _Last, PositionAllocator* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Same memmove move as MoveCurvePointerRange, taking the destination directly and not reading
	/// _Al.
	/// </summary>
	internal unsafe static AcGeCurve3d** MoveCurvePointerRangeDest(AcGeCurve3d** _First, AcGeCurve3d** _Last, AcGeCurve3d** _Dest, CurveAllocator* _Al)
	{
		uint num = (uint)(((int)_Last - (int)_First >> 2) * 4);
		return (AcGeCurve3d**)((int)Module1.memmove((void*)_Dest, (void*)_First, num) + (int)num);
	}

	internal unsafe static _Scalar_ptr_iterator_tag GetCurveIteratorTag(AcGeCurve3d** first, AcGeCurve3d** last)
	{
		_Scalar_ptr_iterator_tag result = default(_Scalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void DestroyCurvePointerRange(AcGeCurve3d** _First, AcGeCurve3d** _Last, CurveAllocator* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// ENTITY_LIST ranges also get the non-scalar tag.
	/// </summary>
	internal unsafe static _Nonscalar_ptr_iterator_tag GetEntityListIteratorTag(ENTITY_LIST* first, ENTITY_LIST* last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static _Nonscalar_ptr_iterator_tag GetElementIteratorTag(ElementRecord* first, ElementRecord* last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Walks the records in 12-byte steps, like DestroyElementRange, but advances _First itself
	/// instead of a copy. An empty range does nothing.
	/// </summary>
	internal unsafe static void DestroyElementRange(ElementRecord* _First, ElementRecord* _Last, ElementAllocator* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		if (_First != _Last)
		{
			do
			{
				Module1.DestroyElementRecord(_First);
				_First = (ElementRecord*)((int)_First + 12);
			}
			while (_First != _Last);
		}
	}

	internal unsafe static sbyte* GetBytePointer(sbyte* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies a face pointer without an allocator argument. A null _Ptr is skipped.
	/// </summary>
	internal unsafe static void AssignFacePointer(FACE** _Ptr, FACE** _Val)
	{
		FACE** ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}

	internal unsafe static void DestroyNodeSlotNoop(fu._Node* _Ptr)
	{
	}

	/// <summary>
	/// Builds the record at _Ptr through ConstructElementRecord, with the same null check and
	/// delete-on-throw rule as CopyConstructElement.
	/// </summary>
	internal unsafe static void AssignElement(ElementRecord* _Ptr, ElementRecord* _Val)
	{
		ElementRecord* ptr = _Ptr;
		void* ptr2 = (void*)_Ptr;
		bool flag = false;
		try
		{
			if (_Ptr == null)
			{
				flag = true;
			}
			else
			{
				Module1.ConstructElementRecord(_Ptr, _Val);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete((void*)ptr, ptr2);
			}
		}
	}
}
