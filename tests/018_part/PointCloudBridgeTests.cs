/*
 * Drives the bridge's native-facing entry points from xUnit and checks their results. Each test
 * builds unmanaged UTF-16 strings and native string vectors and passes them in. It then inspects
 * the managed objects the calls leave behind: import, export, merge, grid, codec and reprojection
 * processes looked up in ProcessList by destination path, and tagged sets on layers looked up in
 * LidarLayerCache by handle. Inputs are small files in a folder per test instance. Helpers also
 * rewrite shared static tables for layer types and EPSG codes, and Dispose resets the statics that
 * a test sets.
 */
extern alias PointCloudBridge;
using System;
using System.IO;
using System.Runtime.InteropServices;
using PointCloudBridge::PriveRo.Igmap.Common;
using PointCloudBridge::PriveRo.Igmap.Core.SdeBridge;
using PointCloudBridge::PriveRo.Igmap.Core.SdeBridge.SystemNet;
using PointCloudBridge::PriveRo.IgmapPlus.PlugIns.PluginGeneral.PrjConvertors.EPSGConvertor;
using PointCloudBridge::PriveRo.IsdCodecAPI.Core;
using PointCloudBridge::PriveRo.LidarAccessAPI.Core;
using PointCloudBridge::PriveRo.LidarAccessAPI.ImportExport;
using PointCloudBridge::PriveRo.LidarAccessAPI.LidarGridGenerator;
using PointCloudBridge::PriveRo.LidarAccessAPI.Merge;
using PointCloudBridge::PriveRo.LidarAccessAPI.Reprojection;
using Xunit;
using CODEC_Collection = PointCloudBridge::CODEC_Collection;
using GridCreationParams = PointCloudBridge::GridCreationParams;
using IPointCloudDataFile = PointCloudBridge::IPointCloudDataFile;
using IProgressReport = PointCloudBridge::IProgressReport;
using LidarLayerCache = PointCloudBridge::LidarLayerCache;
using Module1 = PointCloudBridge::Module1;
using PCE_Error = PointCloudBridge::PCE_Error;
using ProcessList = PointCloudBridge::ProcessList;
using std = PointCloudBridge::std;
using _GUID = PointCloudBridge::_GUID;

namespace Tests.PointCloudBridgeTests
{
	// The tests act as the engine's native caller: they reach the engine, then call the bridge's entry
	// points on small files in a folder of their own. One class, so that the shared lists run in turn.
	public unsafe class PointCloudBridgeTests : IDisposable
	{
		/// <summary>
		/// Created when the field is initialised. xUnit makes a new instance for each test, so
		/// every test gets an empty folder; the "N" format gives 32 hex digits with no dashes.
		/// </summary>
		readonly String mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pcb" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			// The recursive delete also removes whatever the bridge wrote beside the test's own
			// inputs.
			Directory.Delete(mDir, true);
			// Resetting these statics keeps the temp-folder and grid-default settings of one test
			// from reaching the next.
			Module1.TempFolder = String.Empty;
			LidarGridGenerator.Defaults = null;
		}

		/// <summary>
		/// Marshal.StringToHGlobalUni returns a null-terminated UTF-16 copy in unmanaged memory,
		/// which is the Char* form every entry point takes.
		/// </summary>
		static Char* W(String text)
		{
			return (Char*)Marshal.StringToHGlobalUni(text);
		}

		/// <summary>
		/// Besides writing the file, this registers the path in the static LidarLayer.LayerTypes,
		/// which tells the bridge whether the file holds a vector or a raster layer. A later call
		/// with the same path overwrites the earlier type.
		/// </summary>
		String File(String name, String content, LayerType type = LayerType.Vector)
		{
			String path = Path.Combine(mDir, name);
			System.IO.File.WriteAllText(path, content);
			LidarLayer.LayerTypes[path] = type;
			return path;
		}

