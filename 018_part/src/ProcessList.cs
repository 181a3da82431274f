using System;
using System.Collections.Generic;
using PriveRo.Igmap.Common;

// The engine's queued jobs (imports, exports, merges, grids, reprojections, codec runs), by the name of
// the file each one writes. A prepare call adds a job, the run call finds it again, and the host polls
// its progress, removes or cancels it by the same name.
internal static class ProcessList
{
	private static Dictionary<String, IProcess> processes = new Dictionary<String, IProcess>();

	internal static Boolean Add(String name, IProcess process)
	{
		lock (processes)
		{
			// A second job for a file that already has one is refused.
			if (processes.ContainsKey(name))
			{
				return false;
			}
			processes.Add(name, process);
			return true;
		}
	}

	internal static IProcess Find(String name)
	{
		lock (processes)
		{
			IProcess process;
			processes.TryGetValue(name, out process);
			return process;
		}
	}

	internal static IProcess Remove(String name)
	{
		lock (processes)
		{
			// The removed job is returned so that the caller can still stop it; an unknown name
			// returns null.
			IProcess process;
			if (processes.TryGetValue(name, out process))
			{
				processes.Remove(name);
			}
			return process;
		}
	}
}
