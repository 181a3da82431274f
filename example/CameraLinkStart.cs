// Joins folder 003 (the camera link) to the start. Where the platform opens a model window for a document, it
// creates the link's renderer bound to the window and the link's camera operations on the document.
// `camera <x> <y> [<shot duration>...]` opens a window on a small model (a 200 x 150 x 10 block on the ground,
// seen in an 800 x 600 client area placed at (100, 50) on the screen) and does the camera toolkit's part: it
// picks the scene at the cursor through the renderer, puts the cursor there (the toolkit counts y from the
// bottom), asks for a redraw through the camera operations, edits a storyboard of shots of the durations
// given, and records the view before and after centring on the picked point in a rewind history that the
// host observes; it prints what the link computed.
extern alias AutoCamLink;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using AutoCam = AutoCamLink::AutoCam;
using Module1 = AutoCamLink::Module1;

namespace Example
{
    public static unsafe class CameraLinkStart
    {
        /// <summary>A model window the platform opened, with the camera link's renderer and camera operations on it.</summary>
        public sealed class ModelView
        {
            public ModelWindow Window;
            public AcRenderer Renderer;
            public CameraOps CameraOps;

            internal RendererNative* NativeRenderer
            {
                get { return (RendererNative*)(AutoCam.Renderer*)Renderer; }
            }
        }

        /// <summary>The rewind history's observer the host adds: it writes each change it is told of.</summary>
        private sealed class HistoryObserver : RewindHistoryObserver
        {
            private readonly TextWriter mOutput;

            public HistoryObserver(TextWriter output)
            {
                mOutput = output;
            }

            public override void OnTimelineOpened() { }
            public override void OnTimelineClosed() { }
            public override void OnTimelineSlide(int index, double weight) { }
            public override void OnElementAdded(int index, CameraParameters camera) { mOutput.WriteLine("rewind history: element " + index + " added, eye " + Text(camera.eye) + ", center " + Text(camera.center)); }
            public override void OnElementUpdated(int index, CameraParameters camera) { }
            public override void OnCurrentIndexChanged(int index) { }
            public override void OnElementWillBeRemoved(int index) { }
            public override void OnHistoryCleared() { mOutput.WriteLine("rewind history: cleared"); }
        }

        /// <summary>A document whose active sheet's scene holds a 200 x 150 x 10 block standing on the ground.</summary>
        public static ModelDocument NewDocument()
        {
            var scene = new Scene { TopNode = new Group(GlobalStorageProvider.Instance) };
            scene.TopNode.AddNode(new Group(GlobalStorageProvider.Instance) { Bounds = new Bounds { Box = new BoundBlock3d(Point3d.kOrigin, new Point3d(200, 150, 10)) } });
            var document = new ModelDocument();
            document.ActiveModelSheet = new ModelSheet { ModelDocument = document, Scene = scene, ActiveCamera = new Camera() };
            return document;
        }

        /// <summary>
        /// What the platform does when it opens a model window for a document: the window (an 800 x 600
        /// client area at (100, 50) on the screen, the active camera's window), then the camera link's
        /// renderer bound to the window and its camera operations on the document.
        /// </summary>
        public static ModelView OpenModelWindow(ModelDocument document)
        {
            var window = new ModelWindow
            {
                ModelDocument = document,
                MDIChild = new MDIChild { ClientWindowSize = new Size(800, 600), ClientWindowRectangle = new Rectangle(100, 50, 800, 600) },
                Renderer = new Renderer { AutoCamLink = new RendererAutoCamLink() },
            };
            document.DefaultWindow = window;
            document.ActiveModelSheet.ActiveCamera.Window = window;
            var view = new ModelView { Window = window, Renderer = new AcRenderer(), CameraOps = new CameraOps() };
            view.Renderer.ModelWindow = window;
            view.CameraOps.ModelDocument = document;
            return view;
        }

        /// <summary>The toolkit picks the scene through the renderer along the window's ray at the cursor; null when nothing is hit.</summary>
        public static Point3d? Pick(ModelView view, int x, int y)
        {
            Ray3d ray = view.Window.GetRayFromDevice(new Point2d(x, y));
            AutoCam.Vector3 origin = new AutoCam.Vector3 { x = ray.pointOnLine.x, y = ray.pointOnLine.y, z = ray.pointOnLine.z };
            AutoCam.Vector3 direction = new AutoCam.Vector3 { x = ray.direction.x, y = ray.direction.y, z = ray.direction.z };
            AutoCam.Vector3 hit = default(AutoCam.Vector3);
            if (!Module1.PickSceneIntersection(view.NativeRenderer, &origin, &direction, &hit))
            {
                return null;
            }
            return new Point3d(hit.x, hit.y, hit.z);
        }

