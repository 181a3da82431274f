extern alias AutoCamLink;
// A5 and A4 as the program's start joins the camera link: the platform opens a model window with the link's
// renderer and camera operations on it, and the host observes a rewind history.
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Example;
using Xunit;

namespace Tests.AutoCamLink
{
    [Collection("AutoCamLink")]
    public class CameraStartTests
    {
        [Fact]
        public void PickAndRedrawThroughTheOpenedModelWindow()
        {
            CameraLinkStart.ModelView view = CameraLinkStart.OpenModelWindow(CameraLinkStart.NewDocument());

            Assert.Equal(new Point3d(50, 40, 10), CameraLinkStart.Pick(view, 50, 40));
            Assert.Null(CameraLinkStart.Pick(view, 250, 40));
            CameraLinkStart.RequestRedraw(view);
            Assert.Equal(1, view.Window.DrawCount);
            view.CameraOps.Dispose();
            view.Renderer.Dispose();
        }

        [Fact]
        public void AnAddedObserverIsToldOfElementsAddedAndTheClearUntilRemoved()
        {
            RewindHistory history = new RewindHistory();
            RewindHistoryTests.Observer observer = new RewindHistoryTests.Observer();
            Assert.True(history.AddObserver(observer));
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(5, 0, 0);

            history.AddHistoryElement(camera);
            history.AddHistoryElement(camera);
            history.ClearHistory();
            history.RemoveObserver(observer);
            history.AddHistoryElement(camera);

            Assert.Equal("added 0;added 1;cleared;", observer.Calls);
            Assert.Equal(5.0, observer.Camera.eye.x);
            history.Dispose();
            observer.Dispose();
        }
    }
}
