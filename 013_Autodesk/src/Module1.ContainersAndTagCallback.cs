/*
 * Implements small low-level helpers over raw memory for the edge, face, int, double, point,
 * vector, shell and block containers, plus a tag callback that tracks a body's edges. Cursors hold
 * a bare pointer in their first int, and the Assign*Noop methods copy nothing. Element destroyers
 * are empty for plain values. For 16-byte shell and block elements they free the element's buffer
 * and zero its three pointer slots. The edge set is a linked tree whose node fields sit at fixed
 * offsets, and DestroyTree, the link getters and IsEdgeLessThan all depend on that layout. The
 * callback keeps its tracker and body behind GC handles stored as 32-bit ints at offsets 4 and 8
 * of the callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using ASM;
using msclr;
using std;

internal partial class Module1
{
	/// <summary>
	/// Stores the element pointer as the cursor's only state in its first int; the container
	/// argument is ignored, so the cursor carries no link back to its vector. The other Init*Cursor
	/// and Init*Iterator methods below work the same way.
	/// </summary>
	internal static unsafe EdgeCursor* InitEdgeCursor(EdgeCursor* self, EDGE** _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	/// <summary>
	/// Does nothing, so this method copies no state from other into self.
	/// </summary>
	internal static unsafe void AssignIteratorNoop(EdgeCursor* self, EdgeCursor* other)
	{
	}

	/// <summary>
	/// Node layout used throughout: the left link is at offset 0, the parent at 4, the right at 8
	/// and the EDGE* key at 12. The byte at 17 is nonzero only on the sentinel node, and
	/// DestroyTree stops when it reaches that byte.
	/// </summary>
	internal static unsafe sbyte* GetNodeIsNilPtr(EdgeNodeList._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 17);
	}

	internal static unsafe EdgeNodeList._Node** GetNodeLeftLink(EdgeNodeList._Node* _Pnode)
	{
		return (EdgeNodeList._Node**)_Pnode;
	}

	internal static unsafe EdgeNodeList._Node** GetNodeParentLink(EdgeNodeList._Node* _Pnode)
	{
		return (EdgeNodeList._Node**)((byte*)_Pnode + 4);
	}

	internal static unsafe EdgeNodeList._Node** GetNodeRightLink(EdgeNodeList._Node* _Pnode)
	{
		return (EdgeNodeList._Node**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Frees the node storage with one delete; count is not used, so this handles a block of any
	/// size.
	/// </summary>
	internal static unsafe void FreeNode(std.me* self, EdgeNodeList._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe ListHandle* InitListHandle(ListHandle* self, EdgeNodeList._Node* _Pnode, EdgeNodeListOwner* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// EDGE*, FACE*, int, double, float, point and vector elements need no per-element teardown, so
	/// their range destroyers are empty. Their memory is released only by the matching Free*Block
	/// methods.
	/// </summary>
	internal static unsafe void DestroyFaceListRange(FaceList* self, FACE** _First, FACE** _Last)
	{
	}

	internal static unsafe void FreeFaceBlock(BlankListRecord* self, FACE** _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe void DestroyIntVectorRange(IntVector* self, int* _First, int* _Last)
	{
	}

	internal static unsafe void FreeIntBlock(BlankTreeRecord* self, int* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe FaceCursor* InitFaceCursor(FaceCursor* self, FACE** _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	internal static unsafe void AssignFaceCursorNoop(FaceCursor* self, FaceCursor* other)
	{
	}

	internal static unsafe IntCursor* InitIntCursor(IntCursor* self, int* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	internal static unsafe void AssignIntCursorNoop(IntCursor* self, IntCursor* other)
	{
	}

	/// <summary>
	/// Walks 16-byte elements from _First up to, but not including, _Last. An empty range, where
	/// _First equals _Last, does nothing.
	/// </summary>
	internal static unsafe void DestroyRange(ShellVector* self, ShellList* _First, ShellList* _Last)
	{
		ShellList* current = _First;
		while (current != _Last)
		{
			// A zero first int means the element owns no buffer, so only non-empty elements are
			// orphaned and deleted.
			if (*(int*)current != 0)
			{
				// Detaches outstanding iterators from the element before its buffer is freed, then
				// zeroes all three pointer slots so the element reads as empty afterwards.
				OrphanAllIterators((_Container_base0*)current);
				delete(*(int*)current);
			}
			*(int*)current = 0;
			*(int*)((byte*)current + 4) = 0;
			*(int*)((byte*)current + 8) = 0;
			current = (ShellList*)((byte*)current + 16);
		}
	}

	internal static unsafe void FreeElementBlock(BlankMapRecord* self, ShellList* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe ShellCursor* InitShellCursor(ShellCursor* self, ShellList* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	internal static unsafe void AssignShellCursorNoop(ShellCursor* self, ShellCursor* other)
	{
	}

	internal static unsafe uint GetMaxElementCount(ShellList* self)
	{
		return 536870911u;
	}

	internal static unsafe void FillDoubleRange(ShellList* self, double* _First, double* _Last)
	{
	}

	internal static unsafe void FreeDoubleBlock(BlankSetRecord* self, double* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Memory returned here is released by FreeDoubleBlock, which calls delete on the whole block.
	/// </summary>
	internal static unsafe double* AllocateDoubles(BlankSetRecord* self, uint _Count)
	{
		return AllocateDoubleStorage(_Count, 0);
	}

	internal static unsafe DoubleCursor* InitDoubleCursor(DoubleCursor* self, double* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	internal static unsafe void AssignDoubleCursorNoop(DoubleCursor* self, DoubleCursor* other)
	{
	}

	internal static unsafe void DestroyPoint3dVectorRange(DoubleVector* self, AcGePoint3d* _First, AcGePoint3d* _Last)
	{
	}

	internal static unsafe void FreePoint3dBlock(BlankQueueRecord* self, AcGePoint3d* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe void DestroyVector3dVectorRange(Point3dVector* self, AcGeVector3d* _First, AcGeVector3d* _Last)
	{
	}

	internal static unsafe void FreeVector3dBlock(BlankStackRecord* self, AcGeVector3d* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe Point3dIterator* InitPoint3dIterator(Point3dIterator* self, AcGePoint3d* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	/// <summary>
	/// Reads back the pointer that InitPoint3dIterator stored in the iterator's first int.
	/// </summary>
	internal static unsafe AcGePoint3d* GetPoint3dIteratorPtr(Point3dIterator* self)
	{
		return (AcGePoint3d*)(*(int*)self);
	}

	internal static unsafe void AssignPoint3dIteratorNoop(Point3dIterator* self, Point3dIterator* other)
	{
	}

	internal static unsafe Vector3dIterator* InitVector3dIterator(Vector3dIterator* self, AcGeVector3d* _Parg, _Container_base0* _Pvector)
	{
		*(int*)self = (int)_Parg;
		return self;
	}

	internal static unsafe AcGeVector3d* GetVector3dIteratorPtr(Vector3dIterator* self)
	{
		return (AcGeVector3d*)(*(int*)self);
	}

	internal static unsafe void AssignVector3dIteratorNoop(Vector3dIterator* self, Vector3dIterator* other)
	{
	}

	internal static unsafe void DestroyFloatVectorRange(FloatVector* self, float* _First, float* _Last)
	{
	}

	internal static unsafe void FreeFloatBlock(BlankVectorRecord* self, float* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe sbyte* GetNodeValuePtr(EdgeNodeList._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 16);
	}

	internal static unsafe EdgeNodeList* InitEdgeNodeList(EdgeNodeList* self, std.jx* _Parg, BlankIteratorRecord* _Al)
	{
		std.jx comparer = *_Parg;
		return self;
	}

	internal static unsafe EdgeNodeList._Node* AllocateNodes(std.me* self, uint _Count)
	{
		return AllocateEdgeNodeStorage(_Count, 0);
	}

	/// <summary>
	/// 536870911 is uint.MaxValue / 8 rounded down, the largest count of 8-byte doubles whose byte
	/// size still fits in 32 bits.
	/// </summary>
	internal static unsafe uint GetMaxDoubleCount(BlankSetRecord* self)
	{
		return 536870911u;
	}

	/// <summary>
	/// Frees a whole subtree. It recurses into each right child and loops down the left children,
	/// deleting each node after its right subtree is gone.
	/// </summary>
	internal static unsafe void DestroyTree(EdgeList* self, EdgeNodeList._Node* _Rootnode)
	{
		EdgeNodeList._Node* node = _Rootnode;
		// The loop ends on the first node whose byte at offset 17 is set, so the sentinel node is
		// never deleted here.
		while (*(sbyte*)((byte*)node + 17) == 0)
		{
			// The right link at offset 8 is read before the node is deleted. Recursion therefore
			// follows right branches only, and the left spine is handled by the loop. For example,
			// root R with left L and right S: S is freed first, then R, then the loop moves to L.
			DestroyTree(self, (EdgeNodeList._Node*)(*(int*)((byte*)node + 8)));
			node = (EdgeNodeList._Node*)(*(int*)node);
			delete((void*)_Rootnode);
			_Rootnode = node;
		}
	}

	/// <summary>
	/// The int at self+4 is the tree's header node. Its left link sits at offset 0 and its parent
	/// link at offset 4, which GetTreeHeaderParentLink returns.
	/// </summary>
	internal static unsafe EdgeNodeList._Node** GetTreeHeaderLeftLink(EdgeList* self)
	{
		return (EdgeNodeList._Node**)(*(int*)((byte*)self + 4));
	}

	internal static unsafe EdgeNodeList._Node** GetTreeHeaderParentLink(EdgeList* self)
	{
		return (EdgeNodeList._Node**)(*(int*)((byte*)self + 4) + 4);
	}

	internal static unsafe std.mf* InitEdgeComparer(std.mf* self, std.jx _Parg)
	{
		return self;
	}

	internal static unsafe EdgeNodeList._Node* GetListHandleNode(ListHandle* self)
	{
		return (EdgeNodeList._Node*)(*(int*)self);
	}

	/// <summary>
	/// Writes four ints: the data pointer, the physical length, a third int set to 0 that
	/// GetPoint3dCapacity returns, and the grow length. Storage is allocated only for a positive
	/// initPhysicalLength; otherwise the data pointer stays 0.
	/// </summary>
	internal static unsafe mg* InitPoint3dArray(mg* self, int initPhysicalLength, int initGrowLength)
	{
		int* fields = (int*)self;
		fields[0] = 0;
		fields[1] = initPhysicalLength;
		fields[2] = 0;
		fields[3] = initGrowLength;
		if (initPhysicalLength > 0)
		{
			// Each point takes 24 bytes, three doubles. 178956970 is the largest count whose byte
			// size fits in uint, so 10 points ask for 240 bytes. A larger count yields -1, which
			// casts to a uint.MaxValue request.
			int byteCount = (uint)initPhysicalLength <= 178956970u ? initPhysicalLength * 24 : -1;
			AcGePoint3d* points = (AcGePoint3d*)Malloc((uint)byteCount);
			bool constructed = false;
			// constructed turns true only after every point is zeroed, so the finally block frees
			// the buffer only when zeroing throws.
			try
			{
				if (points != null)
				{
					for (int i = 0; i < initPhysicalLength; i++)
					{
						double* coordinates = (double*)((byte*)points + i * 24);
						coordinates[0] = 0d;
						coordinates[1] = 0d;
						coordinates[2] = 0d;
					}
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Free((void*)points);
				}
			}
			fields[0] = (int)points;
			// When Malloc returns null, the physical length is reset to 0 so that it matches the
			// missing storage.
			if (points == null)
			{
				fields[1] = 0;
			}
		}
		return self;
	}

	internal static unsafe void FreePoint3dArray(mg* self)
	{
		uint data = (uint)(*(int*)self);
		if (data != 0u)
		{
			Free(data);
		}
	}

	/// <summary>
	/// Has no bounds check: index 2 maps to base + 48 bytes, whatever the array's length.
	/// </summary>
	internal static unsafe AcGePoint3d* GetPoint3dAt(mg* self, int index)
	{
		return (AcGePoint3d*)(index * 24 + *(int*)self);
	}

	/// <summary>
	/// Returns the third int, which InitPoint3dArray sets to 0.
	/// </summary>
	internal static unsafe int GetPoint3dCapacity(mg* self)
	{
		return *(int*)((byte*)self + 8);
	}

	internal static unsafe mh* InitIntArray(mh* self, int initPhysicalLength, int initGrowLength)
	{
		int* fields = (int*)self;
		fields[0] = 0;
		fields[1] = initPhysicalLength;
		fields[2] = 0;
		fields[3] = initGrowLength;
		if (initPhysicalLength > 0)
		{
			// Each int takes 4 bytes, so 1073741823 (uint.MaxValue / 4) is the largest count that
			// fits. For example, 5 ints ask for 20 bytes.
			int byteCount = (uint)initPhysicalLength <= 1073741823u ? initPhysicalLength << 2 : -1;
			void* items = Malloc((uint)byteCount);
			fields[0] = (int)items;
			if (items == null)
			{
				fields[1] = 0;
			}
		}
		return self;
	}

	internal static unsafe void FreeIntArray(mh* self)
	{
		uint data = (uint)(*(int*)self);
		if (data != 0u)
		{
			Free(data);
		}
	}

	internal static unsafe int* GetIntAt(mh* self, int index)
	{
		return (int*)(index * 4 + *(int*)self);
	}

	/// <summary>
	/// Builds a node holding a copy of the EDGE* and links it into the tree. The result is written
	/// into the caller's buffer, and that same buffer is returned.
	/// </summary>
	internal static unsafe std.mi* InsertEdge(EdgeList* self, std.mi* result, EDGE** _Val)
	{
		InsertEdgeNode(self, result, BuildEdgeNode((EdgeNodeListOwner*)self, _Val), false);
		return result;
	}

	/// <summary>
	/// Passes the allocator stored at offset 12 of the ShellList to the tagged uninitialized copy.
	/// </summary>
	internal static unsafe double* CopyDoublesToVector(ShellList* self, DoubleCursor _First, DoubleCursor _Last, double* _Ptr)
	{
		return UninitializedCopyDoublesTagged(_First, _Last, _Ptr, (BlankSetRecord*)((byte*)self + 12), default(_Nonscalar_ptr_iterator_tag));
	}

	internal static unsafe void DestroyBlockRange(BlockList* _First, BlockList* _Last, BlankStringRecord* _Al)
	{
		BlockList* current = _First;
		while (current != _Last)
		{
			if (*(int*)current != 0)
			{
				OrphanAllIterators((_Container_base0*)current);
				delete(*(int*)current);
			}
			*(int*)current = 0;
			*(int*)((byte*)current + 4) = 0;
			*(int*)((byte*)current + 8) = 0;
			current = (BlockList*)((byte*)current + 16);
		}
	}

	internal static unsafe void DestroyEdgeRange(EDGE** _First, EDGE** _Last, BlankIteratorRecord* _Al)
	{
	}

	internal static unsafe void DestroyFaceRange(FACE** _First, FACE** _Last, BlankListRecord* _Al)
	{
	}

	internal static unsafe void DestroyIntRange(int* _First, int* _Last, BlankTreeRecord* _Al)
	{
	}

	internal static unsafe void DestroyShellRange(ShellList* _First, ShellList* _Last, BlankMapRecord* _Al)
	{
		ShellList* current = _First;
		while (current != _Last)
		{
			if (*(int*)current != 0)
			{
				OrphanAllIterators((_Container_base0*)current);
				delete(*(int*)current);
			}
			*(int*)current = 0;
			*(int*)((byte*)current + 4) = 0;
			*(int*)((byte*)current + 8) = 0;
			current = (ShellList*)((byte*)current + 16);
		}
	}

	internal static unsafe void DestroyDoubleRange(double* _First, double* _Last, BlankSetRecord* _Al)
	{
	}

	internal static unsafe void DestroyPoint3dRange(AcGePoint3d* _First, AcGePoint3d* _Last, BlankQueueRecord* _Al)
	{
	}

	internal static unsafe void DestroyVector3dRange(AcGeVector3d* _First, AcGeVector3d* _Last, BlankStackRecord* _Al)
	{
	}

	internal static unsafe void DestroyFloatRange(float* _First, float* _Last, BlankVectorRecord* _Al)
	{
	}

	internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
	{
		sbyte temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	internal static unsafe EDGE** ForwardEdge(EDGE** _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyEdgeAt(BlankIteratorRecord* _Alval, EDGE** _Pdest)
	{
	}

	internal static unsafe std.me* InitNodeAllocator(std.me* self, BlankIteratorRecord* other)
	{
		return self;
	}

	internal static unsafe void DestroyEdge(BlankIteratorRecord* self, EDGE** _Ptr)
	{
	}

	internal static unsafe EDGE** GetNodeKeyPtr(EdgeNodeList._Node* _Pnode)
	{
		return (EDGE**)((byte*)_Pnode + 12);
	}

	internal static unsafe EDGE** ForwardEdgeValue(EDGE** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Orders edges by comparing their pointer values as unsigned ints. The edge tree is therefore
	/// sorted by address, and two entries count as equal only when they point to the same EDGE.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEdgeLessThan(std.jx* self, EDGE** _Left, EDGE** _Right)
	{
		return *(uint*)_Left < *(uint*)_Right;
	}

	/// <summary>
	/// Moves the iterator to the next node through the list-handle view of the same memory, then
	/// returns the iterator for chaining.
	/// </summary>
	internal static unsafe EdgeNodeIterator* IncrementEdgeNodeIterator(EdgeNodeIterator* self)
	{
		AdvanceListIterator((ListHandle*)self);
		return self;
	}

	/// <summary>
	/// Returns 1073741823, which is uint.MaxValue / 4.
	/// </summary>
	internal static unsafe uint GetTreeMaxSize(EdgeList* self)
	{
		return 1073741823u;
	}

	internal static unsafe uint GetMaxEdgeCount(BlankIteratorRecord* self)
	{
		return 1073741823u;
	}

	internal static unsafe EDGE** UncheckedEdge(EDGE** _Arg)
	{
		return _Arg;
	}

	internal static unsafe double* UninitializedCopyDoubles(DoubleCursor _First, DoubleCursor _Last, double* _Dest, BlankSetRecord* _Al)
	{
		return UninitializedCopyDoublesTagged(_First, _Last, _Dest, _Al, default(_Nonscalar_ptr_iterator_tag));
	}

	/// <summary>
	/// The Get*IteratorCategory methods choose a tag for the four-argument destroyers. Shell and
	/// block ranges get the nonscalar tag and really free buffers. Pointer, int, double and float
	/// ranges get the scalar tag and do nothing. Points and vectors get the nonscalar tag, but
	/// their destroyers are empty as well.
	/// </summary>
	internal static unsafe _Nonscalar_ptr_iterator_tag GetBlockIteratorCategory(BlockList* first, BlockList* last)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyBlockRange(BlockList* _First, BlockList* _Last, BlankStringRecord* _Al, _Nonscalar_ptr_iterator_tag category)
	{
		while (_First != _Last)
		{
			if (*(int*)_First != 0)
			{
				OrphanAllIterators((_Container_base0*)_First);
				delete(*(int*)_First);
			}
			*(int*)_First = 0;
			*(int*)((byte*)_First + 4) = 0;
			*(int*)((byte*)_First + 8) = 0;
			_First = (BlockList*)((byte*)_First + 16);
		}
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetEdgeIteratorCategory(EDGE** first, EDGE** last)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyEdgeRange(EDGE** _First, EDGE** _Last, BlankIteratorRecord* _Al, _Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetFaceIteratorCategory(FACE** first, FACE** last)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyFaceRange(FACE** _First, FACE** _Last, BlankListRecord* _Al, _Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetIntIteratorCategory(int* first, int* last)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyIntRange(int* _First, int* _Last, BlankTreeRecord* _Al, _Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag GetShellIteratorCategory(ShellList* first, ShellList* last)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyShellRange(ShellList* _First, ShellList* _Last, BlankMapRecord* _Al, _Nonscalar_ptr_iterator_tag category)
	{
		while (_First != _Last)
		{
			if (*(int*)_First != 0)
			{
				OrphanAllIterators((_Container_base0*)_First);
				delete(*(int*)_First);
			}
			*(int*)_First = 0;
			*(int*)((byte*)_First + 4) = 0;
			*(int*)((byte*)_First + 8) = 0;
			_First = (ShellList*)((byte*)_First + 16);
		}
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetDoubleIteratorCategory(double* first, double* last)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyDoubleRange(double* _First, double* _Last, BlankSetRecord* _Al, _Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag GetPoint3dIteratorCategory(AcGePoint3d* first, AcGePoint3d* last)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyPoint3dRange(AcGePoint3d* _First, AcGePoint3d* _Last, BlankQueueRecord* _Al, _Nonscalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag GetVector3dIteratorCategory(AcGeVector3d* first, AcGeVector3d* last)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyVector3dRange(AcGeVector3d* _First, AcGeVector3d* _Last, BlankStackRecord* _Al, _Nonscalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe _Scalar_ptr_iterator_tag GetFloatIteratorCategory(float* first, float* last)
	{
		return default(_Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyFloatRange(float* _First, float* _Last, BlankVectorRecord* _Al, _Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe sbyte* ConstCastBytes(sbyte* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void DestroyEdgePtr(EDGE** _Ptr)
	{
	}

	internal static unsafe EdgeNodeIterator* ForwardEdgeNodeIterator(EdgeNodeIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bool* ForwardBool(bool* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the EDGE* from _Src into _Pdest in place. A null destination is skipped without
	/// error.
	/// </summary>
	internal static unsafe void ConstructEdge(BlankIteratorRecord* _Alval, EDGE** _Pdest, EDGE** _Src)
	{
		EDGE** target = _Pdest;
		bool constructed = false;
		// The flag stays false only if the copy throws, and then the finally block passes the
		// destination to delete.
		try
		{
			if (_Pdest != null)
			{
				*(int*)_Pdest = *(int*)_Src;
			}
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

	internal static unsafe _Nonscalar_ptr_iterator_tag GetDoubleCursorCategory(DoubleCursor* cursor, double** target)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same teardown as TidyBlock: free a non-empty buffer, then zero the three pointer slots.
	/// </summary>
	internal static unsafe void DestroyBlockAt(BlankStringRecord* _Alval, BlockList* _Pdest)
	{
		if (*(int*)_Pdest != 0)
		{
			OrphanAllIterators((_Container_base0*)_Pdest);
			delete(*(int*)_Pdest);
		}
		*(int*)_Pdest = 0;
		*(int*)((byte*)_Pdest + 4) = 0;
		*(int*)((byte*)_Pdest + 8) = 0;
	}

	internal static unsafe void DestroyShellAt(BlankMapRecord* _Alval, ShellList* _Pdest)
	{
		if (*(int*)_Pdest != 0)
		{
			OrphanAllIterators((_Container_base0*)_Pdest);
			delete(*(int*)_Pdest);
		}
		*(int*)_Pdest = 0;
		*(int*)((byte*)_Pdest + 4) = 0;
		*(int*)((byte*)_Pdest + 8) = 0;
	}

	internal static unsafe void DestroyPoint3dAt(BlankQueueRecord* _Alval, AcGePoint3d* _Pdest)
	{
	}

	internal static unsafe void DestroyVector3dAt(BlankStackRecord* _Alval, AcGeVector3d* _Pdest)
	{
	}

	internal static unsafe EdgeNodeIterator* MoveEdgeNodeIterator(EdgeNodeIterator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bool* MoveBool(bool* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void DestroyBlock(BlankStringRecord* allocator, BlockList* _Ptr)
	{
		if (*(int*)_Ptr != 0)
		{
			OrphanAllIterators((_Container_base0*)_Ptr);
			delete(*(int*)_Ptr);
		}
		*(int*)_Ptr = 0;
		*(int*)((byte*)_Ptr + 4) = 0;
		*(int*)((byte*)_Ptr + 8) = 0;
	}

	internal static unsafe void DestroyShell(BlankMapRecord* allocator, ShellList* _Ptr)
	{
		if (*(int*)_Ptr != 0)
		{
			OrphanAllIterators((_Container_base0*)_Ptr);
			delete(*(int*)_Ptr);
		}
		*(int*)_Ptr = 0;
		*(int*)((byte*)_Ptr + 4) = 0;
		*(int*)((byte*)_Ptr + 8) = 0;
	}

	internal static unsafe void DestroyPoint3d(BlankQueueRecord* allocator, AcGePoint3d* _Ptr)
	{
	}

	internal static unsafe void DestroyVector3d(BlankStackRecord* allocator, AcGeVector3d* _Ptr)
	{
	}

	internal static unsafe void ConstructEdgeValue(BlankIteratorRecord* allocator, EDGE** _Ptr, EDGE** _Val)
	{
		EDGE** target = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*(int*)_Ptr = *(int*)_Val;
			}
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

	internal static unsafe void ConstructDouble(BlankSetRecord* _Alval, double* _Pdest, double* _Src)
	{
		void* place = (void*)_Pdest;
		double* target = _Pdest;
		bool constructed = false;
		try
		{
			if (_Pdest != null)
			{
				*_Pdest = *_Src;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, place);
			}
		}
	}

	internal static unsafe void DestroyDoubleAt(BlankSetRecord* _Alval, double* _Pdest)
	{
	}

	internal static unsafe void TidyBlock(BlockList* _Ptr)
	{
		if (*(int*)_Ptr != 0)
		{
			OrphanAllIterators((_Container_base0*)_Ptr);
			delete(*(int*)_Ptr);
		}
		*(int*)_Ptr = 0;
		*(int*)((byte*)_Ptr + 4) = 0;
		*(int*)((byte*)_Ptr + 8) = 0;
	}

	internal static unsafe void TidyShell(ShellList* _Ptr)
	{
		if (*(int*)_Ptr != 0)
		{
			OrphanAllIterators((_Container_base0*)_Ptr);
			delete(*(int*)_Ptr);
		}
		*(int*)_Ptr = 0;
		*(int*)((byte*)_Ptr + 4) = 0;
		*(int*)((byte*)_Ptr + 8) = 0;
	}

	internal static unsafe void TidyPoint3d(AcGePoint3d* _Ptr)
	{
	}

	internal static unsafe void TidyVector3d(AcGeVector3d* _Ptr)
	{
	}

	/// <summary>
	/// Tears down the block's contents, then frees the block's own storage only when flags requests
	/// it. self is returned even after it has been freed.
	/// </summary>
	internal static unsafe void* DeleteBlock(BlockList* self, uint flags)
	{
		if (*(int*)self != 0)
		{
			OrphanAllIterators((_Container_base0*)self);
			delete(*(int*)self);
		}
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;

		// Bit 0 of flags selects whether self itself is deleted, and the other bits are ignored.
		// For example, flags 1 frees it and flags 0 only empties it.
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	internal static unsafe void* DeleteShell(ShellList* self, uint flags)
	{
		if (*(int*)self != 0)
		{
			OrphanAllIterators((_Container_base0*)self);
			delete(*(int*)self);
		}
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;

		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	internal static unsafe void AssignDoubleAt(BlankSetRecord* allocator, double* _Ptr, double* _Val)
	{
		void* place = (void*)_Ptr;
		double* target = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *_Val;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, place);
			}
		}
	}

	internal static unsafe void DestroyDouble(BlankSetRecord* allocator, double* _Ptr)
	{
	}

	internal static unsafe double* ForwardDouble(double* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ConstructDoubleValue(double* _Ptr, double* _Val)
	{
		void* place = (void*)_Ptr;
		double* target = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*_Ptr = *_Val;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, place);
			}
		}
	}

	internal static unsafe void DestroyDoublePtr(double* _Ptr)
	{
	}

	/// <summary>
	/// The count is in 2-byte chars, so _N &lt;&lt; 1 converts it to bytes; for example, 5 chars
	/// move 10 bytes. memmove copes with overlapping ranges.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		return (char*)memmove((void*)_S1, (void*)_S2, _N << 1);
	}

	internal static unsafe char* MoveChars(char* _First1, char* _First2, uint _Count)
	{
		return (char*)memmove((void*)_First1, (void*)_First2, _Count << 1);
	}

	internal static unsafe void AssignChar(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal static unsafe void CopyDoubleBits(double* to, double* from)
	{
		*(long*)to = *(long*)from;
	}

	/// <summary>
	/// Copies 24 bytes as three 8-byte words with no per-field logic, so any pointers inside are
	/// shared, not duplicated.
	/// </summary>
	[SpecialName]
	internal static unsafe vector* AssignVector(vector* self, vector* other)
	{
		*(long*)self = *(long*)other;
		*(long*)((byte*)self + 8) = *(long*)((byte*)other + 8);
		*(long*)((byte*)self + 16) = *(long*)((byte*)other + 16);

		return self;
	}

	[SpecialName]
	internal static unsafe position* AssignPosition(position* self, position* other)
	{
		*(long*)self = *(long*)other;
		*(long*)((byte*)self + 8) = *(long*)((byte*)other + 8);
		*(long*)((byte*)self + 16) = *(long*)((byte*)other + 16);

		return self;
	}

	/// <summary>
	/// The body handle lives at offset 8 of the callback. The new body is stored, and the tracker
	/// is rebuilt, only when body is non-null and does not equal the current state string.
	/// </summary>
	internal static unsafe void SetCallbackBody(FITagCallback* self, FreewayBody body)
	{
		FITagCallback* bodyField = (FITagCallback*)((byte*)self + 8);
		// This selects one of two msclr strings, depending on whether a body is already stored.
		string bodyState = GetBodyTarget((nd*)bodyField) != null ? msclr._detail_class._safe_true : msclr._detail_class._safe_false;
		if (!object.Equals(body, bodyState) && body != null)
		{
			SetBodyTarget((nb*)bodyField, body);
			RefreshEntitiesFromBody(self, GetBodyTarget((nd*)bodyField));
		}
	}

	/// <summary>
	/// Rebuilds the tracker from scratch for a non-null body; a null body leaves the tracker
	/// untouched.
	/// </summary>
	internal static unsafe void RefreshEntitiesFromBody(FITagCallback* self, FreewayBody body)
	{
		if (body != null)
		{
			FITagCallback* trackerField = (FITagCallback*)((byte*)self + 4);
			// The tracker slot at offset 4 is set to null before a new tracker is made, so that no
			// earlier tracker remains stored while the new one is being built.
			SetTrackerTarget((na*)trackerField, null);
			// The as cast yields null if the body's storage document is not a FreewayDocument, and
			// that null reaches the tracker constructor.
			EntitiesTracker tracker = new EntitiesTracker(((StorageObject)body)._StorageDocument as FreewayDocument);
			SetTrackerTarget((na*)trackerField, tracker);
			GetTrackerTarget((nc*)trackerField).Clear();

			// Registers one tracked entity per edge, using the edge ID from its provider
			// information. The as cast there gives null for other provider types, and reading
			// mEdgeID then throws.
			foreach (Edge edge in (IEnumerable<Edge>)((Body)body).Edges)
			{
				TagIdType edgeId = (((Entity)edge).ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
				GetTrackerTarget((nc*)trackerField).CreateTrackInstEnt(edgeId);
			}
		}
	}

	/// <summary>
	/// Pins no memory: the handle only keeps the tracker reachable. Its pointer is stored as a
	/// 32-bit int in self until FreeTrackerHandle releases it.
	/// </summary>
	internal static unsafe na* CreateTrackerHandle(na* self, EntitiesTracker _ptr)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(_ptr);
		*(int*)self = (int)handle.ToPointer();
		return self;
	}

	internal static unsafe na* AssignTracker(na* self, EntitiesTracker _right)
	{
		SetTrackerTarget(self, _right);
		return self;
	}

	internal static unsafe EntitiesTracker GetTracker(na* self)
	{
		return GetTrackerTarget((nc*)self);
	}

	internal static unsafe nb* CreateBodyHandle(nb* self, FreewayBody _ptr)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(_ptr);
		*(int*)self = (int)handle.ToPointer();
		return self;
	}

	internal static unsafe nb* AssignBody(nb* self, FreewayBody _right)
	{
		SetBodyTarget(self, _right);
		return self;
	}

	internal static unsafe FreewayBody GetBody(nb* self)
	{
		return GetBodyTarget((nd*)self);
	}

	/// <summary>
	/// Returns the msclr true string when a body is stored and the false string otherwise.
	/// </summary>
	internal static unsafe string GetBodyStateString(nb* self)
	{
		string text;
		if (GetBodyTarget((nd*)self) != null)
		{
			text = msclr._detail_class._safe_true;
		}
		else
		{
			text = msclr._detail_class._safe_false;
		}
		return text;
	}

	/// <summary>
	/// Resets self to an empty inline buffer, with 7 at offset 20, length 0 and a zero first char,
	/// before the copy. Without this reset, a heap pointer left over in self would be read as live.
	/// </summary>
	[SpecialName]
	internal static unsafe StringBuffer* AssignStringBuffer(StringBuffer* self, StringBuffer* _Right)
	{
		*(int*)((byte*)self + 20) = 7;
		*(int*)((byte*)self + 16) = 0;
		*(short*)self = 0;
		// uint.MaxValue as the count means the whole of _Right from position 0.
		AssignSubstring(self, _Right, 0u, uint.MaxValue);
		return self;
	}

	/// <summary>
	/// A value of at least 8 at offset 20 means the first int is a heap pointer that must be
	/// deleted. The reset to 7 afterwards stops a second clear from deleting it again.
	/// </summary>
	internal static unsafe void ClearStringBuffer(StringBuffer* self)
	{
		if (8u <= (uint)(*(int*)((byte*)self + 20)))
		{
			delete(*(int*)self);
		}
		*(int*)((byte*)self + 20) = 7;
		*(int*)((byte*)self + 16) = 0;
		*(short*)self = 0;
	}

	internal static unsafe uint GetStringLength(StringBuffer* self)
	{
		return (uint)(*(int*)((byte*)self + 16));
	}

	internal static unsafe na* SetTracker(na* self, EntitiesTracker _right)
	{
		SetTrackerTarget(self, _right);
		return self;
	}

	/// <summary>
	/// Returns true only when the tracker handle resolves to a non-null tracker.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasTracker(na* self)
	{
		bool result;
		if (GetTracker(self) != null)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static unsafe nc* AllocateTrackerHandle(nc* self, EntitiesTracker t)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*(int*)self = (int)handle.ToPointer();
		return self;
	}

	/// <summary>
	/// Turns the stored int back into a GCHandle, frees it and zeroes the slot. Calling this a
	/// second time on the same slot would convert 0 into a handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeTrackerHandle(nc* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle gcHandle = (GCHandle)intPtr;
		gcHandle.Free();
		*(int*)self = 0;
	}
}