		/// <summary>
		/// Each value is assigned into its own 28-byte slot, with its character count, so the slots
		/// sit back to back. first points at slot 0, and last and end both point just past the
		/// final slot, so the vector is full. For example, two values take 56 bytes and last =
		/// items + 56; with no values, first, last and end are equal.
		/// </summary>
		static std.ai* Strings(params String[] values)
		{
			// A native vector of 28-byte wide strings, as the engine hands file lists over.
			std.ai* vector = (std.ai*)Module1.AllocateMemory((UInt32)sizeof(std.ai));
			Byte* items = (Byte*)Module1.AllocateMemory((UInt32)values.Length * 28u);
			for (Int32 i = 0; i < values.Length; i++)
			{
				Module1.AssignString((std.ae*)(items + i * 28), W(values[i]), (UInt32)values[i].Length);
			}
			vector->first = (std.ae*)items;
			vector->last = vector->end = (std.ae*)(items + values.Length * 28);
			return vector;
		}

		/// <summary>
		/// Clearing first leaves exactly one mapping, so any code or projection the bridge finds in
		/// the table comes from this call.
		/// </summary>
		static void SetEpsg(UInt16 code, CoorSys coorSys, Projection projection)
		{
			EPSGPrjConvertor.Table.Clear();
			EPSGPrjConvertor.Table.Add(Tuple.Create(code, coorSys, projection));
		}

		[Fact]
		public void ImportQueuesTheImporterOfTheExtension_ReportsProgress_Cancels()
		{
			// The engine must be reachable before the other entry points are used.
			Assert.True(Module1.GetPointCloudEngine() != null);
			String src = File("colour.xyz", "1 2 3 255 0 0\n");
			String isd = Path.Combine(mDir, "colour.isd");
			Assert.Equal(PCE_Error.Ok, Module1.PrepareImportFile(W(src), W(isd)));
			ImportASCII importer = (ImportASCII)ProcessList.Find(isd);
			// In "1 2 3 255 0 0" the colour values are columns 3, 4 and 5, counted from zero.
			Assert.Equal(new[] { 3, 4, 5 }, new[] { importer.PosRed, importer.PosGreen, importer.PosBlue });
			// A second request for the same destination is refused while the first importer is
			// still queued.
			Assert.Equal(PCE_Error.Failed, Module1.PrepareImportFile(W(src), W(isd)));
			importer.ProcessProgress = 40d;
			// The bridge reports the progress value held by the queued importer.
			Assert.Equal(40d, Module1.ProcessProgress(W(isd)));
			Assert.True(Module1.ProcessCancel(W(isd)));
			Assert.True(importer.Terminated);
			// After cancelling, the importer is terminated and the reported progress reads 50, not
			// the 40 set above.
			Assert.Equal(50d, Module1.ProcessProgress(W(isd)));
		}

		/// <summary>
		/// A three-column .xyz file is accepted, and so is a .las file starting with "LASF". A .txt
		/// file or an empty file fails. A .las file without that signature gives InvalidLasFile.
		/// </summary>
		[Theory]
		[InlineData("plain.xyz", "1 2 3\n", (Int32)PCE_Error.Ok)]
		[InlineData("points.txt", "1 2 3\n", (Int32)PCE_Error.Failed)]
		[InlineData("empty.xyz", "", (Int32)PCE_Error.Failed)]
		[InlineData("fake.las", "LAS 1.2 text", (Int32)PCE_Error.InvalidLasFile)]
		[InlineData("real.las", "LASF and a header", (Int32)PCE_Error.Ok)]
		public void ImportChecksTheSourceBeforeQueueing(String name, String content, Int32 expected)
		{
			String isd = Path.Combine(mDir, name + ".isd");
			Assert.Equal((PCE_Error)expected, Module1.PrepareImportFile(W(File(name, content)), W(isd)));
			ImportASCII ascii = ProcessList.Find(isd) as ImportASCII;
			// Whether or not anything was queued, no colour columns are found in these sources.
			Assert.True(ascii == null || ascii.PosRed == -1);
			// Removal is expected to succeed for every row, including rows where preparation
			// failed.
			Assert.True(Module1.ProcessRemove(W(isd)));
		}

