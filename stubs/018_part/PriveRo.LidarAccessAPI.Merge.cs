// Stands in for the PriveRo LiDAR access library's mergers (PriveRo.LidarAccessAPI.Merge). Their checks
// pass when every source file exists, with the sources' size as the space needed; nothing is merged.
using System;
using System.Collections.Generic;
using System.IO;
using PriveRo.Igmap.Common;
using PriveRo.Igmap.Core.SdeBridge;

namespace PriveRo.LidarAccessAPI.Merge
{
	public enum OverlapMode
	{
		Average
	}

	public partial class MergeParameters
	{
		public CoorSys CoorSys { get; set; }

		public Projection Projection { get; set; }
	}

	public partial class VectorMergeParameters : MergeParameters
	{
	}

	public partial class RasterMergeParameters : MergeParameters
	{
		public Double CellSize { get; set; }

		public OverlapMode OverlapMode { get; set; }
	}

	public partial class VectorMerger : IProcess
	{
		public Boolean Terminated;
		public MergeParameters Parameters;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CheckMergeFiles(List<String> sources, MergeParameters parameters)
		{
			Parameters = parameters;
			return sources.TrueForAll(File.Exists);
		}

		public Boolean CheckFreeDiskSpace(List<String> sources, String destination, MergeParameters parameters, ref UInt64 requiredSpace)
		{
			foreach (String source in sources)
			{
				requiredSpace += (UInt64)new FileInfo(source).Length;
			}
			return true;
		}
	}

	public partial class RasterMerger : IProcess
	{
		public Boolean Terminated;
		public MergeParameters Parameters;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CheckMergeFiles(List<String> sources, MergeParameters parameters)
		{
			Parameters = parameters;
			return sources.TrueForAll(File.Exists);
		}

		public Boolean CheckFreeDiskSpace(List<String> sources, String destination, MergeParameters parameters, ref UInt64 requiredSpace)
		{
			foreach (String source in sources)
			{
				requiredSpace += (UInt64)new FileInfo(source).Length;
			}
			return true;
		}
	}
}
