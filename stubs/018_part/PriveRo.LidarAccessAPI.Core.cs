// Stands in for the PriveRo LiDAR access library's layers and selections (PriveRo.LidarAccessAPI.Core).
// A layer holds what a caller set on it (extent, systems, points, pyramid levels) and keeps the tagged
// sets and selections it is handed; it selects nothing itself.
using System;
using System.Collections.Generic;
using PriveRo.Igmap.Core.SdeBridge;
using PriveRo.Igmap.Core.SdeBridge.SystemNet;

namespace PriveRo.LidarAccessAPI.Core
{
	public enum LayerType
	{
		Vector,
		Raster
	}

	public enum MaskingType
	{
		None,
		Tagged,
		Untagged
	}

	public enum AttributeType
	{
		Elevation
	}

	public partial class PointLAS
	{
		public enum Attribute
		{
			Classification,
			Z,
			Intensity
		}

		public Double X;
		public Double Y;
		public Double Z;
	}

	public partial class LidarLayer
	{
		/// <summary>The type of each ISD file, as a caller set it.</summary>
		public static readonly Dictionary<String, LayerType> LayerTypes = new Dictionary<String, LayerType>();

		public String FileName;
		public Boolean IsOpen;
		public readonly List<PointLAS> Points = new List<PointLAS>();
		public readonly List<UInt64> JaggeObjectsCounts = new List<UInt64>();
		public readonly List<Double> JaggeCellSizes = new List<Double>();
		public SelectionParameters LastSelection;

		public LayerType Type { get; protected set; }

		public CoorSys CoorSys { get; set; }

		public Projection Projection { get; set; }

		public Box3DNet Extent { get; set; }

		public UInt64 ObjectsCount { get; set; }

		public UInt32 JaggeCount
		{
			get { return (UInt32)JaggeObjectsCounts.Count; }
		}

		public static LayerType GetLayerType(String fileName)
		{
			LayerType type;
			LayerTypes.TryGetValue(fileName, out type);
			return type;
		}

		public void Open(String fileName)
		{
			FileName = fileName;
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public UInt64 GetObjectsCountOnJagge(UInt32 level)
		{
			return level >= 1u && level <= JaggeObjectsCounts.Count ? JaggeObjectsCounts[(Int32)level - 1] : 0ul;
		}

		public Double GetCellSizeOnJagge(UInt32 level)
		{
			return level >= 1u && level <= JaggeCellSizes.Count ? JaggeCellSizes[(Int32)level - 1] : 0d;
		}

		public List<PointLAS> GetObjects(SelectionParameters selection, UInt32 level)
		{
			LastSelection = selection;
			return Points;
		}
	}

	public partial class RasterLayer : LidarLayer
	{
		public RasterLayer()
		{
			Type = LayerType.Raster;
		}
	}

	public partial class VectorLayer : LidarLayer
	{
		/// <summary>The tagged sets in creation order: id, description, the selections that made it.</summary>
		public readonly List<Tuple<Guid, String, List<SelectionParameters>>> TaggedSets = new List<Tuple<Guid, String, List<SelectionParameters>>>();
		public String NewFile;
		public SelectionParameters NewFileSelection;

		public VectorLayer()
		{
			Type = LayerType.Vector;
		}

		private Tuple<Guid, String, List<SelectionParameters>> FindSet(Guid id)
		{
			return TaggedSets.Find(set => set.Item1 == id);
		}

		public Guid TagObjects(SelectionParameters selection, String description)
		{
			Guid id = Guid.NewGuid();
			TaggedSets.Add(Tuple.Create(id, description, new List<SelectionParameters> { selection }));
			return id;
		}

		public Boolean AppendTagObjects(Guid id, SelectionParameters selection)
		{
			Tuple<Guid, String, List<SelectionParameters>> set = FindSet(id);
			if (set == null)
			{
				return false;
			}
			set.Item3.Add(selection);
			return true;
		}