		[Fact]
		public void ExportRunsTheQueuedExporterOfTheDataType()
		{
			String src = File("cloud.isd", "isd");
			String dst = Path.Combine(mDir, "cloud.las");
			Assert.Equal(PCE_Error.Ok, Module1.PrepareExportFile(W(src), W(dst)));
			// Export runs the queued exporter and takes it off the list, so a second Export with
			// the same pair fails.
			Assert.Equal(PCE_Error.Ok, Module1.Export(W(src), W(dst), false));
			Assert.Null(ProcessList.Find(dst));
			Assert.Equal(PCE_Error.Failed, Module1.Export(W(src), W(dst), false));
			String raster = File("grid.isd", "isd", LayerType.Raster);
			// A raster source is refused for a .las target but accepted for a .tif one.
			Assert.Equal(PCE_Error.Failed, Module1.PrepareExportFile(W(raster), W(dst)));
			Assert.Equal(PCE_Error.Ok, Module1.PrepareExportFile(W(raster), W(Path.Combine(mDir, "grid.tif"))));
		}

		[Fact]
		public void MergeQueuesOneMergerAndRefusesMixedVectorAndRaster()
		{
			String a = File("a.isd", "a"), b = File("b.isd", "b"), r = File("r.isd", "r", LayerType.Raster);
			String merged = Path.Combine(mDir, "ab.isd"), mixed = Path.Combine(mDir, "ar.isd");
			// Two vector sources give one VectorMerger keyed by the merged path.
			Assert.Equal(PCE_Error.Ok, Module1.PrepareMergeFiles(Strings(a, b), W(merged)));
			Assert.IsType<VectorMerger>(ProcessList.Find(merged));
			// Mixing vector and raster sources is refused, and nothing is queued.
			Assert.Equal(PCE_Error.Failed, Module1.PrepareMergeFiles(Strings(a, r), W(mixed)));
			Assert.Null(ProcessList.Find(mixed));
			// A raster-only list gives a RasterMerger.
			Assert.Equal(PCE_Error.Ok, Module1.PrepareMergeFiles(Strings(r), W(mixed)));
			Assert.IsType<RasterMerger>(ProcessList.Find(mixed));
		}

		[Fact]
		public void GridCreationHandsBackTheDefaultsInTheEngineUnits()
		{
			Projection feet = new Projection { IgmapCode = 7, Unit = 0.3048 };
			SetEpsg(2263, null, feet);
			// The bridge hands these defaults back in the caller's fields.
			LidarGridGenerator.Defaults = new GenerateParameters { Projection = feet, Radius = 2, CellSize = 0.5, FillGaps = true, InterpolationMode = InterpolationMode.Kriging, StyleMode = (StyleMode)1 };
			std.ai* sources = Strings(File("a.isd", "a"));
			String dst = Path.Combine(mDir, "grid.isd");
			GridCreationParams p = default(GridCreationParams);
			// Radius and cell size are multiplied by the projection unit: 2 × 0.3048 = 0.6096 and
			// 0.5 × 0.3048 = 0.1524. StyleMode 1 becomes Intensity, and the EPSG code is 2263, the
			// code the table pairs with this projection.
			Assert.Equal(PCE_Error.Ok, Module1.PrepareCreateGrid(sources, W(dst), &p));
			Assert.Equal(0.6096f, p.radius, 5);
			Assert.Equal(0.1524f, p.cellSize, 5);
			Assert.True(p.fillGaps);
			Assert.Equal(GridCreationParams.InterpolationMethod.Kriging, p.interpolation);
			Assert.Equal(GridCreationParams.GridStyle.Intensity, p.style);
			Assert.Equal(2263, p.epsgCode);
			// CreateGrid runs the queued generator and removes it, so repeating the call fails.
			Assert.Equal(PCE_Error.Ok, Module1.CreateGrid(sources, W(dst), &p, false));
			Assert.Null(ProcessList.Find(dst));
			Assert.Equal(PCE_Error.Failed, Module1.CreateGrid(sources, W(dst), &p, false));
		}

