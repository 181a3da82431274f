/*
 * Provides pointer-level helpers over raw native memory: 3D vector and position arithmetic on
 * three consecutive doubles, axis-aligned boxes stored as six doubles (xmin, xmax, ymin, ymax,
 * zmin, zmax), and growable arrays whose header is three 32-bit addresses (first, last, end of
 * storage). The array append routines share one sequence: note whether the value lies inside the
 * array, grow through a Reserve call when full, rebuild the value's address from its saved index,
 * then copy it into the end slot. Box helpers treat a box whose x minimum exceeds its x maximum as
 * empty; ResetBox produces that state, and UnionBoxes, ExpandBox and BoxVolume test for it first.
 * Other members copy or release native handles, strings, list and tree iterators, and a
 * GCHandle-backed tag.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Freeway.Components.FITag;

internal partial class Module1
{
	/// <summary>
	/// Copies the exception pointer held in right into b through __ExceptionPtrCopy and returns b
	/// so the call can be chained.
	/// </summary>
	internal static unsafe std._Exception_ptr* CopyExceptionPtr(std._Exception_ptr* b, std._Exception_ptr* right)
	{
		__ExceptionPtrCopy(b, right);
		return b;
	}

	/// <summary>
	/// No memory is obtained: the caller-supplied address is returned unchanged and size is
	/// ignored.
	/// </summary>
	internal static unsafe void* AllocatePlacement(uint size, void* where)
	{
		return where;
	}

	/// <summary>
	/// Nothing is freed, matching AllocatePlacement, which obtains no memory.
	/// </summary>
	internal static unsafe void ReleasePlacement(void* b, void* d)
	{
	}

	internal static unsafe char* wmemmove(char* s1, char* s2, uint count)
	{
		// count is in characters; shifting left by one turns it into bytes for two-byte chars,
		// e.g. 5 chars become 10 bytes.
		return (char*)memmove(s1, s2, count << 1);
	}

	internal static unsafe char* MoveChars(char* first1, char* first2, uint count)
	{
		// Uses the same character-to-byte conversion as wmemmove.
		return (char*)memmove(first1, first2, count << 1);
	}

	internal static unsafe void CopyWideChar(char* left, char* right)
	{
		*left = *right;
	}

	internal static unsafe void ReleaseIterator(std._Iterator_base0* b, void* d)
	{
	}

	internal static unsafe void BindIteratorToContainer(std._Iterator_base12* b, std._Container_base12* parent)
	{
		// Copies the container's first 32-bit word into the iterator's first word; with a null
		// parent the iterator is left untouched.
		if (parent != null)
		{
			*(int*)b = *(int*)parent;
		}
	}

	internal static unsafe std.EmptyAllocator* CopyBp(std.EmptyAllocator* b, std.EmptyAllocator* d)
	{
		return b;
	}

	internal static unsafe void ThrowRuntimeError(std.runtime_error* b)
	{
		// No exception is raised here; the runtime_error is passed as its std.exception base to
		// ResetException.
		ResetException((std.exception*)b);
	}

	internal static unsafe void CopyDouble(double* to, double* from)
	{
		*to = *from;
	}

	internal static unsafe ASM.vector* ZeroVector(ASM.vector* b)
	{
		// Leaves all three components as they are and returns b.
		return b;
	}

	internal static unsafe ASM.vector* SetVector(ASM.vector* b, double x, double y, double z)
	{
		// The vector is read as x, y, z doubles at byte offsets 0, 8 and 16.
		double* c = (double*)b;
		c[0] = x;
		c[1] = y;
		c[2] = z;
		return b;
	}

	internal static unsafe ASM.vector* CopyVector(ASM.vector* b, ASM.vector* v)
	{
		double* c = (double*)b;
		double* s = (double*)v;
		c[0] = s[0];
		c[1] = s[1];
		c[2] = s[2];
		return b;
	}

	internal static unsafe double* VectorX(ASM.vector* b)
	{
		// Returns an address rather than a value so callers can write the component in place; Y
		// and Z follow one and two doubles later.
		return (double*)b;
	}

	internal static unsafe double* VectorY(ASM.vector* b)
	{
		return (double*)b + 1;
	}

	internal static unsafe double* VectorZ(ASM.vector* b)
	{
		return (double*)b + 2;
	}

	internal static unsafe ASM.vector* AddVector(ASM.vector* b, ASM.vector* v)
	{
		double* c = (double*)b;
		double* s = (double*)v;
		// Adds v into b in place, e.g. b (1,2,3) plus v (4,5,6) leaves b as (5,7,9).
		c[0] = s[0] + c[0];
		c[1] = s[1] + c[1];
		c[2] = s[2] + c[2];
		return b;
	}

	internal static unsafe double DotProduct(ASM.vector* v1, ASM.vector* v2)
	{
		double* a = (double*)v1;
		double* c = (double*)v2;
		// For (1,2,3) and (4,5,6) this gives 4 + 10 + 18 = 32.
		return a[0] * c[0] + a[1] * c[1] + a[2] * c[2];
	}

	internal static unsafe ASM.vector* ScaleVector(ASM.vector* b, ASM.vector* v, double d)
	{
		double* c = (double*)b;
		double* s = (double*)v;
		// Each source component is read before the matching target component is written, so b and
		// v may be the same vector.
		c[0] = s[0] * d;
		c[1] = s[1] * d;
		c[2] = s[2] * d;
		return b;
	}

	internal static unsafe double VectorLength(ASM.vector* b)
	{
		double* c = (double*)b;
		// Euclidean length, e.g. (3,4,0) gives 5.
		return Math.Sqrt(c[0] * c[0] + c[1] * c[1] + c[2] * c[2]);
	}

	internal static unsafe ASM.position* ZeroPosition(ASM.position* b)
	{
		return b;
	}

	internal static unsafe ASM.position* SetPosition(ASM.position* b, double xi, double yi, double zi)
	{
		// Uses the same x, y, z double layout as the vector helpers.
		double* c = (double*)b;
		c[0] = xi;
		c[1] = yi;
		c[2] = zi;
		return b;
	}

	internal static unsafe ASM.position* CopyPosition(ASM.position* b, ASM.position* p)
	{
		double* c = (double*)b;
		double* s = (double*)p;
		c[0] = s[0];
		c[1] = s[1];
		c[2] = s[2];
		return b;
	}

	internal static unsafe double* PositionX(ASM.position* b)
	{
		return (double*)b;
	}

	internal static unsafe double* PositionY(ASM.position* b)
	{
		return (double*)b + 1;
	}

	internal static unsafe double* PositionZ(ASM.position* b)
	{
		return (double*)b + 2;
	}

	internal static unsafe ASM.unit_vector* ZeroUnitVector(ASM.unit_vector* b)
	{
		return b;
	}

	internal static unsafe BoundingBox* ResetBox(BoundingBox* b)
	{
		double* c = (double*)b;
		// Min 1 and max 0 on every axis mark the box as empty; other box helpers detect this
		// through c[0] > c[1].
		c[0] = 1d;
		c[1] = 0d;
		c[2] = 1d;
		c[3] = 0d;
		c[4] = 1d;
		c[5] = 0d;
		return b;
	}

	internal static unsafe BoundingBox* SetBoxFromCorners(BoundingBox* b, double* x1, double* y1, double* z1, double* x2, double* y2, double* z2)
	{
		double* c = (double*)b;
		// Each axis pair is ordered so the even slot holds the smaller value, e.g. x1 = 5, x2 = 2
		// gives xmin 2 and xmax 5; equal values take the else branch with the same result.
		if (*x1 < *x2)
		{
			c[0] = *x1;
			c[1] = *x2;
		}
		else
		{
			c[0] = *x2;
			c[1] = *x1;
		}
		if (*y1 < *y2)
		{
			c[2] = *y1;
			c[3] = *y2;
		}
		else
		{
			c[2] = *y2;
			c[3] = *y1;
		}
		if (*z1 < *z2)
		{
			c[4] = *z1;
			c[5] = *z2;
		}
		else
		{
			c[4] = *z2;
			c[5] = *z1;
		}
		return b;
	}

	internal static unsafe BoundingBox* CopyBox(BoundingBox* b, BoundingBox* old)
	{
		double* c = (double*)b;
		double* s = (double*)old;
		// Copies all six bounds in slot order.
		for (int i = 0; i < 6; i++)
		{
			c[i] = s[i];
		}
		return b;
	}

	internal static unsafe ASM.position* BoxMinPoint(BoundingBox* b, ASM.position* d)
	{
		double* c = (double*)b;
		double* p = (double*)d;
		// The minimum corner comes from the even slots 0, 2 and 4.
		p[0] = c[0];
		p[1] = c[2];
		p[2] = c[4];
		return d;
	}

	internal static unsafe ASM.position* BoxMaxPoint(BoundingBox* b, ASM.position* d)
	{
		double* c = (double*)b;
		double* p = (double*)d;
		// The maximum corner comes from the odd slots 1, 3 and 5.
		p[0] = c[1];
		p[1] = c[3];
		p[2] = c[5];
		return d;
	}

	internal static unsafe ASM.position* BoxCenter(BoundingBox* b, ASM.position* d)
	{
		double* c = (double*)b;
		double* p = (double*)d;
		// Each axis midpoint, e.g. x bounds 2 and 6 give 4.
		p[0] = (c[1] + c[0]) * 0.5;
		p[1] = (c[3] + c[2]) * 0.5;
		p[2] = (c[5] + c[4]) * 0.5;
		return d;
	}

	internal static unsafe double BoxVolume(BoundingBox* b)
	{
		double* c = (double*)b;
		// A null pointer or an empty box returns 0.
		if (b != null && !(c[0] > c[1]))
		{
			double dx = c[1] - c[0];
			double dy = c[3] - c[2];
			double dz = c[5] - c[4];
			// Returns dx² + dy² + dz², the squared diagonal length, e.g. extents 1, 2 and 2 give
			// 9.
			return dx * dx + dy * dy + dz * dz;
		}
		return 0d;
	}

	internal static unsafe BoundingBox* UnionBoxes(BoundingBox* b, BoundingBox* b1, BoundingBox* b2)
	{
		double* first = (double*)b1;
		double* second = (double*)b2;
		// If either input is empty the other is copied whole into b, so two empty inputs give an
		// empty result.
		if (b1 != null && first[0] > first[1])
		{
			return CopyBox(b, b2);
		}
		if (b2 != null && second[0] > second[1])
		{
			return CopyBox(b, b1);
		}
		// Addresses are chosen rather than values; on a tie the second box's coordinate is picked,
		// which holds the same value. SetBoxFromCorners then orders each pair again.
		double* highZ = first[5] > second[5] ? first + 5 : second + 5;
		double* highY = first[3] > second[3] ? first + 3 : second + 3;
		double* highX = first[1] > second[1] ? first + 1 : second + 1;
		double* lowZ = first[4] < second[4] ? first + 4 : second + 4;
		double* lowY = first[2] < second[2] ? first + 2 : second + 2;
		double* lowX = first[0] < second[0] ? first : second;
		SetBoxFromCorners(b, lowX, lowY, lowZ, highX, highY, highZ);
		return b;
	}

	internal static unsafe BoundingBox* ExpandBox(BoundingBox* d, BoundingBox* b)
	{
		double* target = (double*)d;
		double* source = (double*)b;
		// An empty source leaves d unchanged.
		if (b != null && source[0] > source[1])
		{
			return d;
		}
		// An empty target is overwritten with the source's six bounds instead of being merged.
		if (d != null && target[0] > target[1])
		{
			for (int i = 0; i < 6; i++)
			{
				target[i] = source[i];
			}
		}
		else
		{
			// Each minimum takes the lower value and each maximum the higher, e.g. d x 0..2 merged
			// with b x 1..5 gives 0..5.
			target[0] = target[0] < source[0] ? target[0] : source[0];
			target[1] = target[1] > source[1] ? target[1] : source[1];
			target[2] = target[2] < source[2] ? target[2] : source[2];
			target[3] = target[3] > source[3] ? target[3] : source[3];
			target[4] = target[4] < source[4] ? target[4] : source[4];
			target[5] = target[5] > source[5] ? target[5] : source[5];
		}
		return d;
	}

	internal static unsafe acis_exception* CopyAcisException(acis_exception* b, acis_exception* old)
	{
		int* target = (int*)b;
		int* source = (int*)old;
		target[0] = source[0];
		// The second word is read as an error_info address and passed to ResetErrorInfo only when
		// it is non-zero.
		int info = source[1];
		target[1] = info;
		if (info != 0)
		{
			ResetErrorInfo((error_info*)info);
		}
		return b;
	}

	internal static unsafe std.locale* CopyLocale(std.locale* b, std.locale* right)
	{
		// The facet address is shared by both locales after the copy, then passed to
		// ReleaseLocaleFacet.
		int facet = *(int*)right;
		*(int*)b = facet;
		ReleaseLocaleFacet((std.locale.facet*)facet);
		return b;
	}

	internal static unsafe void ThrowSystemError(std.system_error* b)
	{
		ResetException((std.exception*)b);
	}

	internal static unsafe void ThrowIoFailure(std.ios_base.failure* b)
	{
		ResetException((std.exception*)b);
	}

	internal static unsafe void DestroyCg(std.TreeContainer* b)
	{
		DestroyTree((TreeNodeAllocator*)b);
	}

	internal static unsafe void DestroyCh(std.SetContainer* b)
	{
		DestroySet((SetNodeAllocator*)b);
	}

	internal static unsafe void* DeleteCurve(AcGeCurve3d* b, uint flags)
	{
		// The curve is always destroyed, but its storage is deleted only when bit 0 of flags is
		// set; b is returned either way.
		DestroyCurve3d(b);
		if ((flags & 1u) != 0u)
		{
			@delete(b);
		}
		return b;
	}

	internal static unsafe StringStorage* AssignString(StringStorage* b, StringStorage* right)
	{
		*(int*)((byte*)b + 20) = 7;
		*(int*)((byte*)b + 16) = 0;
		*(short*)b = 0;
		// Before the copy, b is put into an empty state: 7 in the word at offset 20, length 0 at
		// offset 16, and a zero first character. AssignSubstring then copies from position 0 with
		// the largest possible count.
		AssignSubstring(b, right, 0u, uint.MaxValue);
		return b;
	}

	internal static unsafe void ClearString(StringStorage* b)
	{
		// A value of 8 or more in the word at offset 20 makes the first word be deleted as a block
		// address; the empty state is then written in every case.
		if (8u <= (uint)*(int*)((byte*)b + 20))
		{
			@delete((void*)*(int*)b);
		}
		*(int*)((byte*)b + 20) = 7;
		*(int*)((byte*)b + 16) = 0;
		*(short*)b = 0;
	}

	internal static unsafe uint StringLength(StringStorage* b)
	{
		// The length is the 32-bit word at byte offset 16.
		return (uint)*(int*)((byte*)b + 16);
	}

	internal static unsafe uint DdCount(DdVector* b)
	{
		int* fields = (int*)b;
		// Records are 12 bytes, so a 36-byte span between first and last counts as 3.
		return (uint)((fields[1] - fields[0]) / 12);
	}

	internal static unsafe void AppendDd(DdVector* b, ElementRecord* value)
	{
		int* fields = (int*)b;
		// The index is taken before ReserveDd, which may move storage, so the value's address can
		// be rebuilt afterwards, e.g. first 1000 and value 1024 give index 2, and with first moved
		// to 2000 the value becomes 2024.
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		int index = inside ? ((int)value - fields[0]) / 12 : 0;
		// last equal to end of storage means there is no spare slot.
		if (fields[1] == fields[2])
		{
			ReserveDd(b, 1u);
		}
		if (inside)
		{
			value = (ElementRecord*)(fields[0] + index * 12);
		}
		ElementRecord* slot = (ElementRecord*)fields[1];
		// When the end slot address is null the copy is skipped, yet last still advances by 12.
		if (slot != null)
		{
			CopyElementRecord(slot, value);
		}
		fields[1] += 12;
	}

	internal static unsafe DoubleRangeAllocator* InitDoubleVector(DoubleRangeAllocator* b)
	{
		int* fields = (int*)b;
		// Three zero words give an empty array with no storage.
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return b;
	}

	internal static unsafe void AppendDouble(DoubleRangeAllocator* b, double* value)
	{
		int* fields = (int*)b;
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		// Doubles are 8 bytes, so shifting right by 3 divides the byte offset into an index.
		int index = inside ? ((int)value - fields[0]) >> 3 : 0;
		if (fields[1] == fields[2])
		{
			ReserveDoubles(b, 1u);
		}
		if (inside)
		{
			value = (double*)(fields[0] + index * 8);
		}
		double* slot = (double*)fields[1];
		if (slot != null)
		{
			*slot = *value;
		}
		fields[1] += 8;
	}

	internal static unsafe void ClearDoubleVector(DoubleRangeAllocator* b)
	{
		int* fields = (int*)b;
		// The buffer is released only when first is non-zero; all three words are zeroed
		// afterwards, so a second call finds first zero and frees nothing.
		if (fields[0] != 0)
		{
			ReleaseContainerBase((std._Container_base0*)b);
			@delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	internal static unsafe uint DoubleVectorCount(DoubleRangeAllocator* b)
	{
		int* fields = (int*)b;
		// For example, a 40-byte span holds 5 doubles.
		return (uint)((fields[1] - fields[0]) >> 3);
	}

	internal static unsafe bool DoubleVectorIsEmpty(DoubleRangeAllocator* b)
	{
		int* fields = (int*)b;
		return fields[0] == fields[1];
	}

	internal static unsafe double* DoubleVectorAt(DoubleRangeAllocator* b, uint pos)
	{
		// pos must be below DoubleVectorCount; it is not checked here. For example, pos 3 gives
		// first + 24.
		return (double*)((int)(pos * 8u) + *(int*)b);
	}

	/// <summary>
	/// Follows exactly the same steps as AppendDouble, so the value is placed at the end.
	/// </summary>
	internal static unsafe void InsertDouble(DoubleRangeAllocator* b, double* value)
	{
		int* fields = (int*)b;
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		int index = inside ? ((int)value - fields[0]) >> 3 : 0;
		if (fields[1] == fields[2])
		{
			ReserveDoubles(b, 1u);
		}
		if (inside)
		{
			value = (double*)(fields[0] + index * 8);
		}
		double* slot = (double*)fields[1];
		if (slot != null)
		{
			*slot = *value;
		}
		fields[1] += 8;
	}

	internal static unsafe DynamicArray* InitPositionVector(DynamicArray* b)
	{
		int* fields = (int*)b;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return b;
	}

	internal static unsafe void ClearPositionVector(DynamicArray* b)
	{
		int* fields = (int*)b;
		if (fields[0] != 0)
		{
			ReleaseContainerBase((std._Container_base0*)b);
			@delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	internal static unsafe uint PositionVectorCount(DynamicArray* b)
	{
		int* fields = (int*)b;
		// Positions are 24 bytes (three doubles).
		return (uint)((fields[1] - fields[0]) / 24);
	}

	internal static unsafe void AppendPosition(DynamicArray* b, ASM.position* value)
	{
		int* fields = (int*)b;
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		// Same index-then-rebuild sequence as AppendDd, with 24-byte elements and CopyPosition for
		// the write.
		int index = inside ? ((int)value - fields[0]) / 24 : 0;
		if (fields[1] == fields[2])
		{
			ReservePositions(b, 1u);
		}
		if (inside)
		{
			value = (ASM.position*)(fields[0] + index * 24);
		}
		ASM.position* slot = (ASM.position*)fields[1];
		if (slot != null)
		{
			CopyPosition(slot, value);
		}
		fields[1] += 24;
	}

	internal static unsafe std.TreeIterator* CopyDeIterator(TreeNodeAllocator* b, std.TreeIterator* d)
	{
		*(int*)d = ((int*)b)[1];
		return d;
	}

	internal static unsafe uint DeSize(TreeNodeAllocator* b)
	{
		return (uint)((int*)b)[2];
	}

	internal static unsafe std.EntityListIterator* CopyDgIterator(std.EntityList* b, std.EntityListIterator* d)
	{
		*(int*)d = *(int*)b;
		return d;
	}

	internal static unsafe uint DgSize(std.EntityList* b)
	{
		return (uint)((int*)b)[1];
	}

	internal static unsafe std.TreeValue* DfData(std.TreeIterator* b)
	{
		// The node's value starts 12 bytes past the node address held in the iterator.
		return (std.TreeValue*)(*(int*)b + 12);
	}

	internal static unsafe bool NotEqualAo(std.TreeIteratorPosition* b, std.TreeIteratorPosition* right)
	{
		// Iterators are compared only by the node address in their first word.
		return *(int*)b != *(int*)right;
	}

	internal static unsafe ENTITY** DhData(std.EntityListIterator* b)
	{
		// The list node's entity pointer starts 8 bytes past the node address.
		return (ENTITY**)(*(int*)b + 8);
	}

	internal static unsafe bool NotEqualDj(std.EntityListPosition* b, std.EntityListPosition* right)
	{
		return *(int*)b != *(int*)right;
	}

	internal static unsafe std.IntListIterator* CopyDkIterator(std.IntList* b, std.IntListIterator* d)
	{
		*(int*)d = *(int*)b;
		return d;
	}

	internal static unsafe int* DlData(std.IntListIterator* b)
	{
		// The int value starts 8 bytes past the node address.
		return (int*)(*(int*)b + 8);
	}

	internal static unsafe bool NotEqualDm(std.IntListPosition* b, std.IntListPosition* right)
	{
		return *(int*)b != *(int*)right;
	}

	internal static unsafe SetIterator* CopyDpIterator(SetNodeAllocator* b, SetIterator* d)
	{
		*(int*)d = ((int*)b)[1];
		return d;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe NodeAddress* SetTagTarget(NodeAddress* b, TagIdType t)
	{
		// The first word of b holds a GCHandle's integer value; the handle is rebuilt from it and
		// its target replaced with t.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Target = t;
		return b;
	}

	[SecuritySafeCritical]
	internal static unsafe TagIdType GetTagTarget(NodeAddress* b)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		// The cast throws InvalidCastException if the handle's target is not null and not a
		// TagIdType.
		return (TagIdType)handle.Target;
	}

	internal static unsafe SetNodePointer* DqData(SetIterator* b)
	{
		// The set node's value starts 12 bytes past the node address.
		return (SetNodePointer*)(*(int*)b + 12);
	}

	internal static unsafe SetIterator* FinalizeDq(SetIterator* b)
	{
		// The iterator is passed as a SetCountHolder to DestroySetCountHolder.
		DestroySetCountHolder((SetCountHolder*)b);
		return b;
	}

	internal static unsafe bool NotEqualAm(SetSizeHolder* b, SetSizeHolder* right)
	{
		return *(int*)b != *(int*)right;
	}

	internal static unsafe Point3dRangeAllocator* InitPointVector(Point3dRangeAllocator* b)
	{
		int* fields = (int*)b;
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return b;
	}

	internal static unsafe void AppendPoint(Point3dRangeAllocator* b, AcGePoint3d* value)
	{
		int* fields = (int*)b;
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		int index = inside ? ((int)value - fields[0]) / 24 : 0;
		if (fields[1] == fields[2])
		{
			ReservePoints(b, 1u);
		}
		if (inside)
		{
			value = (AcGePoint3d*)(fields[0] + index * 24);
		}
		// The three coordinates are copied directly as doubles instead of through a helper.
		double* slot = (double*)fields[1];
		if (slot != null)
		{
			double* source = (double*)value;
			slot[0] = source[0];
			slot[1] = source[1];
			slot[2] = source[2];
		}
		fields[1] += 24;
	}

	internal static unsafe void ClearPointVector(Point3dRangeAllocator* b)
	{
		int* fields = (int*)b;
		if (fields[0] != 0)
		{
			ReleaseContainerBase((std._Container_base0*)b);
			@delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}

	internal static unsafe uint PointVectorCount(Point3dRangeAllocator* b)
	{
		int* fields = (int*)b;
		return (uint)((fields[1] - fields[0]) / 24);
	}

	internal static unsafe AcGePoint3d* PointVectorAt(Point3dRangeAllocator* b, uint pos)
	{
		// pos is not checked; pos 2 gives first + 48.
		return (AcGePoint3d*)((int)(pos * 24u) + *(int*)b);
	}

	/// <summary>
	/// Follows exactly the same steps as AppendPoint, so the point is placed at the end.
	/// </summary>
	internal static unsafe void InsertPoint(Point3dRangeAllocator* b, AcGePoint3d* value)
	{
		int* fields = (int*)b;
		bool inside = (uint)value < (uint)fields[1] && (uint)fields[0] <= (uint)value;
		int index = inside ? ((int)value - fields[0]) / 24 : 0;
		if (fields[1] == fields[2])
		{
			ReservePoints(b, 1u);
		}
		if (inside)
		{
			value = (AcGePoint3d*)(fields[0] + index * 24);
		}
		double* slot = (double*)fields[1];
		if (slot != null)
		{
			double* source = (double*)value;
			slot[0] = source[0];
			slot[1] = source[1];
			slot[2] = source[2];
		}
		fields[1] += 24;
	}

	internal static unsafe CurvePointerRangeAllocator* InitDtVector(CurvePointerRangeAllocator* b)
	{
		int* fields = (int*)b;
		// Three zero words give an empty curve-pointer array with no storage.
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
		return b;
	}

	internal static unsafe void ClearDtVector(CurvePointerRangeAllocator* b)
	{
		int* fields = (int*)b;
		// Same release-then-zero sequence as ClearDoubleVector.
		if (fields[0] != 0)
		{
			ReleaseContainerBase((std._Container_base0*)b);
			@delete((void*)fields[0]);
		}
		fields[0] = 0;
		fields[1] = 0;
		fields[2] = 0;
	}
}
