// Stands in for the bridge's lost native half and what it links: the engine's exported functions
// (engine objects, grid parameters, selection definitions, view frustum, temp folder, allocator), the C
// and C++ runtime (allocation, memmove, std string/vector helpers, exceptions, CRT startup) and Win32.
// Plain: the allocator really allocates, memmove really moves, getters return what the setters kept;
// the rest do nothing and return defaults.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	/// <summary>The engine's temp folder, as the host set it; empty when none is set.</summary>
	internal static String TempFolder = String.Empty;

	private static Char* sTempFolder;
	private static String sTempFolderKept;
	private static CalneRex* sEngine;
	private static ISelDefCollection* sSelDefCollection;

	/// <summary>
	/// Gives back the pointer unchanged, as EncodePointer does here, so the pair still round-trips;
	/// Windows instead mixes the pointer with a per-process secret value.
	/// </summary>
	public static partial void* DecodePointer(void* Ptr) { return Ptr; }

	public static partial void* _encoded_null() { return EncodePointer(null); }

	public static partial void* EncodePointer(void* Ptr) { return Ptr; }

	internal static partial void OrphanAll(std._Container_base0* __p0) { }

	internal static partial void SwapAll(std._Container_base0* __p0, std._Container_base0* __p1) { }

	internal static partial void* @new(UInt32 __p0) { return Marshal.AllocHGlobal((IntPtr)__p0).ToPointer(); }

	internal static partial Int32 __CxxQueryExceptionSize() { return 0; }

	internal static partial Int32 __CxxDetectRethrow(void* __p0) { return 0; }

	internal static partial Int32 fclose(_iobuf* __p0) { return 0; }

	internal static partial void DeleteCriticalSection(_RTL_CRITICAL_SECTION* __p0) { }

	/// <summary>
	/// Does nothing and returns in this stub; the C++ runtime's throw raises the exception and
	/// never returns to the caller.
	/// </summary>
	internal static partial void _CxxThrowException(void* __p0, _s__ThrowInfo* __p1) { }

	internal static partial void EnterCriticalSection(_RTL_CRITICAL_SECTION* __p0) { }

	/// <summary>
	/// Reports success (0) without writing any path into the buffer, whereas Windows fills the
	/// buffer with the requested folder's path.
	/// </summary>
	internal static partial Int32 SHGetFolderPathW(HWND__* __p0, Int32 __p1, void* __p2, UInt32 __p3, Char* __p4) { return 0; }

	internal static partial void __CxxUnregisterExceptionObject(void* __p0, Int32 __p1) { }

	internal static partial void delete(void* __p0)
	{
		if (__p0 != null)
		{
			Marshal.FreeHGlobal((IntPtr)__p0);
		}
	}

	/// <summary>
	/// Always 0 here, unlike Windows, which returns the calling thread's last error code.
	/// </summary>
	internal static partial UInt32 GetLastError() { return 0u; }

	internal static partial Int32 __CxxExceptionFilter(void* __p0, void* __p1, Int32 __p2, void* __p3) { return 0; }

	internal static partial void DeleteArray(void* __p0) { delete(__p0); }

	/// <summary>
	/// Reads nothing and returns 0, which the C runtime uses to mean end of file; the real call
	/// reads up to the given count of bytes.
	/// </summary>
	internal static partial Int32 _read(Int32 __p0, void* __p1, UInt32 __p2) { return 0; }

	/// <summary>
	/// Always null here, which to the C runtime means end of file or an error; the real call reads
	/// a line into the buffer.
	/// </summary>
	internal static partial SByte* fgets(SByte* __p0, Int32 __p1, _iobuf* __p2) { return null; }

	internal static partial Single GetGridRadius(GridCreationParams* __p0) { return __p0->radius; }

	internal static partial void SetGridRadius(GridCreationParams* __p0, Single __p1) { __p0->radius = __p1; }

	internal static partial Boolean GetFillGaps(GridCreationParams* __p0) { return __p0->fillGaps; }

	internal static partial void SetFillGaps(GridCreationParams* __p0, Boolean __p1) { __p0->fillGaps = __p1; }

	internal static partial Single GetGapRadius(GridCreationParams* __p0) { return __p0->gapRadius; }

	internal static partial void SetGapRadius(GridCreationParams* __p0, Single __p1) { __p0->gapRadius = __p1; }

	internal static partial GridCreationParams.InterpolationMethod GetInterpolationMethod(GridCreationParams* __p0) { return __p0->interpolation; }

	internal static partial void SetInterpolationMethod(GridCreationParams* __p0, GridCreationParams.InterpolationMethod __p1) { __p0->interpolation = __p1; }

	internal static partial Boolean GetGapping(GridCreationParams* __p0) { return __p0->gapping; }

	internal static partial void SetGapping(GridCreationParams* __p0, Boolean __p1) { __p0->gapping = __p1; }

	internal static partial Boolean GetFillAll(GridCreationParams* __p0) { return __p0->fillAll; }

	internal static partial void SetFillAll(GridCreationParams* __p0, Boolean __p1) { __p0->fillAll = __p1; }

	internal static partial Single GetFillRadius(GridCreationParams* __p0) { return __p0->fillRadius; }

	internal static partial void SetFillRadius(GridCreationParams* __p0, Single __p1) { __p0->fillRadius = __p1; }

	internal static partial Boolean GetFillBound(GridCreationParams* __p0) { return __p0->fillBound; }

	internal static partial void SetFillBound(GridCreationParams* __p0, Boolean __p1) { __p0->fillBound = __p1; }

	internal static partial Single GetMaxIntensity(GridCreationParams* __p0) { return __p0->maxIntensity; }

	internal static partial void SetMaxIntensity(GridCreationParams* __p0, Single __p1) { __p0->maxIntensity = __p1; }

	internal static partial Single GetMinIntensity(GridCreationParams* __p0) { return __p0->minIntensity; }

	internal static partial void SetMinIntensity(GridCreationParams* __p0, Single __p1) { __p0->minIntensity = __p1; }

	internal static partial Single GetCellSize(GridCreationParams* __p0) { return __p0->cellSize; }

	internal static partial void SetCellSize(GridCreationParams* __p0, Single __p1) { __p0->cellSize = __p1; }

	internal static partial GridCreationParams.GridStyle GetGridStyle(GridCreationParams* __p0) { return __p0->style; }

	internal static partial void SetGridStyle(GridCreationParams* __p0, GridCreationParams.GridStyle __p1) { __p0->style = __p1; }

	internal static partial UInt16 GetGridEpsgCode(GridCreationParams* __p0) { return __p0->epsgCode; }

	internal static partial void SetGridEpsgCode(GridCreationParams* __p0, UInt16 __p1) { __p0->epsgCode = __p1; }

	/// <summary>
	/// Entering and leaving a critical section take and release no lock in this stub, unlike
	/// Windows, where entering blocks while another thread holds it.
	/// </summary>
	internal static partial void LeaveCriticalSection(_RTL_CRITICAL_SECTION* __p0) { }

	internal static partial Char* GetTempFolder()
	{
		// The native string is kept until the folder changes.
		if (sTempFolder == null || sTempFolderKept != TempFolder)
		{
			if (sTempFolder != null)
			{
				Marshal.FreeHGlobal((IntPtr)sTempFolder);
			}
			sTempFolder = (Char*)Marshal.StringToHGlobalUni(TempFolder);
			sTempFolderKept = TempFolder;
		}
		return sTempFolder;
	}

	/// <summary>
	/// Returns nonzero (success) without initializing anything; Windows sets up the critical
	/// section here.
	/// </summary>
	internal static partial Int32 InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* __p0, UInt32 __p1) { return 1; }

	private static void GetFrustumCorner(AcPointCloudViewFrustum* frustum, Int32 corner, Double* x, Double* y, Double* z)
	{
		*x = frustum->corners[corner * 3];
		*y = frustum->corners[corner * 3 + 1];
		*z = frustum->corners[corner * 3 + 2];
	}

	internal static partial void GetFrustumCorner0(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 0, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner1(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 1, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner2(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 2, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner3(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 3, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner4(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 4, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner5(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 5, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner6(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 6, __p1, __p2, __p3); }

	internal static partial void GetFrustumCorner7(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3) { GetFrustumCorner(__p0, 7, __p1, __p2, __p3); }

	internal static partial Boolean GetFrustumState0(AcPointCloudViewFrustum* __p0) { return __p0->state0; }

	internal static partial Boolean GetFrustumState1(AcPointCloudViewFrustum* __p0) { return __p0->state1; }

	internal static partial Int32 __CxxRegisterExceptionObject(void* __p0, void* __p1) { return 0; }

	/// <summary>
	/// Always null here, which a C++ dynamic_cast reports as a failed cast; the runtime returns the
	/// converted pointer when the object's type matches.
	/// </summary>
	internal static partial void* __RTDynamicCast(void* __p0, Int32 __p1, void* __p2, void* __p3, Int32 __p4) { return null; }

	/// <summary>
	/// Returns null at once, as if the string held no tokens; the C runtime returns each token in
	/// turn.
	/// </summary>
	internal static partial SByte* strtok_s(SByte* __p0, SByte* __p1, SByte** __p2) { return null; }

	/// <summary>
	/// Reports success (0) but leaves the GUID untouched, whereas Windows parses the string into
	/// it.
	/// </summary>
	internal static partial Int32 CLSIDFromString(Char* __p0, _GUID* __p1) { return 0; }

	/// <summary>
	/// Gives 0 for every string, unlike the C runtime, which parses the leading decimal digits.
	/// </summary>
	internal static partial Int32 _wtoi(Char* __p0) { return 0; }

	internal static partial void* memmove(void* __p0, void* __p1, UInt32 __p2)
	{
		Buffer.MemoryCopy(__p1, __p0, __p2, __p2);
		return __p0;
	}

	/// <summary>
	/// Returns 0 (success) without opening a file or writing a handle through the first pointer;
	/// the C runtime opens the file and stores its handle.
	/// </summary>
	internal static partial Int32 _wsopen_s(Int32* __p0, Char* __p1, Int32 __p2, Int32 __p3, Int32 __p4) { return 0; }

	internal static partial void ThrowLengthError(SByte* __p0) { throw new InvalidOperationException(new String(__p0)); }

	internal static partial void ThrowOutOfRange(SByte* __p0) { throw new ArgumentOutOfRangeException(new String(__p0)); }

	internal static partial std.exception* ConstructException(std.exception* __p0, std.exception* __p1) { return __p0; }

	internal static partial std.exception* ConstructException(std.exception* __p0, SByte** __p1) { return __p0; }

	internal static partial void DestroyException(std.exception* __p0) { }

	internal static partial CalneRex* Engine()
	{
		// One engine object for the process, as the native half's singleton.
		if (sEngine == null)
		{
			sEngine = (CalneRex*)AllocateMemory((UInt32)sizeof(CalneRex));
			*sEngine = default(CalneRex);
		}
		return sEngine;
	}

	/// <summary>
	/// Reports success (0) but sets no file pointer, whereas the C runtime opens the file and
	/// stores its stream.
	/// </summary>
	internal static partial Int32 _wfopen_s(_iobuf** __p0, Char* __p1, Char* __p2) { return 0; }

	internal static partial ISelDefCollection* GetSelDefCollection()
	{
		if (sSelDefCollection == null)
		{
			sSelDefCollection = (ISelDefCollection*)AllocateMemory((UInt32)sizeof(ISelDefCollection));
			*sSelDefCollection = default(ISelDefCollection);
		}
		return sSelDefCollection;
	}

	internal static partial IPointCloudEngine* GetPointCloudEngine() { return (IPointCloudEngine*)Engine(); }

	internal static partial ICalneRex* GetCalneRex() { return (ICalneRex*)Engine(); }

	internal static partial PointCloudSelectionDef* ConstructSelectionDef(PointCloudSelectionDef* __p0, PointCloudSelectionDef* __p1)
	{
		*__p0 = *__p1;
		__p0->points = null;
		if (__p1->points != null)
		{
			SetSelectionPolygon(__p0, __p1->points, __p1->pointCount, &__p1->min[2], &__p1->max[2]);
		}
		return __p0;
	}

	internal static partial PointCloudSelectionDef* ConstructSelectionDef(PointCloudSelectionDef* __p0)
	{
		*__p0 = default(PointCloudSelectionDef);
		return __p0;
	}

	internal static partial void DestroySelectionDef(PointCloudSelectionDef* __p0)
	{
		delete(__p0->points);
		__p0->points = null;
	}

	internal static partial void SetSelectionBox(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Box;
		for (Int32 i = 0; i < 3; i++)
		{
			__p0->min[i] = __p1[i];
			__p0->max[i] = __p2[i];
		}
	}

	internal static partial void SetSelectionProximity(PointCloudSelectionDef* __p0, Double* __p1, UInt64 __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Proximity;
		__p0->center[0] = __p1[0];
		__p0->center[1] = __p1[1];
		__p0->count = __p2;
	}

	internal static partial void SetSelectionCircle(PointCloudSelectionDef* __p0, Double* __p1, Double __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Circle;
		__p0->center[0] = __p1[0];
		__p0->center[1] = __p1[1];
		__p0->radius = __p2;
	}

	internal static partial void SetSelectionSphere(PointCloudSelectionDef* __p0, Double* __p1, Double __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Sphere;
		for (Int32 i = 0; i < 3; i++)
		{
			__p0->center[i] = __p1[i];
		}
		__p0->radius = __p2;
	}

	internal static partial void SetSelectionElevation(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Elevation;
		__p0->min[2] = *__p1;
		__p0->max[2] = *__p2;
	}

	internal static partial void SetSelectionClass(PointCloudSelectionDef* __p0, Byte __p1, Byte __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Class;
		__p0->classMin = __p1;
		__p0->classMax = __p2;
	}

	internal static partial void SetSelectionIntensity(PointCloudSelectionDef* __p0, Single __p1, Single __p2)
	{
		__p0->type = PointCloudSelectionDef.SelectionType.Intensity;
		__p0->intensityMin = __p1;
		__p0->intensityMax = __p2;
	}

	internal static partial void SetSelectionPolygon(PointCloudSelectionDef* __p0, Double* __p1, UInt32 __p2, Double* __p3, Double* __p4)
	{
		// The x,y pairs are copied, so the caller's array may go.
		Double* points = (Double*)AllocateMemory(__p2 * 2u * sizeof(Double));
		memmove(points, __p1, __p2 * 2u * sizeof(Double));
		delete(__p0->points);
		__p0->type = PointCloudSelectionDef.SelectionType.Polygon;
		__p0->points = points;
		__p0->pointCount = __p2;
		__p0->min[2] = *__p3;
		__p0->max[2] = *__p4;
	}

	internal static partial PointCloudSelectionDef.SelectionType GetSelectionType(PointCloudSelectionDef* __p0) { return __p0->type; }

	internal static partial Boolean GetSelectionPolygon(PointCloudSelectionDef* __p0, UInt32* __p1, Double* __p2, Double* __p3)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Polygon)
		{
			return false;
		}
		*__p1 = __p0->pointCount;
		*__p2 = __p0->min[2];
		*__p3 = __p0->max[2];
		return true;
	}

	internal static partial Double* GetSelectionPolygonPoints(PointCloudSelectionDef* __p0) { return __p0->points; }

	internal static partial Boolean GetSelectionBox(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Box)
		{
			return false;
		}
		for (Int32 i = 0; i < 3; i++)
		{
			__p1[i] = __p0->min[i];
			__p2[i] = __p0->max[i];
		}
		return true;
	}

	internal static partial Boolean GetSelectionProximity(PointCloudSelectionDef* __p0, Double* __p1, UInt64* __p2)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Proximity)
		{
			return false;
		}
		__p1[0] = __p0->center[0];
		__p1[1] = __p0->center[1];
		*__p2 = __p0->count;
		return true;
	}

	internal static partial Boolean GetSelectionCircle(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2, Double* __p3)
	{
		// Centre x, centre y, radius.
		if (__p0->type != PointCloudSelectionDef.SelectionType.Circle)
		{
			return false;
		}
		*__p1 = __p0->center[0];
		*__p2 = __p0->center[1];
		*__p3 = __p0->radius;
		return true;
	}

	internal static partial Boolean GetSelectionSphere(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2, Double* __p3)
	{
		// The centre's three coordinates go to the first array, the radius to the second; the third
		// output is not kept here.
		if (__p0->type != PointCloudSelectionDef.SelectionType.Sphere)
		{
			return false;
		}
		for (Int32 i = 0; i < 3; i++)
		{
			__p1[i] = __p0->center[i];
		}
		*__p2 = __p0->radius;
		return true;
	}

	internal static partial Boolean GetSelectionElevation(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Elevation)
		{
			return false;
		}
		*__p1 = __p0->min[2];
		*__p2 = __p0->max[2];
		return true;
	}

	internal static partial Boolean GetSelectionClass(PointCloudSelectionDef* __p0, Byte* __p1, Byte* __p2)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Class)
		{
			return false;
		}
		*__p1 = __p0->classMin;
		*__p2 = __p0->classMax;
		return true;
	}

	internal static partial Boolean GetSelectionIntensity(PointCloudSelectionDef* __p0, Single* __p1, Single* __p2)
	{
		if (__p0->type != PointCloudSelectionDef.SelectionType.Intensity)
		{
			return false;
		}
		*__p1 = __p0->intensityMin;
		*__p2 = __p0->intensityMax;
		return true;
	}

	internal static partial void* AllocateMemory(UInt32 __p0) { return @new(__p0); }

	internal static partial void* _getFiberPtrId() { return null; }

	/// <summary>
	/// Returns normally here; the C runtime reports the error and ends the process.
	/// </summary>
	internal static partial void _amsg_exit(Int32 __p0) { }

	internal static partial void __security_init_cookie() { }

	/// <summary>
	/// Returns at once; Windows suspends the thread for the given milliseconds.
	/// </summary>
	internal static partial void Sleep(UInt32 __p0) { }

	internal static partial void _cexit() { }

	internal static partial Int32 __FrameUnwindFilter(_EXCEPTION_POINTERS* __p0) { return 0; }

	/// <summary>
	/// Does nothing and returns, unlike std::terminate, which ends the process and never returns.
	/// </summary>
	internal static partial void terminate() { }

	// std template instances the native half compiled in.

	/// <summary>Makes room for count more elements of the given width (vector growth).</summary>
	private static void GrowVector(void* vector, UInt32 count, UInt32 elementSize)
	{
		Byte** ends = (Byte**)vector;
		UInt32 used = (UInt32)(ends[1] - ends[0]);
		UInt32 capacity = (UInt32)(ends[2] - ends[0]);
		UInt32 wanted = used + count * elementSize;
		UInt32 newCapacity = capacity * 2u > wanted ? capacity * 2u : wanted;
		Byte* buffer = (Byte*)@new(newCapacity);
		if (used > 0u)
		{
			memmove(buffer, ends[0], used);
		}
		delete(ends[0]);
		ends[0] = buffer;
		ends[1] = buffer + used;
		ends[2] = buffer + newCapacity;
	}

	internal static void ReserveVector(std.ak* vector, UInt32 count) { GrowVector(vector, count, 8u); }

	internal static void ReserveVector(std.al* vector, UInt32 count) { GrowVector(vector, count, 8u); }

	internal static void ReserveVector(std.w* vector, UInt32 count) { GrowVector(vector, count, 56u); }

	internal static void ReserveVector(std.aj* vector, UInt32 count) { GrowVector(vector, count, 4u); }

	/// <summary>Copy-constructs a wide string (28-byte layout, see std.cs).</summary>
	internal static void CopyString(std.ae* dest, std.ae* src)
	{
		UInt32 size = *(UInt32*)((Byte*)src + 16);
		Char* from = *(UInt32*)((Byte*)src + 20) >= 8u ? *(Char**)src : (Char*)src;
		AssignString(dest, from, size);
	}

	/// <summary>Constructs a wide string from count characters.</summary>
	internal static void AssignString(std.ae* dest, Char* chars, UInt32 count)
	{
		Char* data = (Char*)dest;
		UInt32 capacity = 7u;
		if (count >= 8u)
		{
			capacity = count;
			data = (Char*)@new((count + 1u) * 2u);
			*(Char**)dest = data;
		}
		memmove(data, chars, count * 2u);
		data[count] = '\0';
		*(UInt32*)((Byte*)dest + 16) = count;
		*(UInt32*)((Byte*)dest + 20) = capacity;
	}

	internal static void CopyCodecEntry(std.am* dest, std.am* src)
	{
		CopyString((std.ae*)dest, (std.ae*)src);
		CopyString((std.ae*)((Byte*)dest + 28), (std.ae*)((Byte*)src + 28));
	}

	internal static void DestructCodecEntry(std.an* entry)
	{
		TidyString((std.ae*)entry);
		TidyString((std.ae*)((Byte*)entry + 28));
	}

	internal static std.am* UninitializedCopyCodecEntries(std.am* first, std.am* last, std.am* dest, std.bc* allocator, Int32 unused, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (; first != last; first = (std.am*)((Byte*)first + 56), dest = (std.am*)((Byte*)dest + 56))
		{
			CopyCodecEntry(dest, first);
		}
		return dest;
	}

	internal static UInt32* UninitializedCopyUInt32Range(std.ad first, std.ad last, UInt32* dest, std.at* allocator, std._Nonscalar_ptr_iterator_tag tag)
	{
		for (UInt32* from = first.pointer; from != last.pointer; from++, dest++)
		{
			*dest = *from;
		}
		return dest;
	}

	internal static Int32 CompareString(std.ae* left, UInt32 offset, UInt32 count, Char* right, UInt32 rightSize)
	{
		Char* data = *(UInt32*)((Byte*)left + 20) >= 8u ? *(Char**)left : (Char*)left;
		Int32 order = CompareChars(data + offset, right, count < rightSize ? count : rightSize);
		if (order != 0)
		{
			return order;
		}
		return count < rightSize ? -1 : (count > rightSize ? 1 : 0);
	}

	internal static void DestructMap(std.ao* map) { }

	internal static void DestructPair(std.ah* pair) { }

	internal static void DestructPair(std.bf* pair) { }

	internal static void CopyConstructPair(std.aq* dest, std.ag* src) { }

	// CRT start-up and exit (msvcm).

	internal static Boolean nj() { return false; }

	internal static Boolean nk() { return false; }

	internal static void nn() { }

	internal static void ob(LanguageSupport* langSupport) { }

	internal static void oe() { }

	internal static void _app_exit_callback() { }

	internal static void _exit_callback() { }

	internal static void AllocateLockHandle(Object value)
	{
		Module1.lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static Object GetLockObject()
	{
		if (Module1.lockHandle == null)
		{
			return null;
		}
		return GCHandle.FromIntPtr(new IntPtr(Module1.lockHandle)).Target;
	}

	internal static void FreeLockHandle()
	{
		if (Module1.lockHandle != null)
		{
			GCHandle.FromIntPtr(new IntPtr(Module1.lockHandle)).Free();
			Module1.lockHandle = null;
		}
	}
}