		public Boolean ExistTaggedObjects()
		{
			return TaggedSets.Count > 0;
		}

		public Boolean ExistTaggedObjects(Guid id)
		{
			return FindSet(id) != null;
		}

		public List<Guid> GetAllTaggedObjectsIDList()
		{
			return TaggedSets.ConvertAll(set => set.Item1);
		}

		public String GetTaggedObjectsDescription(Guid id)
		{
			Tuple<Guid, String, List<SelectionParameters>> set = FindSet(id);
			return set != null ? set.Item2 : null;
		}

		public void ResetTaggedObjects()
		{
			TaggedSets.Clear();
		}

		public void ResetTaggedObjects(Guid id)
		{
			TaggedSets.RemoveAll(set => set.Item1 == id);
		}

		public Boolean MakeNewFile(SelectionParameters selection, String fileName)
		{
			NewFileSelection = selection;
			NewFile = fileName;
			return true;
		}
	}

	public partial class SelectionParameters
	{
		public MaskingType Masking { get; set; }
	}

	public partial class BoxXYZSelection : SelectionParameters
	{
		public Box3DNet Box;

		public BoxXYZSelection(Double left, Double bottom, Double right, Double top, Double zMin, Double zMax)
		{
			Box = new Box3DNet(left, bottom, right, top, zMin, zMax);
		}
	}

	public partial class FrustumSelection : SelectionParameters
	{
		public Double[] Corners;
		public Boolean State0;
		public Boolean State1;

		public FrustumSelection(Double[] corners, Boolean state0, Boolean state1)
		{
			Corners = corners;
			State0 = state0;
			State1 = state1;
		}
	}

	public partial class Polygon2DZRangeSelection : SelectionParameters
	{
		public List<LocatorNet> Points;
		public Double ZMin;
		public Double ZMax;

		public Polygon2DZRangeSelection(List<LocatorNet> points, Double zMin, Double zMax)
		{
			Points = points;
			ZMin = zMin;
			ZMax = zMax;
		}
	}

	public partial class ProximitySelection : SelectionParameters
	{
		public Double X;
		public Double Y;
		public UInt64 Count;

		public ProximitySelection(Double x, Double y, UInt64 count)
		{
			X = x;
			Y = y;
			Count = count;
		}
	}

	public partial class CircleSelection : SelectionParameters
	{
		public Double Radius;
		public Double X;
		public Double Y;

		public CircleSelection(Double radius, Double x, Double y)
		{
			Radius = radius;
			X = x;
			Y = y;
		}
	}

	public partial class SphereSelection : SelectionParameters
	{
		public Double Radius;
		public Double X;
		public Double Y;
		public Double Z;

		public SphereSelection(Double radius, Double x, Double y, Double z)
		{
			Radius = radius;
			X = x;
			Y = y;
			Z = z;
		}
	}

	public partial class AttributeRangeSelection : SelectionParameters
	{
		public PointLAS.Attribute Attribute;
		public Double Min;
		public Double Max;

		public AttributeRangeSelection(PointLAS.Attribute attribute, Double min, Double max)
		{
			Attribute = attribute;
			Min = min;
			Max = max;
		}
	}

	public partial class UnionTaggedSetsSelection : SelectionParameters
	{
		public Guid Left;
		public Guid Right;

		public UnionTaggedSetsSelection(Guid left, Guid right)
		{
			Left = left;
			Right = right;
		}
	}

	public partial class IntersectionTaggedSetsSelection : SelectionParameters
	{
		public Guid Left;
		public Guid Right;

		public IntersectionTaggedSetsSelection(Guid left, Guid right)
		{
			Left = left;
			Right = right;
		}
	}

	public partial class SymmetricDifferenceTaggedSetsSelection : SelectionParameters
	{
		public Guid Left;
		public Guid Right;

		public SymmetricDifferenceTaggedSetsSelection(Guid left, Guid right)
		{
			Left = left;
			Right = right;
		}
	}
}
