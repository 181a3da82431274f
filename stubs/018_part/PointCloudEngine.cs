// Stands in for the point-cloud engine's native types that the bridge's native half declares: its error
// codes, grid parameters, selection definitions, view frustum, data buffer, filter, progress report and
// the engine objects. Plain: they keep what is set.
using System;

internal enum PCE_Error
{
	Ok,
	Failed,
	WrongFileType,
	InvalidLasFile,
	NoTaggedObjects,
	EpsgConversionFailed
}

internal struct GridCreationParams
{
	internal enum InterpolationMethod
	{
		None,
		Linear,
		NearestNeighbor,
		InverseDistance,
		Kriging
	}

	internal enum GridStyle
	{
		Elevation,
		Intensity
	}

	public Single radius;
	public Boolean fillGaps;
	public Single gapRadius;
	public InterpolationMethod interpolation;
	public Boolean gapping;
	public Boolean fillAll;
	public Single fillRadius;
	public Boolean fillBound;
	public Single maxIntensity;
	public Single minIntensity;
	public Single cellSize;
	public GridStyle style;
	public UInt16 epsgCode;
}

internal unsafe struct PointCloudSelectionDef
{
	internal enum SelectionType
	{
		None,
		Box,
		Proximity,
		Circle,
		Sphere,
		Elevation,
		Class,
		Intensity,
		Polygon
	}

	public SelectionType type;
	public fixed Double min[3];
	public fixed Double max[3];
	public fixed Double center[3];
	public Double radius;
	public UInt64 count;
	public Byte classMin;
	public Byte classMax;
	public Single intensityMin;
	public Single intensityMax;
	public Double* points;
	public UInt32 pointCount;
}

internal unsafe struct AcPointCloudViewFrustum
{
	/// <summary>Eight corners, x, y, z each.</summary>
	public fixed Double corners[24];
	public Boolean state0;
	public Boolean state1;
}

internal struct IPointCloudDataFile
{
	internal enum selType
	{
		Tagged = 1,
		Untagged = 2
	}
}

/// <summary>The engine's point buffer: x, y, z per point.</summary>
internal unsafe struct IPointCloudDataBuffer
{
	public Double* mPoints;
	public UInt32 mSize;

	public UInt32 size()
	{
		return mSize;
	}

	public Double* points()
	{
		return mPoints;
	}

	public Boolean resize(UInt32 count)
	{
		if (mPoints != null)
		{
			Module1.delete(mPoints);
		}
		mPoints = (Double*)Module1.AllocateMemory(count * 3u * sizeof(Double));
		mSize = count;
		return true;
	}
}

/// <summary>A custom point filter; keeps how often it was run.</summary>
internal unsafe struct IPointCloudFilter
{
	public UInt32 mRuns;

	public void doFilter(IPointCloudDataBuffer* buffer)
	{
		mRuns++;
	}
}

/// <summary>The engine's progress sink; keeps the last percentage.</summary>
internal struct IProgressReport
{
	public Int32 mPercent;

	public void setPercentComplete(Int32 percent)
	{
		mPercent = percent;
	}
}

internal struct CalneRex
{
}

internal struct ICalneRex
{
}

internal struct IPointCloudEngine
{
}

internal struct ISelDefCollection
{
}
