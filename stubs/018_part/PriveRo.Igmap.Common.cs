// Stands in for the PriveRo LiDAR libraries' common types (PriveRo.Igmap.Common): the library
// exception and the long-running process interface.
using System;

namespace PriveRo.Igmap.Common
{
	public partial class BaseException : Exception
	{
		public BaseException(String message) : base(message)
		{
		}
	}

	public partial interface IProcess
	{
		Double ProcessProgress { get; }

		void TerminateProcess();
	}
}
