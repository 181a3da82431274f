// Stands in for the PriveRo EPSG projection converter
// (PriveRo.IgmapPlus.PlugIns.PluginGeneral.PrjConvertors.EPSGConvertor). It converts only the pairs
// a caller put in its table, and fails for any other code.
using System;
using System.Collections.Generic;
using PriveRo.Igmap.Core.SdeBridge;

namespace PriveRo.IgmapPlus.PlugIns.PluginGeneral.PrjConvertors.EPSGConvertor
{
	public partial class BasePrjConvertor
	{
		public CoorSys MCoorSys { get; set; }

		public Projection MProjection { get; set; }
	}

	public partial class EPSGPrjConvertor : BasePrjConvertor
	{
		/// <summary>The known codes: EPSG code, geographic system, projection (null when geographic).</summary>
		public static readonly List<Tuple<UInt16, CoorSys, Projection>> Table = new List<Tuple<UInt16, CoorSys, Projection>>();

		public Boolean UseGeoCoorSys { get; set; }

		public UInt16 IGMAPCode { get; set; }

		public UInt16 EPSGCode { get; set; }

		public Boolean ConvertFromIGMAP()
		{
			foreach (Tuple<UInt16, CoorSys, Projection> entry in Table)
			{
				Boolean match = UseGeoCoorSys
					? entry.Item3 == null && entry.Item2 != null && entry.Item2.IgmapCode == IGMAPCode
					: entry.Item3 != null && entry.Item3.IgmapCode == IGMAPCode;
				if (match)
				{
					EPSGCode = entry.Item1;
					return true;
				}
			}
			return false;
		}

		public Boolean ConvertToIGMAP()
		{
			foreach (Tuple<UInt16, CoorSys, Projection> entry in Table)
			{
				if (entry.Item1 == EPSGCode)
				{
					MCoorSys = entry.Item2;
					MProjection = entry.Item3;
					return true;
				}
			}
			return false;
		}
	}
}