		/// <summary>
		/// A unit of 0 leaves the radius of 2 unscaled. A unit of 2 doubles it to 4. An unknown
		/// mode 9 maps to None.
		/// </summary>
		[Theory]
		[InlineData(0d, InterpolationMode.Linear, 2f, (Int32)GridCreationParams.InterpolationMethod.Linear)]
		[InlineData(2d, InterpolationMode.NearestNeighbor, 4f, (Int32)GridCreationParams.InterpolationMethod.NearestNeighbor)]
		[InlineData(1d, (InterpolationMode)9, 2f, (Int32)GridCreationParams.InterpolationMethod.None)]
		public void CopyParamsScalesRadiiByANonZeroUnitAndMapsTheMethod(Double unit, InterpolationMode mode, Single radius, Int32 method)
		{
			GridCreationParams p = default(GridCreationParams);
			// Preset to Intensity to show that copyParams overwrites it: the default StyleMode
			// gives Elevation.
			p.style = GridCreationParams.GridStyle.Intensity;
			Module1.copyParams(new GenerateParameters { Projection = new Projection { Unit = unit }, Radius = 2, InterpolationMode = mode }, &p);
			Assert.Equal(radius, p.radius);
			Assert.Equal((GridCreationParams.InterpolationMethod)method, p.interpolation);
			Assert.Equal(GridCreationParams.GridStyle.Elevation, p.style);
		}

		/// <summary>
		/// Each call opens a fresh tags.isd. The cast holds because File registers the path as a
		/// vector layer by default.
		/// </summary>
		VectorLayer OpenVector(out UInt32 handle)
		{
			handle = Module1.OpenISDFile(W(File("tags.isd", "isd")));
			return (VectorLayer)LidarLayerCache.Find(handle);
		}

		[Fact]
		public void TaggingClosesThePolygonRingAndExtendsTheSetOfADescription()
		{
			UInt32 handle;
			VectorLayer layer = OpenVector(out handle);
			Double zmin = 0, zmax = 9;
			// open is a three-point ring whose last point differs from its first; closed repeats
			// (0,0) at the end.
			Double[] open = { 0, 0, 4, 0, 4, 3 }, closed = { 0, 0, 1, 0, 0, 1, 0, 0 };
			fixed (Double* pts = open)
			{
				// The bridge appends the first point to close the ring, which gives four points
				// ending at (0,0).
				Assert.Equal(PCE_Error.Ok, Module1.tagPolygon(handle, pts, 3u, &zmin, &zmax, W("roof")));
			}
			fixed (Double* pts = closed)
			{
				// An already closed ring keeps its four points. Because the description is again
				// "roof", the selection joins the existing set instead of starting a new one.
				Assert.Equal(PCE_Error.Ok, Module1.tagPolygon(handle, pts, 4u, &zmin, &zmax, W("roof")));
			}
			Assert.Single(layer.TaggedSets);
			Polygon2DZRangeSelection first = (Polygon2DZRangeSelection)layer.TaggedSets[0].Item3[0];
			Assert.Equal(4, first.Points.Count);
			Assert.Equal(new[] { 0d, 0d }, new[] { first.Points[3].X, first.Points[3].Y });
			Assert.Equal(4, ((Polygon2DZRangeSelection)layer.TaggedSets[0].Item3[1]).Points.Count);
			// A null point array is refused.
			Assert.Equal(PCE_Error.Failed, Module1.tagPolygon(handle, null, 3u, &zmin, &zmax, W("roof")));

			Guid roof = layer.TaggedSets[0].Item1, other = Guid.NewGuid();
			// ToByteArray gives the 16-byte layout that is reinterpreted as _GUID*.
			Byte[] left = roof.ToByteArray(), right = other.ToByteArray();
			fixed (Byte* l = left, r = right)
			{
				Assert.Equal(PCE_Error.Ok, Module1.tagUnion(handle, (_GUID*)l, (_GUID*)r, W("both")));
			}
			UnionTaggedSetsSelection union = (UnionTaggedSetsSelection)layer.TaggedSets[1].Item3[0];
			Assert.Equal(new[] { roof, other }, new[] { union.Left, union.Right });

			// Removing by description drops only the "roof" set, which leaves the union set alone.
			Assert.Equal(PCE_Error.Ok, Module1.removeTags(handle, W("roof")));
			Assert.Equal("both", Assert.Single(layer.TaggedSets).Item2);
			String dst = Path.Combine(mDir, "tagged.isd");
			// saveAs records the target path and a Tagged masking on the layer.
			Assert.Equal(PCE_Error.Ok, Module1.saveAs(handle, W(dst), IPointCloudDataFile.selType.Tagged));
			Assert.Equal(MaskingType.Tagged, layer.NewFileSelection.Masking);
			Assert.Equal(dst, layer.NewFile);
		}

