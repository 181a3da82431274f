// Stands in for the PriveRo ISD codec interface's common types (PriveRo.IsdCodecAPI.Common): codec
// descriptions, parameters and the codec exception.
using System;
using PriveRo.Igmap.Common;

namespace PriveRo.IsdCodecAPI.Common
{
	public partial class CodecException : BaseException
	{
		public CodecException(String message) : base(message)
		{
		}
	}

	public partial class CodecInfo
	{
		public String Name { get; set; }

		public String AssemblyPath { get; set; }

		public String Extension { get; set; }

		public Boolean VectorImport { get; set; }

		public Boolean VectorExport { get; set; }

		public Boolean RasterImport { get; set; }

		public Boolean RasterExport { get; set; }
	}

	public partial class ImportParameters
	{
		public Int32 EPSGCode { get; set; }

		public Boolean BuildPyramid { get; set; }

		public Boolean IndexingByZ { get; set; }

		public Boolean IndexingByClassification { get; set; }

		public Boolean IndexingByIntensity { get; set; }
	}

	public partial class ExportParameters
	{
		public Int32 EPSGCode { get; set; }
	}
}
