// Stands in for the PriveRo ISD codec runner (PriveRo.IsdCodecAPI.Core). It keeps what it is handed.
using System;
using PriveRo.Igmap.Common;
using PriveRo.IsdCodecAPI.Common;

namespace PriveRo.IsdCodecAPI.Core
{
	public partial class ConvertProcessor : IProcess
	{
		public CodecInfo Codec;
		public String Source;
		public String Destination;
		public Object Parameters;
		public Boolean Terminated;

		public Double ProcessProgress { get; set; }

		public void TerminateProcess()
		{
			Terminated = true;
		}

		public void Init(CodecInfo codec)
		{
			Codec = codec;
		}

		public void ImportData(String source, String destination, ImportParameters parameters)
		{
			Source = source;
			Destination = destination;
			Parameters = parameters;
		}

		public void ExportData(String source, String destination, ExportParameters parameters)
		{
			Source = source;
			Destination = destination;
			Parameters = parameters;
		}
	}
}