        /// <summary>The toolkit puts the cursor at (x, y), y counted from the bottom of the client area; the screen point it reaches.</summary>
        public static Point PlaceCursor(ModelView view, int x, int y)
        {
            Module1.SetCursorScreenPosition(view.NativeRenderer, x, y);
            return Module1.CursorPosition;
        }

        /// <summary>The toolkit asks the camera operations for a redraw of the active camera's view.</summary>
        public static void RequestRedraw(ModelView view)
        {
            Module1.RedrawActiveCamera((CameraOperationsNative*)view.CameraOps.op_Implicit());
        }

        public static int Run(string[] args, TextWriter output)
        {
            int x, y;
            double duration;
            if (args.Length < 3 || !int.TryParse(args[1], out x) || !int.TryParse(args[2], out y)
                || !args.Skip(3).All(arg => double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out duration)))
            {
                output.WriteLine("usage: Example camera <x> <y> [<shot duration>...]");
                return 1;
            }
            ModelView view = OpenModelWindow(NewDocument());

            Point3d? hit = Pick(view, x, y);
            output.WriteLine("pick at cursor (" + x + " " + y + "): " + (hit.HasValue ? "hit " + Text(hit.Value) : "no hit"));
            Point screen = PlaceCursor(view, x, y);
            output.WriteLine("cursor (" + x + " " + y + ") from the bottom of the 800 x 600 client area: screen (" + screen.X + " " + screen.Y + ")");
            RequestRedraw(view);
            output.WriteLine("redraw requests reaching the window: " + view.Window.DrawCount);

            EditStoryboard(args, output);
            RecordViews(view, hit ?? new Point3d(x, y, 0), output);

            view.CameraOps.Dispose();
            view.Renderer.Dispose();
            return 0;
        }

        /// <summary>
        /// A sequence of shots of the durations given; the last shot is moved in front and the first then
        /// removed. A second sequence is moved in front of it in the story and removed again.
        /// </summary>
        private static void EditStoryboard(string[] args, TextWriter output)
        {
            var story = new Story();
            var sequence = new Sequence();
            story.AddSequence(sequence);
            for (int i = 3; i < args.Length; i++)
            {
                sequence.AddShot(new ShotSpecification { Duration = double.Parse(args[i], CultureInfo.InvariantCulture) });
            }
            output.Write("storyboard: shots " + Durations(sequence));
            if (sequence.ShotCount > 1)
            {
                sequence.MoveShot(sequence.GetShot(sequence.ShotCount - 1), sequence.GetFirstShot());
                output.Write("; last moved first: " + Durations(sequence));
            }
            if (!sequence.IsEmpty)
            {
                sequence.RemoveShot(sequence.GetFirstShot()).Dispose();
                output.Write("; first removed: " + Durations(sequence));
            }
            output.WriteLine();

            var intro = new Sequence();
            story.AddSequence(intro);
            story.MoveSequence(intro, sequence);
            output.Write("story: " + story.SequenceCount + " sequences, the first holds " + story.GetFirstSequence().ShotCount + " shots");
            story.RemoveSequence(intro);
            output.WriteLine("; after removing it " + story.SequenceCount + " sequence of " + story.GetFirstSequence().ShotCount + " shots");
            story.Dispose();
        }

        /// <summary>
        /// The host observes a rewind history and records the view looking down on the origin, then the
        /// view centred on the point; it reads the last back and clears the history.
        /// </summary>
        private static void RecordViews(ModelView view, Point3d point, TextWriter output)
        {
            var history = new RewindHistory();
            history.SetAutoCam(view.CameraOps);
            history.SetRenderer(view.Renderer);
            var observer = new HistoryObserver(output);
            history.AddObserver(observer);
            var camera = new CameraParameters();
            camera.eye = new Point3d(0, 0, 100);
            camera.center = Point3d.kOrigin;
            history.AddHistoryElement(camera);
            camera.eye = point + new Vector3d(0, 0, 100);
            camera.center = point;
            history.AddHistoryElement(camera);

            var back = new CameraParameters();
            history.GetElementCamera(history.ElementCount - 1, back);
            output.WriteLine("rewind history: " + history.ElementCount + " elements, the last read back centred on " + Text(back.center));
            history.ClearHistory();
            history.RemoveObserver(observer);
            history.Dispose();
            observer.Dispose();
        }

        private static string Durations(Sequence sequence)
        {
            string text = "";
            for (uint i = 0; i < sequence.ShotCount; i++)
            {
                text += (i > 0 ? " " : "") + sequence.GetShot(i).Duration.ToString(CultureInfo.InvariantCulture);
            }
            return text.Length > 0 ? text : "none";
        }

        private static string Text(Point3d point)
        {
            return "(" + string.Join(" ", new[] { point.x, point.y, point.z }.Select(value => value.ToString("0.###", CultureInfo.InvariantCulture))) + ")";
        }
    }
}
