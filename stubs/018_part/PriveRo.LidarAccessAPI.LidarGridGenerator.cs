// Stands in for the PriveRo LiDAR grid generator (PriveRo.LidarAccessAPI.LidarGridGenerator). Its
// default parameters are the ones a caller set in Defaults (or empty ones in the given systems); its
// checks pass when every source file exists; a generation keeps what it is handed.
using System;
using System.Collections.Generic;
using System.IO;
using PriveRo.Igmap.Common;
using PriveRo.Igmap.Core.SdeBridge;

namespace PriveRo.LidarAccessAPI.LidarGridGenerator
{
	public enum StyleMode
	{
		Elevation
	}

	public enum InterpolationMode
	{
		Linear,
		NearestNeighbor,
		InverseDistance,
		Kriging
	}

	public partial class GenerateParameters
	{
		public CoorSys CoorSys { get; set; }

		public Projection Projection { get; set; }

		public Double Radius { get; set; }

		public Boolean FillGaps { get; set; }

		public Double GapRadius { get; set; }

		public Boolean Gapping { get; set; }

		public Boolean FillAll { get; set; }

		public Double FillRadius { get; set; }

		public Boolean FillBound { get; set; }

		public Single MaxIntensity { get; set; }

		public Single MinIntensity { get; set; }

		public Double CellSize { get; set; }

		public StyleMode StyleMode { get; set; }

		public InterpolationMode InterpolationMode { get; set; }
	}

	public partial class LidarGridGenerator : IProcess
	{
		/// <summary>The parameters GetDefaultParameters hands out, as a caller set them.</summary>
		public static GenerateParameters Defaults;

		public Boolean Terminated;
		public String Destination;
		public GenerateParameters Parameters;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CheckSourceFiles(List<String> sources, GenerateParameters parameters)
		{
			return sources.Count > 0 && sources.TrueForAll(File.Exists);
		}

		public GenerateParameters GetDefaultParameters(List<String> sources, CoorSys coorSys, Projection projection)
		{
			if (Defaults != null)
			{
				return Defaults;
			}
			GenerateParameters parameters = new GenerateParameters();
			parameters.CoorSys = coorSys;
			parameters.Projection = projection;
			return parameters;
		}

		public Boolean CheckFreeDiskSpace(List<String> sources, String destination, GenerateParameters parameters, ref UInt64 requiredSpace)
		{
			foreach (String source in sources)
			{
				requiredSpace += (UInt64)new FileInfo(source).Length;
			}
			return true;
		}

		public Boolean Generate(List<String> sources, String destination, GenerateParameters parameters)
		{
			Destination = destination;
			Parameters = parameters;
			return true;
		}
	}
}