		[Fact]
		public void EachTagKindHandsItsRangeToTheLayer()
		{
			UInt32 handle;
			VectorLayer layer = OpenVector(out handle);
			Double[] min = { 1, 2, 3 }, max = { 4, 5, 6 };
			Double radius = 2;
			UInt64 count = 10;
			// Every call below uses its own description, so seven sets are created in call order:
			// box, circle, sphere, elevation, near, class and intensity.
			fixed (Double* lo = min, hi = max)
			{
				Module1.tagBox(handle, lo, hi, W("box"));
				Module1.tagCircle(handle, lo, &radius, W("circle"));
				Module1.tagSphere(handle, lo, &radius, W("sphere"));
				Module1.tagElevation(handle, lo, hi, W("elevation"));
				Module1.tagProximity(handle, lo, &count, W("near"));
			}
			Module1.tagClass(handle, 2, 6, W("class"));
			Module1.tagIntensity(handle, 10f, 20f, W("intensity"));
			Assert.Equal(7, layer.TaggedSets.Count);
			Box3DNet box = ((BoxXYZSelection)layer.TaggedSets[0].Item3[0]).Box;
			// The box takes x and y of min as left and bottom, of max as right and top, and the z
			// values as zMin and zMax.
			Assert.Equal(new[] { 1d, 2d, 4d, 5d, 3d, 6d }, new[] { box.left, box.bottom, box.right, box.top, box.zMin, box.zMax });
			CircleSelection circle = (CircleSelection)layer.TaggedSets[1].Item3[0];
			// The circle uses the first two values of min as its centre (1, 2) and keeps the
			// radius of 2.
			Assert.Equal(new[] { 2d, 1d, 2d }, new[] { circle.Radius, circle.X, circle.Y });
			AttributeRangeSelection classes = (AttributeRangeSelection)layer.TaggedSets[5].Item3[0];
			Assert.Equal(PointLAS.Attribute.Classification, classes.Attribute);
			// An elevation tag becomes a range on the Z attribute.
			Assert.Equal(PointLAS.Attribute.Z, ((AttributeRangeSelection)layer.TaggedSets[3].Item3[0]).Attribute);
			// Without a description, every tagged set is removed.
			Assert.Equal(PCE_Error.Ok, Module1.removeTags(handle));
			Assert.Empty(layer.TaggedSets);
		}

