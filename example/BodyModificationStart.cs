// Joins folder 019 (body modification commands) to the start: the host activates the plug-in, which registers
// its commands; `body-modification <command id> <pick|field=value|x,y>...` runs the command on a small model (an
// extruded solid "box", a second solid "tool", a surface body "sheet", a work plane "plane", a work axis "axis"
// and a freeform body; the solid kernel makes each body as its top face, a 2 by 2 square at height 1 with four
// edges (the freeform body's is 20 by 20), the box's is "top" and the freeform body's first edge, (0 0 1) to
// (20 0 1), is "edge"), picks the named objects (through the model's top instance, as the scene gives them), types
// each value in the command's ribbon field whose name ends as given (a number in a spinner, a text in a text box),
// clicks at each window point x,y (the camera looks down the z axis, a pixel a unit), empties the host's selection
// at "empty" (as a click on empty space does), applies, and prints the requests handed to the document and the
// material each body of the model was given.
extern alias FIBodyUtil;
extern alias FIFreeformCommonModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using FIBodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using FreeformEdge = FIFreeformCommonModel::EDGE;
using FreeformKernel = FIFreeformCommonModel::aiForm.FreeformKernel;
using View = Autodesk.Catalyst.Components.Display.Scene.View;

namespace Example
{
    public static class BodyModificationStart
    {
        private const string PlugInName = "FreewayBodyModificationCommandsPlugIn";

        /// <summary>The host activates the plug-in, gives it its ribbon controls and lets it create its commands.</summary>
        public static void Start(Application application)
        {
            IPlugIn plugIn = new FreewayBodyModificationCommandsPlugIn();
            plugIn.OnActivate(application);
            application.ControlManager.ControlContexts.Add(new ControlContext(PlugInName));
            plugIn.OnCreateCommands();
        }

        public static int Run(Application application, string[] args)
        {
            var component = new FreewayComponent();
            var document = new FreewayDocument { Application = application, RootComponent = component, ActiveComponent = component, MDIChild = new MDIChild() };
            document.Sheet3D.Freeway3DCreationContext.ActiveComponent = component;
            // The document's model window sits in its MDI child, and the camera looks through it; the view has the window's size.
            document.DefaultWindow = new ModelWindow { MDIChild = document.MDIChild };
            document.DefaultWindow.Resize(new System.Drawing.Size(800, 600));
            document.Sheet3D.Scene = new Scene { TopNode = new Group(GlobalStorageProvider.Instance), View = new View { Dimensions = document.DefaultWindow.Size } };
            document.Sheet3D.ActiveCamera = new Camera { Direction = -Vector3d.kAxisZ, Up = Vector3d.kAxisY, Scene = document.Sheet3D.Scene, Window = document.DefaultWindow };
            document.Sheet3D.GraphicsFactory = new ModelSheetGraphicsFactory();
            document.Sheet3D.Model = new Model { ComponentDefinition = component, ComponentInstance = new ComponentInstance { Child = component } };
            application.ActiveDocument = document;
            Application.ApplicationInstance = application;
            application.EventManager.Add(new CameraEvents(application));
            FreewayBody box = Solid(component);
            var model = new Dictionary<string, object>
            {
                { "box", box },
                { "top", box.Faces.First() },
                { "tool", Solid(component) },
                { "sheet", Sheet(component) },
                { "plane", new FreewayWorkPlane(component, new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ)) },
                { "axis", new FreewayWorkAxis(component, new Line3d(new Point3d(1, 0, 0), Vector3d.kAxisZ)) },
                { "edge", Freeform(component).Edges.First() },
            };

