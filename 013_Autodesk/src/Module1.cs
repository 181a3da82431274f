/*
 * Low-level helpers that treat native containers, iterators and handles as raw memory, reading and
 * writing fixed byte offsets. The vector-like containers keep a begin pointer at offset 0, an end
 * pointer at offset 4 and a third word at offset 8. Size divides the begin-to-end distance by the
 * element width, and Begin and End copy those words into one-word iterators that Increment by the
 * same width and compare by that word alone. Every vector Tidy or Destroy overload that has a body
 * frees storage only when the begin word is non-zero, orphans iterators first and then zeroes all
 * three words, so repeated calls after Construct stay consistent. The handle-style Assign
 * overloads copy a word and take a reference through the matching Add*Reference call, while the
 * blank record overloads only return their first argument.
 */
using System;
using System.Runtime.InteropServices;
using awLinear;
using std;
using Autodesk.Catalyst.Components.Core.Math;

internal partial class Module1
{
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe DynamicCString* Assign(DynamicCString* target, DynamicCString* rhs)
	{
		// Copies the 32-bit handle value into target. AddStringReference is called only for a non-zero value, so
		// an empty source produces an empty target without that call. The old target value is
		// overwritten without any call, so whatever it held is not released here.
		int num = *(int*)rhs;
		*(int*)target = num;
		if (num != 0)
		{
			AddStringReference(num);
		}
		return target;
	}

	/// <summary>
	/// Same copy as the DynamicCString overload. The source word is written into target first, and
	/// AddStringReference runs only when that word is non-zero.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe DynamicIString* Assign(DynamicIString* target, DynamicIString* rhs)
	{
		int num = *(int*)rhs;
		*(int*)target = num;
		if (num != 0)
		{
			AddStringReference(num);
		}
		return target;
	}

	/// <summary>
	/// Copying is left entirely to __ExceptionPtrCopy. This wrapper only returns target, so the
	/// call can be chained like an assignment.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe _Exception_ptr* Assign(_Exception_ptr* target, _Exception_ptr* source)
	{
		__ExceptionPtrCopy(target, source);
		return target;
	}

	/// <summary>
	/// Copies the parent's first word into the iterator's first word. With a null parent the
	/// iterator is left exactly as it was rather than being cleared.
	/// </summary>
	internal static unsafe void AdoptParent(_Iterator_base12* iterator, _Container_base12* parent)
	{
		if (parent != null)
		{
			*(int*)iterator = *(int*)parent;
		}
	}

	/// <summary>
	/// Returns target without reading source, so EmptyValue has no state that this assignment
	/// copies.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe EmptyValue* Assign(EmptyValue* target, EmptyValue* source)
	{
		return target;
	}