		[Fact]
		public void IsdFileReportsExtentLevelsEpsgAndUnitsUntilClosed()
		{
			Projection metres = new Projection { IgmapCode = 3, Unit = 1 };
			SetEpsg(32633, null, metres);
			UInt32 handle = Module1.OpenISDFile(W(File("site.isd", "isd")));
			LidarLayer layer = LidarLayerCache.Find(handle);
			// The constructor arguments are left, bottom, right, top, zMin and zMax, which is why
			// min reads (1, 2, 5) and max reads (3, 4, 6) below.
			layer.Extent = new Box3DNet(1, 2, 3, 4, 5, 6);
			layer.Projection = metres;
			layer.ObjectsCount = 100;
			// The number of entries in these lists, three here, is reported as the level count.
			layer.JaggeObjectsCounts.AddRange(new UInt64[] { 100, 25, 5 });
			layer.JaggeCellSizes.AddRange(new[] { 0.5, 1, 2 });
			Double* min = stackalloc Double[3];
			Double* max = stackalloc Double[3];
			UInt64 points;
			UInt32 levels;
			std.ak counts = default(std.ak);
			std.al sizes = default(std.al);
			Assert.True(Module1.getExtent(handle, min, max, &points, &levels, &counts, &sizes));
			Assert.Equal(new[] { 1d, 2d, 5d, 3d, 4d, 6d }, new[] { min[0], min[1], min[2], max[0], max[1], max[2] });
			Assert.Equal(100ul, points);
			Assert.Equal(3u, levels);
			// The returned native vector spans three elements between first and last.
			Assert.Equal(3, counts.last - counts.first);
			Assert.Equal(new[] { 100ul, 25ul, 5ul }, new[] { counts.first[0], counts.first[1], counts.first[2] });
			Assert.Equal(new[] { 0.5, 1, 2 }, new[] { sizes.first[0], sizes.first[1], sizes.first[2] });
			// The EPSG code is found by matching the layer's projection against the table set
			// above.
			Assert.Equal(32633, Module1.getEPSGCode(handle));
			Assert.Equal(1d, Module1.getCSUnitInMeters(handle));
			// Once the file is closed, the layer is no longer open, getExtent fails and the EPSG
			// code falls back to 0.
			Module1.CloseISDFile(handle);
			Assert.False(layer.IsOpen);
			Assert.False(Module1.getExtent(handle, min, max, &points, &levels, &counts, &sizes));
			Assert.Equal(0, Module1.getEPSGCode(handle));
		}

		[Fact]
		public void EpsgCodeFollowsTheProjectionBeforeTheGeographicSystem()
		{
			CoorSys wgs = new CoorSys { IgmapCode = 3 };
			SetEpsg(4326, wgs, null);
			Assert.Equal(4326, Module1.ConvertToEpsgCode(wgs, null));
			// When a projection is given, it is looked up instead of the geographic system, and an
			// unmatched projection gives 0 even though wgs is in the table.
			Assert.Equal(0, Module1.ConvertToEpsgCode(wgs, new Projection { IgmapCode = 3 }));
			Assert.Equal(0, Module1.ConvertToEpsgCode(null, null));
			// The error code is chosen from the exception's message text; any other message maps
			// to Failed.
			Assert.Equal(PCE_Error.EpsgConversionFailed, Module1.GetErrCode(new BaseException("Convert EPSG code to IGMAP projection error")));
			Assert.Equal(PCE_Error.Failed, Module1.GetErrCode(new BaseException("disk full")));
		}

