/*
 * Translates stream-toolkit opcode handlers into the importer's model and supplies low-level
 * helpers for the native structures involved. Each Import* method first lets ImportBase
 * (ImportCompressionBase for compression) read the opcode, then fetches the active importer
 * context and either changes segment state or builds transformed geometry objects, which go into
 * the context's geometry list after PrepareGeometry. Whatever status the base read returns is
 * passed back unchanged, even when no geometry is produced. The remaining methods work directly on
 * raw memory: a native string with length at byte 16, capacity at byte 20 and an inline buffer
 * while capacity is below 16; CInstanceInfo and CViewData fields at fixed offsets; and GCHandle
 * slots that keep managed objects reachable from native memory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;
using System.Security;
using Autodesk.Catalyst.Components.Core.Math;
using DWFCore;

internal partial class Module1
{
	/// <summary>
	/// Reads the start, middle, end and optional center points from the handler and adds one
	/// CircArc3d to the active context; if there is no active context, only the base read happens.
	/// </summary>
	internal unsafe static TK_Status ImportCircle(CHoopsTKCircleHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status num = ImportBase((BBaseOpcodeHandler*)c, tk);
		CHoopsImporterContext* ptr = getActiveImporterContext();
		float* ptr2 = GetCircleStart((TK_Circle*)c);
		float* ptr3 = GetCircleMiddle((TK_Circle*)c);
		float* ptr4 = GetCircleEnd((TK_Circle*)c);
		float* ptr5 = GetCircleCenter((TK_Circle*)c);
		if ((nint)0 != (nint)ptr)
		{
			PrepareGeometry(ptr);
			// Each point is three consecutive floats, x, y and z, at byte offsets 0, 4 and 8 from
			// the returned pointer.
			Point3d point3d = new Point3d(*ptr2, *(float*)((nuint)ptr2 + 4u), *(float*)((nuint)ptr2 + 8u));
			Point3d point3d2 = new Point3d(*ptr3, *(float*)((nuint)ptr3 + 4u), *(float*)((nuint)ptr3 + 8u));
			Point3d start = new Point3d(*ptr4, *(float*)((nuint)ptr4 + 4u), *(float*)((nuint)ptr4 + 8u));
			point3d = TransformPoint(ptr, point3d);
			point3d2 = TransformPoint(ptr, point3d2);
			start = TransformPoint(ptr, start);
			// The arc is built from the three transformed points, so all of them must be in the
			// context's space before construction.
			CircArc3d circArc3d = new CircArc3d(point3d, point3d2, start);
			// A stored center, when present, is transformed like the other points and replaces the
			// center the arc holds after construction.
			if ((nint)0 != (nint)ptr5)
			{
				Point3d point3d3 = new Point3d(*ptr5, *(float*)((nuint)ptr5 + 4u), *(float*)((nuint)ptr5 + 8u));
				point3d3 = TransformPoint(ptr, point3d3);
				circArc3d.center = point3d3;
			}
			GetGeometryList(ptr).Add(circArc3d);
		}
		return num;
	}

	/// <summary>
	/// Ends the current segment in the active context once the opcode has been read.
	/// </summary>
	internal unsafe static TK_Status ImportCloseSegment(CHoopsTKCloseSegmentHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		CloseSegment(getActiveImporterContext());
		return result;
	}

	internal unsafe static TK_Status ImportColor(CHoopsTKColorHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		ApplyColor(getActiveImporterContext(), (TK_Color*)c);
		return result;
	}

	internal unsafe static TK_Status ImportColorRgb(CHoopsTKColorRGBHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		ApplyColor(getActiveImporterContext(), (TK_Color_RGB*)c);
		return result;
	}

	/// <summary>
	/// Compression opcodes go through ImportCompressionBase rather than ImportBase, and the context
	/// is then told to handle compression.
	/// </summary>
	internal unsafe static TK_Status ImportCompression(CHoopsTKCompressionHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportCompressionBase((TK_Compression*)c, tk);
		HandleCompression(getActiveImporterContext());
		return result;
	}

	/// <summary>
	/// Builds one EllipArc3d from a center, a major-axis point, a minor-axis point and a pair of
	/// limits; any rejected input leaves the geometry list unchanged but still returns the base
	/// status.
	/// </summary>
	internal unsafe static TK_Status ImportEllipse(CHoopsTKEllipseHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status num = ImportBase((BBaseOpcodeHandler*)c, tk);
		CHoopsImporterContext* ptr = getActiveImporterContext();
		float* ptr2 = GetEllipseCenter((TK_Ellipse*)c);
		float* ptr3 = GetEllipseMajor((TK_Ellipse*)c);
		float* ptr4 = GetEllipseMinor((TK_Ellipse*)c);
		float* center_uv = GetEllipseLimits((TK_Ellipse*)c);
		if ((nint)0 != (nint)ptr)
		{
			PrepareGeometry(ptr);
			Point3d fromPoint = new Point3d(*ptr3, *(float*)((nuint)ptr3 + 4u), *(float*)((nuint)ptr3 + 8u));
			Point3d fromPoint2 = new Point3d(*ptr4, *(float*)((nuint)ptr4 + 4u), *(float*)((nuint)ptr4 + 8u));
			Point3d start = new Point3d(*ptr2, *(float*)((nuint)ptr2 + 4u), *(float*)((nuint)ptr2 + 8u));
			fromPoint = TransformPoint(ptr, fromPoint);
			fromPoint2 = TransformPoint(ptr, fromPoint2);
			start = TransformPoint(ptr, start);
			// Both axes are vectors from the transformed center to the transformed axis points, so
			// the transform is applied before subtracting.
			Vector3d vector3d = fromPoint - start;
			Vector3d axis = fromPoint2 - start;
			float num2 = *center_uv;
			// The first limit must lie in [0, 1]; any value outside that range drops the ellipse.
			if (!((double)num2 < 0.0) && !((double)num2 > 1.0))
			{
				float num4 = *(float*)((nuint)center_uv + 4u);
				if (!((double)num4 < 0.0) && !((double)num4 > 1.0))
				{
					// Equal or reversed limits, such as 0.5 and 0.5, produce no arc.
					if (num2 >= num4)
					{
						return num;
					}
					// Limits are fractions of a full turn, so a start of 0.25 and an end of 0.75
					// become angles of π/2 and 3π/2.
					EllipArc3d item = new EllipArc3d(start, vector3d, axis, (double)num2 * 2.0 * Math.PI, (double)num4 * 2.0 * Math.PI);
					GetGeometryList(ptr).Add(item);
					return num;
				}
				return num;
			}
			return num;
		}
		return num;
	}

	/// <summary>
	/// Maps bits from the ints at offsets 68 and 72 of the handler onto the segment's double-sided
	/// flag and polygon handedness.
	/// </summary>
	internal unsafe static TK_Status ImportHeuristics(CHoopsTKHeuristicsHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status num = ImportBase((BBaseOpcodeHandler*)c, tk);
		CHoopsImporterContext* ptr = getActiveImporterContext();
		// Bit 2 must be set at offset 68 and clear at offset 72 before the segment is made
		// double-sided.
		if ((*(int*)((nuint)c + 68u) & 2) != 0 && (*(int*)((nuint)c + 72u) & 2) == 0)
		{
			SetDoubleSided(ptr);
		}
		// When bit 4 is set at offset 68, a clear bit 4 at offset 72 means double-sided with
		// undefined handedness; otherwise bit 1 of the byte at offset 88 chooses clockwise over
		// counter-clockwise.
		if ((*(int*)((nuint)c + 68u) & 4) != 0)
		{
			if ((*(int*)((nuint)c + 72u) & 4) == 0)
			{
				SetDoubleSided(ptr);
				SetPolygonHandedness(ptr, SegmentEntry.PolygonHandednessType.Undefined);
			}
			else if ((byte)(*(byte*)((nuint)c + 88u) & 1u) != 0)
			{
				SetPolygonHandedness(ptr, SegmentEntry.PolygonHandednessType.Clockwise);
			}
			else
			{
				SetPolygonHandedness(ptr, SegmentEntry.PolygonHandednessType.CounterClockwise);
			}
		}
		return num;
	}

	/// <summary>
	/// Passes the referenced-segment opcode to the active context as an include.
	/// </summary>
	internal unsafe static TK_Status ImportIncludeSegment(CHoopsTKIncludeSegmentHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		IncludeSegment(getActiveImporterContext(), (TK_Referenced_Segment*)c);
		return result;
	}

	/// <summary>
	/// Adds one transformed LineSeg3d to the active context, reading two points from six
	/// consecutive floats.
	/// </summary>
	internal unsafe static TK_Status ImportLine(CHoopsTKLineHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status num = ImportBase((BBaseOpcodeHandler*)c, tk);
		float* ptr = GetLinePoints((TK_Line*)c);
		CHoopsImporterContext* ptr2 = getActiveImporterContext();
		if ((nint)0 != (nint)ptr2)
		{
			PrepareGeometry(ptr2);
			Point3d point3d = new Point3d(*ptr, *(float*)((nuint)ptr + 4u), *(float*)((nuint)ptr + 8u));
			// The second endpoint starts 12 bytes in, right after the first point's three floats.
			Point3d point3d2 = new Point3d(*(float*)((nuint)ptr + 12u), *(float*)((nuint)ptr + 16u), *(float*)((nuint)ptr + 20u));
			point3d = TransformPoint(ptr2, point3d);
			point3d2 = TransformPoint(ptr2, point3d2);
			LineSeg3d item = new LineSeg3d(point3d, point3d2);
			GetGeometryList(ptr2).Add(item);
		}
		return num;
	}

	/// <summary>
	/// Only opcode 36, handled as a texture matrix, and opcode 37, handled as a modelling matrix,
	/// are applied; any other opcode is read and then ignored.
	/// </summary>
	internal unsafe static TK_Status ImportMatrix(CHoopsTKMatrixHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status num = ImportBase((BBaseOpcodeHandler*)c, tk);
		switch (GetOpcode((BBaseOpcodeHandler*)c))
		{
		case 36:
			ApplyTextureMatrix(getActiveImporterContext(), (TK_Matrix*)c);
			break;
		case 37:
			ApplyModellingMatrix(getActiveImporterContext(), (TK_Matrix*)c);
			break;
		}
		return num;
	}

	/// <summary>
	/// Builds a NurbCurve3d from degree, control points, optional weights and optional knots; zero
	/// control points, out-of-range limits or an invalid knot run add nothing.
	/// </summary>
	internal unsafe static TK_Status ImportNurbsCurve(CHoopsTKNURBSCurveHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		int num = GetCurveDegree((TK_NURBS_Curve*)c);
		int num2 = GetControlPointCount((TK_NURBS_Curve*)c);
		if (num2 == 0)
		{
			return result;
		}
		int knot_type = GetCurveOptions((TK_NURBS_Curve*)c);
		float* points = GetControlPoints((TK_NURBS_Curve*)c);
		float* ptr = null;
		float* ptr2 = null;
		// Bit 1 of the options marks weights as present and bit 2 marks knots; without either, the
		// matching pointer stays null.
		if ((knot_type & 1) > 0)
		{
			ptr = GetWeights((TK_NURBS_Curve*)c);
		}
		if ((knot_type & 2) > 0)
		{
			ptr2 = GetKnots((TK_NURBS_Curve*)c);
		}
		float num3;
		// Bits 4 and 8 mark start and end limits, which are only checked to lie in [0, 1]; a value
		// such as 1.5 rejects the whole curve.
		if ((knot_type & 4) > 0)
		{
			num3 = GetCurveStart((TK_NURBS_Curve*)c);
			if (num3 < 0f || num3 > 1f)
			{
				return result;
			}
		}
		if ((knot_type & 8) > 0)
		{
			float num4 = GetCurveEnd((TK_NURBS_Curve*)c);
			if (num4 < 0f || num4 > 1f)
			{
				return result;
			}
		}
		CHoopsImporterContext* ptr3 = getActiveImporterContext();
		if ((nint)0 != (nint)ptr3)
		{
			PrepareGeometry(ptr3);
			List<Point3d> list = new List<Point3d>();
			List<double> list2 = null;
			List<double> list3 = new List<double>();
			if (ptr != null)
			{
				list2 = new List<double>();
			}
			int num5 = 0;
			if (0 < num2)
			{
				// The pointer starts at the z of the first point, so x and y are read at offsets
				// -2 and -1 and it moves three floats per point.
				float* ptr4 = (float*)((nuint)points + 8u);
				do
				{
					double item2 = *(ptr4 - 2);
					double item3 = *(ptr4 - 1);
					double item4 = *ptr4;
					// With weights, each coordinate is multiplied by its weight before
					// transformation; a point (1, 2, 3) with weight 0.5 becomes (0.5, 1, 1.5), and
					// the weight is also kept in the weight list.
					if (list2 != null && ptr != null)
					{
						double num6 = *(float*)((nuint)ptr + (uint)num5 * 4u);
						list2.Add(num6);
						item2 = item2 * num6;
						item3 = item3 * num6;
						item4 = item4 * num6;
					}
					Point3d point3d = new Point3d(item2, item3, item4);
					point3d = TransformPoint(ptr3, point3d);
					list.Add(point3d);
					num5++;
					ptr4 += 3;
				}
				while (num5 < num2);
			}
			if (ptr2 != null)
			{
				int num7 = 0;
				// Stored knots from index 1 to degree + count - 1 are copied, so degree 2 with 4
				// points copies five knots and skips index 0.
				for (int i = 1; i < num + num2; i++)
				{
					// The counter tracks runs of equal consecutive knots; once a run grows longer
					// than the degree, for example three equal knots at degree 2, the curve is
					// dropped.
					if (i != 1 && (double)(*(float*)((nuint)ptr2 + (uint)i * 4u)) != (double)(*(float*)((nuint)ptr2 + (uint)i * 4u - 4u)))
					{
						num7 = 0;
					}
					num7++;
					if (num7 > num)
					{
						return result;
					}
					list3.Add((double)(*(float*)((nuint)ptr2 + (uint)i * 4u)));
				}
			}
			else
			{
				// Without stored knots, a uniform vector 0, 1, … degree + count is made; degree 2
				// with 4 points gives the seven values 0 to 6.
				for (int j = 0; j <= num + num2; j++)
				{
					list3.Add(j);
				}
			}
			KnotVector knots = new KnotVector(list3);
			// The weight list is null when no weights were present, so the curve is then built
			// without weights.
			NurbCurve3d item = new NurbCurve3d(num, knots, list, list2, false);
			GetGeometryList(ptr3).Add(item);
		}
		return result;
	}

	/// <summary>
	/// Opens a segment named by the opcode, or with an empty name when the handler has none.
	/// </summary>
	internal unsafe static TK_Status ImportOpenSegment(CHoopsTKOpenSegmentHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		CHoopsImporterContext* v = getActiveImporterContext();
		sbyte* str_id = GetSegmentName((TK_Open_Segment*)c);
		string text = string.Empty;
		if (str_id != null)
		{
			text = new string((sbyte*)str_id);
			// When keys are being remapped and the name begins with a digit, the name is replaced
			// by the toolkit's current key after registration; for "12ab", key 12 is registered
			// and the name becomes that current key's decimal text.
			if (IsRemappingSegmentKeys(v) && text.Length > 0 && char.IsDigit(text, 0))
			{
				// The key is the name's leading digits, as atoi reads them.
				RegisterSegmentKey(tk, int.Parse(new string(text.TakeWhile(char.IsDigit).ToArray()), CultureInfo.InvariantCulture));
				int num = GetCurrentKey(tk);
				text = num.ToString(CultureInfo.InvariantCulture);
			}
		}
		OpenSegment(v, (TK_Open_Segment*)c, text);
		return result;
	}

	/// <summary>
	/// Rendering options are applied only when all six tested bits, spread over offsets 68 to 116
	/// of the handler, are set.
	/// </summary>
	internal unsafe static TK_Status ImportRenderingOptions(CHoopsTKRenderingOptionsHandler* c, BStreamFileToolkit* tk)
	{
		TK_Status result = ImportBase((BBaseOpcodeHandler*)c, tk);
		CHoopsImporterContext* v = getActiveImporterContext();
		if ((*(int*)((nuint)c + 68u) & 0x100000) != 0 && (*(int*)((nuint)c + 76u) & 0x100000) != 0 && (*(int*)((nuint)c + 104u) & 4) != 0 && (*(int*)((nuint)c + 108u) & 4) != 0 && (*(int*)((nuint)c + 112u) & 1) != 0 && (*(int*)((nuint)c + 116u) & 1) != 0)
		{
			ApplyRenderingOptions(v);
		}
		return result;
	}

	/// <summary>
	/// Writes the cross product of the edge vectors built from p1, p2 and p2, p3 into normal and
	/// returns true in every case.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ComputeFaceNormal(CHoopsTKShellHandler* c, Point3f p1, Point3f p2, Point3f p3, Vector3f* normal)
	{
		Vector3f vector3f = new Vector3f(p1, p2);
		Vector3f v = new Vector3f(p2, p3);
		Vector3f vector3f2 = vector3f.crossProduct(v);
		*normal = vector3f2;
		return true;
	}

	/// <summary>
	/// Text opcodes are only read; no geometry or state change follows.
	/// </summary>
	internal unsafe static TK_Status ImportText(CHoopsTKTextHandler* c, BStreamFileToolkit* tk)
	{
		return ImportBase((BBaseOpcodeHandler*)c, tk);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmpty(std.NativeString* _Str)
	{
		return ((*(int*)((nuint)_Str + 16u) == 0) ? true : false) != false;
	}

	/// <summary>
	/// A capacity of 16 or more means the characters live in a separate buffer whose address sits
	/// at offset 0, and that buffer is deleted; the string is then reset to the inline empty state
	/// with capacity 15.
	/// </summary>
	internal unsafe static void ReleaseBuffer(std.NativeString* _Str)
	{
		if ((uint)(*(int*)((nuint)_Str + 20u)) >= 16u)
		{
			delete((void*)(*(int*)_Str));
		}
		*(int*)((nuint)_Str + 20u) = 15;
		*(int*)((nuint)_Str + 16u) = 0;
		*(sbyte*)_Str = 0;
	}

	/// <summary>
	/// These allocator helpers do no work: they hand back their argument or nothing.
	/// </summary>
	internal unsafe static std.NativeAllocatorRef* ConstructWithAllocator(std.NativeAllocatorRef* _Result, std.NativeAllocator* _Al)
	{
		return _Result;
	}

	internal unsafe static std.NativeAllocator* GetAllocator(std.NativeAllocator* _Pxy)
	{
		return _Pxy;
	}

	internal unsafe static void DestroyWithAllocator(std.NativeAllocatorRef* _Left)
	{
	}

	/// <summary>
	/// Returns true when _Ptr falls inside the current characters, from the start of the inline or
	/// external buffer up to but not including start + length; a null pointer gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ContainsPointer(std.NativeString* _Str, sbyte* _Ptr)
	{
		if ((nint)0 != (nint)_Ptr)
		{
			uint num = (uint)(*(int*)((nuint)_Str + 20u));
			sbyte* ptr = ((num < 16) ? ((sbyte*)_Str) : ((sbyte*)(*(int*)_Str)));
			if (_Ptr >= ptr)
			{
				sbyte* ptr2 = ((num < 16) ? ((sbyte*)_Str) : ((sbyte*)(*(int*)_Str)));
				if ((nuint)(*(int*)((nuint)_Str + 16u) + (nint)ptr2) > (nuint)_Ptr)
				{
					return true;
				}
			}
		}
		return false;
	}

	internal unsafe static uint GetLength(std.NativeString* _Str)
	{
		return (uint)(*(int*)((nuint)_Str + 16u));
	}

	/// <summary>
	/// memmove allows overlapping ranges, so characters can shift within the same buffer.
	/// </summary>
	internal unsafe static sbyte* MoveCharacters(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		return (sbyte*)memmove(_First1, _First2, _Count);
	}

	/// <summary>
	/// Both size limits are fixed constants, and the string limit is one below the allocator's.
	/// </summary>
	internal unsafe static uint GetMaxSize(std.NativeAllocator* _Al)
	{
		return uint.MaxValue;
	}

	internal unsafe static uint GetMaxStringLength(std.NativeString* _Str)
	{
		return uint.MaxValue - 1;
	}

	internal unsafe static void DeallocateBuffer(std.NativeAllocator* _Al, sbyte* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static void AssignCharacter(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Counts bytes up to the terminating zero: "abc" gives 3 and an empty string gives 0.
	/// </summary>
	internal unsafe static uint GetCStringLength(sbyte* _First)
	{
		sbyte* ptr = _First;
		if (*_First != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		return (uint)(int)((nint)ptr - (nint)_First);
	}

	/// <summary>
	/// Measures the C string and appends exactly that many bytes through the counted overload.
	/// </summary>
	internal unsafe static std.NativeString* AppendCString(std.NativeString* _Pstr, sbyte* _Ptr)
	{
		sbyte* ptr = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int num = (int)((nint)ptr - (nint)_Ptr);
		return AppendCString(_Pstr, _Ptr, (uint)num);
	}

	/// <summary>
	/// Resets the string to the inline empty state before appending, so the result holds only
	/// _Ptr's characters.
	/// </summary>
	internal unsafe static std.NativeString* AssignCString(std.NativeString* _Pstr, sbyte* _Ptr)
	{
		*(int*)((nuint)_Pstr + 20u) = 15;
		*(int*)((nuint)_Pstr + 16u) = 0;
		*(sbyte*)_Pstr = 0;
		sbyte* ptr = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int num = (int)((nint)ptr - (nint)_Ptr);
		AppendCString(_Pstr, _Ptr, (uint)num);
		return _Pstr;
	}

	internal unsafe static TK_Status ImportVisibility(CHoopsTKVisibilityHandler* c, BStreamFileToolkit* tk)
	{
		return ImportBase((BBaseOpcodeHandler*)c, tk);
	}

	/// <summary>
	/// Measures the C string and forwards it with the offset to the counted overload.
	/// </summary>
	internal unsafe static uint AppendCStringAt(std.NativeString* _Pstr, sbyte* _Ptr, uint _Off)
	{
		sbyte* ptr = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int num = (int)((nint)ptr - (nint)_Ptr);
		return AppendCStringAt(_Pstr, _Ptr, _Off, (uint)num);
	}

	/// <summary>
	/// Resets the target to empty and appends _Count characters of _Right from offset _Roff.
	/// </summary>
	internal unsafe static std.NativeString* AssignSubstring(std.NativeString* _Pstr, std.NativeString* _Right, uint _Roff, uint _Count, std.NativeAllocator* _Al)
	{
		*(int*)((nuint)_Pstr + 20u) = 15;
		*(int*)((nuint)_Pstr + 16u) = 0;
		*(sbyte*)_Pstr = 0;
		AppendCString(_Pstr, _Right, _Roff, _Count);
		return _Pstr;
	}

	/// <summary>
	/// memchr returns a pointer to the first matching byte within _Count bytes, or null if none
	/// matches.
	/// </summary>
	internal unsafe static sbyte* FindCharacter(sbyte* _First, uint _Count, sbyte* _Ch)
	{
		return (sbyte*)memchr(_First, *_Ch, _Count);
	}

	internal unsafe static std.NativeAllocator* ReturnAllocator(std.NativeString* str, std.NativeAllocator* _Al)
	{
		return _Al;
	}

	/// <summary>
	/// Bytes are compared as unsigned, so 0x80 orders after 0x7F and the result is 1 even though
	/// 0x80 is negative as an sbyte.
	/// </summary>
	internal unsafe static int CompareCharacters(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		for (uint num = 0; num < _Count; num++)
		{
			byte b = *(byte*)(_First1 + num);
			byte b2 = *(byte*)(_First2 + num);
			if (b < b2)
			{
				return -1;
			}
			if (b > b2)
			{
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Replaces the whole current contents, from offset 0 over the length at byte 16, with the
	/// measured C string.
	/// </summary>
	internal unsafe static int ReplaceCString(std.NativeString* _Str, sbyte* _Ptr)
	{
		sbyte* ptr = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int num = (int)((nint)ptr - (nint)_Ptr);
		return ReplaceCString(_Str, 0u, (uint)(*(int*)((nuint)_Str + 16u)), _Ptr, (uint)num);
	}

	/// <summary>
	/// Copies the channels selected by the color mask into the instance and sets a matching bit in
	/// the flags int at offset 4; any non-null color finally sets the override byte at offset 1,
	/// even when no channel bit matched.
	/// </summary>
	internal unsafe static void ApplyColorOverride(CInstanceInfo* _Pthis, TK_Color* color)
	{
		if ((nint)0 != (nint)color)
		{
			int num = GetColorMask(color);
			int num2 = num & 0x20;
			int num3 = num & 1;
			int num4 = num & 2;
			int num5 = num & 8;
			float* ifc = GetDiffuseColor(color);
			float* ambient = GetAmbientColor(color);
			float* specular = GetSpecularColor(color);
			float* emissive = GetEmissiveColor(color);
			// Mask 0x10 stores the ambient color at offsets 12 to 20 and sets flag 1; mask 1
			// stores emissive at offsets 24 to 32 and sets flag 2.
			if ((num & 0x10) != 0)
			{
				*(int*)((nuint)_Pthis + 4u) |= 1;
				*(float*)((nuint)_Pthis + 12u) = *ambient;
				*(float*)((nuint)_Pthis + 16u) = *(float*)((nuint)ambient + 4u);
				*(float*)((nuint)_Pthis + 20u) = *(float*)((nuint)ambient + 8u);
			}
			if (num3 != 0)
			{
				*(int*)((nuint)_Pthis + 4u) |= 2;
				*(float*)((nuint)_Pthis + 24u) = *emissive;
				*(float*)((nuint)_Pthis + 28u) = *(float*)((nuint)emissive + 4u);
				*(float*)((nuint)_Pthis + 32u) = *(float*)((nuint)emissive + 8u);
			}
			// A texture name, when present, is copied into the native string at offset 36.
			if (null != GetTextureName(color))
			{
				SetCString((std.NativeString*)((nuint)_Pthis + 36u), GetTextureName(color));
			}
			if (num4 != 0)
			{
				*(int*)((nuint)_Pthis + 4u) |= 4;
				*(float*)((nuint)_Pthis + 64u) = *specular;
				*(float*)((nuint)_Pthis + 68u) = *(float*)((nuint)specular + 4u);
				*(float*)((nuint)_Pthis + 72u) = *(float*)((nuint)specular + 8u);
			}
			// Shininess is stored scaled by four, so 0.5 is stored as 2.0.
			if (num2 != 0)
			{
				*(int*)((nuint)_Pthis + 4u) |= 8;
				*(float*)((nuint)_Pthis + 76u) = GetShininess(color) * 4f;
			}
			// Transmission counts only if some channel is above zero; transparency is then 1 minus
			// its first channel, so (0.25, 0, 0) gives 0.75.
			if (num5 != 0)
			{
				float* ptr = GetTransmission(color);
				if (*ptr > 0f || *(float*)((nuint)ptr + 4u) > 0f || *(float*)((nuint)ptr + 8u) > 0f)
				{
					*(int*)((nuint)_Pthis + 4u) |= 0x10;
					*(float*)((nuint)_Pthis + 8u) = (float)(1.0 - (double)(*ptr));
				}
			}
			*(byte*)((nuint)_Pthis + 1u) = 1;
		}
	}

	/// <summary>
	/// Replaces the target of the handle already held at offset 128, so that slot must have been
	/// allocated first.
	/// </summary>
	internal unsafe static void SetInterpolatedPositions(CInstanceInfo* _Pthis, ValueType[] interpolatedPositions)
	{
		SetValueArray((ValueArrayHandle*)((nuint)_Pthis + 128u), interpolatedPositions);
	}

	/// <summary>
	/// Replaces the target of the handle already held at offset 132.
	/// </summary>
	internal unsafe static void SetInterpolatedQuaternions(CInstanceInfo* _Pthis, Quatd[] interpolatedQuaternions)
	{
		SetQuatArray((QuatArrayHandle*)((nuint)_Pthis + 132u), interpolatedQuaternions);
	}

	/// <summary>
	/// Reads back the position array held through the handle at offset 128, which may be null.
	/// </summary>
	internal unsafe static ValueType[] GetInterpolatedPositions(CInstanceInfo* _Pthis)
	{
		return GetValueArray((ValueArrayHandle*)((nuint)_Pthis + 128u));
	}

	internal unsafe static Quatd[] GetInterpolatedQuaternions(CInstanceInfo* _Pthis)
	{
		return GetQuatArray((QuatArrayHandle*)((nuint)_Pthis + 132u));
	}

	/// <summary>
	/// The instance ID is kept as a DWFString at offset 80.
	/// </summary>
	internal unsafe static void SetInstanceId(CInstanceInfo* _Pthis, DWFString* instanceID)
	{
		AssignDWFString((DWFString*)((nuint)_Pthis + 80u), instanceID);
	}

	/// <summary>
	/// Retargets the component handle kept at offset 124.
	/// </summary>
	internal unsafe static void SetComponentInstance(CInstanceInfo* _Pthis, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance componentInstance)
	{
		SetComponentTarget((ComponentHandle*)((nuint)_Pthis + 124u), componentInstance);
	}

	/// <summary>
	/// The matrix is boxed into the handle slot at offset 112, and GetMatrix reads it from there.
	/// </summary>
	internal unsafe static void SetMatrix(CInstanceInfo* _Pthis, ValueType matrix)
	{
		SetValueTypeTarget((HandleSlot*)((nuint)_Pthis + 112u), matrix);
	}

	/// <summary>
	/// Visibility is the byte at offset 0, stored as 1 or 0.
	/// </summary>
	internal unsafe static void SetVisibility(CInstanceInfo* _Pthis, [MarshalAs(UnmanagedType.U1)] bool visibility)
	{
		*(byte*)_Pthis = (visibility ? ((byte)1) : ((byte)0));
	}

	internal unsafe static ValueType GetMatrix(CInstanceInfo* _Pthis)
	{
		return GetHandleValue((HandleSlot*)((nuint)_Pthis + 112u));
	}

	internal unsafe static void ResetInstanceState(CInstanceInfo* _Pthis)
	{
	}

	/// <summary>
	/// True once ApplyColorOverride has run with a non-null color.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasColorOverride(CInstanceInfo* _Pthis)
	{
		return *(byte*)((nuint)_Pthis + 1u) != 0;
	}

	/// <summary>
	/// Returns the channel bits that ApplyColorOverride sets.
	/// </summary>
	internal unsafe static int GetFlags(CInstanceInfo* _Pthis)
	{
		return *(int*)((nuint)_Pthis + 4u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GetVisibility(CInstanceInfo* _Pthis)
	{
		return *(byte*)_Pthis != 0;
	}

	/// <summary>
	/// Returns the address of the three floats at offset 12, where ApplyColorOverride puts the
	/// ambient color.
	/// </summary>
	internal unsafe static float* GetPositionPointer(CInstanceInfo* _Pthis)
	{
		return (float*)((nuint)_Pthis + 12u);
	}

	/// <summary>
	/// Returns offset 24, the emissive color written by ApplyColorOverride; GetDirectionPointer
	/// returns the same address.
	/// </summary>
	internal unsafe static float* GetVectorPointer(CInstanceInfo* _Pthis)
	{
		return (float*)((nuint)_Pthis + 24u);
	}

	internal unsafe static float* GetDirectionPointer(CInstanceInfo* _Pthis)
	{
		return (float*)((nuint)_Pthis + 24u);
	}

	/// <summary>
	/// Offset 64 holds the specular color copied by ApplyColorOverride.
	/// </summary>
	internal unsafe static float* GetColorPointer(CInstanceInfo* _Pthis)
	{
		return (float*)((nuint)_Pthis + 64u);
	}

	/// <summary>
	/// Reads offset 76, where ApplyColorOverride stores shininess times four.
	/// </summary>
	internal unsafe static float GetScale(CInstanceInfo* _Pthis)
	{
		return *(float*)((nuint)_Pthis + 76u);
	}

	/// <summary>
	/// Offset 8 holds the transparency derived from transmission.
	/// </summary>
	internal unsafe static float GetTransparency(CInstanceInfo* _Pthis)
	{
		return *(float*)((nuint)_Pthis + 8u);
	}

	internal unsafe static DWFString* GetInstanceIdPointer(CInstanceInfo* _Pthis)
	{
		return (DWFString*)((nuint)_Pthis + 80u);
	}

	/// <summary>
	/// True when either the position array or the quaternion array is non-null.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasInterpolationData(CInstanceInfo* _Pthis)
	{
		if (null != GetValueArray((ValueArrayHandle*)((nuint)_Pthis + 128u)))
		{
			return true;
		}
		int result;
		if (null == GetQuatArray((QuatArrayHandle*)((nuint)_Pthis + 132u)))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}

	/// <summary>
	/// Always destroys the instance's contents; bit 1 of flags also frees its memory, and the
	/// pointer is returned in both cases.
	/// </summary>
	internal unsafe static void* DisposeInstance(CInstanceInfo* _Pthis, uint flags)
	{
		DestroyInstanceInfo(_Pthis);
		if ((flags & 1u) != 0)
		{
			delete(_Pthis);
		}
		return _Pthis;
	}

	/// <summary>
	/// The view label is the DWFString at offset 32 and the view ID is the one at offset 0.
	/// </summary>
	internal unsafe static void SetViewLabel(CViewData* _Pthis, DWFString* label)
	{
		AssignDWFString((DWFString*)((nuint)_Pthis + 32u), label);
	}

	internal unsafe static void SetViewId(CViewData* _Pthis, DWFString* ID)
	{
		AssignDWFString((DWFString*)_Pthis, ID);
	}

	/// <summary>
	/// The camera pointer is read as an int from offset 64.
	/// </summary>
	internal unsafe static W3DCamera* GetCamera(CViewData* _Pthis)
	{
		return (W3DCamera*)(*(int*)((nuint)_Pthis + 64u));
	}

	internal unsafe static DWFString* GetViewIdPointer(CViewData* _Pthis)
	{
		return (DWFString*)_Pthis;
	}

	internal unsafe static DWFString* GetViewLabelPointer(CViewData* _Pthis)
	{
		return (DWFString*)((nuint)_Pthis + 32u);
	}

	internal unsafe static void ResetViewData(CViewData* _Pthis)
	{
	}

	/// <summary>
	/// Returns the shared default camera, not one held by any view.
	/// </summary>
	internal unsafe static W3DCamera* GetDefaultCamera()
	{
		return defaultCamera;
	}

	/// <summary>
	/// Resets the target to empty and appends _Right from offset 0 with the largest count,
	/// requesting all of its characters.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static std.NativeString* CopyAssignString(std.NativeString* _Pstr, std.NativeString* _Right)
	{
		*(int*)((nuint)_Pstr + 20u) = 15;
		*(int*)((nuint)_Pstr + 16u) = 0;
		*(sbyte*)_Pstr = 0;
		AppendCString(_Pstr, _Right, 0u, uint.MaxValue);
		return _Pstr;
	}

	/// <summary>
	/// Appends the measured C string to the current contents without clearing them first.
	/// </summary>
	internal unsafe static std.NativeString* SetCString(std.NativeString* _Pstr, sbyte* _Ptr)
	{
		sbyte* ptr = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				ptr++;
			}
			while (*ptr != 0);
		}
		int num = (int)((nint)ptr - (nint)_Ptr);
		return AppendCString(_Pstr, _Ptr, (uint)num);
	}

	/// <summary>
	/// Pins nothing: GCHandle.Alloc makes a normal handle that keeps the object reachable, and its
	/// address is stored as a 4-byte int in the slot.
	/// </summary>
	internal unsafe static HandleSlot* AllocateValueHandle(HandleSlot* _Pnet, ValueType t)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static HandleSlot* CopyValueHandle(HandleSlot* _Pnet, HandleSlot* r)
	{
		// Each copy allocates its own handle to the same target, so the two slots can be freed
		// separately.
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)r));
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(gCHandle.Target));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	/// <summary>
	/// Stores a new handle for the material in the slot, as AllocateValueHandle does.
	/// </summary>
	internal unsafe static MaterialHandle* AllocateMaterialHandle(MaterialHandle* _Pnet, Autodesk.Catalyst.Components.Interfaces.Core.Material t)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	internal unsafe static ComponentHandle* AllocateComponentHandle(ComponentHandle* _Pnet, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance t)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static ComponentHandle* CopyComponentHandle(ComponentHandle* _Pnet, ComponentHandle* r)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)r));
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(gCHandle.Target));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	/// <summary>
	/// Allocates a handle for the array; later SetValueArray calls reuse this handle.
	/// </summary>
	internal unsafe static ValueArrayHandle* AllocateValueArray(ValueArrayHandle* _Pnet, ValueType[] t)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so the slot must be allocated again before any later
	/// Set or Get.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeValueArray(ValueArrayHandle* _Pnet)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet)).Free();
		*(int*)_Pnet = 0;
	}

	/// <summary>
	/// Changes only the handle's target; no new handle is allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueArrayHandle* SetValueArray(ValueArrayHandle* _Pnet, ValueType[] t)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet));
		gCHandle.Target = t;
		return _Pnet;
	}

	/// <summary>
	/// Casts the handle's target back to an array; a null target gives null.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ValueType[] GetValueArray(ValueArrayHandle* _Pnet)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet));
		return (ValueType[])gCHandle.Target;
	}

	/// <summary>
	/// Allocates a handle for the quaternion array and stores its address in the slot.
	/// </summary>
	internal unsafe static QuatArrayHandle* AllocateQuatArray(QuatArrayHandle* _Pnet, Quatd[] t)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(t));
		*(int*)_Pnet = (int)intPtr.ToPointer();
		return _Pnet;
	}

	/// <summary>
	/// Frees the quaternion handle and zeroes the slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeQuatArray(QuatArrayHandle* _Pnet)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet)).Free();
		*(int*)_Pnet = 0;
	}

	/// <summary>
	/// Points the existing quaternion handle at a new array.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static QuatArrayHandle* SetQuatArray(QuatArrayHandle* _Pnet, Quatd[] t)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet));
		gCHandle.Target = t;
		return _Pnet;
	}

	/// <summary>
	/// Returns the quaternion array behind the handle, or null if the target is null.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Quatd[] GetQuatArray(QuatArrayHandle* _Pnet)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)_Pnet));
		return (Quatd[])gCHandle.Target;
	}
}
