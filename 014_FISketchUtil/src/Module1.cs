/*
 * Provides unmanaged helpers that work on the raw memory of native geometry and standard-library
 * objects: bit copies of three-double vectors, positions and six-double boxes, reference-counted
 * copies of exception and locale data, body release, and growable arrays of points, doubles and
 * body pointers. Each array is read as three 32-bit words: start of storage, end of used elements
 * and end of capacity. Counts, indexes and growth all come from those words and the element size,
 * which is 24, 8 or 4 bytes. Appending reserves space when the used end equals the capacity end,
 * copies into the slot at the used end, then advances it. Clearing frees the block and zeroes all
 * three words.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.Components.FISketchUtil;

internal partial class Module1 {
	/// <summary>
	/// Delegates the copy to __ExceptionPtrCopy and returns target so that assignments can chain.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* target, std._Exception_ptr* _Rhs) {
		__ExceptionPtrCopy(target, _Rhs);
		return target;
	}

	/// <summary>
	/// Placement allocation: returns the caller's place as given and allocates nothing, so size is
	/// never consulted.
	/// </summary>
	internal unsafe static void* @new(uint size, void* place) {
		return place;
	}

	/// <summary>
	/// Placement release that does nothing; the construct helpers below call it from their finally
	/// blocks when a copy did not complete.
	/// </summary>
	internal unsafe static void delete(void* memory, void* place) {
	}

	/// <summary>
	/// Copies the first 32-bit word of a non-null parent into the iterator; with a null parent the
	/// iterator keeps its current contents.
	/// </summary>
	internal unsafe static void AdoptContainer(std._Iterator_base12* iterator, std._Container_base12* _Parent) {
		if (_Parent != null) {
			*(int*)iterator = *(int*)_Parent;
		}
	}

	/// <summary>
	/// Returns target as it is; no field of source is read.
	/// </summary>
	[SpecialName]
	internal unsafe static std.locale_impl* AssignLocaleImpl(std.locale_impl* target, std.locale_impl* source) {
		return target;
	}

	/// <summary>
	/// Teardown goes through the shared exception routine via the base pointer.
	/// </summary>
	internal unsafe static void DestroyRuntimeError(std.runtime_error* error) {
		DestroyException((std.exception*)error);
	}

	/// <summary>
	/// Moves the 8 bytes as a long, so the exact bit pattern is kept, including NaN payloads and
	/// negative zero.
	/// </summary>
	internal unsafe static void CopyDouble(double* to, double* from) {
		*(long*)to = *(long*)from;
	}

	/// <summary>
	/// Writes nothing; the vector keeps whatever its memory already held.
	/// </summary>
	internal unsafe static ASM.vector* InitVector(ASM.vector* vector) {
		return vector;
	}

	/// <summary>
	/// Copies three 8-byte words, which are the x, y and z doubles that VectorX, VectorY and
	/// VectorZ address, as raw bits.
	/// </summary>
	[SpecialName]
	internal unsafe static ASM.vector* CopyVector(ASM.vector* target, ASM.vector* v) {
		long* to = (long*)target;
		long* from = (long*)v;
		to[0] = from[0];
		to[1] = from[1];
		to[2] = from[2];
		return target;
	}

	/// <summary>
	/// The coordinates lie consecutively as doubles: x at byte offset 0, y at 8 and z at 16,
	/// matching the word copy in CopyVector.
	/// </summary>
	internal unsafe static double* VectorX(ASM.vector* vector) {
		return (double*)vector;
	}

	internal unsafe static double* VectorY(ASM.vector* vector) {
		return (double*)vector + 1;
	}

	internal unsafe static double* VectorZ(ASM.vector* vector) {
		return (double*)vector + 2;
	}

	/// <summary>
	/// Like InitVector, returns the position without writing to it.
	/// </summary>
	internal unsafe static ASM.position* InitPosition(ASM.position* position) {
		return position;
	}

	/// <summary>
	/// Same three-word bit copy as CopyVector, applied to a position.
	/// </summary>
	[SpecialName]
	internal unsafe static ASM.position* CopyPosition(ASM.position* target, ASM.position* p) {
		long* to = (long*)target;
		long* from = (long*)p;
		to[0] = from[0];
		to[1] = from[1];
		to[2] = from[2];
		return target;
	}

	/// <summary>
	/// Positions use the same x, y, z double layout as vectors, so these accessors return double
	/// offsets 0, 1 and 2.
	/// </summary>
	internal unsafe static double* PositionX(ASM.position* position) {
		return (double*)position;
	}

	internal unsafe static double* PositionY(ASM.position* position) {
		return (double*)position + 1;
	}

	internal unsafe static double* PositionZ(ASM.position* position) {
		return (double*)position + 2;
	}

	/// <summary>
	/// Returns the pointer without initializing its contents.
	/// </summary>
	internal unsafe static ASM.unit_vector* InitUnitVector(ASM.unit_vector* vector) {
		return vector;
	}

	/// <summary>
	/// Copies two 32-bit words. The second is treated as a reference to shared error information:
	/// when it is non-zero, AddErrorReference is called so that the copy and the original each hold
	/// a reference.
	/// </summary>
	[SpecialName]
	internal unsafe static acis_exception* CopyAcisException(acis_exception* target, acis_exception* old) {
		int* to = (int*)target;
		int* from = (int*)old;
		to[0] = from[0];
		int errorInfo = from[1];
		to[1] = errorInfo;
		if (errorInfo != 0) {
			AddErrorReference(errorInfo);
		}
		return target;
	}

	/// <summary>
	/// Deletes the body whose handle is stored in the slot, then zeroes the slot, so a second call
	/// finds 0 and does nothing.
	/// </summary>
	internal unsafe static void ReleaseBody(BODY** pBody) {
		uint handle = (uint)(*(int*)pBody);
		if (handle != 0u) {
			DeleteBody(handle);
			*(int*)pBody = 0;
		}
	}

	/// <summary>
	/// Copies the implementation word from _Right and passes it to LocaleAddReference so both
	/// locales share it; the call is made whatever the word's value.
	/// </summary>
	[SpecialName]
	internal unsafe static std.locale* CopyLocale(std.locale* target, std.locale* _Right) {
		int impl = *(int*)_Right;
		*(int*)target = impl;
		LocaleAddReference(impl);
		return target;
	}

	/// <summary>
	/// Like DestroyRuntimeError, tears down through the exception base.
	/// </summary>
	internal unsafe static void DestroySystemError(std.system_error* error) {
		DestroyException((std.exception*)error);
	}

	internal unsafe static void DestroyIosFailure(std.ios_base.failure* failure) {
		DestroyException((std.exception*)failure);
	}

	/// <summary>
	/// Copies six doubles; BoxesOverlap reads them as three pairs, one pair per axis.
	/// </summary>
	[SpecialName]
	internal unsafe static ASM.box* CopyBox(ASM.box* target, ASM.box* old) {
		double* to = (double*)target;
		double* from = (double*)old;
		to[0] = from[0];
		to[1] = from[1];
		to[2] = from[2];
		to[3] = from[3];
		to[4] = from[4];
		to[5] = from[5];
		return target;
	}

	/// <summary>
	/// Returns true when either pointer is null, so a missing box never rules out overlap. If
	/// either box has its first double greater than its second, it counts as empty and false is
	/// returned; only that first pair gets this test. Otherwise every pair must overlap within tol.
	/// Example: [0,1] against [1.05,2] with tol 0.1 passes, because 1 &gt; 1.05 - 0.1 = 0.95 and 0
	/// &lt; 2 + 0.1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BoxesOverlap(ASM.box* first, ASM.box* second, double tol) {
		if (first != null && second != null) {
			double* a = (double*)first;
			double* o = (double*)second;
			if (!(a[0] > a[1]) && !(o[0] > o[1])) {
				// tol widens each comparison, so intervals that touch or lie slightly apart still
				// count; a negative tol instead demands real overlap of at least its size.
				return a[0] < tol + o[1] && a[1] > o[0] - tol && a[2] < o[3] + tol && a[3] > o[2] - tol && a[4] < o[5] + tol && a[5] > o[4] - tol;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Appends a copy of *_Val to a point array. _Val may point at an element of this same array,
	/// and ReservePoints may move the storage, so the element's index is recorded before reserving
	/// and the source address is rebuilt from the new start.
	/// </summary>
	internal unsafe static void PushBackPoint(std.point_vector* points, AcGePoint3d* _Val) {
		int* fields = (int*)points;
		uint last = (uint)fields[1];
		// True when _Val lies in [start, used end), comparing unsigned addresses.
		bool inside = !((uint)_Val >= last) && !((uint)fields[0] > (uint)_Val);
		if (inside) {
			// Example: start 0x1000 and _Val 0x1030 give 0x30 / 24 = index 2; if reserving moves
			// the storage to 0x2000, the source becomes 0x2000 + 48.
			int index = ((int)_Val - fields[0]) / 24;
			// Space is reserved only when the used end has reached the capacity end; otherwise the
			// next slot is already allocated.
			if ((int)last == fields[2]) {
				ReservePoints(points, 1u);
			}
			AcGePoint3d* source = (AcGePoint3d*)(index * 24 + fields[0]);
			AcGePoint3d* target = (AcGePoint3d*)fields[1];
			bool constructed = false;
			// If the copy throws, the finally block calls the do-nothing placement delete and the
			// used end is not advanced.
			try {
				if (target != null) {
					double* to = (double*)target;
					double* from = (double*)source;
					to[0] = from[0];
					to[1] = from[1];
					to[2] = from[2];
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			// Advancing the used end by one 24-byte element is what adds the new point to the
			// count.
			fields[1] = fields[1] + 24;
		}
		else {
			// Here _Val lies outside the array, so its address stays valid across ReservePoints
			// and is read directly.
			if ((int)last == fields[2]) {
				ReservePoints(points, 1u);
			}
			AcGePoint3d* target = (AcGePoint3d*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					double* to = (double*)target;
					double* from = (double*)_Val;
					to[0] = from[0];
					to[1] = from[1];
					to[2] = from[2];
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 24;
		}
	}

	/// <summary>
	/// Same steps and same handling of a source inside the array as PushBackPoint; the two differ
	/// only in how the slot pointer is typed in the outside case.
	/// </summary>
	internal unsafe static void EmplaceBackPoint(std.point_vector* points, AcGePoint3d* _Val) {
		int* fields = (int*)points;
		uint last = (uint)fields[1];
		bool inside = !((uint)_Val >= last) && !((uint)fields[0] > (uint)_Val);
		if (inside) {
			int index = ((int)_Val - fields[0]) / 24;
			if ((int)last == fields[2]) {
				ReservePoints(points, 1u);
			}
			AcGePoint3d* source = (AcGePoint3d*)(index * 24 + fields[0]);
			AcGePoint3d* target = (AcGePoint3d*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					double* to = (double*)target;
					double* from = (double*)source;
					to[0] = from[0];
					to[1] = from[1];
					to[2] = from[2];
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 24;
		}
		else {
			if ((int)last == fields[2]) {
				ReservePoints(points, 1u);
			}
			void* target = (void*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					double* to = (double*)target;
					double* from = (double*)_Val;
					to[0] = from[0];
					to[1] = from[1];
					to[2] = from[2];
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 24;
		}
	}

	/// <summary>
	/// Returns target without copying anything from source.
	/// </summary>
	[SpecialName]
	internal unsafe static std.locale_id* AssignLocaleId(std.locale_id* target, std.locale_id* source) {
		return target;
	}

	/// <summary>
	/// Reports whether _Ptr lies in [start, used end); an empty or unallocated array, whose two
	/// words are equal, contains nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PointVectorContains(std.point_vector* points, AcGePoint3d* _Ptr) {
		int* fields = (int*)points;
		return !((uint)_Ptr >= (uint)fields[1]) && !((uint)fields[0] > (uint)_Ptr);
	}

	/// <summary>
	/// Does nothing for the given range.
	/// </summary>
	internal unsafe static void OrphanPointRange(std.point_vector* points, AcGePoint3d* _First, AcGePoint3d* _Last) {
	}

	[SpecialName]
	internal unsafe static std.locale_info* AssignLocaleInfo(std.locale_info* target, std.locale_info* source) {
		return target;
	}

	/// <summary>
	/// Capacity in elements is the byte span from start to capacity end divided by the 24-byte
	/// point size: 240 bytes give 10.
	/// </summary>
	internal unsafe static uint PointCapacity(std.point_vector* points) {
		int* fields = (int*)points;
		return (uint)((fields[2] - fields[0]) / 24);
	}

	/// <summary>
	/// Used elements are the byte span from start to used end over 24; an unallocated array with
	/// all words zero gives 0.
	/// </summary>
	internal unsafe static uint PointCount(std.point_vector* points) {
		int* fields = (int*)points;
		return (uint)((fields[1] - fields[0]) / 24);
	}

	/// <summary>
	/// Returns a fixed element limit, the same one used by PointAllocatorMaxSize and
	/// GrowPointCapacity.
	/// </summary>
	internal unsafe static uint PointMaxSize(std.point_vector* points) {
		return 178956970u;
	}

	/// <summary>
	/// Proposes a new capacity: the current one plus half of it, or _Count if that is larger.
	/// Example: capacity 10 gives half 5 and 15, and a request of 20 returns 20. If adding half
	/// would pass the fixed limit, the grown value becomes 0 and _Count is returned. Capacity 1
	/// gives half 0, so it stays 1 unless _Count is larger.
	/// </summary>
	internal unsafe static uint GrowPointCapacity(std.point_vector* points, uint _Count) {
		int* fields = (int*)points;
		uint capacity = (uint)((fields[2] - fields[0]) / 24);
		uint half = capacity >> 1;
		uint grown;
		// The test is written as a subtraction from the limit, so the check itself cannot overflow
		// unsigned arithmetic.
		if (178956970u - half < capacity) {
			grown = 0u;
		}
		else {
			grown = half + capacity;
		}
		uint result = grown;
		if (grown < _Count) {
			result = _Count;
		}
		return result;
	}

	internal unsafe static void DestroyPointRange(std.point_vector* points, AcGePoint3d* _First, AcGePoint3d* _Last) {
	}

	/// <summary>
	/// Frees the block with delete.
	/// </summary>
	internal unsafe static void DeallocatePoints(std.point_allocator* allocator, AcGePoint3d* _Ptr, uint count) {
		delete(_Ptr);
	}

	/// <summary>
	/// Allocates room for _Count points through AllocatePointArray, passing 0 as the second
	/// argument.
	/// </summary>
	internal unsafe static AcGePoint3d* AllocatePoints(std.point_allocator* allocator, uint _Count) {
		return AllocatePointArray(_Count, 0);
	}

	internal unsafe static uint PointAllocatorMaxSize(std.point_allocator* allocator) {
		return 178956970u;
	}

	/// <summary>
	/// Returns its argument as given, like PointAddressOf, PointMove and the other pass-through
	/// helpers below.
	/// </summary>
	internal unsafe static AcGePoint3d* PointForward(AcGePoint3d* _Val) {
		return _Val;
	}

	internal unsafe static AcGePoint3d* PointAddressOf(AcGePoint3d* _Arg) {
		return _Arg;
	}

	/// <summary>
	/// Copies the three doubles of _Src into _Pdest when _Pdest is non-null; a null destination is
	/// skipped but still counts as constructed. If the copy throws, the finally block calls the
	/// placement delete, which does nothing.
	/// </summary>
	internal unsafe static void ConstructPoint(std.point_allocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src) {
		bool constructed = false;
		try {
			if (_Pdest != null) {
				double* to = (double*)_Pdest;
				double* from = (double*)_Src;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Pdest, _Pdest);
			}
		}
	}

	internal unsafe static AcGePoint3d* PointMove(AcGePoint3d* _Val) {
		return _Val;
	}

	/// <summary>
	/// Same copy and finally handling as ConstructPoint.
	/// </summary>
	internal unsafe static void ConstructPointFromMoved(std.point_allocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src) {
		bool constructed = false;
		try {
			if (_Pdest != null) {
				double* to = (double*)_Pdest;
				double* from = (double*)_Src;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Pdest, _Pdest);
			}
		}
	}

	/// <summary>
	/// Same copy as ConstructPoint; place keeps the destination for the placement delete.
	/// </summary>
	internal unsafe static void ConstructPointFromCopy(std.point_allocator* _Alval, AcGePoint3d* _Pdest, AcGePoint3d* _Src) {
		void* place = _Pdest;
		bool constructed = false;
		try {
			if (_Pdest != null) {
				double* to = (double*)_Pdest;
				double* from = (double*)_Src;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Pdest, place);
			}
		}
	}

	/// <summary>
	/// The allocator passed on sits 12 bytes into the array, right after its three 4-byte words.
	/// </summary>
	internal unsafe static AcGePoint3d* CopyPointsToStorage(std.point_vector* points, AcGePoint3d* _First, AcGePoint3d* _Last, AcGePoint3d* _Ptr) {
		std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
		return UninitializedCopyPoints(_First, _Last, _Ptr, (std.point_allocator*)((byte*)points + 12), 0, category);
	}

	/// <summary>
	/// Does nothing for the given range.
	/// </summary>
	internal unsafe static void DestroyPoints(AcGePoint3d* _First, AcGePoint3d* _Last, std.point_allocator* _Al) {
	}

	/// <summary>
	/// Same guarded three-double copy as ConstructPoint.
	/// </summary>
	internal unsafe static void AllocatorConstructPoint(std.point_allocator* allocator, AcGePoint3d* _Ptr, AcGePoint3d* _Val) {
		void* place = _Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				double* to = (double*)_Ptr;
				double* from = (double*)_Val;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Ptr, place);
			}
		}
	}

	/// <summary>
	/// Same guarded three-double copy as ConstructPoint.
	/// </summary>
	internal unsafe static void AllocatorConstructPointMoved(std.point_allocator* allocator, AcGePoint3d* _Ptr, AcGePoint3d* _Val) {
		bool constructed = false;
		try {
			if (_Ptr != null) {
				double* to = (double*)_Ptr;
				double* from = (double*)_Val;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Ptr, _Ptr);
			}
		}
	}

	internal unsafe static AcGePoint3d* PointForwardArgument(AcGePoint3d* _Arg) {
		return _Arg;
	}

	/// <summary>
	/// Same guarded three-double copy as ConstructPoint.
	/// </summary>
	internal unsafe static void AllocatorConstructPointCopy(std.point_allocator* allocator, AcGePoint3d* _Ptr, AcGePoint3d* _Val) {
		bool constructed = false;
		try {
			if (_Ptr != null) {
				double* to = (double*)_Ptr;
				double* from = (double*)_Val;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Ptr, _Ptr);
			}
		}
	}

	internal unsafe static AcGePoint3d* PointMoveArgument(AcGePoint3d* _Arg) {
		return _Arg;
	}

	/// <summary>
	/// Forwards to UninitializedCopyPoints with the given allocator, where CopyPointsToStorage uses
	/// the array's own.
	/// </summary>
	internal unsafe static AcGePoint3d* UninitializedCopyPointRange(AcGePoint3d* _First, AcGePoint3d* _Last, AcGePoint3d* _Dest, std.point_allocator* _Al) {
		std._Nonscalar_ptr_iterator_tag category = default(std._Nonscalar_ptr_iterator_tag);
		return UninitializedCopyPoints(_First, _Last, _Dest, _Al, 0, category);
	}

	/// <summary>
	/// Returns the default category tag without reading either pointer.
	/// </summary>
	internal unsafe static std._Nonscalar_ptr_iterator_tag PointCopyCategory(AcGePoint3d* source, AcGePoint3d* sourceLast) {
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal unsafe static void DestroyPoints(AcGePoint3d* _First, AcGePoint3d* _Last, std.point_allocator* _Al, std._Nonscalar_ptr_iterator_tag category) {
	}

	/// <summary>
	/// Same guarded copy as ConstructPoint, without an allocator argument.
	/// </summary>
	internal unsafe static void ConstructPointAt(AcGePoint3d* _Ptr, AcGePoint3d* _Val) {
		void* place = _Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				double* to = (double*)_Ptr;
				double* from = (double*)_Val;
				to[0] = from[0];
				to[1] = from[1];
				to[2] = from[2];
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(_Ptr, place);
			}
		}
	}

	/// <summary>
	/// Returns null whatever point is passed.
	/// </summary>
	internal unsafe static AcGePoint3d* NoPoint(AcGePoint3d* point) {
		return null;
	}

	internal unsafe static void DestroyPointAt(std.point_allocator* _Alval, AcGePoint3d* _Pdest) {
	}

	internal unsafe static void AllocatorDestroyPoint(std.point_allocator* allocator, AcGePoint3d* _Ptr) {
	}

	internal unsafe static void DestroyPoint(AcGePoint3d* _Ptr) {
	}

	/// <summary>
	/// Wraps Math.Abs, so -0.0 becomes 0.0 and NaN stays NaN.
	/// </summary>
	internal static double abs(double _X) {
		return Math.Abs(_X);
	}

	/// <summary>
	/// Does nothing with the iterator or the container.
	/// </summary>
	internal unsafe static void AdoptIteratorContainer(std._Iterator_base0* iterator, void* container) {
	}

	/// <summary>
	/// Copies six doubles from source to target, the same size as CopyBox.
	/// </summary>
	[SpecialName]
	internal unsafe static BBox* AssignBBox(BBox* target, BBox* source) {
		double* to = (double*)target;
		double* from = (double*)source;
		to[0] = from[0];
		to[1] = from[1];
		to[2] = from[2];
		to[3] = from[3];
		to[4] = from[4];
		to[5] = from[5];
		return target;
	}

	/// <summary>
	/// Reads three fields at byte offsets 0, 8 and 16 (64-bit, 32-bit and 64-bit) and rebuilds
	/// target through InitTimeValue instead of copying bytes.
	/// </summary>
	[SpecialName]
	internal unsafe static abs_time* CopyAbsTime(abs_time* target, abs_time* old) {
		InitTimeValue((time_val*)target, *(long*)old, *(int*)((byte*)old + 8), *(long*)((byte*)old + 16));
		return target;
	}

	/// <summary>
	/// Same field-by-field rebuild as CopyAbsTime.
	/// </summary>
	[SpecialName]
	internal unsafe static delta_time* CopyDeltaTime(delta_time* target, delta_time* old) {
		InitTimeValue((time_val*)target, *(long*)old, *(int*)((byte*)old + 8), *(long*)((byte*)old + 16));
		return target;
	}

	/// <summary>
	/// Stores v in the version's first 32-bit word.
	/// </summary>
	internal unsafe static entity_version* InitEntityVersion(entity_version* version, int v) {
		*(int*)version = v;
		return version;
	}

	[SpecialName]
	internal unsafe static entity_version* CopyEntityVersion(entity_version* version, entity_version* other) {
		*(int*)version = *(int*)other;
		return version;
	}

	/// <summary>
	/// Three-word bit copy, as in CopyVector.
	/// </summary>
	[SpecialName]
	internal unsafe static ASM.unit_vector* CopyUnitVector(ASM.unit_vector* target, ASM.unit_vector* source) {
		long* to = (long*)target;
		long* from = (long*)source;
		to[0] = from[0];
		to[1] = from[1];
		to[2] = from[2];
		return target;
	}

	/// <summary>
	/// Writes position.x, y and z into consecutive doubles of result and returns result so the call
	/// can be chained.
	/// </summary>
	internal unsafe static AcGePoint3d* ToAcGePoint3d(AcGePoint3d* result, Autodesk.Catalyst.Components.Core.Math.Point3d position) {
		double* coordinates = (double*)result;
		coordinates[0] = position.x;
		coordinates[1] = position.y;
		coordinates[2] = position.z;
		return result;
	}

	internal unsafe static AcGeVector3d* ToAcGeVector3d(AcGeVector3d* result, Autodesk.Catalyst.Components.Core.Math.Vector3d vector) {
		double* coordinates = (double*)result;
		coordinates[0] = vector.x;
		coordinates[1] = vector.y;
		coordinates[2] = vector.z;
		return result;
	}

	/// <summary>
	/// Runs DestroyProfileBuilder, then frees the memory only when bit 0 of flags is set, so flags
	/// 0 tears down an object whose storage is held elsewhere. The pointer is returned either way.
	/// </summary>
	internal unsafe static void* DeleteProfileBuilder(Autodesk.Catalyst.Freeway.Components.FISketchUtil.ProfileBuilder* builder, uint flags) {
		DestroyProfileBuilder(builder);
		if ((flags & 1u) != 0u) {
			delete(builder);
		}
		return builder;
	}

	/// <summary>
	/// Same flag rule as DeleteProfileBuilder, applied to the curve.
	/// </summary>
	internal unsafe static void* DeleteNurbCurve(AcGeNurbCurve3d* curve, uint flags) {
		DestroyNurbCurve(curve);
		if ((flags & 1u) != 0u) {
			delete(curve);
		}
		return curve;
	}

	/// <summary>
	/// Copies *v into the first word, which GetThreadInt reads back.
	/// </summary>
	internal unsafe static asmMT.thread_int* InitThreadInt(asmMT.thread_int* value, int* v) {
		*(int*)value = *v;
		return value;
	}

	internal unsafe static int GetThreadInt(asmMT.thread_int* value) {
		return *(int*)value;
	}

	/// <summary>
	/// If storage exists, orphans iterators and frees the block. The three words are then zeroed in
	/// every case, so a repeated call only zeroes them again.
	/// </summary>
	internal unsafe static void ClearBodies(std.body_vector* bodies) {
		int* fields = (int*)bodies;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)bodies);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	/// <summary>
	/// Body slots are 4-byte pointers, so the byte span is shifted right by 2: 12 bytes give 3
	/// bodies.
	/// </summary>
	internal unsafe static uint BodyCount(std.body_vector* bodies) {
		int* fields = (int*)bodies;
		return (uint)(fields[1] - fields[0] >> 2);
	}

	/// <summary>
	/// Empty when start equals used end, which includes the never-allocated all-zero state.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BodiesEmpty(std.body_vector* bodies) {
		int* fields = (int*)bodies;
		return fields[0] == fields[1];
	}

	/// <summary>
	/// Indexes from the start word in 4-byte slots with no comparison against BodyCount, so callers
	/// must keep _Pos below the count.
	/// </summary>
	internal unsafe static BODY** BodyAt(std.body_vector* bodies, uint _Pos) {
		return (BODY**)((int)(_Pos * 4u) + *(int*)bodies);
	}

	/// <summary>
	/// Sets all three words to zero, the same empty state the Clear and Tidy helpers restore.
	/// </summary>
	internal unsafe static std.double_vector* InitDoubles(std.double_vector* values) {
		int* fields = (int*)values;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return values;
	}

	/// <summary>
	/// Same append logic as PushBackPoint for 8-byte doubles. An index into the array's own storage
	/// is recorded before ReserveDoubles can move it: for example, start 0x1000 and _Val 0x1018
	/// give index 3.
	/// </summary>
	internal unsafe static void PushBackDouble(std.double_vector* values, double* _Val) {
		int* fields = (int*)values;
		uint last = (uint)fields[1];
		bool inside = !((uint)_Val >= last) && !((uint)fields[0] > (uint)_Val);
		if (inside) {
			int index = (int)_Val - fields[0] >> 3;
			if ((int)last == fields[2]) {
				ReserveDoubles(values, 1u);
			}
			double* source = (double*)(index * 8 + fields[0]);
			double* target = (double*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					*target = *source;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 8;
		}
		else {
			if ((int)last == fields[2]) {
				ReserveDoubles(values, 1u);
			}
			double* target = (double*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					*target = *_Val;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 8;
		}
	}

	/// <summary>
	/// Same release-and-zero steps as ClearBodies.
	/// </summary>
	internal unsafe static void ClearDoubles(std.double_vector* values) {
		int* fields = (int*)values;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)values);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	/// <summary>
	/// The byte span over 8, done as a shift by 3: 32 bytes give 4 doubles.
	/// </summary>
	internal unsafe static uint DoubleCount(std.double_vector* values) {
		int* fields = (int*)values;
		return (uint)(fields[1] - fields[0] >> 3);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DoublesEmpty(std.double_vector* values) {
		int* fields = (int*)values;
		return fields[0] == fields[1];
	}

	/// <summary>
	/// No bounds check is made; _Pos must be below DoubleCount.
	/// </summary>
	internal unsafe static double* DoubleAt(std.double_vector* values, uint _Pos) {
		return (double*)((int)(_Pos * 8u) + *(int*)values);
	}

	/// <summary>
	/// Identical to PushBackDouble apart from the untyped slot pointer in the outside case.
	/// </summary>
	internal unsafe static void EmplaceBackDouble(std.double_vector* values, double* _Val) {
		int* fields = (int*)values;
		uint last = (uint)fields[1];
		bool inside = !((uint)_Val >= last) && !((uint)fields[0] > (uint)_Val);
		if (inside) {
			int index = (int)_Val - fields[0] >> 3;
			if ((int)last == fields[2]) {
				ReserveDoubles(values, 1u);
			}
			double* source = (double*)(index * 8 + fields[0]);
			double* target = (double*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					*target = *source;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 8;
		}
		else {
			if ((int)last == fields[2]) {
				ReserveDoubles(values, 1u);
			}
			void* target = (void*)fields[1];
			bool constructed = false;
			try {
				if (target != null) {
					*(double*)target = *_Val;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(target, target);
				}
			}
			fields[1] = fields[1] + 8;
		}
	}

	/// <summary>
	/// Starts the point array empty, with all three words zero.
	/// </summary>
	internal unsafe static std.point_vector* InitPoints(std.point_vector* points) {
		int* fields = (int*)points;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return points;
	}

	/// <summary>
	/// Same release-and-zero steps as ClearBodies, for points.
	/// </summary>
	internal unsafe static void ClearPoints(std.point_vector* points) {
		int* fields = (int*)points;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)points);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	/// <summary>
	/// The element address is start plus 24 bytes per index; _Pos is not checked against
	/// PointCount.
	/// </summary>
	internal unsafe static AcGePoint3d* PointAt(std.point_vector* points, uint _Pos) {
		return (AcGePoint3d*)((int)(_Pos * 24u) + *(int*)points);
	}

	/// <summary>
	/// Returns target without reading source.
	/// </summary>
	[SpecialName]
	internal unsafe static std.locale_conv* AssignLocaleConv(std.locale_conv* target, std.locale_conv* source) {
		return target;
	}

	/// <summary>
	/// Iterators hold a bare address: BodiesBegin copies the start word and BodiesEnd the used end.
	/// </summary>
	internal unsafe static std.body_iterator* BodiesBegin(std.body_vector* bodies, std.body_iterator* iterator) {
		*(int*)iterator = ((int*)bodies)[0];
		return iterator;
	}

	internal unsafe static std.body_iterator* BodiesEnd(std.body_vector* bodies, std.body_iterator* iterator) {
		*(int*)iterator = ((int*)bodies)[1];
		return iterator;
	}

	/// <summary>
	/// Same steps as ClearBodies.
	/// </summary>
	internal unsafe static void TidyBodies(std.body_vector* bodies) {
		int* fields = (int*)bodies;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)bodies);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	internal unsafe static void ReleaseIterator(std.iterator_base* iterator) {
	}

	/// <summary>
	/// Capacity in doubles is the 8-byte span from start to capacity end.
	/// </summary>
	internal unsafe static uint DoubleCapacity(std.double_vector* values) {
		int* fields = (int*)values;
		return (uint)(fields[2] - fields[0] >> 3);
	}

	/// <summary>
	/// Begin and end copy the start and used-end words, as for bodies.
	/// </summary>
	internal unsafe static std.double_iterator* DoublesBegin(std.double_vector* values, std.double_iterator* iterator) {
		*(int*)iterator = ((int*)values)[0];
		return iterator;
	}

	internal unsafe static std.double_iterator* DoublesEnd(std.double_vector* values, std.double_iterator* iterator) {
		*(int*)iterator = ((int*)values)[1];
		return iterator;
	}

	/// <summary>
	/// Fixed limit, the same one used by DoubleAllocatorMaxSize and GrowDoubleCapacity.
	/// </summary>
	internal unsafe static uint DoubleMaxSize(std.double_vector* values) {
		return 536870911u;
	}

	internal unsafe static void OrphanDoubleRange(std.double_vector* values, double* _First, double* _Last) {
	}

	/// <summary>
	/// Same half-open address test as PointVectorContains.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DoubleVectorContains(std.double_vector* values, double* _Ptr) {
		int* fields = (int*)values;
		return !((uint)_Ptr >= (uint)fields[1]) && !((uint)fields[0] > (uint)_Ptr);
	}

	/// <summary>
	/// Same steps as ClearDoubles.
	/// </summary>
	internal unsafe static void TidyDoubles(std.double_vector* values) {
		int* fields = (int*)values;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)values);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	internal unsafe static void DestroyDoubleRange(std.double_vector* values, double* _First, double* _Last) {
	}

	/// <summary>
	/// Zeroes the three words of the storage.
	/// </summary>
	internal unsafe static std.double_vector_storage* InitDoubleStorage(std.double_vector_storage* storage, std.double_allocator* _Al) {
		int* fields = (int*)storage;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return storage;
	}

	internal unsafe static void DestroyDoubleStorage(std.double_vector_storage* storage) {
	}

	internal unsafe static std.double_allocator* InitDoubleAllocator(std.double_allocator* allocator) {
		return allocator;
	}

	/// <summary>
	/// Returns allocator without reading source.
	/// </summary>
	[SpecialName]
	internal unsafe static std.double_allocator* CopyDoubleAllocator(std.double_allocator* allocator, std.double_allocator* source) {
		return allocator;
	}

	/// <summary>
	/// Frees the block with delete, like DeallocatePoints.
	/// </summary>
	internal unsafe static void DeallocateDoubles(std.double_allocator* allocator, double* _Ptr, uint count) {
		delete(_Ptr);
	}

	/// <summary>
	/// Allocates room for _Count doubles through AllocateDoubleArray.
	/// </summary>
	internal unsafe static double* AllocateDoubles(std.double_allocator* allocator, uint _Count) {
		return AllocateDoubleArray(_Count, 0);
	}

	internal unsafe static std.point_iterator* PointsBegin(std.point_vector* points, std.point_iterator* iterator) {
		*(int*)iterator = ((int*)points)[0];
		return iterator;
	}

	internal unsafe static std.point_iterator* PointsEnd(std.point_vector* points, std.point_iterator* iterator) {
		*(int*)iterator = ((int*)points)[1];
		return iterator;
	}

	/// <summary>
	/// Same steps as ClearPoints.
	/// </summary>
	internal unsafe static void TidyPoints(std.point_vector* points) {
		int* fields = (int*)points;
		if (fields[0] != 0) {
			OrphanAll((std._Container_base0*)points);
			delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	/// <summary>
	/// Zeroes the three words, like InitDoubleStorage.
	/// </summary>
	internal unsafe static std.point_vector_storage* InitPointStorage(std.point_vector_storage* storage, std.point_allocator* _Al) {
		int* fields = (int*)storage;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return storage;
	}

	internal unsafe static void DestroyPointStorage(std.point_vector_storage* storage) {
	}

	internal unsafe static std.point_allocator* InitPointAllocator(std.point_allocator* allocator) {
		return allocator;
	}

	[SpecialName]
	internal unsafe static std.point_allocator* CopyPointAllocator(std.point_allocator* allocator, std.point_allocator* source) {
		return allocator;
	}

	/// <summary>
	/// Reinterprets the iterator's stored 32-bit address as a double pointer.
	/// </summary>
	internal unsafe static double* DoubleIteratorPointer(std.double_iterator* iterator) {
		return (double*)(*(int*)iterator);
	}

	internal unsafe static void DestroyBodyRange(std.body_vector* bodies, BODY** _First, BODY** _Last) {
	}

	/// <summary>
	/// Frees only the block of body pointers; the bodies themselves are deleted one by one through
	/// ReleaseBody.
	/// </summary>
	internal unsafe static void DeallocateBodies(std.body_allocator* allocator, BODY** _Ptr, uint count) {
		delete(_Ptr);
	}

	/// <summary>
	/// Same growth rule as GrowPointCapacity for doubles: capacity 8 becomes 12 unless _Count is
	/// larger.
	/// </summary>
	internal unsafe static uint GrowDoubleCapacity(std.double_vector* values, uint _Count) {
		int* fields = (int*)values;
		uint capacity = (uint)(fields[2] - fields[0] >> 3);
		uint half = capacity >> 1;
		uint grown;
		if (536870911u - half < capacity) {
			grown = 0u;
		}
		else {
			grown = half + capacity;
		}
		uint result = grown;
		if (grown < _Count) {
			result = _Count;
		}
		return result;
	}

	internal unsafe static uint DoubleAllocatorMaxSize(std.double_allocator* allocator) {
		return 536870911u;
	}

	/// <summary>
	/// Stores _Parg as the iterator's address; _Pvector is not stored.
	/// </summary>
	internal unsafe static std.body_iterator* InitBodyIterator(std.body_iterator* iterator, BODY** _Parg, std._Container_base0* _Pvector) {
		*(int*)iterator = (int)_Parg;
		return iterator;
	}

	/// <summary>
	/// Compares the two stored addresses, so iterators differ exactly when they point to different
	/// elements.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorsDiffer(std.const_iterator* iterator, std.const_iterator* _Right) {
		return *(int*)iterator != *(int*)_Right;
	}

	/// <summary>
	/// Same as InitBodyIterator, for doubles.
	/// </summary>
	internal unsafe static std.double_iterator* InitDoubleIterator(std.double_iterator* iterator, double* _Parg, std._Container_base0* _Pvector) {
		*(int*)iterator = (int)_Parg;
		return iterator;
	}
}
