/*
 * Bridges a native point-cloud host to managed LiDAR libraries. Entry points take raw character
 * pointers and build importers, exporters, mergers, grid generators and reprojectors. Each is
 * registered in ProcessList under its destination file name, so a later run, progress query or
 * cancel call can find it by that name. Layers opened through LidarLayerCache are addressed by
 * numeric handles for point extraction, tagging and saving. Most entry points catch BaseException
 * and turn it into a PCE_Error through GetErrCode. The rest of the class edits native container
 * memory at fixed byte offsets and runs module start-up, domain unload, a reference-counted lock
 * and encoded at-exit lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using PriveRo.Igmap.Common;
using PriveRo.Igmap.Core.SdeBridge;
using PriveRo.Igmap.Core.SdeBridge.SystemNet;
using PriveRo.IgmapPlus.PlugIns.PluginGeneral.PrjConvertors.EPSGConvertor;
using PriveRo.IsdCodecAPI.Common;
using PriveRo.IsdCodecAPI.Core;
using PriveRo.LidarAccessAPI.Core;
using PriveRo.LidarAccessAPI.ImportExport;
using PriveRo.LidarAccessAPI.LidarGridGenerator;
using PriveRo.LidarAccessAPI.Merge;
using PriveRo.LidarAccessAPI.Reprojection;

internal unsafe partial class Module1
{
	/// <summary>
	/// DomainUnload sets this to 1 with Interlocked.Exchange and acts only when the old value was
	/// 0, so its unload steps run at most once until ResetDomainUninitialized puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static Int32 domainUninitialized;

	/// <summary>
	/// Only the Reset methods below write these Progress.State fields, and they always write
	/// Progress.State.Uninitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State initializedVtables;

	/// <summary>
	/// Cleared by ResetIsDefaultDomain; no other shown code reads or writes it.
	/// </summary>
	[FixedAddressValueType]
	internal static Boolean isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress.State initializedNative;

	/// <summary>
	/// While this is 0, DomainUnload does nothing at all. ResetDomainInitialized returns it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static Int32 domainInitialized;

	[FixedAddressValueType]
	internal static Progress.State initializedPerProcess;

	[FixedAddressValueType]
	internal static Progress.State initializedPerAppDomain;

	/// <summary>
	/// Capacity of the app-domain exit list counted in 4-byte slots. _initatexit_app_domain starts
	/// it at 32 for a 128-byte buffer, and _atexit_helper raises it when it grows the buffer
	/// through the pointer it receives.
	/// </summary>
	[FixedAddressValueType]
	internal static UInt32 __exit_list_size_app_domain;

	/// <summary>
	/// Held in encoded form, as stored by EncodePointer. Code must pass it through DecodePointer
	/// before using it as an address.
	/// </summary>
	[FixedAddressValueType]
	internal static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Encoded pointer to the next free slot of the app-domain exit list. After
	/// _initatexit_app_domain it equals the begin pointer, which means the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the object that Monitor locks on. Null means no lock exists, and
	/// GetLockHandle then returns null instead of a handle.
	/// </summary>
	[FixedAddressValueType]
	internal static void* lockHandle;

	/// <summary>
	/// Number of InitializeLock calls not yet matched by ReleaseLock. AddLockReference resets it to
	/// 0 whenever it creates a fresh lock object, and RemoveLockReference frees the handle when it
	/// reaches 0.
	/// </summary>
	[FixedAddressValueType]
	internal static Int32 lockReferenceCount;

	/// <summary>
	/// Reverses EncodePointer. _atexit_helper decodes both ends of an exit list before it does any
	/// pointer arithmetic on them.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public static partial void* DecodePointer(void* Ptr);

	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static partial void* _encoded_null();

	/// <summary>
	/// Used to store exit-list pointers in encoded form. _initatexit_m, _initatexit_app_domain and
	/// _atexit_helper write the list fields only through this call.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static partial void* EncodePointer(void* Ptr);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void OrphanAll(std._Container_base0* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void SwapAll(std._Container_base0* __p0, std._Container_base0* __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void* @new(UInt32 __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 __CxxDetectRethrow(void* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 fclose(_iobuf* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void DeleteCriticalSection(_RTL_CRITICAL_SECTION* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void _CxxThrowException(void* __p0, _s__ThrowInfo* __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void EnterCriticalSection(_RTL_CRITICAL_SECTION* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 SHGetFolderPathW(HWND__* __p0, Int32 __p1, void* __p2, UInt32 __p3, Char* __p4);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void __CxxUnregisterExceptionObject(void* __p0, Int32 __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void delete(void* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial UInt32 GetLastError();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 __CxxExceptionFilter(void* __p0, void* __p1, Int32 __p2, void* __p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void DeleteArray(void* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 _read(Int32 __p0, void* __p1, UInt32 __p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial SByte* fgets(SByte* __p0, Int32 __p1, _iobuf* __p2);

	/// <summary>
	/// These native getters and setters each read or write one field of a GridCreationParams.
	/// copyParams writes every field through the setters, and PrepareGridGenerator reads only the
	/// EPSG code.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetGridRadius(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetGridRadius(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetFillGaps(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetFillGaps(GridCreationParams* __p0, [MarshalAs(UnmanagedType.U1)] Boolean __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetGapRadius(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetGapRadius(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial GridCreationParams.InterpolationMethod GetInterpolationMethod(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetInterpolationMethod(GridCreationParams* __p0, GridCreationParams.InterpolationMethod __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetGapping(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetGapping(GridCreationParams* __p0, [MarshalAs(UnmanagedType.U1)] Boolean __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetFillAll(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetFillAll(GridCreationParams* __p0, [MarshalAs(UnmanagedType.U1)] Boolean __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetFillRadius(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetFillRadius(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetFillBound(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetFillBound(GridCreationParams* __p0, [MarshalAs(UnmanagedType.U1)] Boolean __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetMaxIntensity(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetMaxIntensity(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetMinIntensity(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetMinIntensity(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Single GetCellSize(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetCellSize(GridCreationParams* __p0, Single __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial GridCreationParams.GridStyle GetGridStyle(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetGridStyle(GridCreationParams* __p0, GridCreationParams.GridStyle __p1);

	/// <summary>
	/// PrepareGridGenerator reads this code as its input coordinate system. copyParams overwrites
	/// it afterwards with the code derived from the defaults.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial UInt16 GetGridEpsgCode(GridCreationParams* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetGridEpsgCode(GridCreationParams* __p0, UInt16 __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void LeaveCriticalSection(_RTL_CRITICAL_SECTION* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Char* GetTempFolder();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* __p0, UInt32 __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner0(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner1(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner2(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner3(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner4(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner5(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner6(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void GetFrustumCorner7(AcPointCloudViewFrustum* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetFrustumState0(AcPointCloudViewFrustum* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetFrustumState1(AcPointCloudViewFrustum* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 __CxxRegisterExceptionObject(void* __p0, void* __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void* __RTDynamicCast(void* __p0, Int32 __p1, void* __p2, void* __p3, Int32 __p4);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial SByte* strtok_s(SByte* __p0, SByte* __p1, SByte** __p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 CLSIDFromString(Char* __p0, _GUID* __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 _wtoi(Char* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void* memmove(void* __p0, void* __p1, UInt32 __p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 _wsopen_s(Int32* __p0, Char* __p1, Int32 __p2, Int32 __p3, Int32 __p4);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void ThrowLengthError(SByte* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void ThrowOutOfRange(SByte* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial std.exception* ConstructException(std.exception* __p0, std.exception* __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial std.exception* ConstructException(std.exception* __p0, SByte** __p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void DestroyException(std.exception* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial CalneRex* Engine();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 _wfopen_s(_iobuf** __p0, Char* __p1, Char* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial ISelDefCollection* GetSelDefCollection();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial IPointCloudEngine* GetPointCloudEngine();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial ICalneRex* GetCalneRex();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial PointCloudSelectionDef* ConstructSelectionDef(PointCloudSelectionDef* __p0, PointCloudSelectionDef* __p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial PointCloudSelectionDef* ConstructSelectionDef(PointCloudSelectionDef* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void DestroySelectionDef(PointCloudSelectionDef* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionBox(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionProximity(PointCloudSelectionDef* __p0, Double* __p1, UInt64 __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionCircle(PointCloudSelectionDef* __p0, Double* __p1, Double __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionSphere(PointCloudSelectionDef* __p0, Double* __p1, Double __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionElevation(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionClass(PointCloudSelectionDef* __p0, Byte __p1, Byte __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionIntensity(PointCloudSelectionDef* __p0, Single __p1, Single __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void SetSelectionPolygon(PointCloudSelectionDef* __p0, Double* __p1, UInt32 __p2, Double* __p3, Double* __p4);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial PointCloudSelectionDef.SelectionType GetSelectionType(PointCloudSelectionDef* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionPolygon(PointCloudSelectionDef* __p0, UInt32* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial Double* GetSelectionPolygonPoints(PointCloudSelectionDef* __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionBox(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionProximity(PointCloudSelectionDef* __p0, Double* __p1, UInt64* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionCircle(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionSphere(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2, Double* __p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionElevation(PointCloudSelectionDef* __p0, Double* __p1, Double* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionClass(PointCloudSelectionDef* __p0, Byte* __p1, Byte* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static partial Boolean GetSelectionIntensity(PointCloudSelectionDef* __p0, Single* __p1, Single* __p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void* AllocateMemory(UInt32 __p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static partial void* _getFiberPtrId();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void _amsg_exit(Int32 __p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static partial void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void Sleep(UInt32 __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void _cexit();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial Int32 __FrameUnwindFilter(_EXCEPTION_POINTERS* __p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static partial void terminate();

	internal static void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// Compares count UTF-16 units in order and returns -1 or 1 at the first difference, or 0 when
	/// the units are all equal or count is 0. For example "abc" against "abd" with count 3 differs
	/// at the third unit, and since 'c' is less than 'd' the result is -1.
	/// </summary>
	internal static Int32 CompareChars(Char* first1, Char* first2, UInt32 count)
	{
		for (; count > 0u; count--, first1++, first2++)
		{
			if (*first1 != *first2)
			{
				return *first1 < *first2 ? -1 : 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Shifting count left by one turns characters into bytes, two bytes per Char, so 5 characters
	/// move 10 bytes. memmove copes with overlapping source and destination ranges.
	/// </summary>
	internal static Char* MoveChars(Char* first1, Char* first2, UInt32 count)
	{
		return (Char*)memmove(first1, first2, count << 1);
	}

	internal static void ReleaseMapStorage(std.af* map)
	{
		// Reinterprets the pointer as the type DestructMap takes and forwards to it; nothing else
		// happens here.
		DestructMap((std.ao*)map);
	}

	internal static void ReleasePairStorage(std.ag* pair)
	{
		DestructPair((std.ah*)pair);
	}

	/// <summary>
	/// Returns an EPSG code for a coordinate system or projection, or 0 when both are null or
	/// EPSGPrjConvertor.ConvertFromIGMAP fails. Callers such as getEPSGCode and copyParams pass the
	/// 0 on unchanged.
	/// </summary>
	internal static UInt16 ConvertToEpsgCode(CoorSys cs, Projection prj)
	{
		if (cs == null && prj == null)
		{
			return 0;
		}
		EPSGPrjConvertor convertor = new EPSGPrjConvertor();
		// When both arguments are given, the projection wins. The convertor is then told not to
		// use the geographic coordinate system, and only prj.IgmapCode is converted.
		if (prj != null)
		{
			convertor.UseGeoCoorSys = false;
			convertor.IGMAPCode = (UInt16)prj.IgmapCode;
		}
		else
		{
			convertor.UseGeoCoorSys = true;
			convertor.IGMAPCode = (UInt16)cs.IgmapCode;
		}
		if (convertor.ConvertFromIGMAP())
		{
			return convertor.EPSGCode;
		}
		return 0;
	}

	/// <summary>
	/// Inverse of ConvertToEpsgCode. On success both outputs come from the convertor's MCoorSys and
	/// MProjection; on failure both are set to null, so callers never keep values from an earlier
	/// call.
	/// </summary>
	internal static void ConvertFromEpsgCode(UInt16 code, ref CoorSys cs, ref Projection prj)
	{
		EPSGPrjConvertor convertor = new EPSGPrjConvertor();
		convertor.EPSGCode = code;
		if (convertor.ConvertToIGMAP())
		{
			cs = ((BasePrjConvertor)convertor).MCoorSys;
			prj = ((BasePrjConvertor)convertor).MProjection;
		}
		else
		{
			cs = null;
			prj = null;
		}
	}

	/// <summary>
	/// Chooses an importer from the file extension. The order of the tests matters because the
	/// first match wins, and the result is null when no extension matches.
	/// </summary>
	internal static BaseImport CreateImporter(String srcFile)
	{
		BaseImport importer = null;
		// Takes the last five characters in lower case and searches them for the extension. For
		// "scan.LAS" that gives "n.las", which contains ".las". A name shorter than five
		// characters makes Substring throw.
		String extension = srcFile.Substring(srcFile.Length - 5).ToLower();
		if (extension.Contains(".las"))
		{
			importer = new ImportLAS();
		}
		else if (extension.Contains(".xyz"))
		{
			ImportASCII ascii = new ImportASCII();
			// Plain .xyz files are treated as having no colour columns. PrepareImportFile switches
			// this to columns 3–5 when HasColorColumns reports that the file has colour.
			ascii.PosBlue = -1;
			ascii.PosGreen = -1;
			ascii.PosRed = -1;
			importer = ascii;
		}
		else if (extension.Contains(".tif"))
		{
			importer = new ImportTIFF();
		}
		else if (extension.Contains(".dem"))
		{
			importer = new ImportUSGS();
		}
		else if (extension.Contains(".asc"))
		{
			// .asc and .flt both map to ImportESRI.
			importer = new ImportESRI();
		}
		else if (extension.Contains(".flt"))
		{
			importer = new ImportESRI();
		}
		else if (extension.Contains(".ddf"))
		{
			importer = new ImportSDTS();
		}
		// Null tells PrepareImportFile that the format is unsupported, and it returns Failed.
		return importer;
	}

	/// <summary>
	/// Validates an import and registers it in ProcessList under the ISD file name without
	/// converting anything. The steps run in order: create the importer, adjust ASCII colour
	/// columns, CanConvertFile, disk-space check, LAS validation, registration. Any false result
	/// stops the chain with PCE_Error.Failed.
	/// </summary>
	internal static PCE_Error PrepareImportFile(Char* srcfile, Char* isdfile)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			UInt64 requiredSpace = 0ul;
			String isdName = new String(isdfile);
			String srcName = new String(srcfile);
			BaseImport importer = CreateImporter(srcName);
			ok = importer != null;
			if (ok)
			{
				// HasColorColumns is checked whatever the importer type, but the result is only
				// applied when the importer is an ImportASCII.
				if (HasColorColumns(srcfile))
				{
					ImportASCII ascii = importer as ImportASCII;
					if (ascii != null)
					{
						ascii.PosRed = 3;
						ascii.PosGreen = 4;
						ascii.PosBlue = 5;
					}
				}
				ok = importer.CanConvertFile(srcName);
				if (ok)
				{
					ok = importer.CheckFreeDiskSpace(srcName, isdName, ref requiredSpace);
					if (ok)
					{
						// A required-space figure of 0 counts as failure, even when
						// CheckFreeDiskSpace returned true.
						ok = requiredSpace > 0ul;
						if (ok)
						{
							// LAS files get an extra validity check. A bad file is reported as
							// InvalidLasFile instead of the generic Failed.
							if (importer is ImportLAS && !isValidLasFile(srcfile))
							{
								error = PCE_Error.InvalidLasFile;
								ok = false;
							}
							else
							{
								// The entry's key is the ISD name, and later calls must use the
								// same string to find it.
								ok = ProcessList.Add(isdName, importer);
							}
						}
					}
				}
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			// Only BaseException is mapped here. Other exception types leave the method.
			error = GetErrCode(ex);
		}
		// A false result from any step returns the error still holding Failed. Only a caught
		// BaseException supplies a more specific code.
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Returns the progress of the process registered under processName. The value stays at 50 when
	/// no process has that name, and becomes 0 when the lookup or the progress read throws a
	/// BaseException.
	/// </summary>
	internal static Double ProcessProgress(Char* processName)
	{
		Double progress = 50d;
		try
		{
			IProcess process = ProcessList.Find(new String(processName));
			if (process != null)
			{
				progress = process.ProcessProgress;
			}
		}
		catch (BaseException)
		{
			progress = 0d;
		}
		return progress;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean ProcessRemove(Char* processName)
	{
		// Removes the entry without terminating it and always reports true.
		ProcessList.Remove(new String(processName));
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean ProcessCancel(Char* processName)
	{
		Boolean failed = false;
		try
		{
			// The entry is taken out of ProcessList before TerminateProcess is called, so it can
			// no longer be found even if terminating throws.
			IProcess process = ProcessList.Remove(new String(processName));
			if (process != null)
			{
				process.TerminateProcess();
			}
		}
		catch (BaseException)
		{
			failed = true;
		}
		// The result is true when the cancel succeeded, as for ProcessRemove.
		return !failed;
	}

	/// <summary>
	/// Only .las and .xyz destinations give a vector exporter. Any other extension returns null,
	/// which PrepareExportFile treats as failure.
	/// </summary>
	internal static BaseExport CreateVectorExporter(String dstFile)
	{
		BaseExport exporter = null;
		String extension = dstFile.Substring(dstFile.Length - 5).ToLower();
		if (extension.Contains(".las"))
		{
			exporter = new ExportLAS();
		}
		else if (extension.Contains(".xyz"))
		{
			exporter = new ExportASCII(ExportASCIITypeRecord.XYZ);
		}
		return exporter;
	}

	/// <summary>
	/// .tif exports write the Elevation attribute; .asc uses ExportESRIAsc.
	/// </summary>
	internal static BaseExport CreateRasterExporter(String dstFile)
	{
		BaseExport exporter = null;
		String extension = dstFile.Substring(dstFile.Length - 5).ToLower();
		if (extension.Contains(".tif"))
		{
			ExportTIFF tiff = new ExportTIFF();
			tiff.OutputAttributeType = AttributeType.Elevation;
			exporter = tiff;
		}
		else if (extension.Contains(".asc"))
		{
			exporter = new ExportESRIAsc();
		}
		return exporter;
	}

	/// <summary>
	/// Picks a vector or raster exporter family from the layer type recorded in the source file,
	/// then a concrete exporter from the destination extension. It checks convertibility and disk
	/// space, then registers the exporter under the destination name for Export to pick up.
	/// </summary>
	internal static PCE_Error PrepareExportFile(Char* srcfile, Char* dstfile)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			UInt64 requiredSpace = 0ul;
			String dstName = new String(dstfile);
			String srcName = new String(srcfile);
			BaseExport exporter;
			// isVectorFile(String) reads the layer type from the file itself, so the source
			// extension plays no part in this choice.
			if (isVectorFile(srcName))
			{
				exporter = CreateVectorExporter(dstName);
			}
			else
			{
				exporter = CreateRasterExporter(dstName);
			}
			ok = exporter != null;
			if (ok)
			{
				ok = exporter.CanConvertFile(srcName);
				if (ok)
				{
					ok = exporter.CheckFreeDiskSpace(srcName, dstName, ref requiredSpace);
					if (ok)
					{
						ok = ProcessList.Add(dstName, exporter);
					}
				}
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Runs an export prepared by PrepareExportFile. The lookup uses the destination name, so
	/// without a matching earlier prepare call the result is Failed.
	/// </summary>
	internal static PCE_Error Export(Char* srcfile, Char* dstfile, [MarshalAs(UnmanagedType.U1)] Boolean @async)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			String dstName = new String(dstfile);
			String srcName = new String(srcfile);
			BaseExport exporter = ProcessList.Find(dstName) as BaseExport;
			ok = exporter != null;
			if (ok)
			{
				ok = exporter.ConvertFile(srcName, dstName);
			}
			// In synchronous mode the entry is removed even when the conversion failed. In async
			// mode it stays so ProcessProgress, ProcessCancel or ProcessRemove can still reach it.
			if (!@async)
			{
				ProcessList.Remove(dstName);
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Coordinate system and projection are taken from this single file, which callers pass as the
	/// first source.
	/// </summary>
	internal static MergeParameters CreateVectorMergeParameters(String src)
	{
		VectorMergeParameters parameters = new VectorMergeParameters();
		VectorLayer layer = new VectorLayer();
		layer.Open(src);
		parameters.CoorSys = layer.CoorSys;
		parameters.Projection = layer.Projection;
		layer.Close();
		return parameters;
	}

	internal static MergeParameters CreateRasterMergeParameters(String src)
	{
		RasterMergeParameters parameters = new RasterMergeParameters();
		RasterLayer layer = new RasterLayer();
		layer.Open(src);
		parameters.CoorSys = layer.CoorSys;
		parameters.Projection = layer.Projection;
		// Cell size is read for level 1 of the first source, and overlapping cells are averaged.
		parameters.CellSize = layer.GetCellSizeOnJagge(1u);
		parameters.OverlapMode = OverlapMode.Average;
		layer.Close();
		return parameters;
	}

	/// <summary>
	/// Uses the first source's coordinate system and projection for the whole merge, then checks
	/// the set of files and the disk space before registering the merger under dst. An empty list
	/// throws on srcs[0].
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean vectorMergeMgd(List<String> srcs, String dst)
	{
		UInt64 requiredSpace = 0ul;
		String firstSource = srcs[0];
		VectorMergeParameters parameters = new VectorMergeParameters();
		VectorLayer layer = new VectorLayer();
		layer.Open(firstSource);
		parameters.CoorSys = layer.CoorSys;
		parameters.Projection = layer.Projection;
		layer.Close();
		VectorMerger merger = new VectorMerger();
		Boolean ok = merger.CheckMergeFiles(srcs, parameters);
		if (ok)
		{
			ok = merger.CheckFreeDiskSpace(srcs, dst, parameters, ref requiredSpace);
			if (ok)
			{
				ok = ProcessList.Add(dst, merger);
			}
		}
		return ok;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean rasterMergeMgd(List<String> srcs, String dst)
	{
		UInt64 requiredSpace = 0ul;
		// Unlike vectorMergeMgd, the parameters come from CreateRasterMergeParameters, which also
		// fixes cell size and overlap mode.
		MergeParameters parameters = CreateRasterMergeParameters(srcs[0]);
		RasterMerger merger = new RasterMerger();
		Boolean ok = merger.CheckMergeFiles(srcs, parameters);
		if (ok)
		{
			ok = merger.CheckFreeDiskSpace(srcs, dst, parameters, ref requiredSpace);
			if (ok)
			{
				ok = ProcessList.Add(dst, merger);
			}
		}
		return ok;
	}

	/// <summary>
	/// Reads the native list of source names, requires them all to have the same vector-or-raster
	/// type as the first one, and hands the list to the matching merge helper. Any mixed list
	/// returns Failed.
	/// </summary>
	internal static PCE_Error PrepareMergeFiles(std.ai* srcfnames, Char* mfile)
	{
		Boolean ok = true;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			Boolean isVector = false;
			String mergedName = new String(mfile);
			List<String> sources = new List<String>();
			// ok is part of the loop condition, so reading stops at the first file whose type
			// differs from the first file's type.
			for (UInt32 index = 0u; ok && index < GetStringVectorSize(srcfnames); index++)
			{
				// Elements of the native list lie 28 bytes apart, the same stride
				// GetStringVectorSize divides by.
				String source = new String(GetStringChars((std.ae*)(*(Byte**)srcfnames + index * 28u)));
				if (index == 0u)
				{
					isVector = isVectorFile(source);
				}
				else
				{
					ok = isVectorFile(source) == isVector;
				}
				sources.Add(source);
			}
			if (ok)
			{
				if (isVector)
				{
					ok = vectorMergeMgd(sources, mergedName);
				}
				else
				{
					ok = rasterMergeMgd(sources, mergedName);
				}
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Copies generator parameters into the native GridCreationParams. Radius, gap radius, fill
	/// radius and cell size are multiplied by the projection unit; intensities and flags are copied
	/// unchanged.
	/// </summary>
	internal static void copyParams(GenerateParameters src, GridCreationParams* dst)
	{
		Double unitScale = 1d;
		Projection projection = src.Projection;
		// A missing projection or a unit of 0 leaves the scale at 1. For example, a radius of 2.0
		// with a unit of 0.5 is written as 1.0, and without a projection it is written as 2.0.
		if (projection != null && projection.Unit != 0d)
		{
			unitScale = projection.Unit;
		}
		SetGridRadius(dst, (Single)(src.Radius * unitScale));
		SetFillGaps(dst, src.FillGaps);
		SetGapRadius(dst, (Single)(src.GapRadius * unitScale));
		SetGapping(dst, src.Gapping);
		SetFillAll(dst, src.FillAll);
		SetFillRadius(dst, (Single)(src.FillRadius * unitScale));
		SetFillBound(dst, src.FillBound);
		SetMaxIntensity(dst, src.MaxIntensity);
		SetMinIntensity(dst, src.MinIntensity);
		SetCellSize(dst, (Single)(src.CellSize * unitScale));
		// Any StyleMode other than Elevation, including values added later, becomes the Intensity
		// grid style.
		GridCreationParams.GridStyle style = src.StyleMode != StyleMode.Elevation ? GridCreationParams.GridStyle.Intensity : GridCreationParams.GridStyle.Elevation;
		SetGridStyle(dst, style);
		switch (src.InterpolationMode)
		{
		case InterpolationMode.Linear:
			SetInterpolationMethod(dst, GridCreationParams.InterpolationMethod.Linear);
			break;
		case InterpolationMode.NearestNeighbor:
			SetInterpolationMethod(dst, GridCreationParams.InterpolationMethod.NearestNeighbor);
			break;
		case InterpolationMode.InverseDistance:
			SetInterpolationMethod(dst, GridCreationParams.InterpolationMethod.InverseDistance);
			break;
		case InterpolationMode.Kriging:
			SetInterpolationMethod(dst, GridCreationParams.InterpolationMethod.Kriging);
			break;
		// Interpolation modes not listed here are written as None.
		default:
			SetInterpolationMethod(dst, GridCreationParams.InterpolationMethod.None);
			break;
		}
		// The EPSG code is recomputed from src rather than kept from dst, so a code that
		// ConvertToEpsgCode cannot convert becomes 0.
		SetGridEpsgCode(dst, ConvertToEpsgCode(src.CoorSys, src.Projection));
	}

	/// <summary>
	/// Builds grid parameters from the EPSG code held in p. It sets that coordinate system and
	/// projection on gp, checks the source files, then replaces gp with the generator's defaults
	/// and writes them back into p. A null generator returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean PrepareGridGenerator(ref GenerateParameters gp, ref LidarGridGenerator gg, List<String> srcs, GridCreationParams* p)
	{
		Boolean ok = gg != null;
		if (ok)
		{
			CoorSys cs;
			Projection prj;
			UInt16 epsgCode = GetGridEpsgCode(p);
			EPSGPrjConvertor convertor = new EPSGPrjConvertor();
			convertor.EPSGCode = epsgCode;
			// Same conversion as ConvertFromEpsgCode: both values become null when the code cannot
			// be converted.
			if (convertor.ConvertToIGMAP())
			{
				cs = ((BasePrjConvertor)convertor).MCoorSys;
				prj = ((BasePrjConvertor)convertor).MProjection;
			}
			else
			{
				cs = null;
				prj = null;
			}
			// CheckSourceFiles sees the caller's gp with only the coordinate system and projection
			// changed.
			gp.CoorSys = cs;
			gp.Projection = prj;
			ok = gg.CheckSourceFiles(srcs, gp);
			if (ok)
			{
				// The caller's gp is replaced entirely by the defaults, not merged with them.
				GenerateParameters defaults = gg.GetDefaultParameters(srcs, cs, prj);
				gp = defaults;
				// p is overwritten so the native caller can read the default radii, cell size and
				// style that will actually be used.
				copyParams(defaults, p);
			}
		}
		return ok;
	}

	/// <summary>
	/// Reads the source list, prepares a new LidarGridGenerator, checks disk space and registers
	/// the generator under the destination name. CreateGrid depends on that registration.
	/// </summary>
	internal static PCE_Error PrepareCreateGrid(std.ai* srcFiles, Char* dstfile, GridCreationParams* p)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			UInt64 requiredSpace = 0ul;
			String dstName = new String(dstfile);
			List<String> sources = new List<String>();
			for (UInt32 index = 0u; index < GetStringVectorSize(srcFiles); index++)
			{
				sources.Add(new String(GetStringChars((std.ae*)(*(Byte**)srcFiles + index * 28u))));
			}
			GenerateParameters parameters = new GenerateParameters();
			LidarGridGenerator generator = new LidarGridGenerator();
			ok = PrepareGridGenerator(ref parameters, ref generator, sources, p);
			if (ok)
			{
				ok = generator.CheckFreeDiskSpace(sources, dstName, parameters, ref requiredSpace);
				if (ok)
				{
					ok = ProcessList.Add(dstName, generator);
				}
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	internal static PCE_Error CreateGrid(std.ai* srcFiles, Char* dstfile, GridCreationParams* p, [MarshalAs(UnmanagedType.U1)] Boolean @async)
	{
		Boolean ok = true;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			String dstName = new String(dstfile);
			List<String> sources = new List<String>();
			for (UInt32 index = 0u; index < GetStringVectorSize(srcFiles); index++)
			{
				sources.Add(new String(GetStringChars((std.ae*)(*(Byte**)srcFiles + index * 28u))));
			}
			GenerateParameters parameters = new GenerateParameters();
			LidarGridGenerator generator = ProcessList.Find(dstName) as LidarGridGenerator;
			// Parameters are rebuilt from p a second time. If PrepareCreateGrid never ran for this
			// name, generator is null and the call returns false.
			ok = PrepareGridGenerator(ref parameters, ref generator, sources, p);
			if (ok)
			{
				ok = generator.Generate(sources, dstName, parameters);
			}
			// Same rule as Export: a synchronous call removes the entry whatever the outcome.
			if (!@async)
			{
				ProcessList.Remove(dstName);
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Reads the points of a vector layer that fall inside a view frustum into the native buffer.
	/// </summary>
	internal static PCE_Error readPointsToBuffer(VectorLayer vl, FrustumSelection ext, IPointCloudDataBuffer* buffer, UInt32 prmdLevel, MaskingType mt, [MarshalAs(UnmanagedType.U1)] Boolean capRead, IPointCloudFilter* pCustomFilter)
	{
		PCE_Error result = PCE_Error.Failed;
		try
		{
			// The masking type is applied only when the layer has tagged objects. Otherwise the
			// selection keeps its own default masking.
			if (vl.ExistTaggedObjects())
			{
				ext.Masking = mt;
			}
			result = CopyPointsToBuffer(vl.GetObjects(ext, prmdLevel), buffer, capRead, pCustomFilter);
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	/// <summary>
	/// Box variant. Box3DNet fields are passed in the order left, bottom, right, top, zMin, zMax,
	/// the order BoxXYZSelection expects.
	/// </summary>
	internal static PCE_Error readPointsToBuffer(VectorLayer vl, Box3DNet ext, IPointCloudDataBuffer* buffer, UInt32 prmdLevel, MaskingType mt, [MarshalAs(UnmanagedType.U1)] Boolean capRead, IPointCloudFilter* pCustomFilter)
	{
		PCE_Error result = PCE_Error.Failed;
		try
		{
			Boolean hasTags = vl.ExistTaggedObjects();
			BoxXYZSelection selection = new BoxXYZSelection(ext.left, ext.bottom, ext.right, ext.top, ext.zMin, ext.zMax);
			if (hasTags)
			{
				selection.Masking = mt;
			}
			result = CopyPointsToBuffer(vl.GetObjects(selection, prmdLevel), buffer, capRead, pCustomFilter);
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	/// <summary>
	/// Finds the layer for fileHandle and reads points into the buffer: a vector layer by frustum
	/// or box, a raster layer by box. A handle of 0 or an unknown handle returns Failed, and any
	/// other layer type returns WrongFileType.
	/// </summary>
	internal static PCE_Error extractPoints(UInt32 fileHandle, UInt32 prmdLevel, Double* minPt, Double* maxPt, AcPointCloudViewFrustum* pFrustum, IPointCloudDataBuffer* buffer, IPointCloudDataFile.selType tt, [MarshalAs(UnmanagedType.U1)] Boolean capRead, IPointCloudFilter* pCustomFilter)
	{
		PCE_Error result = PCE_Error.Failed;
		try
		{
			if (fileHandle != 0u)
			{
				LidarLayer layer = LidarLayerCache.Find(fileHandle);
				if (layer != null)
				{
					MaskingType masking;
					// Any selection type other than Tagged or Untagged reads all points without
					// masking.
					if (tt == IPointCloudDataFile.selType.Tagged)
					{
						masking = MaskingType.Tagged;
					}
					else if (tt == IPointCloudDataFile.selType.Untagged)
					{
						masking = MaskingType.Untagged;
					}
					else
					{
						masking = MaskingType.None;
					}
					// minPt and maxPt each hold x, y, z, rearranged into the left, bottom, right,
					// top, zMin, zMax order the box constructor takes.
					Box3DNet box = new Box3DNet(minPt[0], minPt[1], maxPt[0], maxPt[1], minPt[2], maxPt[2]);
					if (layer.Type == LayerType.Vector)
					{
						VectorLayer vectorLayer = layer as VectorLayer;
						// A non-null frustum takes priority over the box, but only for vector
						// layers.
						if (pFrustum != null)
						{
							FrustumSelection frustum = ToFrustumSelection(pFrustum);
							result = readPointsToBuffer(vectorLayer, frustum, buffer, prmdLevel, masking, capRead, pCustomFilter);
						}
						else
						{
							result = readPointsToBuffer(vectorLayer, box, buffer, prmdLevel, masking, capRead, pCustomFilter);
						}
					}
					else if (layer.Type == LayerType.Raster)
					{
						// The raster overload takes neither capRead nor the custom filter, so both
						// are ignored for raster layers.
						result = readPointsToBuffer(layer as RasterLayer, box, buffer, prmdLevel, masking);
					}
					else
					{
						result = PCE_Error.WrongFileType;
					}
				}
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	/// <summary>
	/// Returns the ID of the first tagged set whose description equals desc exactly, or Guid.Empty
	/// when none does.
	/// </summary>
	internal static Guid FindTaggedSet(VectorLayer vl, String desc)
	{
		// Enumerates a copy of the ID list, not the layer's list itself.
		foreach (Guid id in new List<Guid>(vl.GetAllTaggedObjectsIDList()))
		{
			if (desc == vl.GetTaggedObjectsDescription(id))
			{
				return id;
			}
		}
		return Guid.Empty;
	}

	/// <summary>
	/// Adds the selected points to the tagged set named desc. The set is created when no set with
	/// that description exists; otherwise the selection is appended to it. A later check decides
	/// whether anything ended up tagged.
	/// </summary>
	internal static PCE_Error TagObjects(VectorLayer vl, SelectionParameters sel, Char* desc)
	{
		String description = new String(desc);
		Guid existing = FindTaggedSet(vl, description);
		Guid tagId = existing;
		if (existing == Guid.Empty)
		{
			tagId = vl.TagObjects(sel, description);
		}
		else if (!vl.AppendTagObjects(existing, sel))
		{
			return PCE_Error.Failed;
		}
		// NoTaggedObjects means the set is empty after tagging, for example because the selection
		// matched no points.
		if (vl.ExistTaggedObjects(tagId))
		{
			return PCE_Error.Ok;
		}
		return PCE_Error.NoTaggedObjects;
	}

	/// <summary>
	/// Tags points inside a polygon of count x,y pairs, within a z range. A null point array
	/// returns Failed before the layer lookup.
	/// </summary>
	internal static PCE_Error tagPolygon(UInt32 fileHandle, Double* pts, UInt32 count, Double* zmin, Double* zmax, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		if (pts == null)
		{
			return PCE_Error.Failed;
		}
		// The lookup runs before the try block. An unknown handle or a non-vector layer leaves
		// result at Ok with nothing tagged; the same rule holds for the other tag methods.
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				List<LocatorNet> points = new List<LocatorNet>();
				for (UInt32 index = 0u; index < count; index++)
				{
					// Vertices are packed as consecutive x,y doubles, two per vertex.
					Double* point = pts + index * 2u;
					points.Add(new LocatorNet(point[0], point[1]));
				}
				// The ring is closed when the last vertex differs from the first. For example
				// (0,0),(1,0),(1,1) gives count 3, so lastPoint is pts+4, which is (1,1); it
				// differs from (0,0), so (0,0) is appended for four points.
				Double* lastPoint = pts + (count * 2u - 2u);
				if (pts[0] != lastPoint[0] || pts[1] != lastPoint[1])
				{
					points.Add(new LocatorNet(pts[0], pts[1]));
				}
				Polygon2DZRangeSelection selection = new Polygon2DZRangeSelection(points, *zmin, *zmax);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagProximity(UInt32 fileHandle, Double* cntr, UInt64* count, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// Uses only x and y of the centre; count is read through its pointer and passed as
				// the proximity count.
				ProximitySelection selection = new ProximitySelection(cntr[0], cntr[1], *count);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagBox(UInt32 fileHandle, Double* min, Double* max, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// min and max each hold x, y, z, in the same arrangement extractPoints uses.
				BoxXYZSelection selection = new BoxXYZSelection(min[0], min[1], max[0], max[1], min[2], max[2]);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagCircle(UInt32 fileHandle, Double* cntr, Double* radius, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// The radius comes before the centre coordinates in this constructor's argument
				// order.
				CircleSelection selection = new CircleSelection(*radius, cntr[0], cntr[1]);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagSphere(UInt32 fileHandle, Double* cntr, Double* radius, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// Unlike tagCircle, the centre's z coordinate is also used.
				SphereSelection selection = new SphereSelection(*radius, cntr[0], cntr[1], cntr[2]);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagClass(UInt32 fileHandle, Byte min, Byte max, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// The byte bounds are widened to double for the classification attribute range.
				AttributeRangeSelection selection = new AttributeRangeSelection(PointLAS.Attribute.Classification, (Double)min, (Double)max);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagElevation(UInt32 fileHandle, Double* min, Double* max, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// The elevation range is applied to the Z attribute.
				AttributeRangeSelection selection = new AttributeRangeSelection(PointLAS.Attribute.Z, *min, *max);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagIntensity(UInt32 fileHandle, Single min, Single max, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// The single-precision bounds are widened to double for the intensity range.
				AttributeRangeSelection selection = new AttributeRangeSelection(PointLAS.Attribute.Intensity, (Double)min, (Double)max);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagUnion(UInt32 fileHandle, _GUID* lhs, _GUID* rhs, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// Both native GUIDs are converted with FromGUID. The combined selection is then
				// stored under desc, as a new set or added to an existing set with that
				// description.
				Guid left = FromGUID(lhs);
				Guid right = FromGUID(rhs);
				UnionTaggedSetsSelection selection = new UnionTaggedSetsSelection(left, right);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagIntersection(UInt32 fileHandle, _GUID* lhs, _GUID* rhs, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				Guid left = FromGUID(lhs);
				Guid right = FromGUID(rhs);
				// Same flow as tagUnion, with an intersection of the two sets.
				IntersectionTaggedSetsSelection selection = new IntersectionTaggedSetsSelection(left, right);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error tagSymmetricDiff(UInt32 fileHandle, _GUID* lhs, _GUID* rhs, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				Guid left = FromGUID(lhs);
				Guid right = FromGUID(rhs);
				// Same flow as tagUnion, with a symmetric difference of the two sets.
				SymmetricDifferenceTaggedSetsSelection selection = new SymmetricDifferenceTaggedSetsSelection(left, right);
				result = TagObjects(layer, selection, desc);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error removeTags(UInt32 fileHandle)
	{
		PCE_Error result = PCE_Error.Ok;
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// Clears every tagged set of the layer.
				layer.ResetTaggedObjects();
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error removeTags(UInt32 fileHandle, Char* desc)
	{
		PCE_Error result = PCE_Error.Ok;
		String description = new String(desc);
		VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
		try
		{
			if (layer != null)
			{
				// When no set has this description, FindTaggedSet yields Guid.Empty and that value
				// is passed on as it is.
				Guid tagId = FindTaggedSet(layer, description);
				layer.ResetTaggedObjects(tagId);
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	/// <summary>
	/// Writes a new file from the whole layer extent. The selection type decides whether only
	/// tagged points, only untagged points or all points are written.
	/// </summary>
	internal static PCE_Error saveAs(UInt32 fileHandle, Char* dstFile, IPointCloudDataFile.selType tt)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			VectorLayer layer = LidarLayerCache.Find(fileHandle) as VectorLayer;
			if (layer != null)
			{
				String dstName = new String(dstFile);
				// The box spans the full extent, so only the masking limits which points are
				// written.
				Box3DNet extent = layer.Extent;
				BoxXYZSelection selection = new BoxXYZSelection(extent.left, extent.bottom, extent.right, extent.top, extent.zMin, extent.zMax);
				switch (tt)
				{
				case IPointCloudDataFile.selType.Tagged:
					selection.Masking = MaskingType.Tagged;
					break;
				case IPointCloudDataFile.selType.Untagged:
					selection.Masking = MaskingType.Untagged;
					break;
				default:
					selection.Masking = MaskingType.None;
					break;
				}
				ok = layer.MakeNewFile(selection, dstName);
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Decides from the layer type stored in the file, not from the file name.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean isVectorFile(String isdFile)
	{
		return LidarLayer.GetLayerType(isdFile) == LayerType.Vector;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean isVectorFile(UInt32 fileHandle)
	{
		// An unknown handle counts as not vector.
		LidarLayer layer = LidarLayerCache.Find(fileHandle);
		if (layer != null)
		{
			return layer.Type == LayerType.Vector;
		}
		return false;
	}

	internal static void CloseISDFile(UInt32 fileHandle)
	{
		LidarLayerCache.Close(fileHandle);
	}

	/// <summary>
	/// The returned handle is the key that the handle-based methods here pass to
	/// LidarLayerCache.Find.
	/// </summary>
	internal static UInt32 OpenISDFile(Char* fname)
	{
		return LidarLayerCache.Open(new String(fname));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean getExtent(UInt32 fHandle, Double* minPt, Double* maxPt, UInt64* pointCount, UInt32* levelCount, std.ak* pointCounts, std.al* cellSizes)
	{
		// Returns false for an unknown handle; otherwise the layer overload fills every output.
		LidarLayer layer = LidarLayerCache.Find(fHandle);
		if (layer != null)
		{
			return getExtent(layer, minPt, maxPt, pointCount, levelCount, pointCounts, cellSizes);
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for an unknown handle or for a coordinate system that cannot be converted.
	/// </summary>
	internal static UInt16 getEPSGCode(UInt32 fHandle)
	{
		UInt16 code = 0;
		LidarLayer layer = LidarLayerCache.Find(fHandle);
		if (layer != null)
		{
			code = ConvertToEpsgCode(layer.CoorSys, layer.Projection);
		}
		return code;
	}

	internal static Double getCSUnitInMeters(UInt32 fHandle)
	{
		// Returns 0 when the handle is unknown or the layer has no projection.
		Double unit = 0d;
		LidarLayer layer = LidarLayerCache.Find(fHandle);
		if (layer != null && layer.Projection != null)
		{
			unit = layer.Projection.Unit;
		}
		return unit;
	}

	internal static void DestroyCodecEntry(std.am* entry)
	{
		DestructCodecEntry((std.an*)entry);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean GetCodecInfo([MarshalAs(UnmanagedType.U1)] Boolean import, [MarshalAs(UnmanagedType.U1)] Boolean vector, std.w* codecs)
	{
		// These three methods forward directly to CODEC_Collection.
		return CODEC_Collection.GetCodecInfo(import, vector, codecs);
	}

	internal static CodecInfo FindCodec([MarshalAs(UnmanagedType.U1)] Boolean import, [MarshalAs(UnmanagedType.U1)] Boolean vector, Char* name, Char* ext)
	{
		return CODEC_Collection.FindCodec(import, vector, name, ext);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean AddCodecInfo(Char* name, Char* assemblyPath, Char* ext, [MarshalAs(UnmanagedType.U1)] Boolean vecImport, [MarshalAs(UnmanagedType.U1)] Boolean vecExport, [MarshalAs(UnmanagedType.U1)] Boolean rasImport, [MarshalAs(UnmanagedType.U1)] Boolean rasExport)
	{
		return CODEC_Collection.AddCodecInfo(name, assemblyPath, ext, vecImport, vecExport, rasImport, rasExport);
	}

	/// <summary>
	/// Imports through a named codec into an ISD file. The EPSG code, pyramid flag and all three
	/// indexing options are set on the parameters. In async mode the processor is first registered
	/// under the destination name so it can be tracked.
	/// </summary>
	internal static PCE_Error CODECImport(Char* srcfile, Char* dstfile, [MarshalAs(UnmanagedType.U1)] Boolean vector, Char* name, Char* ext, [MarshalAs(UnmanagedType.U1)] Boolean @async, UInt32 epsg, [MarshalAs(UnmanagedType.U1)] Boolean bBldPrmd)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			String srcName = new String(srcfile);
			String dstName = new String(dstfile);
			ConvertProcessor processor = new ConvertProcessor();
			ImportParameters parameters = new ImportParameters();
			CodecInfo codec = FindCodec(true, vector, name, ext);
			// The constructors always return objects, so in practice only a missing codec fails
			// this check.
			ok = processor != null && parameters != null && codec != null;
			if (ok)
			{
				parameters.EPSGCode = (Int32)epsg;
				parameters.BuildPyramid = bBldPrmd;
				parameters.IndexingByZ = true;
				parameters.IndexingByClassification = true;
				parameters.IndexingByIntensity = true;
				processor.Init(codec);
				// Registration happens only in async mode. A synchronous import is never placed in
				// ProcessList.
				if (@async)
				{
					ok = ProcessList.Add(dstName, processor);
				}
				if (ok)
				{
					// ImportData's outcome does not change ok. The result is Ok unless
					// registration fails or an exception is thrown.
					processor.ImportData(srcName, dstName, parameters);
				}
			}
		}
		catch (CodecException ex)
		{
			// The exact message text is the only way an EPSG failure is recognised. Any other
			// CodecException returns the generic Failed.
			if (ex.Message == "Convert EPSG code to IGMAP projection error")
			{
				error = PCE_Error.EpsgConversionFailed;
			}
			ok = false;
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Mirror of CODECImport for export. It runs with an EPSG code of -1 and has no indexing
	/// options.
	/// </summary>
	internal static PCE_Error CODECExport(Char* srcfile, Char* dstfile, [MarshalAs(UnmanagedType.U1)] Boolean vector, Char* name, Char* ext, [MarshalAs(UnmanagedType.U1)] Boolean @async)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			String srcName = new String(srcfile);
			String dstName = new String(dstfile);
			ConvertProcessor processor = new ConvertProcessor();
			ExportParameters parameters = new ExportParameters();
			CodecInfo codec = FindCodec(false, vector, name, ext);
			ok = processor != null && parameters != null && codec != null;
			if (ok)
			{
				parameters.EPSGCode = -1;
				processor.Init(codec);
				if (@async)
				{
					ok = ProcessList.Add(dstName, processor);
				}
				if (ok)
				{
					processor.ExportData(srcName, dstName, parameters);
				}
			}
		}
		catch (CodecException)
		{
			ok = false;
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Reads the coordinate system and projection of a LAS file and converts them to an EPSG code.
	/// *code is written only on success, and may still be 0 when the conversion fails.
	/// </summary>
	internal static PCE_Error GetLASEPSGCode(Char* lasfile, UInt16* code)
	{
		Projection projection = null;
		CoorSys coorSys = null;
		PCE_Error result = PCE_Error.Failed;
		try
		{
			if (ImportLAS.GetDataProjection(new String(lasfile), ref coorSys, ref projection))
			{
				*code = ConvertToEpsgCode(coorSys, projection);
				result = PCE_Error.Ok;
			}
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	internal static PCE_Error CopyISDFile(Char* srcName, Char* dstName, IProgressReport* pProgress)
	{
		String source = new String(srcName);
		String destination = new String(dstName);
		return CopyISDFile(source, destination, pProgress);
	}

	internal static PCE_Error DeleteISDFile(Char* srcName)
	{
		return DeleteISDFile(new String(srcName), 0);
	}

	/// <summary>
	/// Builds a unique .isd path in the native temp folder using 32-digit GUID names, retrying
	/// while the name exists. When that folder is empty or missing, it falls back to the system
	/// temp file name with .isd appended.
	/// </summary>
	internal static String GetTempISDFileName()
	{
		String folder = new String(GetTempFolder());
		if (folder.Length > 0 && Directory.Exists(folder))
		{
			// A trailing separator is added so the folder and the file name are not run together.
			if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				folder = String.Concat(folder, Path.DirectorySeparatorChar.ToString());
			}
			String fileName;
			do
			{
				Guid id = Guid.NewGuid();
				fileName = String.Concat(folder, id.ToString("N"));
				fileName = String.Concat(fileName, ".isd");
			}
			while (File.Exists(fileName));
			return fileName;
		}
		// Path.GetTempFileName creates a zero-byte file. The returned name carries an extra .isd
		// suffix, so it differs from that created file.
		return String.Concat(Path.GetTempFileName(), ".isd");
	}

	/// <summary>
	/// Checks the reprojection and the disk space, then registers the reprojector under the
	/// destination name for Reproject to find.
	/// </summary>
	internal static PCE_Error PrepareReprojectFile(Char* srcfile, Char* dstfile, UInt16 epsgCode)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			UInt64 requiredSpace = 0ul;
			String srcName = new String(srcfile);
			String dstName = new String(dstfile);
			Reprojector reprojector = new Reprojector();
			ok = reprojector.CanReproject(srcName, (Int32)epsgCode);
			if (ok)
			{
				ok = reprojector.CheckFreeDiskSpace(srcName, dstName, (Int32)epsgCode, ref requiredSpace);
				if (ok)
				{
					ok = ProcessList.Add(dstName, reprojector);
				}
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Runs the reprojector prepared under dstfile. The EPSG code is passed again and is not taken
	/// from the prepare call.
	/// </summary>
	internal static PCE_Error Reproject(Char* srcfile, Char* dstfile, UInt16 epsgCode, [MarshalAs(UnmanagedType.U1)] Boolean @async)
	{
		Boolean ok = false;
		PCE_Error error = PCE_Error.Failed;
		try
		{
			String srcName = new String(srcfile);
			String dstName = new String(dstfile);
			Reprojector reprojector = ProcessList.Find(dstName) as Reprojector;
			ok = reprojector != null;
			if (ok)
			{
				ok = reprojector.Reproject(srcName, dstName, (Int32)epsgCode);
			}
			if (!@async)
			{
				ProcessList.Remove(dstName);
			}
		}
		catch (BaseException ex)
		{
			ok = false;
			error = GetErrCode(ex);
		}
		return ok ? PCE_Error.Ok : error;
	}

	/// <summary>
	/// Empties the string in place. A capacity of 8 or more means the characters live in a separate
	/// buffer whose pointer is stored at the start, so that buffer is freed first. Afterwards
	/// capacity is 7, size is 0 and the inline area starts with a terminator.
	/// </summary>
	internal static void TidyString(std.ae* str)
	{
		if (*(UInt32*)((Byte*)str + 20) >= 8u)
		{
			delete(*(void**)str);
		}
		*(UInt32*)((Byte*)str + 20) = 7u;
		*(UInt32*)((Byte*)str + 16) = 0u;
		*(Char*)str = '\0';
	}

	/// <summary>
	/// Appends one 8-byte value, growing the storage when the end pointer has reached the capacity
	/// pointer. The first, end and capacity pointers sit at offsets 0, one pointer and two
	/// pointers.
	/// </summary>
	internal static void PushBackUInt64(std.ak* vector, UInt64* value)
	{
		Byte* first = *(Byte**)vector;
		Byte* last = *(Byte**)((Byte*)vector + sizeof(void*));
		// The value may point into the vector's own storage, which ReserveVector can move. In that
		// case its index is saved first and the value is re-read from the new storage: a value at
		// first+16 has index 2.
		if ((Byte*)value < last && first <= (Byte*)value)
		{
			Int32 index = (Int32)(((Byte*)value - first) >> 3);
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			UInt64* dest = *(UInt64**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				*dest = *(UInt64*)(*(Byte**)vector + index * 8);
			}
		}
		else
		{
			// When the value lies outside the vector, it can be read directly after any growth.
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			UInt64* dest = *(UInt64**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				*dest = *value;
			}
		}
		*(Byte**)((Byte*)vector + sizeof(void*)) += 8;
	}

	/// <summary>
	/// Same algorithm as PushBackUInt64, applied to doubles.
	/// </summary>
	internal static void PushBackDouble(std.al* vector, Double* value)
	{
		Byte* first = *(Byte**)vector;
		Byte* last = *(Byte**)((Byte*)vector + sizeof(void*));
		if ((Byte*)value < last && first <= (Byte*)value)
		{
			Int32 index = (Int32)(((Byte*)value - first) >> 3);
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			Double* dest = *(Double**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				*dest = *(Double*)(*(Byte**)vector + index * 8);
			}
		}
		else
		{
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			Double* dest = *(Double**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				*dest = *value;
			}
		}
		*(Byte**)((Byte*)vector + sizeof(void*)) += 8;
	}

	/// <summary>
	/// Element count is the byte span divided by 28. For example, 84 bytes between first and end
	/// give 3 names.
	/// </summary>
	internal static UInt32 GetStringVectorSize(std.ai* vector)
	{
		return (UInt32)((*(Byte**)((Byte*)vector + sizeof(void*)) - *(Byte**)vector) / 28);
	}

	/// <summary>
	/// Same self-reference handling as PushBackUInt64, but with 56-byte entries. These are copied
	/// with CopyCodecEntry rather than assigned.
	/// </summary>
	internal static void PushBackCodecEntry(std.w* vector, std.am* value)
	{
		Byte* first = *(Byte**)vector;
		Byte* last = *(Byte**)((Byte*)vector + sizeof(void*));
		if ((Byte*)value < last && first <= (Byte*)value)
		{
			// For example, an entry at first+112 has index 2.
			Int32 index = (Int32)(((Byte*)value - first) / 56);
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			std.am* dest = *(std.am**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				CopyCodecEntry(dest, (std.am*)(*(Byte**)vector + index * 56));
			}
		}
		else
		{
			if (last == *(Byte**)((Byte*)vector + 2 * sizeof(void*)))
			{
				ReserveVector(vector, 1u);
			}
			std.am* dest = *(std.am**)((Byte*)vector + sizeof(void*));
			if (dest != null)
			{
				CopyCodecEntry(dest, value);
			}
		}
		*(Byte**)((Byte*)vector + sizeof(void*)) += 56;
	}

	/// <summary>
	/// Frees the storage after OrphanAll, then clears the first, end and capacity pointers at
	/// offsets 0, 4 and 8, leaving an empty vector that can be reused.
	/// </summary>
	internal static void TidyUIntVector(std.aj* vector)
	{
		if (*(void**)vector != null)
		{
			OrphanAll((std._Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(void**)vector = null;
		*(void**)((Byte*)vector + 4) = null;
		*(void**)((Byte*)vector + 8) = null;
	}

	/// <summary>
	/// Same self-reference handling as PushBackUInt64, with 4-byte values. The pointers are read at
	/// offsets 4 and 8 rather than at multiples of sizeof(void*).
	/// </summary>
	internal static void PushBackUInt32(std.aj* vector, UInt32* value)
	{
		Byte* first = *(Byte**)vector;
		Byte* last = *(Byte**)((Byte*)vector + 4);
		if ((Byte*)value < last && first <= (Byte*)value)
		{
			Int32 index = (Int32)(((Byte*)value - first) >> 2);
			if (last == *(Byte**)((Byte*)vector + 8))
			{
				ReserveVector(vector, 1u);
			}
			UInt32* dest = *(UInt32**)((Byte*)vector + 4);
			if (dest != null)
			{
				*dest = *(UInt32*)(*(Byte**)vector + index * 4);
			}
		}
		else
		{
			if (last == *(Byte**)((Byte*)vector + 8))
			{
				ReserveVector(vector, 1u);
			}
			UInt32* dest = *(UInt32**)((Byte*)vector + 4);
			if (dest != null)
			{
				*dest = *value;
			}
		}
		*(Byte**)((Byte*)vector + 4) += 4;
	}

	/// <summary>
	/// Moves right into left and leaves right empty. A short inline string is copied byte for byte;
	/// a heap buffer is taken over by copying its pointer. Assigning a string to itself changes
	/// nothing.
	/// </summary>
	internal static std.ae* MoveAssignString(std.ae* left, std.ae* right)
	{
		if (left != right)
		{
			TidyString(left);
			// The inline copy includes the terminator, size*2+2 bytes: 3 characters copy 8 bytes.
			if (*(UInt32*)((Byte*)right + 20) < 8u)
			{
				memmove(left, right, *(UInt32*)((Byte*)right + 16) * 2u + 2u);
			}
			else
			{
				*(void**)left = *(void**)right;
				*(void**)right = null;
			}
			*(UInt32*)((Byte*)left + 16) = *(UInt32*)((Byte*)right + 16);
			*(UInt32*)((Byte*)left + 20) = *(UInt32*)((Byte*)right + 20);
			*(UInt32*)((Byte*)right + 20) = 7u;
			*(UInt32*)((Byte*)right + 16) = 0u;
			*(Char*)right = '\0';
		}
		return left;
	}

	/// <summary>
	/// Returns the first index at or after offset where the count characters of ptr occur, or
	/// UInt32.MaxValue when they do not. An empty pattern returns offset whenever offset is at most
	/// the size.
	/// </summary>
	internal static UInt32 FindInString(std.ae* str, Char* ptr, UInt32 offset, UInt32 count)
	{
		UInt32 size = *(UInt32*)((Byte*)str + 16);
		if (count == 0u && offset <= size)
		{
			return offset;
		}
		if (offset < size)
		{
			UInt32 remaining = size - offset;
			if (count <= remaining)
			{
				// This is the number of start positions that leave room for the whole pattern. For
				// example, "abcab" with offset 1 and count 2 gives 4-2+1 = 3.
				remaining = remaining - count + 1u;
				Char* data = *(UInt32*)((Byte*)str + 20) >= 8u ? *(Char**)str : (Char*)str;
				Char* start = data + offset;
				while (remaining > 0u)
				{
					Char* found = null;
					Char* scan = start;
					// Finds the next occurrence of the pattern's first character. In the example
					// the scan checks b, c and a and stops at index 3, where the full comparison
					// succeeds and 3 is returned.
					for (UInt32 left = remaining; left > 0u; left--, scan++)
					{
						if (*scan == *ptr)
						{
							found = scan;
							break;
						}
					}
					if (found == null)
					{
						break;
					}
					if (CompareChars(found, ptr, count) == 0)
					{
						return (UInt32)(found - data);
					}
					// After a partial match the search restarts one character past it, and the
					// number of start positions shrinks by the distance covered.
					remaining -= (UInt32)(found - start) + 1u;
					start = found + 1;
				}
			}
		}
		return UInt32.MaxValue;
	}

	/// <summary>
	/// Sets the size and writes a terminator at the new end. The caller keeps newSize within the
	/// capacity.
	/// </summary>
	internal static void SetStringLength(std.ae* str, UInt32 newSize)
	{
		*(UInt32*)((Byte*)str + 16) = newSize;
		Char* data = *(UInt32*)((Byte*)str + 20) >= 8u ? *(Char**)str : (Char*)str;
		data[newSize] = '\0';
	}

	/// <summary>
	/// Frees the pointer held at byte offset 4 of the owner.
	/// </summary>
	internal static void FreeBuffer(std.ax* owner)
	{
		delete(*(void**)((Byte*)owner + 4));
	}

	/// <summary>
	/// Identical to TidyUIntVector.
	/// </summary>
	internal static void ClearUIntVector(std.aj* vector)
	{
		if (*(void**)vector != null)
		{
			OrphanAll((std._Container_base0*)vector);
			delete(*(void**)vector);
		}
		*(void**)vector = null;
		*(void**)((Byte*)vector + 4) = null;
		*(void**)((Byte*)vector + 8) = null;
	}

	/// <summary>
	/// A node keeps its left link at offset 0, parent at 4, right at 8 and value at 12;
	/// GetNodeColor and GetNodeIsNil read single bytes at 56 and 57.
	/// </summary>
	internal static std.aw._Node** GetLeftNode(std.aw._Node* node)
	{
		return (std.aw._Node**)node;
	}

	internal static void DeallocateNode(std.ay* allocator, std.aw._Node* pointer, UInt32 count)
	{
		delete(pointer);
	}

	internal static void DeallocateUInt32(std.at* allocator, UInt32* pointer, UInt32 count)
	{
		delete(pointer);
	}

	internal static void AssignChars(std.ae* str, UInt32 offset, UInt32 count, [MarshalAs(UnmanagedType.U2)] Char ch)
	{
		Char* data = *(UInt32*)((Byte*)str + 20) >= 8u ? *(Char**)str : (Char*)str;
		if (count == 1u)
		{
			data[offset] = ch;
		}
		else
		{
			Char* dest = data + offset;
			for (; count > 0u; count--)
			{
				*dest = ch;
				dest++;
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IsInsideString(std.ae* str, Char* ptr)
	{
		if (ptr != null)
		{
			Char* data = *(UInt32*)((Byte*)str + 20) >= 8u ? *(Char**)str : (Char*)str;
			if (ptr >= data && data + *(UInt32*)((Byte*)str + 16) > ptr)
			{
				return true;
			}
		}
		return false;
	}

	internal static void DeallocateUInt64(std.ba* allocator, UInt64* pointer, UInt32 count)
	{
		delete(pointer);
	}

	internal static void DeallocateDouble(std.bb* allocator, Double* pointer, UInt32 count)
	{
		delete(pointer);
	}

	internal static void DestroyCodecRange(std.w* vector, std.am* first, std.am* last)
	{
		for (Byte* entry = (Byte*)first; entry != (Byte*)last; entry += 56)
		{
			DestructCodecEntry((std.an*)entry);
		}
	}

	internal static void DeallocateCodecEntries(std.bc* allocator, std.am* pointer, UInt32 count)
	{
		delete(pointer);
	}

	internal static SByte* GetNodeColor(std.aw._Node* node)
	{
		return (SByte*)((Byte*)node + 56);
	}

	internal static SByte* GetNodeIsNil(std.aw._Node* node)
	{
		return (SByte*)((Byte*)node + 57);
	}

	internal static std.aw._Node** GetNodeParent(std.aw._Node* node)
	{
		return (std.aw._Node**)((Byte*)node + 4);
	}

	internal static std.aw._Node** GetNodeRight(std.aw._Node* node)
	{
		return (std.aw._Node**)((Byte*)node + 8);
	}

	internal static std.aq* GetNodeValue(std.aw._Node* node)
	{
		return (std.aq*)((Byte*)node + 12);
	}

	/// <summary>
	/// Frees a subtree without rebalancing. It recurses on each right child and walks the left
	/// chain in a loop, destroying each node's pair before freeing the node, and stops at a node
	/// whose nil byte is set.
	/// </summary>
	internal static void EraseTree(std.ao* tree, std.aw._Node* root)
	{
		std.aw._Node* node = root;
		while (*GetNodeIsNil(node) == 0)
		{
			EraseTree(tree, *GetNodeRight(node));
			std.aw._Node* left = *GetLeftNode(node);
			DestructPair((std.bf*)GetNodeValue(node));
			delete(node);
			node = left;
		}
	}

	/// <summary>
	/// Reads the head node pointer at offset 4 of the tree, then that node's field at offset 4, the
	/// offset GetNodeParent uses.
	/// </summary>
	internal static std.aw._Node** GetRootNode(std.ao* tree)
	{
		return (std.aw._Node**)(*(Byte**)((Byte*)tree + 4) + 4);
	}

	/// <summary>
	/// The byte at offset 4 records whether the section is held. The section is left only when that
	/// byte is set, and the byte is cleared afterwards, so a second call does nothing.
	/// </summary>
	internal static void LeaveCriticalSectionLock(ATL.be* criticalSectionLock)
	{
		if (*((Byte*)criticalSectionLock + 4) != 0)
		{
			LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)criticalSectionLock);
			*((Byte*)criticalSectionLock + 4) = 0;
		}
	}

	/// <summary>
	/// A null destination skips the copy without failing.
	/// </summary>
	internal static void ConstructCodecEntry(std.bc* allocator, std.am* dest, std.am* src)
	{
		if (dest != null)
		{
			CopyCodecEntry(dest, src);
		}
	}

	internal static void ConstructUInt32(std.at* allocator, UInt32* dest, UInt32* src)
	{
		if (dest != null)
		{
			*dest = *src;
		}
	}

	/// <summary>
	/// Copies (last - first) elements and returns the end of the written range. For 3 elements that
	/// is 24 bytes, so dest+3 is returned.
	/// </summary>
	internal static UInt64* CopyUInt64Range(std.ak* vector, UInt64* first, UInt64* last, UInt64* dest)
	{
		UInt32 byteCount = (UInt32)((last - first) * 8);
		return (UInt64*)((Byte*)memmove(dest, first, byteCount) + byteCount);
	}

	internal static Double* CopyDoubleRange(std.al* vector, Double* first, Double* last, Double* dest)
	{
		UInt32 byteCount = (UInt32)((last - first) * 8);
		return (Double*)((Byte*)memmove(dest, first, byteCount) + byteCount);
	}

	internal static std.am* CopyCodecRange(std.w* vector, std.am* first, std.am* last, std.am* dest)
	{
		// The allocator is taken from byte offset 12 of the vector.
		return UninitializedCopyCodecEntries(first, last, dest, (std.bc*)((Byte*)vector + 12), 0, new std._Nonscalar_ptr_iterator_tag());
	}

	internal static UInt32* CopyUInt32Range(std.aj* vector, UInt32* first, UInt32* last, UInt32* dest)
	{
		UInt32 byteCount = (UInt32)((last - first) * 4);
		return (UInt32*)((Byte*)memmove(dest, first, byteCount) + byteCount);
	}

	internal static void SwapBytes(SByte* left, SByte* right)
	{
		SByte temp = *left;
		*left = *right;
		*right = temp;
	}

	internal static std.aq* ForwardPair(std.aq* value)
	{
		return value;
	}

	internal static void DestroyPair(std.av* allocator, std.aq* dest)
	{
		DestructPair((std.bf*)dest);
	}

	/// <summary>
	/// True when left sorts before right. The whole of left is compared with right's characters,
	/// read inline or from the heap depending on right's capacity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean LessString(std.ac* comparer, std.ae* left, std.ae* right)
	{
		UInt32 rightSize = *(UInt32*)((Byte*)right + 16);
		Char* rightData = *(UInt32*)((Byte*)right + 20) >= 8u ? *(Char**)right : (Char*)right;
		return CompareString(left, 0u, *(UInt32*)((Byte*)left + 16), rightData, rightSize) < 0;
	}

	internal static void ConstructPair(std.av* allocator, std.aq* dest, std.ag* src)
	{
		if (dest != null)
		{
			CopyConstructPair(dest, src);
		}
	}

	internal static void DestroyCodecEntryAt(std.bc* allocator, std.am* dest)
	{
		DestructCodecEntry((std.an*)dest);
	}

	internal static UInt32* CopyUInt32IteratorRange(std.aj* vector, std.ad first, std.ad last, UInt32* dest)
	{
		// The allocator is taken from byte offset 12 of the vector, as in CopyCodecRange.
		return UninitializedCopyUInt32Range(first, last, dest, (std.at*)((Byte*)vector + 12), new std._Nonscalar_ptr_iterator_tag());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IteratorNotEqual(std.ad* iterator, std.ad* right)
	{
		// Only the stored pointers are compared.
		return *(void**)iterator != *(void**)right;
	}

	/// <summary>
	/// Frees left's storage, exchanges the pair's bookkeeping with SwapAll, takes over right's
	/// three pointers and clears right. Assigning a vector to itself does nothing.
	/// </summary>
	internal static void MoveAssignUIntVector(std.aj* vector, std.aj* right)
	{
		if (vector != right)
		{
			if (*(void**)vector != null)
			{
				OrphanAll((std._Container_base0*)vector);
				delete(*(void**)vector);
			}
			*(void**)vector = null;
			*(void**)((Byte*)vector + 4) = null;
			*(void**)((Byte*)vector + 8) = null;
			SwapAll((std._Container_base0*)vector, (std._Container_base0*)right);
			*(void**)vector = *(void**)right;
			*(void**)((Byte*)vector + 4) = *(void**)((Byte*)right + 4);
			*(void**)((Byte*)vector + 8) = *(void**)((Byte*)right + 8);
			*(void**)right = null;
			*(void**)((Byte*)right + 4) = null;
			*(void**)((Byte*)right + 8) = null;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IsSafeForManagedCode()
	{
		// The first two checks return true outright. Otherwise the result is true only when the
		// reason value is neither 1 nor 0.
		if (Module1.__native_dllmain_reason == UInt32.MaxValue)
		{
			return true;
		}
		if (Module1.__native_vcclrit_reason != UInt32.MaxValue)
		{
			return true;
		}
		return Module1.__native_dllmain_reason != 1u && Module1.__native_dllmain_reason != 0u;
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// Carries both the exception that stopped the load and the one raised during cleanup.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(String errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(String errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		// InitializeUninitializer uses this to attach DomainUnload.
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal static Guid FromGUID(_GUID* guid)
	{
		// Reads the native GUID layout: a 4-byte field, two 2-byte fields, then eight single
		// bytes.
		Byte* bytes = (Byte*)guid;
		return new Guid(*(UInt32*)bytes, *(UInt16*)(bytes + 4), *(UInt16*)(bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
	}

	[SecuritySafeCritical]
	internal static Int32 DoNothing(void* cookie)
	{
		GC.KeepAlive(Int32.MaxValue);
		// Ignores the cookie and always returns 0.
		return 0;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean NeedsInitialization()
	{
		return (nj() && !Module1.hz) || (nk() && !Module1.ib && Module1.__native_startup_state == __enative_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IsInitialized()
	{
		return Module1.ia;
	}

	internal static void ResetDomainInitialized()
	{
		// Each Reset method puts one start-up field back to its starting value.
		Module1.domainInitialized = 0;
	}

	internal static void ResetDomainUninitialized()
	{
		Module1.domainUninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		Module1.isDefaultDomain = false;
	}

	internal static void ResetInitializedPerProcess()
	{
		Module1.initializedPerProcess = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedNative()
	{
		Module1.initializedNative = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedPerAppDomain()
	{
		Module1.initializedPerAppDomain = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedVtables()
	{
		Module1.initializedVtables = Progress.State.Uninitialized;
	}

	[SecurityCritical]
	internal static void InitializeDefaultAppDomain(LanguageSupport* langSupport)
	{
		// The stored text becomes the message of the ModuleLoadException that
		// InitializeLanguageSupport builds if a later step fails, so each stage sets its own text
		// before it runs.
		GCHandleAssign((df*)langSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		nn();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void InitializeUninitializer(LanguageSupport* langSupport)
	{
		// Sets its failure text first, then hooks DomainUnload into the module's unload handlers.
		GCHandleAssign((df*)langSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppDomainExitCallbacks()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callbacks and clears the start-up flags. The C runtime exit and the return of
	/// the start-up state to uninitialized happen only when Module1.ih is set.
	/// </summary>
	[SecurityCritical]
	internal static Int32 UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		Module1.hz = false;
		if (Module1.ih)
		{
			_cexit();
			Module1.__native_startup_state = __enative_startup_state.uninitialized;
			Module1.ih = false;
		}
		Module1.ib = false;
		return 0;
	}

	/// <summary>
	/// Handles a domain unload once: it needs a nonzero domainInitialized and the first switch of
	/// domainUninitialized from 0 to 1.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void DomainUnload(Object source, EventArgs arguments)
	{
		if (Module1.domainInitialized != 0 && Interlocked.Exchange(ref Module1.domainUninitialized, 1) == 0)
		{
			// The decrement comes before the exit callbacks, but oe runs after them and only when
			// the decrement reached 0.
			Boolean flag = Interlocked.Decrement(ref Module1.ic) == 0;
			RunAppDomainExitCallbacks();
			if (flag)
			{
				oe();
			}
		}
	}

	/// <summary>
	/// Undoes the increment made in InitializeLanguageSupport and runs the exit callbacks. Any
	/// failure is rethrown wrapped together with the exception that started the cleanup.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void Cleanup(LanguageSupport* langSupport, Exception innerException)
	{
		try
		{
			Boolean flag = Interlocked.Decrement(ref Module1.ic) == 0;
			RunAppDomainExitCallbacks();
			if (flag)
			{
				oe();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal static LanguageSupport* ConstructLanguageSupport(LanguageSupport* langSupport)
	{
		GCHandleConstruct((df*)langSupport);
		return langSupport;
	}

	[SecurityCritical]
	internal static void DestructLanguageSupport(LanguageSupport* langSupport)
	{
		GCHandleDestruct((df*)langSupport);
	}

	/// <summary>
	/// Runs start-up in a constrained region. The failure text is set, the increment is recorded,
	/// and ob is called with the language support object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void InitializeLanguageSupport(LanguageSupport* langSupport)
	{
		Boolean flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GCHandleAssign((df*)langSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// Code in a finally block is not interrupted by a thread abort, so the increment
				// and flag always change together. The flag tells the catch blocks whether Cleanup
				// has to undo the increment.
				Interlocked.Increment(ref Module1.ic);
				flag = true;
			}
			ob(langSupport);
		}
		catch (Exception innerException)
		{
			if (flag)
			{
				Cleanup(langSupport, innerException);
			}
			// The message is whatever text the last stage stored in the handle.
			ThrowModuleLoadException(GCHandleGetTarget((df*)langSupport), innerException);
		}
		catch
		{
			if (flag)
			{
				Cleanup(langSupport, null);
			}
			ThrowModuleLoadException(GCHandleGetTarget((df*)langSupport), null);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static df* GCHandleConstruct(df* handle)
	{
		// The handle starts with a null target, and its raw value is stored in the first pointer
		// of the structure.
		IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
		*(void**)handle = pointer.ToPointer();
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void GCHandleDestruct(df* handle)
	{
		// Frees the handle and clears the stored pointer. The structure has to be constructed
		// again before any further use.
		GCHandle gcHandle = (GCHandle)new IntPtr(*(void**)handle);
		gcHandle.Free();
		*(void**)handle = null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static df* GCHandleAssign(df* handle, String text)
	{
		// Only the target changes; the handle itself stays the same.
		GCHandle gcHandle = (GCHandle)new IntPtr(*(void**)handle);
		gcHandle.Target = text;
		return handle;
	}

	[SecuritySafeCritical]
	internal static String GCHandleGetTarget(df* handle)
	{
		GCHandle gcHandle = (GCHandle)new IntPtr(*(void**)handle);
		// The cast assumes the target is a string or null, as GCHandleAssign stores it.
		return (String)gcHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ValueType GetLockHandle()
	{
		// The handle comes back boxed as a ValueType, or null when no lock exists.
		if (Module1.lockHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(Module1.lockHandle));
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void SetLockObject(Object value)
	{
		// The old handle value is dropped before AllocateLockHandle stores the new one.
		Module1.lockHandle = null;
		AllocateLockHandle(value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IsLockInitialized()
	{
		return GetLockObject() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void AddLockReference()
	{
		// The first reference creates the lock object and restarts the count at 0, so the count
		// after this call is 1.
		if (!IsLockInitialized())
		{
			SetLockObject(new Object());
			Module1.lockReferenceCount = 0;
		}
		Module1.lockReferenceCount += 1;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void RemoveLockReference()
	{
		// When the count reaches 0, FreeLockHandle releases the handle.
		Module1.lockReferenceCount -= 1;
		if (Module1.lockReferenceCount == 0)
		{
			FreeLockHandle();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean TryEnterLock()
	{
		// Returns false without locking when no lock exists. A caller has to exit the lock only
		// after this returned true.
		Boolean result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean TryExitLock()
	{
		Boolean result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean InitializeLock()
	{
		// Adds a reference, creating the lock if needed, and reports whether the lock now exists.
		AddLockReference();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLock()
	{
		RemoveLockReference();
	}

	/// <summary>
	/// Appends func to an exit list whose ends are stored encoded, growing the buffer when it is
	/// full. Returns 0 on success and -1 when func is null, the lock is missing, or memory cannot
	/// be found.
	/// </summary>
	[SecurityCritical]
	internal static Int32 _atexit_helper(delegate*<void> func, UInt32* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		Boolean flag = true;
		delegate*<void> added = null;
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock() == flag)
		{
			try
			{
				try
				{
					// Both ends are decoded before the used byte count is computed.
					delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
					delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
					Int32 usedBytes = (Int32)((Byte*)end - (Byte*)begin);
					// Growth happens when the used slots exceed capacity minus one. With 32 slots
					// and 128 used bytes, 32 > 31, so the list grows.
					if (*__pexit_list_size - 1u < (UInt32)usedBytes >> 2)
					{
						try
						{
							UInt32 currentBytes = *__pexit_list_size * 4u;
							// Growth doubles the buffer but adds at most 2048 bytes at a time. 128
							// bytes become 256, and the slot count goes from 32 to 64, adding at
							// most 512 slots.
							UInt32 growBytes = (currentBytes < 2048u) ? currentBytes : 2048u;
							IntPtr reallocated = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((Int32)(currentBytes + growBytes)));
							end = (delegate*<void>*)((Byte*)reallocated.ToPointer() + usedBytes);
							begin = (delegate*<void>*)reallocated.ToPointer();
							UInt32 listSize = *__pexit_list_size;
							UInt32 growEntries = (listSize > 512u) ? 512u : listSize;
							*__pexit_list_size = listSize + growEntries;
						}
						catch (OutOfMemoryException)
						{
							// If the larger reallocation fails, a second attempt adds only 16 bytes
							// while the count grows by 4 slots. The count then matches the
							// real buffer size.
							IntPtr reallocated = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((Int32)(*__pexit_list_size * 4u + 16u)));
							end = (delegate*<void>*)((Byte*)end + ((Byte*)reallocated.ToPointer() - (Byte*)begin));
							begin = (delegate*<void>*)reallocated.ToPointer();
							*__pexit_list_size += 4u;
						}
					}
					*end = func;
					end++;
					// A non-null added marks that the append and the re-encoding of both ends
					// finished. An out-of-memory error caught below leaves it null, and the method
					// then returns -1.
					added = func;
					*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
					*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				// The lock is released even when growth throws.
				TryExitLock();
			}
			if (added != null)
			{
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Creates the lock and a 128-byte list of 32 empty slots, with begin equal to end, both
	/// encoded. Returns 0 when the lock could not be set up.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static Int32 _initatexit_m()
	{
		Boolean flag = true;
		Int32 result = 0;
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			Module1.im = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			Module1.io = Module1.im;
			Module1.il = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static Int32 _initatexit_app_domain()
	{
		Boolean flag = true;
		if (InitializeLock() == flag)
		{
			// Same set-up for the app-domain list, except that the result is always 1.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			Module1.__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
			Module1.__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata token of this module and returns the native entry
	/// point of the method it resolves to.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((Int32)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