	/// <summary>
	/// runtime_error is passed to DestroyException through its exception base pointer. The
	/// system_error and ios_base.failure overloads below use the same shared teardown.
	/// </summary>
	internal static unsafe void Destroy(runtime_error* error)
	{
		DestroyException((exception*)error);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe locale* Assign(locale* result, locale* right)
	{
		// Unlike the handle overloads, AddLocaleReference is called even when the copied value is zero.
		int num = *(int*)right;
		*(int*)result = num;
		AddLocaleReference(num);
		return result;
	}

	internal static unsafe void Destroy(system_error* error)
	{
		DestroyException((exception*)error);
	}

	internal static unsafe void Destroy(ios_base.failure* error)
	{
		DestroyException((exception*)error);
	}

	/// <summary>
	/// Copies the handle word from handle into e. AddHandleReference runs only for a non-zero word,
	/// so copying a zero handle leaves reference counts untouched. Whatever e held before is
	/// overwritten.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe Handle* Assign(Handle* e, Handle* handle)
	{
		int num = *(int*)handle;
		*(int*)e = num;
		if (num != 0)
		{
			AddHandleReference(num);
		}
		return e;
	}

	/// <summary>
	/// Like the other blank record overloads, this returns target untouched and never reads source.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankValueRecord* Assign(BlankValueRecord* target, BlankValueRecord* source)
	{
		return target;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankHandleRecord* Assign(BlankHandleRecord* target, BlankHandleRecord* source)
	{
		return target;
	}

	/// <summary>
	/// The first word is copied as is. Only the second word, at byte offset 4, is passed to AddErrorInfoReference,
	/// and only when it is non-zero.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe acis_exception* Assign(acis_exception* e, acis_exception* old)
	{
		*(int*)e = *(int*)old;
		// The second word is read into a local once, so the value stored into e and the value
		// tested for the reference call are the same.
		int num = *(int*)((IntPtr)old + 4);
		*(int*)((IntPtr)e + 4) = num;
		if (num != 0)
		{
			AddErrorInfoReference(num);
		}
		return e;
	}

	/// <summary>
	/// Teardown goes through the generic VectorImpl routine. VectorBuffer is reinterpreted as
	/// VectorImpl, so the two must share their layout.
	/// </summary>
	internal static unsafe void Destroy(VectorBuffer* buffer)
	{
		DestroyVectorImpl((VectorImpl*)buffer);
	}

	/// <summary>
	/// PointBuffer keeps its element pointer at offset 0 and an element count, not an end pointer,
	/// at offset 4.
	/// </summary>
	internal static unsafe int Count(PointBuffer* buffer)
	{
		return *(int*)((IntPtr)buffer + 4);
	}

	internal static unsafe Point* Begin(PointBuffer* buffer)
	{
		return *(Point**)buffer;
	}

	/// <summary>
	/// End is computed from the count with a 24-byte stride, three doubles per Point. Example:
	/// begin 0x2000 with count 5 gives 0x2000 + 120 = 0x2078.
	/// </summary>
	internal static unsafe Point* End(PointBuffer* buffer)
	{
		return (Point*)(*(byte**)buffer + *(int*)((IntPtr)buffer + 4) * 24);
	}

	/// <summary>
	/// VectorRange uses the same pointer-plus-count layout as PointBuffer, but its elements are
	/// 16-byte VectorBuffer records.
	/// </summary>
	internal static unsafe int Count(VectorRange* range)
	{
		return *(int*)((IntPtr)range + 4);
	}

	internal static unsafe VectorBuffer* Begin(VectorRange* range)
	{
		return *(VectorBuffer**)range;
	}

	/// <summary>
	/// Example: three entries starting at 0x4000 end at 0x4000 + 3 * 16 = 0x4030.
	/// </summary>
	internal static unsafe VectorBuffer* End(VectorRange* range)
	{
		return (VectorBuffer*)(*(byte**)range + *(int*)((IntPtr)range + 4) * 16);
	}

	/// <summary>
	/// Assignment is delegated to AssignVectorImpl on the VectorImpl view of both buffers. This
	/// method adds only the chained return of target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe VectorBuffer* Assign(VectorBuffer* target, VectorBuffer* src)
	{
		AssignVectorImpl((VectorImpl*)target, (VectorImpl*)src);
		return target;
	}

	internal static unsafe double* Begin(VectorBuffer* buffer)
	{
		return *(double**)buffer;
	}

	/// <summary>
	/// The count at offset 4 is added to a double pointer, so pointer arithmetic scales it by 8
	/// bytes. A count of 4 puts End 32 bytes past Begin.
	/// </summary>
	internal static unsafe double* End(VectorBuffer* buffer)
	{
		return *(double**)buffer + *(int*)((IntPtr)buffer + 4);
	}

	/// <summary>
	/// Placement form: size is ignored and the caller's storage is returned unchanged. Nothing is
	/// allocated here, and the object is built in place at where.
	/// </summary>
	internal static unsafe void* @new(uint size, void* where)
	{
		return where;
	}

	internal static unsafe void delete(void* pointer, void* where)
	{
	}

	/// <summary>
	/// The _Iterator_base0 form keeps no owner word, so adopting a parent has no effect.
	/// </summary>
	internal static unsafe void AdoptParent(_Iterator_base0* iterator, void* parent)
	{
	}

	/// <summary>
	/// Reads x, y and z as consecutive doubles at offsets 0, 8 and 16 and builds a managed Point3d
	/// from them. The result is a separate value, so later writes to the native point do not reach
	/// it.
	/// </summary>
	internal static unsafe Point3d ToPoint3d(AcGePoint3d* p)
	{
		Point3d result = new Point3d(*(double*)p, *(double*)((IntPtr)p + 8), *(double*)((IntPtr)p + 16));
		return result;
	}

	/// <summary>
	/// Uses the same three-double read as ToPoint3d but yields a Vector3d. This 24-byte layout
	/// matches the 24-byte step of the point and vector cursors.
	/// </summary>
	internal static unsafe Vector3d ToVector3d(AcGeVector3d* p)
	{
		Vector3d result = new Vector3d(*(double*)p, *(double*)((IntPtr)p + 8), *(double*)((IntPtr)p + 16));
		return result;
	}

	/// <summary>
	/// An empty vector is three zero words: begin, end and the word at offset 8. Destroy and Tidy
	/// test only the begin word, so a vector built here can be destroyed without anything being
	/// freed.
	/// </summary>
	internal static unsafe BlockVector* Construct(BlockVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	/// <summary>
	/// When storage exists, iterators are orphaned first. DestroyRange then tears down every
	/// contained BlockList over begin..end, and only after that is the block freed. Freeing it
	/// first would leave DestroyRange walking released memory. The three words are zeroed in every
	/// case, so a second call sees an empty vector and does nothing.
	/// </summary>
	internal static unsafe void Destroy(BlockVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			DestroyRange(vector, *(BlockList**)vector, *(BlockList**)((IntPtr)vector + 4));
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	/// <summary>
	/// Begin and End copy the raw begin or end word into a one-word iterator. The iterator is not
	/// registered with the vector.
	/// </summary>
	internal static unsafe BlockIterator* Begin(BlockVector* vector, BlockIterator* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe BlockIterator* End(BlockVector* vector, BlockIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)vector + 4);
		return result;
	}

	/// <summary>
	/// Size is the byte distance from begin to end shifted right by 4, because each BlockList slot
	/// occupies 16 bytes. Example: begin 0x1000 and end 0x1030 give 0x30 &gt;&gt; 4 = 3.
	/// </summary>
	internal static unsafe uint Size(BlockVector* vector)
	{
		return (uint)((*(int*)((IntPtr)vector + 4) - *(int*)vector) >> 4);
	}

	/// <summary>
	/// A default BlockIterator holds a zero word, so dereferencing it yields a null BlockList
	/// pointer.
	/// </summary>
	internal static unsafe BlockIterator* Construct(BlockIterator* iterator)
	{
		*(int*)iterator = 0;
		return iterator;
	}

	internal static unsafe BlockList* Dereference(BlockIterator* iterator)
	{
		return *(BlockList**)iterator;
	}

	/// <summary>
	/// Advances by one 16-byte BlockList slot, the same width Size(BlockVector) divides by.
	/// </summary>
	internal static unsafe BlockIterator* Increment(BlockIterator* iterator)
	{
		*(int*)iterator = *(int*)iterator + 16;
		return iterator;
	}

	/// <summary>
	/// Only the stored address words are compared. Nothing here checks that both cursors belong to
	/// the same vector.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(BlockCursor* left, BlockCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	internal static unsafe BlockList* Construct(BlockList* list)
	{
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
		return list;
	}

	/// <summary>
	/// Frees the EDGE pointer array if one exists, then zeroes the three words. Nothing is called
	/// on the EDGE objects themselves; only the array of pointer slots is released.
	/// </summary>
	internal static unsafe void Destroy(BlockList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	internal static unsafe EdgeIterator* Begin(BlockList* list, EdgeIterator* result)
	{
		*(int*)result = *(int*)list;
		return result;
	}

	internal static unsafe EdgeIterator* End(BlockList* list, EdgeIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)list + 4);
		return result;
	}

	/// <summary>
	/// EDGE pointers occupy 4-byte slots, hence the shift by 2. Example: begin 0x500 and end 0x510
	/// give 16 &gt;&gt; 2 = 4 edges.
	/// </summary>
	internal static unsafe uint Size(BlockList* list)
	{
		return (uint)((*(int*)((IntPtr)list + 4) - *(int*)list) >> 2);
	}

	/// <summary>
	/// Returns the address of the slot, not the EDGE pointer inside it, so callers can read or
	/// replace the stored pointer through the result.
	/// </summary>
	internal static unsafe EDGE** Dereference(EdgeIterator* iterator)
	{
		return *(EDGE***)iterator;
	}

	/// <summary>
	/// Steps one 4-byte pointer slot.
	/// </summary>
	internal static unsafe EdgeIterator* Increment(EdgeIterator* iterator)
	{
		*(int*)iterator = *(int*)iterator + 4;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(EdgeCursor* left, EdgeCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// EdgeList is node based. End copies the word at offset 4, the same word Head reads, instead
	/// of computing an address past the last element.
	/// </summary>
	internal static unsafe EdgeNodeIterator* End(EdgeList* list, EdgeNodeIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)list + 4);
		return result;
	}

	/// <summary>
	/// The EDGE pointer sits 12 bytes into each node, the same offset Value uses. The returned
	/// address lies inside the node and is valid only while that node exists.
	/// </summary>
	internal static unsafe EDGE** Dereference(EdgeNodeIterator* iterator)
	{
		return (EDGE**)(*(byte**)iterator + 12);
	}

	internal static unsafe EdgeNodeIterator* Increment(EdgeNodeIterator* iterator)
	{
		// Advancing is delegated to AdvanceListIterator, which updates the node pointer stored in the iterator.
		AdvanceListIterator((ListHandle*)iterator);
		return iterator;
	}

	/// <summary>
	/// Node iterators are unequal whenever they hold different node addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(EdgeNodeIterator* left, EdgeNodeIterator* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	internal static unsafe FaceList* Construct(FaceList* list)
	{
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
		return list;
	}

	/// <summary>
	/// Unlike the BlockVector and ShellVector forms, this Destroy does not call DestroyRange. Only
	/// the FACE pointer array is freed before the words are zeroed.
	/// </summary>
	internal static unsafe void Destroy(FaceList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	internal static unsafe FaceIterator* Begin(FaceList* list, FaceIterator* result)
	{
		*(int*)result = *(int*)list;
		return result;
	}

	internal static unsafe FaceIterator* End(FaceList* list, FaceIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)list + 4);
		return result;
	}

	/// <summary>
	/// IntVector uses the same three-word empty state. Its Begin and End hand out IntIterator
	/// values, which IntCursor steps in 4-byte units.
	/// </summary>
	internal static unsafe IntVector* Construct(IntVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	internal static unsafe void Destroy(IntVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe IntIterator* Begin(IntVector* vector, IntIterator* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe IntIterator* End(IntVector* vector, IntIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)vector + 4);
		return result;
	}

	/// <summary>
	/// Returns the address of the current FACE pointer slot rather than the FACE pointer itself.
	/// </summary>
	internal static unsafe FACE** Dereference(FaceCursor* cursor)
	{
		return *(FACE***)cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(FaceCursor* left, FaceCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	internal static unsafe int* Dereference(IntCursor* cursor)
	{
		return *(int**)cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(IntCursor* left, IntCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// ShellVector holds ShellList elements. Like BlockVector, its Destroy and Tidy run
	/// DestroyRange over begin..end before freeing their own buffer.
	/// </summary>
	internal static unsafe ShellVector* Construct(ShellVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	internal static unsafe void Destroy(ShellVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			DestroyRange(vector, *(ShellList**)vector, *(ShellList**)((IntPtr)vector + 4));
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe ShellIterator* Begin(ShellVector* vector, ShellIterator* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe ShellIterator* End(ShellVector* vector, ShellIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)vector + 4);
		return result;
	}

	internal static unsafe ShellList* Dereference(ShellCursor* cursor)
	{
		return *(ShellList**)cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(ShellCursor* left, ShellCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// Frees the array of doubles, if present, and zeroes the three words. Each ShellVector slot
	/// goes through this same sequence.
	/// </summary>
	internal static unsafe void Destroy(ShellList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	/// <summary>
	/// ShellList can be walked by DoubleIterator or by the DoubleCursor pair further down. Both
	/// pairs copy the same begin and end words.
	/// </summary>
	internal static unsafe DoubleIterator* Begin(ShellList* list, DoubleIterator* result)
	{
		*(int*)result = *(int*)list;
		return result;
	}

	internal static unsafe DoubleIterator* End(ShellList* list, DoubleIterator* result)
	{
		*(int*)result = *(int*)((IntPtr)list + 4);
		return result;
	}

	internal static unsafe double* Dereference(DoubleCursor* cursor)
	{
		return *(double**)cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(DoubleCursor* left, DoubleCursor* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	/// <summary>
	/// The Begin and End overloads for DoubleVector hand out Point3dCursor values, which step 24
	/// bytes. Its element region is therefore read as consecutive AcGePoint3d records.
	/// </summary>
	internal static unsafe DoubleVector* Construct(DoubleVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	internal static unsafe void Destroy(DoubleVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe Point3dCursor* Begin(DoubleVector* vector, Point3dCursor* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe Point3dCursor* End(DoubleVector* vector, Point3dCursor* result)
	{
		*(int*)result = *(int*)((IntPtr)vector + 4);
		return result;
	}

	/// <summary>
	/// The Begin and End overloads for Point3dVector likewise hand out Vector3dCursor values. These
	/// step 24 bytes and dereference to AcGeVector3d.
	/// </summary>
	internal static unsafe Point3dVector* Construct(Point3dVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	internal static unsafe void Destroy(Point3dVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe Vector3dCursor* Begin(Point3dVector* vector, Vector3dCursor* result)
	{
		*(int*)result = *(int*)vector;
		return result;
	}

	internal static unsafe Vector3dCursor* End(Point3dVector* vector, Vector3dCursor* result)
	{
		*(int*)result = *(int*)((IntPtr)vector + 4);
		return result;
	}

	/// <summary>
	/// Returns the current address typed as AcGePoint3d, ready for ToPoint3d to turn into a managed
	/// value.
	/// </summary>
	internal static unsafe AcGePoint3d* Dereference(Point3dCursor* cursor)
	{
		return *(AcGePoint3d**)cursor;
	}

	/// <summary>
	/// Moves one 24-byte point: an address of 0x3000 becomes 0x3018.
	/// </summary>
	internal static unsafe Point3dCursor* Increment(Point3dCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 24;
		return cursor;
	}

	/// <summary>
	/// Point3dIterator has its own comparison and 24-byte step, separate from the Point3dCursor
	/// overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(Point3dIterator* left, Point3dIterator* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	internal static unsafe AcGeVector3d* Dereference(Vector3dCursor* cursor)
	{
		return *(AcGeVector3d**)cursor;
	}

	internal static unsafe Vector3dCursor* Increment(Vector3dCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 24;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqual(Vector3dIterator* left, Vector3dIterator* right)
	{
		return (byte)((*(int*)left != *(int*)right) ? 1u : 0u) != 0;
	}

	internal static unsafe FloatVector* Construct(FloatVector* vector)
	{
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
		return vector;
	}

	internal static unsafe void Destroy(FloatVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	/// <summary>
	/// Floats take 4 bytes, so begin 0x800 and end 0x80C give 12 &gt;&gt; 2 = 3 elements.
	/// </summary>
	internal static unsafe uint Size(FloatVector* vector)
	{
		return (uint)((*(int*)((IntPtr)vector + 4) - *(int*)vector) >> 2);
	}

	/// <summary>
	/// Position is not checked against Size. Float pointer arithmetic scales it by 4 bytes, so
	/// callers must keep it below Size. Example: position 2 returns begin + 8.
	/// </summary>
	internal static unsafe float* At(FloatVector* vector, uint position)
	{
		return *(float**)vector + position;
	}

	/// <summary>
	/// Runs the same sequence as Destroy(BlockVector): orphan the iterators, tear down the
	/// elements, free the block, then zero the words.
	/// </summary>
	internal static unsafe void Tidy(BlockVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			DestroyRange(vector, *(BlockList**)vector, *(BlockList**)((IntPtr)vector + 4));
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	/// <summary>
	/// The allocator argument is not read; only the three storage words are zeroed.
	/// </summary>
	internal static unsafe NodeVector* Construct(NodeVector* storage, BlankStringRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	/// <summary>
	/// Empty body: no storage word is read or cleared.
	/// </summary>
	internal static unsafe void Destroy(NodeVector* storage)
	{
	}

	/// <summary>
	/// Returns the allocator unchanged; nothing is initialised for these blank records.
	/// </summary>
	internal static unsafe BlankStringRecord* Construct(BlankStringRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankStringRecord* Assign(BlankStringRecord* target, BlankStringRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Stores position as the iterator's only word. The owner argument is accepted but not
	/// recorded.
	/// </summary>
	internal static unsafe BlockIterator* Construct(BlockIterator* iterator, BlockList* position, _Container_base0* owner)
	{
		*(BlockList**)iterator = position;
		return iterator;
	}

	/// <summary>
	/// Performs the same read as Dereference(BlockIterator).
	/// </summary>
	internal static unsafe BlockList* DereferenceConst(BlockIterator* iterator)
	{
		return *(BlockList**)iterator;
	}

	internal static unsafe BlockCursor* Construct(BlockCursor* cursor)
	{
		*(int*)cursor = 0;
		return cursor;
	}

	/// <summary>
	/// Uses the same 16-byte step as the BlockIterator form, so a cursor and an iterator started
	/// together stay in step over one vector.
	/// </summary>
	internal static unsafe BlockCursor* Increment(BlockCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 16;
		return cursor;
	}

	/// <summary>
	/// AreEqual and NotEqual compare the same word, so exactly one of them holds for any pair of
	/// cursors.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(BlockCursor* left, BlockCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe void Tidy(BlockList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	internal static unsafe NodeVectorStorage* Construct(NodeVectorStorage* storage, BlankIteratorRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(NodeVectorStorage* storage)
	{
	}

	internal static unsafe BlankIteratorRecord* Construct(BlankIteratorRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankIteratorRecord* Assign(BlankIteratorRecord* target, BlankIteratorRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Only position is stored; owner is ignored.
	/// </summary>
	internal static unsafe EdgeIterator* Construct(EdgeIterator* iterator, EDGE** position, _Container_base0* owner)
	{
		*(EDGE***)iterator = position;
		return iterator;
	}

	internal static unsafe EDGE** Dereference(EdgeCursor* cursor)
	{
		return *(EDGE***)cursor;
	}

	/// <summary>
	/// Advances by one 4-byte EDGE pointer slot.
	/// </summary>
	internal static unsafe EdgeCursor* Increment(EdgeCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 4;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(EdgeCursor* left, EdgeCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe EdgeNodeList._Node** Head(EdgeList* list)
	{
		return *(EdgeNodeList._Node***)((IntPtr)list + 4);
	}

	/// <summary>
	/// Frees the block whose address is stored at offset 4 of the owner.
	/// </summary>
	internal static unsafe void FreeHead(EdgeNodeListOwner* owner)
	{
		delete(*(void**)((IntPtr)owner + 4));
	}

	/// <summary>
	/// Uses the same 12-byte value offset as Dereference(EdgeNodeIterator).
	/// </summary>
	internal static unsafe EDGE** Value(EdgeNodeList._Node* node)
	{
		return (EDGE**)((IntPtr)node + 12);
	}

	/// <summary>
	/// Only the node address is stored; owner is not recorded.
	/// </summary>
	internal static unsafe EdgeNodeIterator* Construct(EdgeNodeIterator* iterator, EdgeNodeList._Node* node, EdgeNodeListOwner* owner)
	{
		*(EdgeNodeList._Node**)iterator = node;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(EdgeNodeIterator* left, EdgeNodeIterator* right)
	{
		return *(int*)left == *(int*)right;
	}

	/// <summary>
	/// Uses the same 4-byte pointer slot count as Size(BlockList).
	/// </summary>
	internal static unsafe uint Size(FaceList* list)
	{
		return (uint)((*(int*)((IntPtr)list + 4) - *(int*)list) >> 2);
	}

	internal static unsafe void Tidy(FaceList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	internal static unsafe EdgeVector* Construct(EdgeVector* storage, BlankListRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(EdgeVector* storage)
	{
	}

	internal static unsafe BlankListRecord* Construct(BlankListRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankListRecord* Assign(BlankListRecord* target, BlankListRecord* source)
	{
		return target;
	}

	internal static unsafe void Tidy(IntVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe FaceVector* Construct(FaceVector* storage, BlankTreeRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(FaceVector* storage)
	{
	}

	internal static unsafe BlankTreeRecord* Construct(BlankTreeRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankTreeRecord* Assign(BlankTreeRecord* target, BlankTreeRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Advances by one 4-byte FACE pointer slot.
	/// </summary>
	internal static unsafe FaceCursor* Increment(FaceCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 4;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(FaceCursor* left, FaceCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe FaceIterator* Construct(FaceIterator* iterator, FACE** position, _Container_base0* owner)
	{
		*(FACE***)iterator = position;
		return iterator;
	}

	/// <summary>
	/// Advances by one 4-byte int.
	/// </summary>
	internal static unsafe IntCursor* Increment(IntCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 4;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(IntCursor* left, IntCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe IntIterator* Construct(IntIterator* iterator, int* position, _Container_base0* owner)
	{
		*(int**)iterator = position;
		return iterator;
	}

	/// <summary>
	/// Matches Destroy(ShellVector): orphan the iterators, destroy the ShellList elements, free the
	/// block, then zero the words.
	/// </summary>
	internal static unsafe void Tidy(ShellVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			DestroyRange(vector, *(ShellList**)vector, *(ShellList**)((IntPtr)vector + 4));
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe IntNodeVector* Construct(IntNodeVector* storage, BlankMapRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(IntNodeVector* storage)
	{
	}

	internal static unsafe BlankMapRecord* Construct(BlankMapRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankMapRecord* Assign(BlankMapRecord* target, BlankMapRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Advances by one 16-byte ShellList slot.
	/// </summary>
	internal static unsafe ShellCursor* Increment(ShellCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 16;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(ShellCursor* left, ShellCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe ShellIterator* Construct(ShellIterator* iterator, ShellList* position, _Container_base0* owner)
	{
		*(ShellList**)iterator = position;
		return iterator;
	}

	internal static unsafe DoubleCursor* Begin(ShellList* list, DoubleCursor* result)
	{
		*(int*)result = *(int*)list;
		return result;
	}

	internal static unsafe DoubleCursor* End(ShellList* list, DoubleCursor* result)
	{
		*(int*)result = *(int*)((IntPtr)list + 4);
		return result;
	}

	/// <summary>
	/// Elements are 8-byte doubles, so the shift is 3. Example: a span of 40 bytes holds 5 values.
	/// </summary>
	internal static unsafe uint Size(ShellList* list)
	{
		return (uint)((*(int*)((IntPtr)list + 4) - *(int*)list) >> 3);
	}

	internal static unsafe void Tidy(ShellList* list)
	{
		if (*(int*)list != 0)
		{
			OrphanAllIterators((_Container_base0*)list);
			delete(*(void**)list);
		}
		*(int*)list = 0;
		*(int*)((IntPtr)list + 4) = 0;
		*(int*)((IntPtr)list + 8) = 0;
	}

	internal static unsafe CoedgeVector* Construct(CoedgeVector* storage, BlankSetRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(CoedgeVector* storage)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankSetRecord* Assign(BlankSetRecord* target, BlankSetRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Advances by one double, 8 bytes.
	/// </summary>
	internal static unsafe DoubleCursor* Increment(DoubleCursor* cursor)
	{
		*(int*)cursor = *(int*)cursor + 8;
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(DoubleCursor* left, DoubleCursor* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe DoubleIterator* Construct(DoubleIterator* iterator, double* position, _Container_base0* owner)
	{
		*(double**)iterator = position;
		return iterator;
	}

	internal static unsafe void Tidy(DoubleVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe LoopVector* Construct(LoopVector* storage, BlankQueueRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(LoopVector* storage)
	{
	}

	internal static unsafe BlankQueueRecord* Construct(BlankQueueRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankQueueRecord* Assign(BlankQueueRecord* target, BlankQueueRecord* source)
	{
		return target;
	}

	internal static unsafe void Tidy(Point3dVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe PointIndexVector* Construct(PointIndexVector* storage, BlankStackRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(PointIndexVector* storage)
	{
	}

	internal static unsafe BlankStackRecord* Construct(BlankStackRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankStackRecord* Assign(BlankStackRecord* target, BlankStackRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Points the cursor at position; owner is unused.
	/// </summary>
	internal static unsafe Point3dCursor* Construct(Point3dCursor* cursor, AcGePoint3d* position, _Container_base0* owner)
	{
		*(AcGePoint3d**)cursor = position;
		return cursor;
	}

	internal static unsafe AcGePoint3d* DereferenceConst(Point3dCursor* cursor)
	{
		return *(AcGePoint3d**)cursor;
	}

	/// <summary>
	/// Point3dIterator also steps 24 bytes, one AcGePoint3d.
	/// </summary>
	internal static unsafe Point3dIterator* Increment(Point3dIterator* iterator)
	{
		*(int*)iterator = *(int*)iterator + 24;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(Point3dIterator* left, Point3dIterator* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe Vector3dCursor* Construct(Vector3dCursor* cursor, AcGeVector3d* position, _Container_base0* owner)
	{
		*(AcGeVector3d**)cursor = position;
		return cursor;
	}

	internal static unsafe AcGeVector3d* DereferenceConst(Vector3dCursor* cursor)
	{
		return *(AcGeVector3d**)cursor;
	}

	internal static unsafe Vector3dIterator* Increment(Vector3dIterator* iterator)
	{
		*(int*)iterator = *(int*)iterator + 24;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(Vector3dIterator* left, Vector3dIterator* right)
	{
		return *(int*)left == *(int*)right;
	}

	internal static unsafe void Tidy(FloatVector* vector)
	{
		if (*(int*)vector != 0)
		{
			OrphanAllIterators((_Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(int*)vector = 0;
		*(int*)((IntPtr)vector + 4) = 0;
		*(int*)((IntPtr)vector + 8) = 0;
	}

	internal static unsafe FinVector* Construct(FinVector* storage, BlankVectorRecord* allocator)
	{
		*(int*)storage = 0;
		*(int*)((IntPtr)storage + 4) = 0;
		*(int*)((IntPtr)storage + 8) = 0;
		return storage;
	}

	internal static unsafe void Destroy(FinVector* storage)
	{
	}

	internal static unsafe BlankVectorRecord* Construct(BlankVectorRecord* allocator)
	{
		return allocator;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe BlankVectorRecord* Assign(BlankVectorRecord* target, BlankVectorRecord* source)
	{
		return target;
	}

	/// <summary>
	/// Walks [first, last) in 16-byte steps and applies the BlockList teardown to each slot: free
	/// its array if present, then zero its three words. The loop stops only when it reaches last
	/// exactly, so last must be first plus a whole number of slots. When first equals last, nothing
	/// happens.
	/// </summary>
	internal static unsafe void DestroyRange(BlockVector* vector, BlockList* first, BlockList* last)
	{
		BlockList* ptr = first;
		if (ptr != last)
		{
			do
			{
				// A slot with a zero begin word owns no array, so only its words are cleared.
				if (*(int*)ptr != 0)
				{
					OrphanAllIterators((_Container_base0*)ptr);
					delete(*(void**)ptr);
				}
				*(int*)ptr = 0;
				*(int*)((IntPtr)ptr + 4) = 0;
				*(int*)((IntPtr)ptr + 8) = 0;
				ptr = (BlockList*)((IntPtr)ptr + 16);
			}
			while (ptr != last);
		}
	}

	/// <summary>
	/// Frees pointer directly. The allocator and count are not used, so count has no effect on what
	/// is released.
	/// </summary>
	internal static unsafe void Deallocate(BlankStringRecord* allocator, BlockList* pointer, uint count)
	{
		delete(pointer);
	}

	internal static unsafe BlockCursor* Construct(BlockCursor* cursor, BlockList* position, _Container_base0* owner)
	{
		*(BlockList**)cursor = position;
		return cursor;
	}

	internal static unsafe BlockList* Dereference(BlockCursor* cursor)
	{
		return *(BlockList**)cursor;
	}

	/// <summary>
	/// Empty body: the two cursors are not checked against each other.
	/// </summary>
	internal static unsafe void CheckCompatible(BlockCursor* cursor, BlockCursor* other)
	{
	}

	/// <summary>
	/// Empty body: no per-element work is done for EDGE pointer slots.
	/// </summary>
	internal static unsafe void DestroyRange(BlockList* list, EDGE** first, EDGE** last)
	{
	}

	/// <summary>
	/// Uses the same direct delete as the BlockList overload; allocator and count are ignored.
	/// </summary>
	internal static unsafe void Deallocate(BlankIteratorRecord* allocator, EDGE** pointer, uint count)
	{
		delete(pointer);
	}
}
