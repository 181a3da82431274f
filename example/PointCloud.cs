extern alias PointCloudBridge;
using System;
using System.Runtime.InteropServices;
using Module1 = PointCloudBridge::Module1;
using PCE_Error = PointCloudBridge::PCE_Error;
using std = PointCloudBridge::std;

namespace Example
{
	// Joins the point-cloud bridge (018) as the platform does: it reaches the engine through
	// GetPointCloudEngine(), then runs one engine call on the files it is given and prints the result.
	//   pointcloud import <source> <isd> | export <isd> <target> | merge <target> <isd>... |
	//   tagbox <isd> <xmin> <ymin> <zmin> <xmax> <ymax> <zmax> <description> | copy <isd> <target>
	internal static unsafe class PointCloud
	{
		static Char* W(String text)
		{
			return (Char*)Marshal.StringToHGlobalUni(text);
		}

		static Int32 Usage()
		{
			Console.WriteLine("usage: Example pointcloud import <source> <isd> | export <isd> <target> | merge <target> <isd>... | tagbox <isd> <xmin> <ymin> <zmin> <xmax> <ymax> <zmax> <description> | copy <isd> <target>");
			return 1;
		}

		internal static Int32 Run(String[] args)
		{
			if (Module1.GetPointCloudEngine() == null)
			{
				return 2;
			}
			if (args.Length < (args.Length > 1 && args[1] == "tagbox" ? 10 : 4))
			{
				return Usage();
			}
			PCE_Error result;
			switch (args[1])
			{
			case "import":
				result = Module1.PrepareImportFile(W(args[2]), W(args[3]));
				break;
			case "export":
				result = Module1.PrepareExportFile(W(args[2]), W(args[3]));
				if (result == PCE_Error.Ok)
				{
					result = Module1.Export(W(args[2]), W(args[3]), false);
				}
				break;
			case "merge":
				// The sources go over as a native vector of 28-byte wide strings.
				Byte* items = (Byte*)Module1.AllocateMemory((UInt32)(args.Length - 3) * 28u);
				for (Int32 i = 3; i < args.Length; i++)
				{
					Module1.AssignString((std.ae*)(items + (i - 3) * 28), W(args[i]), (UInt32)args[i].Length);
				}
				std.ai sources = new std.ai { first = (std.ae*)items, last = (std.ae*)(items + (args.Length - 3) * 28) };
				sources.end = sources.last;
				result = Module1.PrepareMergeFiles(&sources, W(args[2]));
				break;
			case "tagbox":
				UInt32 handle = Module1.OpenISDFile(W(args[2]));
				Double* min = stackalloc Double[3];
				Double* max = stackalloc Double[3];
				for (Int32 i = 0; i < 3; i++)
				{
					min[i] = Double.Parse(args[3 + i]);
					max[i] = Double.Parse(args[6 + i]);
				}
				result = Module1.tagBox(handle, min, max, W(args[9]));
				Module1.CloseISDFile(handle);
				break;
			case "copy":
				result = Module1.CopyISDFile(W(args[2]), W(args[3]), null);
				break;
			default:
				return Usage();
			}
			Console.WriteLine(result);
			return result == PCE_Error.Ok ? 0 : 1;
		}
	}
}
