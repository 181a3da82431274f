using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PriveRo.Igmap.Common;
using PriveRo.Igmap.Core.SdeBridge.SystemNet;
using PriveRo.LidarAccessAPI.Core;

internal unsafe partial class Module1
{
	internal static Boolean hz;

	internal static Boolean ia;

	internal static Boolean ib;

	internal static Boolean ih;

	internal static Int32 ic;

	internal static UInt32 il;

	internal static delegate*<void>* im;

	internal static delegate*<void>* io;

	// UInt32.MaxValue means that no reason is recorded.
	internal static UInt32 __native_dllmain_reason = UInt32.MaxValue;

	internal static UInt32 __native_vcclrit_reason = UInt32.MaxValue;

	internal static __enative_startup_state __native_startup_state;

	internal static PCE_Error GetErrCode(BaseException ex)
	{
		// The libraries report their failures by message only. The EPSG conversion message is the one
		// the engine tells apart, as CODECImport does; every other failure is Failed.
		if (ex.Message == "Convert EPSG code to IGMAP projection error")
		{
			return PCE_Error.EpsgConversionFailed;
		}
		return PCE_Error.Failed;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean isValidLasFile(Char* lasfile)
	{
		// A LAS file starts with the signature "LASF". A missing or shorter file is not valid.
		String fileName = new String(lasfile);
		if (!File.Exists(fileName))
		{
			return false;
		}
		Byte[] signature = new Byte[4];
		using (FileStream stream = File.OpenRead(fileName))
		{
			if (stream.Read(signature, 0, 4) != 4)
			{
				return false;
			}
		}
		return signature[0] == 'L' && signature[1] == 'A' && signature[2] == 'S' && signature[3] == 'F';
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean HasColorColumns(Char* srcfile)
	{
		// An ASCII point file has colour when its first line holds at least six columns: x, y, z, red,
		// green, blue. Columns are split by spaces, tabs, commas or semicolons.
		String fileName = new String(srcfile);
		if (!File.Exists(fileName))
		{
			return false;
		}
		String line;
		using (StreamReader reader = new StreamReader(fileName))
		{
			line = reader.ReadLine();
		}
		if (line == null)
		{
			return false;
		}
		String[] columns = line.Split(new Char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
		return columns.Length >= 6;
	}

	internal static Char* GetStringChars(std.ae* str)
	{
		// The characters are inline for a capacity below 8 and on the heap otherwise (see TidyString).
		return *(UInt32*)((Byte*)str + 20) >= 8u ? *(Char**)str : (Char*)str;
	}

	internal static FrustumSelection ToFrustumSelection(AcPointCloudViewFrustum* frustum)
	{
		// The eight corners go in order, x, y, z each.
		Double[] corners = new Double[24];
		fixed (Double* corner = corners)
		{
			GetFrustumCorner0(frustum, corner, corner + 1, corner + 2);
			GetFrustumCorner1(frustum, corner + 3, corner + 4, corner + 5);
			GetFrustumCorner2(frustum, corner + 6, corner + 7, corner + 8);
			GetFrustumCorner3(frustum, corner + 9, corner + 10, corner + 11);
			GetFrustumCorner4(frustum, corner + 12, corner + 13, corner + 14);
			GetFrustumCorner5(frustum, corner + 15, corner + 16, corner + 17);
			GetFrustumCorner6(frustum, corner + 18, corner + 19, corner + 20);
			GetFrustumCorner7(frustum, corner + 21, corner + 22, corner + 23);
		}
		return new FrustumSelection(corners, GetFrustumState0(frustum), GetFrustumState1(frustum));
	}

	internal static PCE_Error CopyPointsToBuffer(List<PointLAS> points, IPointCloudDataBuffer* buffer, [MarshalAs(UnmanagedType.U1)] Boolean capRead, IPointCloudFilter* pCustomFilter)
	{
		if (buffer == null)
		{
			return PCE_Error.Failed;
		}
		UInt32 count = (UInt32)points.Count;
		// A capped read takes no more points than the buffer already holds room for.
		if (capRead && count > buffer->size())
		{
			count = buffer->size();
		}
		if (!buffer->resize(count))
		{
			return PCE_Error.Failed;
		}
		Double* xyz = buffer->points();
		for (Int32 index = 0; index < (Int32)count; index++)
		{
			xyz[index * 3] = points[index].X;
			xyz[index * 3 + 1] = points[index].Y;
			xyz[index * 3 + 2] = points[index].Z;
		}
		if (pCustomFilter != null)
		{
			pCustomFilter->doFilter(buffer);
		}
		return PCE_Error.Ok;
	}

	internal static PCE_Error readPointsToBuffer(RasterLayer rl, Box3DNet ext, IPointCloudDataBuffer* buffer, UInt32 prmdLevel, MaskingType mt)
	{
		PCE_Error result = PCE_Error.Failed;
		try
		{
			// A raster layer has no tagged sets, so the masking is handed on as asked.
			BoxXYZSelection selection = new BoxXYZSelection(ext.left, ext.bottom, ext.right, ext.top, ext.zMin, ext.zMax);
			selection.Masking = mt;
			result = CopyPointsToBuffer(rl.GetObjects(selection, prmdLevel), buffer, false, null);
		}
		catch (BaseException ex)
		{
			result = GetErrCode(ex);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean getExtent(LidarLayer layer, Double* minPt, Double* maxPt, UInt64* pointCount, UInt32* levelCount, std.ak* pointCounts, std.al* cellSizes)
	{
		Box3DNet extent = layer.Extent;
		minPt[0] = extent.left;
		minPt[1] = extent.bottom;
		minPt[2] = extent.zMin;
		maxPt[0] = extent.right;
		maxPt[1] = extent.top;
		maxPt[2] = extent.zMax;
		*pointCount = layer.ObjectsCount;
		*levelCount = layer.JaggeCount;
		// One point count and one cell size is appended per pyramid level; levels count from 1.
		for (UInt32 level = 1u; level <= *levelCount; level++)
		{
			UInt64 count = layer.GetObjectsCountOnJagge(level);
			PushBackUInt64(pointCounts, &count);
			Double cellSize = layer.GetCellSizeOnJagge(level);
			PushBackDouble(cellSizes, &cellSize);
		}
		return true;
	}

	internal static PCE_Error CopyISDFile(String srcName, String dstName, IProgressReport* pProgress)
	{
		// An existing destination is overwritten. The progress report, when given, hears of the
		// finished copy.
		if (!File.Exists(srcName))
		{
			return PCE_Error.Failed;
		}
		try
		{
			File.Copy(srcName, dstName, true);
		}
		catch (IOException)
		{
			return PCE_Error.Failed;
		}
		if (pProgress != null)
		{
			pProgress->setPercentComplete(100);
		}
		return PCE_Error.Ok;
	}

	internal static PCE_Error DeleteISDFile(String srcName, UInt32 fileHandle)
	{
		// A file that is still open under the given handle is closed first; 0 means that it is not
		// open.
		if (fileHandle != 0u)
		{
			CloseISDFile(fileHandle);
		}
		if (!File.Exists(srcName))
		{
			return PCE_Error.Failed;
		}
		try
		{
			File.Delete(srcName);
		}
		catch (IOException)
		{
			return PCE_Error.Failed;
		}
		return PCE_Error.Ok;
	}
}
