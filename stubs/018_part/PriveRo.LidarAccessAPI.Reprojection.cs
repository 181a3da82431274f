// Stands in for the PriveRo LiDAR reprojector (PriveRo.LidarAccessAPI.Reprojection). Its checks pass
// for a source file that exists; a reprojection keeps what it is handed.
using System;
using System.IO;
using PriveRo.Igmap.Common;

namespace PriveRo.LidarAccessAPI.Reprojection
{
	public partial class Reprojector : IProcess
	{
		public Boolean Terminated;
		public String Destination;
		public Int32 EpsgCode;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CanReproject(String source, Int32 epsgCode)
		{
			return File.Exists(source);
		}

		public Boolean CheckFreeDiskSpace(String source, String destination, Int32 epsgCode, ref UInt64 requiredSpace)
		{
			requiredSpace = (UInt64)new FileInfo(source).Length;
			return true;
		}

		public Boolean Reproject(String source, String destination, Int32 epsgCode)
		{
			Destination = destination;
			EpsgCode = epsgCode;
			return true;
		}
	}
}
