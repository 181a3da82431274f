// The program's start. The parts are loaded by a CAD host that is absent, so this console program does
// the host's part and no more: it creates the platform's stand-in application, activates the parts'
// plug-ins that are in the build, and runs the command named on its command line.
using System;
using Autodesk.AutoCAD.ButterflyExt;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Application application = new Application();

            string command = args.Length > 0 ? args[0] : string.Empty;
            switch (command)
            {
                case "pointcloud":
                    // Part 018: the host reaches the point-cloud engine, then imports, exports, merges or tags the files given.
                    return PointCloud.Run(args);
                case "connection-check":
                    // Part 001: the host reports a failed connection to the web service at the address given.
                    MainApp.Instance.ServletsUrl = args.Length > 1 ? args[1] : null;
                    CommErrorResolver.ResoloveConnectionError();
                    Console.WriteLine("checked " + MainApp.Instance.ServletsUrl);
                    return 0;
                default:
                    Console.WriteLine("usage: Example connection-check <url> | pointcloud <import|export|merge|tagbox|copy> ...");
                    return 1;
            }
        }
    }
}
