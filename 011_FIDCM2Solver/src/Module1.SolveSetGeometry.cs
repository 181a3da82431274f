/*
 * Turns sketch geometry into solver geometry, builds matching solver objects, and runs the solve;
 * it also holds low-level helpers for two contiguous buffers of 4-byte elements, one of ints and
 * one of error codes. MakeSolverGeometries filters the input, and AddGeometries passes each entry
 * to FindOrAddGeometry. FindOrAddGeometry reuses an existing solver geometry by id or creates one
 * by runtime type, and curves first add their center and end points through the same path. Each
 * curve is tied to its points with zero-valued dimensions. Solve then evaluates the set and reads
 * back the error state, and each buffer helper reads three 32-bit words at offsets 0, 4 and 8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;


internal partial class Module1
{
	/// <summary>
	/// Address of element _Pos, found as the buffer start plus _Pos * 4 bytes; _Pos 3 gives start +
	/// 12. There is no range check, so callers must keep _Pos below the current size.
	/// </summary>
	internal static unsafe SketchSolveErrCode* ErrorCodeVectorAt(std.fm* self, uint _Pos)
	{
		return (SketchSolveErrCode*)((int)(_Pos * 4u) + *(int*)self);
	}

	/// <summary>
	/// Capacity in elements: the storage end word (offset 8) minus the start word (offset 0),
	/// shifted right by 2. A start of 1000 and a storage end of 1040 give 40 bytes, which is 10
	/// ints.
	/// </summary>
	internal static unsafe uint IntVectorCapacity(std.fl* self)
	{
		return (uint)(*(int*)((byte*)self + 8) - *(int*)self >> 2);
	}

	/// <summary>
	/// Element count, found the same way but from the used-end word at offset 4; with no buffer all
	/// words are 0, so this returns 0.
	/// </summary>
	internal static unsafe uint IntVectorSize(std.fl* self)
	{
		return (uint)(*(int*)((byte*)self + 4) - *(int*)self >> 2);
	}

	internal static unsafe uint IntVectorMaxSize(std.fl* self)
	{
		return 1073741823u;
	}

	internal static unsafe void aes(std.fl* self, int* _First, int* _Last)
	{
	}

	/// <summary>
	/// True only when begin &lt;= _Ptr &lt; used end, comparing addresses as unsigned. A pointer
	/// into spare capacity past the used end gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntVectorContains(std.fl* self, int* _Ptr)
	{
		int inside;
		if (!(((uint)_Ptr >= (uint)(*(int*)((byte*)self + 4))) || ((uint)(*(int*)self) > (uint)_Ptr)))
		{
			inside = 1;
		}
		else
		{
			inside = 0;
		}
		return ((byte)inside != 0);
	}

	/// <summary>
	/// Frees the buffer only when the start word is non-null, after orphaning iterators. It then
	/// zeroes all three words, so a second call finds a null start and does nothing.
	/// </summary>
	internal static unsafe void ClearIntVector(std.fl* self)
	{
		if (*(int*)self != 0)
		{
			OrphanAllIterators((std._Container_base0*)self);
			delete((void*)(*(int*)self));
		}
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
	}

	internal static unsafe void aex(std.fl* self, int* first, int* last)
	{
	}

	/// <summary>
	/// Puts the storage in the empty state (all three words 0), which the size, capacity and clear
	/// helpers treat as zero elements.
	/// </summary>
	internal static unsafe std.fr* InitEmptyIntStorage(std.fr* self, std.fn* _Al)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe void ReleaseEmptyIntStorage(std.fr* self)
	{
	}

	internal static unsafe std.fn* ConstructIntAllocator(std.fn* self)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe std.fn* ConstructIntAllocator(std.fn* self, std.fn* other)
	{
		return self;
	}

	/// <summary>
	/// The count argument is ignored; the block is freed by pointer alone.
	/// </summary>
	internal static unsafe void DeallocateInts(std.fn* self, int* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe int* AllocateInts(std.fn* self, uint _Count)
	{
		return AllocateIntStorage(_Count, 0);
	}

	internal static unsafe void ClearErrorCodeVector(std.fm* self)
	{
		if (*(int*)self != 0)
		{
			OrphanAllIterators((std._Container_base0*)self);
			delete((void*)(*(int*)self));
		}
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
	}

	internal static unsafe std.fs* InitEmptyErrorCodeStorage(std.fs* self, std.fp* _Al)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe void ReleaseEmptyErrorCodeStorage(std.fs* self)
	{
	}

	internal static unsafe std.fp* ConstructErrorCodeAllocator(std.fp* self)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe std.fp* ConstructErrorCodeAllocator(std.fp* self, std.fp* other)
	{
		return self;
	}

	/// <summary>
	/// Proposes a new capacity of about 1.5 times the current one, but never less than _Count.
	/// Capacity 10 gives half 5 and grown 15; a _Count of 20 then wins and 20 is returned.
	/// </summary>
	internal static unsafe uint GrowIntCapacity(std.fl* self, uint _Count)
	{
		uint grown;
		uint capacity = (uint)(*(int*)((byte*)self + 8) - *(int*)self >> 2);
		uint half = capacity / 2;
		// Tests whether capacity + half would pass 1073741823 without computing the sum, so the
		// addition cannot wrap; in that case grown becomes 0 and _Count is returned.
		if (1073741823u - half < capacity)
		{
			grown = 0;
		}
		else
		{
			grown = half + capacity;
		}
		uint result = grown;
		if (grown < _Count)
		{
			result = _Count;
		}
		return result;
	}

	internal static unsafe uint IntAllocatorMaxSize(std.fn* self)
	{
		return 1073741823u;
	}

	internal static unsafe void afj(std.fm* self, SketchSolveErrCode* _First, SketchSolveErrCode* _Last)
	{
	}

	internal static unsafe void DeallocateErrorCodes(std.fp* self, SketchSolveErrCode* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Copies the ints in [_First, _Last) to _Ptr and returns the position just past the last
	/// copied int. Three ints move 12 bytes and return _Ptr + 3. memmove allows the source and
	/// destination ranges to overlap.
	/// </summary>
	internal static unsafe int* CopyIntsToStorage(std.fl* self, int* _First, int* _Last, int* _Ptr)
	{
		uint byteCount = (uint)((_Last - _First) * 4);
		return (int*)((byte*)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
	}

	internal static unsafe int* afm(int* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Writes *_Src into the slot at _Pdest when the slot is non-null. afo, afs, afv and
	/// ConstructIntAt follow the same pattern.
	/// </summary>
	internal static unsafe void afn(std.fn* _Alval, int* _Pdest, int* _Src)
	{
		int* start = _Pdest;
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
			// constructed is false here only if the copy threw, and only then is the two-pointer
			// delete called.
			if (!constructed)
			{
				delete((void*)start, (void*)_Pdest);
			}
		}
	}

	internal static unsafe void afo(std.fn* _Alval, int* _Pdest, int* _Src)
	{
		int* start;
		void* place = _Pdest;
		start = _Pdest;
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
				delete((void*)start, place);
			}
		}
	}

	/// <summary>
	/// Empty, as ints need no per-element destruction; the error-code and tag-taking overloads
	/// below are empty as well.
	/// </summary>
	internal static unsafe void DestroyInts(int* _First, int* _Last, std.fn* _Al)
	{
	}

	internal static unsafe void DestroyErrorCodes(SketchSolveErrCode* _First, SketchSolveErrCode* _Last, std.fp* _Al)
	{
	}

	internal static unsafe void afs(std.fn* self, int* _Ptr, int* _Val)
	{
		int* start;
		void* place = _Ptr;
		start = _Ptr;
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
				delete((void*)start, place);
			}
		}
	}

	internal static unsafe int* UninitializedCopyInts(int* _First, int* _Last, int* _Dest, std.fn* _Al)
	{
		uint byteCount = (uint)((_Last - _First) * 4);
		return (int*)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
	}

	internal static unsafe int* afu(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void afv(std.fn* self, int* _Ptr, int* _Val)
	{
		int* start = _Ptr;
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
				delete((void*)start, (void*)_Ptr);
			}
		}
	}

	internal static unsafe int* afw(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns a fresh tag value; the tag-taking overloads accept it as an extra argument and do
	/// not read it.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag IntCopyCategory(int* first, int* last)
	{
		std._Scalar_ptr_iterator_tag tag = new std._Scalar_ptr_iterator_tag();
		return tag;
	}

	internal static unsafe void DestroyInts(int* _First, int* _Last, std.fn* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe std._Scalar_ptr_iterator_tag ErrorCodeCopyCategory(SketchSolveErrCode* first, SketchSolveErrCode* last)
	{
		std._Scalar_ptr_iterator_tag tag = new std._Scalar_ptr_iterator_tag();
		return tag;
	}

	internal static unsafe void DestroyErrorCodes(SketchSolveErrCode* _First, SketchSolveErrCode* _Last, std.fp* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe void ConstructIntAt(int* _Ptr, int* _Val)
	{
		int* start;
		void* place = _Ptr;
		start = _Ptr;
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
				delete((void*)start, place);
			}
		}
	}

	internal static unsafe int* aga(int* self)
	{
		return null;
	}

	internal static unsafe int* UninitCopyInts(int* _First, int* _Last, int* _Dest, std.fn* __unnamed003, int* __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005)
	{
		uint byteCount = (uint)((_Last - _First) * 4);
		return (int*)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
	}

	/// <summary>
	/// Keeps every SketchPoint, and keeps a SketchCurve only when it is not Degenerate. Input that
	/// is neither a point nor a curve is dropped without an error, and an empty list yields an
	/// empty collection.
	/// </summary>
	internal static SolverGeometries MakeSolverGeometries(List<SketchGeometry> geomsToAdd)
	{
		SketchCurve sketchCurve;
		SolverGeometries solverGeometries = new SolverGeometries(3);
		foreach (SketchGeometry sketchGeometry in geomsToAdd)
		{
			SketchPoint sketchPoint = sketchGeometry as SketchPoint;
			if (null != (object)sketchPoint)
			{
				solverGeometries.Add(sketchPoint);
			}
			else
			{
				sketchCurve = sketchGeometry as SketchCurve;
				if (null != (object)sketchCurve && !sketchCurve.Degenerate)
				{
					solverGeometries.Add(sketchCurve);
				}
			}
		}
		return solverGeometries;
	}

	/// <summary>
	/// Reads the id as the fourth 32-bit word of the geometry (byte offset 12).
	/// </summary>
	internal static unsafe int GetGeometryId(DcmGeometry* self)
	{
		return ((int*)self)[3];
	}

	/// <summary>
	/// The dimension id is the third 32-bit word (byte offset 8); SetDimensionId writes the same
	/// slot.
	/// </summary>
	internal static unsafe int GetDimensionId(DcmDimension* self)
	{
		return ((int*)self)[2];
	}

	internal static unsafe void SetDimensionId(DcmDimension* self, int val)
	{
		((int*)self)[2] = val;
	}

	/// <summary>
	/// Writes the value as the third double, at byte offset 16, which is past the id word at offset
	/// 8.
	/// </summary>
	internal static unsafe void SetDimensionValue(DcmDimension* self, double val)
	{
		((double*)self)[2] = val;
	}

	/// <summary>
	/// The node pointer is stored as the 32-bit word at index 12 (byte offset 48).
	/// </summary>
	internal static unsafe d_node* GetDimensionNode(DcmDimension* self)
	{
		return (d_node*)((int*)self)[12];
	}

	/// <summary>
	/// The curve is embedded at byte offset 20 of the spline and is evaluated at its start
	/// parameter. The point is written into the caller's result buffer, which is also returned;
	/// GetSplineEndPoint does the same with the end parameter.
	/// </summary>
	internal static unsafe AcGePoint2d* GetSplineStartPoint(DcmSpline* self, AcGePoint2d* result)
	{
		DcmSpline* ptr = (DcmSpline*)((byte*)self + 20);
		CurveEvalPoint((AcGeCurve2d*)ptr, result, SplineStartParam((AcGeSplineEnt2d*)ptr));
		return result;
	}

	internal static unsafe AcGePoint2d* GetSplineEndPoint(DcmSpline* self, AcGePoint2d* result)
	{
		DcmSpline* ptr = (DcmSpline*)((byte*)self + 20);
		CurveEvalPoint((AcGeCurve2d*)ptr, result, SplineEndParam((AcGeSplineEnt2d*)ptr));
		return result;
	}

	internal static unsafe void ago(std.gd* self)
	{
		aii((std.gk*)self);
	}

	internal static unsafe void agp(std.ge* self)
	{
		aio((std.gm*)self);
	}

	/// <summary>
	/// Each entry pairs a sketch geometry with its id. Passing the id means FindOrAddGeometry does
	/// not need to look it up, and entries already present in the set are reused.
	/// </summary>
	internal static unsafe void AddGeometries(SolveSet* self, SolverGeometries geoms)
	{
		IEnumerator enumerator = geoms.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				// The enumerator is non-generic, so Current is cast to the pair type; an entry of
				// any other type would throw here.
				KeyValuePair<SketchGeometry, int> current = (KeyValuePair<SketchGeometry, int>)enumerator.Current;
				FindOrAddGeometry(self, current.Key, geoms, current.Value);
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// The flag byte at offset 4 chooses the mode. The first call runs a full Evaluate; after that
	/// the flag is 1, so later calls use ReEvaluate. Both run in redundant mode, and the error
	/// state is then read into *error.
	/// </summary>
	internal static unsafe void Solve(SolveSet* self, SketchSolveErr* error)
	{
		if (*(byte*)((byte*)self + 4) != 0)
		{
			ReEvaluate(*self, 0, 0, 0, DCM_solving_mode.DCM_solving_mode_redundant);
		}
		else
		{
			Evaluate(*self, 0, 0, DCM_solving_mode.DCM_solving_mode_redundant);
		}
		*(sbyte*)((byte*)self + 4) = 1;
		GetSolveError(self, error);
	}

	/// <summary>
	/// Clears the buffer embedded at byte offset 4 of the object, with the same steps as
	/// ClearIntVector; agv does the same for its own type.
	/// </summary>
	internal static unsafe void agu(std.gf* self)
	{
		std.gh* val = (std.gh*)((byte*)self + 4);
		if (*(int*)val != 0)
		{
			OrphanAllIterators((std._Container_base0*)val);
			delete((void*)(*(int*)val));
		}
		*(int*)val = 0;
		*(int*)((byte*)val + 4) = 0;
		*(int*)((byte*)val + 8) = 0;
	}

	internal static unsafe void agv(std.gg* self)
	{
		std.gh* val = (std.gh*)((byte*)self + 4);
		if (*(int*)val != 0)
		{
			OrphanAllIterators((std._Container_base0*)val);
			delete((void*)(*(int*)val));
		}
		*(int*)val = 0;
		*(int*)((byte*)val + 4) = 0;
		*(int*)((byte*)val + 8) = 0;
	}

	/// <summary>
	/// An id of -1 tells the method to look the id up in geoms. An existing solver geometry with
	/// that id is returned unchanged; otherwise one is built by runtime type, and a type matching
	/// none of the five tests returns null.
	/// </summary>
	internal static unsafe DcmGeometry* FindOrAddGeometry(SolveSet* self, SketchGeometry sketchGeom, SolverGeometries geoms, int geomId)
	{
		if (geomId == -1)
		{
			geomId = geoms.FindGeomId(sketchGeom);
		}
		// Because lookup by id comes first, a point shared by several curves (such as a common
		// endpoint) maps to a single solver geometry.
		DcmGeometry* ptr = FindGeometry(self, geomId);
		if (ptr == null)
		{
			SketchPoint sketchPoint = (object)sketchGeom as SketchPoint;
			if ((object)sketchPoint != null)
			{
				ptr = (DcmGeometry*)AddPoint(self, sketchPoint, geomId);
			}
			else
			{
				SketchLine sketchLine = (object)sketchGeom as SketchLine;
				if ((object)sketchLine != null)
				{
					ptr = (DcmGeometry*)AddLine(self, sketchLine, geomId, geoms);
				}
				else
				{
					SketchCircArc sketchCircArc = (object)sketchGeom as SketchCircArc;
					if ((object)sketchCircArc != null)
					{
						ptr = (DcmGeometry*)AddCircle(self, sketchCircArc, geomId, geoms);
					}
					else
					{
						SketchEllipArc sketchEllipArc = (object)sketchGeom as SketchEllipArc;
						if ((object)sketchEllipArc != null)
						{
							ptr = (DcmGeometry*)AddEllipse(self, sketchEllipArc, geomId, geoms);
						}
						else
						{
							SketchSpline sketchSpline = (object)sketchGeom as SketchSpline;
							if ((object)sketchSpline != null)
							{
								ptr = (DcmGeometry*)AddSpline(self, sketchSpline, geomId, geoms);
							}
						}
					}
				}
			}
		}
		return ptr;
	}

	/// <summary>
	/// Allocates 56 bytes and builds the solver point in them, then registers it with the set. A
	/// null input returns null and adds nothing.
	/// </summary>
	internal static unsafe DcmPoint* AddPoint(SolveSet* self, SketchPoint sketchPoint, int geomId)
	{
		DcmPoint* result = null;
		if (null != (object)sketchPoint)
		{
			DcmPoint* memory = (DcmPoint*)@new(56u);
			DcmPoint* point;
			bool constructed = false;
			try
			{
				if (memory != null)
				{
					point = ConstructPoint(memory, sketchPoint, geomId);
				}
				else
				{
					point = null;
				}
				constructed = true;
			}
			finally
			{
				// constructed is false only when ConstructPoint threw, so the raw block is freed
				// just in that case and the exception keeps propagating.
				if (!constructed)
				{
					delete((void*)memory);
				}
			}
			result = point;
			AddGeometry(self, (DcmGeometry*)point);
		}
		return result;
	}

	/// <summary>
	/// Both end points are found or added first. If either comes back null, no line is built and
	/// null is returned. Otherwise the line is registered and two dimensions are added, one from
	/// each end point's node to the line's node.
	/// </summary>
	internal static unsafe DcmLine* AddLine(SolveSet* self, SketchLine sketchLine, int geomId, SolverGeometries geoms)
	{
		DcmLine* result = null;
		if (null != (object)sketchLine)
		{
			// Passing -1 makes FindOrAddGeometry look up each point's id in geoms.
			DcmGeometry* startGeom = FindOrAddGeometry(self, ((SketchCurve)sketchLine).StartPoint, geoms, -1);
			DcmGeometry* endGeom = FindOrAddGeometry(self, ((SketchCurve)sketchLine).EndPoint, geoms, -1);
			if (startGeom != null && endGeom != null)
			{
				DcmLine* lineMemory = (DcmLine*)@new(96u);
				DcmLine* line;
				bool lineConstructed = false;
				try
				{
					if (lineMemory != null)
					{
						line = ConstructLine(lineMemory, sketchLine, geomId);
					}
					else
					{
						line = null;
					}
					lineConstructed = true;
				}
				finally
				{
					if (!lineConstructed)
					{
						delete((void*)lineMemory);
					}
				}
				result = line;
				AddGeometry(self, (DcmGeometry*)line);
				// Each solver geometry stores its node pointer as the 32-bit word at byte offset
				// 4. These are read after the line has been added to the set.
				g_node* lineNode = (g_node*)(*(int*)((byte*)line + 4));
				g_node* startNode = (g_node*)(*(int*)((byte*)startGeom + 4));
				g_node* endNode = (g_node*)(*(int*)((byte*)endGeom + 4));

				// A zero-valued aligned-distance dimension between the start point and the line;
				// the end point gets a matching one below.
				DcmDimension* startDimMemory = (DcmDimension*)@new(88u);
				DcmDimension* startDim;
				bool startConstructed = false;
				try
				{
					if (startDimMemory != null)
					{
						startDim = ConstructDimension(startDimMemory, DCM_d_type.DCM_d_type_aligned_dist, startNode, lineNode, 0d);
					}
					else
					{
						startDim = null;
					}
					startConstructed = true;
				}
				finally
				{
					if (!startConstructed)
					{
						delete((void*)startDimMemory);
					}
				}
				AddDimension(self, startDim);

				DcmDimension* endDimMemory = (DcmDimension*)@new(88u);
				DcmDimension* endDim;
				bool endConstructed = false;
				try
				{
					if (endDimMemory != null)
					{
						endDim = ConstructDimension(endDimMemory, DCM_d_type.DCM_d_type_aligned_dist, endNode, lineNode, 0d);
					}
					else
					{
						endDim = null;
					}
					endConstructed = true;
				}
				finally
				{
					if (!endConstructed)
					{
						delete((void*)endDimMemory);
					}
				}
				AddDimension(self, endDim);
			}
		}
		return result;
	}

	/// <summary>
	/// Needs the center point; without it nothing is built and null is returned. The circle is tied
	/// to its center by a zero-valued radial dimension. When the arc is bounded, its start and end
	/// points also get zero-valued aligned-distance dimensions to the circle.
	/// </summary>
	internal static unsafe DcmCircle* AddCircle(SolveSet* self, SketchCircArc sketchCircle, int geomId, SolverGeometries geoms)
	{
		DcmCircle* result = null;
		if (null != (object)sketchCircle)
		{
			DcmGeometry* centerGeom = FindOrAddGeometry(self, sketchCircle.CenterPoint, geoms, -1);
			if (centerGeom != null)
			{
				DcmCircle* circleMemory = (DcmCircle*)@new(56u);
				DcmCircle* circle;
				bool circleConstructed = false;
				try
				{
					if (circleMemory != null)
					{
						circle = ConstructCircle(circleMemory, sketchCircle, geomId);
					}
					else
					{
						circle = null;
					}
					circleConstructed = true;
				}
				finally
				{
					if (!circleConstructed)
					{
						delete((void*)circleMemory);
					}
				}
				result = circle;
				AddGeometry(self, (DcmGeometry*)circle);
				g_node* circleNode = (g_node*)(*(int*)((byte*)circle + 4));
				g_node* centerNode = (g_node*)(*(int*)((byte*)centerGeom + 4));

				DcmDimension* centerDimMemory = (DcmDimension*)@new(88u);
				DcmDimension* centerDim;
				bool centerConstructed = false;
				try
				{
					if (centerDimMemory != null)
					{
						centerDim = ConstructDimension(centerDimMemory, DCM_d_type.DCM_d_type_radial, centerNode, circleNode, 0d);
					}
					else
					{
						centerDim = null;
					}
					centerConstructed = true;
				}
				finally
				{
					if (!centerConstructed)
					{
						delete((void*)centerDimMemory);
					}
				}
				AddDimension(self, centerDim);
				// An unbounded circle stops here. A bounded one whose end points fail to resolve
				// is still returned and registered, but without the two end dimensions.
				if (((SketchCurve)sketchCircle).Bounded)
				{
					DcmGeometry* startGeom = FindOrAddGeometry(self, ((SketchCurve)sketchCircle).StartPoint, geoms, -1);
					DcmGeometry* endGeom = FindOrAddGeometry(self, ((SketchCurve)sketchCircle).EndPoint, geoms, -1);
					if (startGeom != null && endGeom != null)
					{
						g_node* startNode = (g_node*)(*(int*)((byte*)startGeom + 4));
						g_node* endNode = (g_node*)(*(int*)((byte*)endGeom + 4));

						DcmDimension* startDimMemory = (DcmDimension*)@new(88u);
						DcmDimension* startDim;
						bool startConstructed = false;
						try
						{
							if (startDimMemory != null)
							{
								startDim = ConstructDimension(startDimMemory, DCM_d_type.DCM_d_type_aligned_dist, startNode, circleNode, 0d);
							}
							else
							{
								startDim = null;
							}
							startConstructed = true;
						}
						finally
						{
							if (!startConstructed)
							{
								delete((void*)startDimMemory);
							}
						}
						AddDimension(self, startDim);

						DcmDimension* endDimMemory = (DcmDimension*)@new(88u);
						DcmDimension* endDim;
						bool endConstructed = false;
						try
						{
							if (endDimMemory != null)
							{
								endDim = ConstructDimension(endDimMemory, DCM_d_type.DCM_d_type_aligned_dist, endNode, circleNode, 0d);
							}
							else
							{
								endDim = null;
							}
							endConstructed = true;
						}
						finally
						{
							if (!endConstructed)
							{
								delete((void*)endDimMemory);
							}
						}
						AddDimension(self, endDim);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Follows the same steps as AddCircle, with a 192-byte block and ConstructEllipse: a
	/// zero-valued radial dimension to the center and, when bounded, zero-valued aligned-distance
	/// dimensions to the start and end points.
	/// </summary>
	internal static unsafe DcmEllipse* AddEllipse(SolveSet* self, SketchEllipArc sketchEllipArc, int geomId, SolverGeometries geoms)
	{
		DcmEllipse* result = null;
		if (null != (object)sketchEllipArc)
		{
			DcmGeometry* centerGeom = FindOrAddGeometry(self, sketchEllipArc.CenterPoint, geoms, -1);
			if (centerGeom != null)
			{
				DcmEllipse* ellipseMemory = (DcmEllipse*)@new(192u);
				DcmEllipse* ellipse;
				bool ellipseConstructed = false;
				try
				{
					if (ellipseMemory != null)
					{
						ellipse = ConstructEllipse(ellipseMemory, sketchEllipArc, geomId);
					}
					else
					{
						ellipse = null;
					}
					ellipseConstructed = true;
				}
				finally
				{
					if (!ellipseConstructed)
					{
						delete((void*)ellipseMemory);
					}
				}
				result = ellipse;
				AddGeometry(self, (DcmGeometry*)ellipse);
				g_node* ellipseNode = (g_node*)(*(int*)((byte*)ellipse + 4));
				g_node* centerNode = (g_node*)(*(int*)((byte*)centerGeom + 4));

				DcmDimension* centerDimMemory = (DcmDimension*)@new(88u);
				DcmDimension* centerDim;
				bool centerConstructed = false;
				try
				{
					if (centerDimMemory != null)
					{
						centerDim = ConstructDimension(centerDimMemory, DCM_d_type.DCM_d_type_radial, centerNode, ellipseNode, 0d);
					}
					else
					{
						centerDim = null;
					}
					centerConstructed = true;
				}
				finally
				{
					if (!centerConstructed)
					{
						delete((void*)centerDimMemory);
					}
				}
				AddDimension(self, centerDim);
				// As with arcs, the end dimensions are added only when the curve is bounded and
				// both end points resolve.
				if (((SketchCurve)sketchEllipArc).Bounded)
				{
					DcmGeometry* startGeom = FindOrAddGeometry(self, ((SketchCurve)sketchEllipArc).StartPoint, geoms, -1);
					DcmGeometry* endGeom = FindOrAddGeometry(self, ((SketchCurve)sketchEllipArc).EndPoint, geoms, -1);
					if (startGeom != null && endGeom != null)
					{
						g_node* startNode = (g_node*)(*(int*)((byte*)startGeom + 4));
						g_node* endNode = (g_node*)(*(int*)((byte*)endGeom + 4));

						DcmDimension* startDimMemory = (DcmDimension*)@new(88u);
						DcmDimension* startDim;
						bool startConstructed = false;
						try
						{
							if (startDimMemory != null)
							{
								startDim = ConstructDimension(startDimMemory, DCM_d_type.DCM_d_type_aligned_dist, startNode, ellipseNode, 0d);
							}
							else
							{
								startDim = null;
							}
							startConstructed = true;
						}
						finally
						{
							if (!startConstructed)
							{
								delete((void*)startDimMemory);
							}
						}
						AddDimension(self, startDim);

						DcmDimension* endDimMemory = (DcmDimension*)@new(88u);
						DcmDimension* endDim;
						bool endConstructed = false;
						try
						{
							if (endDimMemory != null)
							{
								endDim = ConstructDimension(endDimMemory, DCM_d_type.DCM_d_type_aligned_dist, endNode, ellipseNode, 0d);
							}
							else
							{
								endDim = null;
							}
							endConstructed = true;
						}
						finally
						{
							if (!endConstructed)
							{
								delete((void*)endDimMemory);
							}
						}
						AddDimension(self, endDim);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Finds the curve parameter at ptOn and evaluates the curve there with derivative order 1. The
	/// single returned vector is used as the tangent.
	/// </summary>
	internal static Vector3d GetCurveTangent(SketchCurve gcCurve, Point3d ptOn)
	{
		List<Vector3d> list = null;
		if (null != (object)gcCurve)
		{
			Curve3d curve3d = gcCurve.Curve3d;
			if (null != (object)curve3d)
			{
				double param = curve3d.paramOf(ptOn);
				curve3d.evalPoint(param, 1, out list);
				// Any other result (no list, or a list whose count is not 1), as well as a null
				// curve or null Curve3d, falls through to the zero vector.
				if (null != list && list.Count == 1)
				{
					return list[0];
				}
			}
		}
		return Vector3d.kZeroVec;
	}
}
