// The program's start. The parts are loaded by a CAD host that is absent, so this console program does
// the host's part and no more: it creates the platform's stand-in application, activates the parts'
// plug-ins that are in the build, and runs the command named on its command line.
extern alias FIFreeformCommonModel;
using System;
using Autodesk.AutoCAD.ButterflyExt;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using AliasShutter = FIFreeformCommonModel::Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel.AliasShutter;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The host is the Freeway application (part 021 reads the name of the application hosting it).
            Application application = new Autodesk.Catalyst.Freeway.Components.Application.Objects.Application();
            // Parts 021 and 016: the command framework's plug-in is activated and the feature commands registered.
            CommandFrameworkStart.Start(application);
            // Part 019: the body modification commands' plug-in is activated and its commands registered.
            BodyModificationStart.Start(application);
            // Part 013: the freeform kernel's native memory is released when the application closes.
            application.ApplicationEvents.OnApplicationClose += AliasShutter.ApplicationEvents_OnApplicationClose;

            int result = Run(application, args);
            application.ApplicationEvents.FireApplicationClose(new ApplicationEventContext(application, application, EventContextTiming.Before));
            return result;
        }

        private static int Run(Application application, string[] args)
        {
            string command = args.Length > 0 ? args[0] : string.Empty;
            switch (command)
            {
                case "pointcloud":
                    // Part 018: the host reaches the point-cloud engine, then imports, exports, merges or tags the files given.
                    return PointCloud.Run(args);
                case "camera":
                    // Part 003: the platform opens a model window with the camera link's renderer and camera operations, and the toolkit runs on them.
                    return CameraLinkStart.Run(args, Console.Out);
                case "render-frame":
                    // Part 006: the display platform builds the renderer link and its scene stage, and renders one frame.
                    return OGSLinkStart.RenderFrame(Console.Out);
                case "dwf-import-line":
                    // Part 012: the platform imports a W3D line through the DWF translator's handler.
                    return DwfTranslatorJoin.ImportLine(args);
                case "revolve":
                    // Parts 021 and 016: the revolve command takes a profile and an axis and issues its request.
                    return CommandFrameworkStart.Revolve(application, args);
                case "body-modification":
                    // Part 019: a body modification command runs by its identifier on picks and typed values.
                    return BodyModificationStart.Run(application, args);
                case "connection-check":
                    // Part 001: the host reports a failed connection to the web service at the address given.
                    MainApp.Instance.ServletsUrl = args.Length > 1 ? args[1] : null;
                    CommErrorResolver.ResoloveConnectionError();
                    Console.WriteLine("checked " + MainApp.Instance.ServletsUrl);
                    return 0;
                default:
                    Console.WriteLine("usage: Example connection-check <url> | revolve [ax ay az] | body-modification <command id> <pick|field=value>... | camera <x> <y> [<shot duration>...] | render-frame | dwf-import-line x1 y1 z1 x2 y2 z2 | pointcloud <import|export|merge|tagbox|copy> ...");
                    return 1;
            }
        }
    }
}