            Command command = args.Length > 1 ? application.CommandManager.Commands[args[1]] : null;
            if (command == null)
            {
                Console.WriteLine("usage: Example body-modification <command id> <box|top|edge|tool|sheet|plane|axis|empty|field=value|x,y>...");
                return 1;
            }
            command.Execute(document);
            foreach (string arg in args.Skip(2))
            {
                string[] field = arg.Split('=');
                string[] click = arg.Split(',');
                double number = 0;
                if (field.Length == 2)
                {
                    bool isNumber = double.TryParse(field[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                    RibbonControl control = isNumber ? (RibbonControl)Field<FreewayRibbonControlSpinner>(application, field[0]) : Field<RibbonControlTextBox>(application, field[0]);
                    if (control == null)
                    {
                        Console.WriteLine("no field " + field[0] + " in the running command");
                        return 1;
                    }
                    if (isNumber)
                        ((FreewayRibbonControlSpinner)control).FireSpinnerValueUpdated(number);
                    else
                        ((RibbonControlTextBox)control).Text = field[1];
                }
                else if (click.Length == 2)
                    application.EventManager.MouseEvents.FireMouseClick(new MouseEventContext(application, null, new MouseEventArgs(MouseButtons.Left, 1, int.Parse(click[0]), int.Parse(click[1]), 0)));
                else if (arg == "empty")
                    application.EventManager.SelectionEvents.FireEmpty(new SelectionEventContext(application, null, null, document.SelectionSet));
                else if (!model.ContainsKey(arg))
                {
                    Console.WriteLine("no object " + arg + " in the model");
                    return 1;
                }
                else
                    Pick(application, document, document.Sheet3D.Model.ComponentInstance, model[arg]);
            }
            application.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(application, null, new KeyEventArgs(Keys.Enter)));

            foreach (FreewayChangeRequest request in document.ProcessedRequests.Distinct())
                Console.WriteLine(Describe(request, model));
            var given = model.Where(m => m.Value is FreewayBody && ((FreewayBody)m.Value).ProteinMaterial != null).ToList();
            foreach (var body in given)
                Console.WriteLine(body.Key + ": ProteinMaterial " + ((FreewayBody)body.Value).ProteinMaterial.AssetDefinitionName);
            return document.ProcessedRequests.Count > 0 || given.Count > 0 ? 0 : 1;
        }

        private static unsafe FreewayBody Solid(FreewayComponent component, double size = 2)
        {
            var body = new FreewayBody { BodyType = FreewayBodyType.Extruded, Solid = true, Owner = component };
            TagIdType faceId = FIBodyUtility.MakePlaneTag(new FINameTagDatabase(), new BoundedPlane(new Point3d(size / 2, size / 2, 1), Vector3d.kAxisZ), size, size);
            body.Tag = FIBodyUtility.GetBodyFromFace(faceId);
            body.ProviderInformation = new FreewayProviderInformationForBody { mBodyID = body.Tag };
            var payload = new Autodesk.Catalyst.Components.Body.Objects.Payload { Body = body };
            body.Faces.Add(new FreewayFace { Surface = new Plane(new Point3d(size / 2, size / 2, 1), Vector3d.kAxisZ), Payload = payload, ProviderInformation = new FreewayProviderInformationForFace { mFaceID = faceId } });
            var edges = new List<TagIdType>();
            FIBodyUtility.GetAllEdges(faceId, ref edges, false);
            foreach (TagIdType edgeId in edges)
            {
                body.Edges.Add(new Autodesk.Catalyst.Components.Body.Objects.Line { Curve = FIBodyUtility.GetEdgeSegment(edgeId), Payload = payload, ProviderInformation = new FreewayProviderInformationForEdge { mEdgeID = edgeId } });
                // The freeform kernel knows each edge of the model by its curve.
                FreeformKernel.SetEdge((FreeformEdge*)FITagUtil.FIGetEdgeFromTag(edgeId), FITagUtil.FIGetBodyFromTag(body.Tag), FIBodyUtility.GetEdgeSegment(edgeId), false);
            }
            component.Bodies.Add(body);
            return body;
        }

        /// <summary>A body that is a surface, not a solid.</summary>
        private static FreewayBody Sheet(FreewayComponent component)
        {
            FreewayBody body = Solid(component);
            body.BodyType = FreewayBodyType.SurfaceBody;
            body.Solid = false;
            return body;
        }

        /// <summary>A freeform body, whose edges the edit-edge command edits.</summary>
        private static FreewayBody Freeform(FreewayComponent component)
        {
            FreewayBody body = Solid(component, 20);
            body.BodyType = FreewayBodyType.Alias;
            return body;
        }

        /// <summary>
        /// A pick as the host makes it: it asks whether the object under the cursor may be pre-selected, pre-selects
        /// it, asks on the click whether it may be selected and selects it; an object refused is neither.
        /// </summary>
        private static void Pick(Application application, Document document, ComponentInstance top, object entity)
        {
            var path = new PathedObject(top, entity);
            var selection = new ModelSelection(new DefaultSelectionContext(), path, new PickItem { PointWorld = Point3d.kOrigin, PathedObjectFull = path });
            SelectionEvents events = application.EventManager.SelectionEvents;
            var preSelect = new SelectionEventQueryContext(application, null, selection);
            events.FirePreSelectFilteringQuery(preSelect);
            if (!preSelect.IsPermitted)
                return;
            events.FirePreSelect(new SelectionEventContext(application, null, selection, document.SelectionSet));
            var select = new SelectionEventQueryContext(application, null, selection);
            events.FireSelectPermitted(select);
            if (select.IsPermitted)
                events.FireSelect(new SelectionEventContext(application, null, selection, document.SelectionSet));
        }