		[Fact]
		public void TempIsdNamesLieInTheEngineTempFolderOrTheSystemOne()
		{
			Module1.TempFolder = mDir;
			// A name in an existing engine temp folder ends in ".isd", and no file is created
			// under that name.
			String name = Module1.GetTempISDFileName();
			Assert.Equal(mDir, Path.GetDirectoryName(name));
			Assert.EndsWith(".isd", name);
			Assert.False(System.IO.File.Exists(name));
			Module1.TempFolder = Path.Combine(mDir, "missing");
			// When the engine temp folder does not exist, the name is placed in the system temp
			// folder.
			name = Module1.GetTempISDFileName();
			Assert.Equal(Path.GetFullPath(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(name));
			// This deletes the path without its four-character ".isd" suffix, in the system temp
			// folder. File.Delete does nothing if that path is absent.
			System.IO.File.Delete(name.Substring(0, name.Length - 4));
		}

		[Fact]
		public void IsdFilesAreCopiedWithProgressAndDeletedOnce()
		{
			String src = File("src.isd", "isd"), dst = Path.Combine(mDir, "dst.isd");
			IProgressReport progress = default(IProgressReport);
			// After a successful copy, the progress struct reads 100 percent.
			Assert.Equal(PCE_Error.Ok, Module1.CopyISDFile(W(src), W(dst), &progress));
			Assert.Equal("isd", System.IO.File.ReadAllText(dst));
			Assert.Equal(100, progress.mPercent);
			Assert.Equal(PCE_Error.Ok, Module1.DeleteISDFile(W(dst)));
			Assert.False(System.IO.File.Exists(dst));
			// Deleting an already deleted file fails, and so does copying from it, which also
			// shows that a null progress pointer is accepted.
			Assert.Equal(PCE_Error.Failed, Module1.DeleteISDFile(W(dst)));
			Assert.Equal(PCE_Error.Failed, Module1.CopyISDFile(W(dst), W(src), null));
		}

		[Fact]
		public void CodecsAreRegisteredOnceAndFoundByDirectionAndType()
		{
			// A new name for every run keeps this registration from meeting an earlier one.
			String name = "Codec" + Guid.NewGuid().ToString("N");
			Assert.True(Module1.AddCodecInfo(W(name), W("codec.dll"), W(".e57"), true, false, false, false));
			// A second registration under the same name is refused, whatever its other arguments.
			Assert.False(Module1.AddCodecInfo(W(name), W("other.dll"), W(".E57"), false, true, false, false));
			// The lookup matches the name and extension regardless of case.
			Assert.Equal("codec.dll", Module1.FindCodec(true, true, W(name.ToUpper()), W(".E57")).AssemblyPath);
			Assert.Null(Module1.FindCodec(false, true, W(name), W(".e57")));
			std.w list = default(std.w);
			Assert.True(Module1.GetCodecInfo(true, true, &list));
			// Each entry in the list ends with two 28-byte strings, the name and then the
			// extension, so the last entry's name starts 56 bytes before the end.
			Byte* last = (Byte*)list.last - 56;
			Assert.Equal(name, new String(Module1.GetStringChars((std.ae*)last)));
			Assert.Equal(".e57", new String(Module1.GetStringChars((std.ae*)(last + 28))));

			String src = File("scan.e57", "e57"), dst = Path.Combine(mDir, "scan.isd");
			// Importing through the codec queues a ConvertProcessor keyed by the destination path.
			Assert.Equal(PCE_Error.Ok, Module1.CODECImport(W(src), W(dst), true, W(name), W(".e57"), true, 4326u, true));
			Assert.Equal(dst, ((ConvertProcessor)ProcessList.Find(dst)).Destination);
			// Exporting through the same codec fails.
			Assert.Equal(PCE_Error.Failed, Module1.CODECExport(W(dst), W(src), true, W(name), W(".e57"), false));
		}

		[Fact]
		public void ReprojectionRunsTheQueuedReprojector()
		{
			String src = File("utm.isd", "isd"), dst = Path.Combine(mDir, "geo.isd");
			Assert.Equal(PCE_Error.Ok, Module1.PrepareReprojectFile(W(src), W(dst), 4326));
			Reprojector reprojector = (Reprojector)ProcessList.Find(dst);
			// Running the reprojection stores the requested EPSG code on the reprojector and
			// removes it from the list.
			Assert.Equal(PCE_Error.Ok, Module1.Reproject(W(src), W(dst), 4326, false));
			Assert.Equal(4326, reprojector.EpsgCode);
			Assert.Null(ProcessList.Find(dst));
			// A source file that does not exist is refused.
			Assert.Equal(PCE_Error.Failed, Module1.PrepareReprojectFile(W(Path.Combine(mDir, "none.isd")), W(dst), 4326));
		}
	}
}
