// Stands in for the PriveRo LiDAR libraries' coordinate systems (PriveRo.Igmap.Core.SdeBridge).
using System;

namespace PriveRo.Igmap.Core.SdeBridge
{
	public partial class CoorSys
	{
		public Int32 IgmapCode { get; set; }
	}

	public partial class Projection
	{
		public Int32 IgmapCode { get; set; }

		/// <summary>The projection's unit in metres.</summary>
		public Double Unit { get; set; }
	}
}