        /// <summary>The ribbon field of the running command whose name ends as given, as the ribbon shows it; null if it has none.</summary>
        private static T Field<T>(Application application, string name) where T : RibbonControl
        {
            var context = new CommandEventQueryRibbonCategoriesContext();
            application.CommandManager.FireQueryRibbonCategories(context);
            var controls = context.PageCategories.SelectMany(c => c.Pages).SelectMany(p => p.Groups).SelectMany(g => g.Controls).ToList();
            controls.AddRange(controls.OfType<RibbonPageSubGroup>().SelectMany(g => g.Controls).ToList());
            return controls.OfType<T>().FirstOrDefault(s => s.UniqueIdentifier.EndsWith(name));
        }

        /// <summary>The name of a model object, or of the body a request holds it by, or of the object a path leads to.</summary>
        private static string NameOf(object value, Dictionary<string, object> model)
        {
            var held = value is FreewayBody || value == null ? null : value.GetType().GetProperty("Body");
            object entity = held != null ? held.GetValue(value, null) : value is PathedObject ? ((PathedObject)value).Object : value;
            return model.Where(m => m.Value == entity).Select(m => m.Key).FirstOrDefault();
        }

        /// <summary>An edit-edge step's kind and its fields: points, model objects by tag, values.</summary>
        private static string Step(object data, Dictionary<string, object> model)
        {
            var fields = data.GetType().GetFields().Select(f => new { f.Name, Value = f.GetValue(data) }).Where(f => f.Value != null).Select(f => f.Name + " " + (f.Value is Point3d
                ? string.Format(CultureInfo.InvariantCulture, "({0:0.###} {1:0.###} {2:0.###})", ((Point3d)f.Value).x, ((Point3d)f.Value).y, ((Point3d)f.Value).z)
                : f.Value is TagIdType ? model.Where(m => f.Value.Equals(TagOf(m.Value))).Select(m => m.Key).FirstOrDefault() : Convert.ToString(f.Value, CultureInfo.InvariantCulture)));
            return data.GetType().Name + " (" + string.Join(", ", fields) + ")";
        }

        /// <summary>The solid kernel's tag of a model body or edge, or null.</summary>
        private static TagIdType TagOf(object entity)
        {
            var edge = entity is Autodesk.Catalyst.Components.Body.Objects.Edge ? ((Autodesk.Catalyst.Components.Body.Objects.Edge)entity).ProviderInformation as FreewayProviderInformationForEdge : null;
            return entity is FreewayBody ? ((FreewayBody)entity).Tag : edge != null ? edge.mEdgeID : null;
        }

        /// <summary>The request's kind and what it was handed: values, model objects by name, points moved to.</summary>
        private static string Describe(FreewayChangeRequest request, Dictionary<string, object> model)
        {
            var parts = new List<string> { request.GetType().Name };
            string[] skipped = { "Document", "Preview", "ForPreview", "Disposed" };
            foreach (var property in request.GetType().GetProperties().Where(p => !skipped.Contains(p.Name) && p.GetIndexParameters().Length == 0))
            {
                object value = property.GetValue(request, null);
                string name = NameOf(value, model);
                if (value is IEnumerable && !(value is string))
                    name = string.Join(",", ((IEnumerable)value).Cast<object>().Select(v => v is FIEditEdgeRequestData ? Step(v, model) : NameOf(v, model)).Where(n => n != null));
                else if (value is Matrix3d)
                {
                    Point3d moved = (Matrix3d)value * new Point3d(1, 1, 1);
                    if (!moved.isEqualTo(new Point3d(1, 1, 1)))
                        name = string.Format(CultureInfo.InvariantCulture, "(1 1 1) to ({0:0.###} {1:0.###} {2:0.###})", moved.x, moved.y, moved.z);
                }
                else if (name == null && value != null && (value.GetType().IsPrimitive || value.GetType().IsEnum))
                    name = Convert.ToString(value, CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(name))
                    parts.Add(property.Name + ": " + name);
            }
            return string.Join("; ", parts);
        }
    }
}
