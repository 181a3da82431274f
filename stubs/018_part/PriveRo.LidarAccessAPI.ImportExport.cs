// Stands in for the PriveRo LiDAR access library's importers and exporters
// (PriveRo.LidarAccessAPI.ImportExport). Their checks pass for a source file that exists, with its size
// as the space needed; a conversion keeps the names it is handed. No file is converted.
using System;
using System.IO;
using PriveRo.Igmap.Common;
using PriveRo.Igmap.Core.SdeBridge;
using PriveRo.LidarAccessAPI.Core;

namespace PriveRo.LidarAccessAPI.ImportExport
{
	public partial class BaseImport : IProcess
	{
		public Boolean Terminated;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CanConvertFile(String source)
		{
			return File.Exists(source);
		}

		public Boolean CheckFreeDiskSpace(String source, String destination, ref UInt64 requiredSpace)
		{
			requiredSpace = (UInt64)new FileInfo(source).Length;
			return true;
		}
	}

	public partial class ImportLAS : BaseImport
	{
		public static Boolean GetDataProjection(String fileName, ref CoorSys coorSys, ref Projection projection)
		{
			return false;
		}
	}

	public partial class ImportASCII : BaseImport
	{
		public Int32 PosRed { get; set; }

		public Int32 PosGreen { get; set; }

		public Int32 PosBlue { get; set; }
	}

	public partial class ImportTIFF : BaseImport
	{
	}

	public partial class ImportUSGS : BaseImport
	{
	}

	public partial class ImportESRI : BaseImport
	{
	}

	public partial class ImportSDTS : BaseImport
	{
	}

	public partial class BaseExport : IProcess
	{
		public Boolean Terminated;
		public String Source;
		public String Destination;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public Boolean CanConvertFile(String source)
		{
			return File.Exists(source);
		}

		public Boolean CheckFreeDiskSpace(String source, String destination, ref UInt64 requiredSpace)
		{
			requiredSpace = (UInt64)new FileInfo(source).Length;
			return true;
		}

		public Boolean ConvertFile(String source, String destination)
		{
			Source = source;
			Destination = destination;
			return true;
		}
	}

	public enum ExportASCIITypeRecord
	{
		XYZ
	}

	public partial class ExportLAS : BaseExport
	{
	}

	public partial class ExportASCII : BaseExport
	{
		public ExportASCIITypeRecord Record;

		public ExportASCII(ExportASCIITypeRecord record)
		{
			Record = record;
		}
	}

	public partial class ExportTIFF : BaseExport
	{
		public AttributeType OutputAttributeType { get; set; }
	}

	public partial class ExportESRIAsc : BaseExport
	{
	}
}
