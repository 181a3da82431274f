// Stands in for the PriveRo LiDAR libraries' geometry values (PriveRo.Igmap.Core.SdeBridge.SystemNet).
using System;

namespace PriveRo.Igmap.Core.SdeBridge.SystemNet
{
	public partial struct Box3DNet
	{
		public Double left;
		public Double bottom;
		public Double right;
		public Double top;
		public Double zMin;
		public Double zMax;

		public Box3DNet(Double left, Double bottom, Double right, Double top, Double zMin, Double zMax)
		{
			this.left = left;
			this.bottom = bottom;
			this.right = right;
			this.top = top;
			this.zMin = zMin;
			this.zMax = zMax;
		}
	}

	public partial class LocatorNet
	{
		public Double X;
		public Double Y;

		public LocatorNet(Double x, Double y)
		{
			X = x;
			Y = y;
		}
	}
}
