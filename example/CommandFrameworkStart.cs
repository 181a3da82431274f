// Joins folders 021 (command framework) and 016 (feature commands) to the start: the host activates the
// command framework's plug-in and registers the revolve command under its identifier; the `revolve`
// command runs it on a sketch profile and a work axis through the axis direction given, and prints
// the request the command hands to the document.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.FeatureCommands;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using RevolveCommandId = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;

namespace Example
{
    public static class CommandFrameworkStart
    {
        /// <summary>The host activates the plug-in and makes the feature commands creatable by identifier.</summary>
        public static void Start(Application application)
        {
            ((IPlugIn)new CommandFrameworkPlugIn()).OnActivate(application);
            application.CommandManager.Commands[RevolveCommandId.RevolveCommand] = new RevolveCommand(application);
        }

        /// <summary>args: revolve ax ay az (the direction of the work axis through the origin)</summary>
        public static int Revolve(Application application, string[] args)
        {
            Vector3d direction = args.Length >= 4
                ? new Vector3d(Parse(args[1]), Parse(args[2]), Parse(args[3]))
                : Vector3d.kAxisY;
            var document = new FreewayDocument { Application = application };
            application.ActiveDocument = document;
            var profile = new Face { Payload = new Payload { Body = new FreewayBody { BodyType = FreewayBodyType.Sketch } } };
            var axis = new WorkAxis(new FreewayComponent(), new Line3d(Point3d.kOrigin, direction));

            application.CommandManager.Commands[RevolveCommandId.RevolveCommand].Execute(document);
            Pick(application, document, profile);
            Pick(application, document, axis);
            application.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(application, null, new KeyEventArgs(Keys.Enter)));

            FIRevolveRequest request = document.ProcessedRequests.OfType<FIRevolveRequest>().LastOrDefault(r => !r.ForPreview);
            if (request == null)
            {
                Console.WriteLine("no revolve");
                return 1;
            }
            Vector3d d = request.Axis.direction;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "revolve {0} about ({1} {2} {3}) by {4:0.###} rad",
                request.Solid ? "solid" : "surface", d.x, d.y, d.z, request.Angle));
            return 0;
        }

        private static void Pick(Application application, Document document, object entity)
        {
            var selection = new Selection(new PathedObject(entity));
            application.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(application, null, selection, document.SelectionSet));
        }

        private static double Parse(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
