/*
 * Each test double records what reaches it: the window counts redraws, the scene keeps the pick
 * ray and returns a preset list, the child keeps the point it converts, and the renderer keeps the
 * receiver set while it processes requests. The constructor links document, sheet, scene, camera,
 * window, child and renderers. The Module1 callbacks are then called with the AcRenderer seen as a
 * native renderer pointer, or with a CameraOps converted to its native pointer. Each test checks
 * what comes back and what the doubles recorded.
 */
extern alias AutoCamLink;
// A5: camera operations and renderer callbacks reaching the model window and document, joined as the
// platform joins them: a renderer bound to the model window, camera operations on its document.
using System;
using System.Drawing;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Model.Objects;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;
using Module1 = AutoCamLink::Module1;

namespace Tests.AutoCamLink
{
    /// <summary>
    /// Being in the AutoCamLink collection keeps xUnit from running these tests in parallel with
    /// the others in that collection.
    /// </summary>
    [Collection("AutoCamLink")]
    public unsafe class CameraOpsRendererTests
    {
        private class TestWindow : ModelWindow
        {
            public int Redraws;
            public override void DrawLater() { Redraws++; }
        }

        private class TestScene : Scene
        {
            public PickList Result;
            public Ray3d Ray;
            public override PickList Pick(Ray3d ray) { Ray = ray; return Result; }
        }

        private class TestChild : MDIChild
        {
            public Point ClientPoint;
            public override Point PointToScreen(Point clientPoint) { ClientPoint = clientPoint; return clientPoint; }
        }

        private class TestRenderer : Renderer
        {
            public IAppReceiver ReceiverDuringProcessing;
            public override void ProcessQueuedRequests() { ReceiverDuringProcessing = AutoCamLink.AppReceiver; }
        }

        private class Receiver : IAppReceiver
        {
        }

        private class Menus : IMenuProvider
        {
            public eMenuID_t Opened;
            public bool OpenMenu(eMenuID_t menu) { Opened = menu; return true; }
            public bool OpenUCSMenu(int centerX, int centerY) { return centerX == 5; }
        }

        private class Ops : CameraOps
        {
            public string Calls = "";
            public override void OnBeginShot() { Calls += "begin;"; }
            public override void OnEndShot() { Calls += "end;"; }
            public override void RecalculateGlobalBounds() { Calls += "global;"; }
        }

        private readonly TestWindow mWindow = new TestWindow();
        private readonly TestScene mScene = new TestScene();
        private readonly TestChild mChild = new TestChild { ClientWindowSize = new Size(800, 600) };
        private readonly TestRenderer mRenderer = new TestRenderer { AutoCamLink = new RendererAutoCamLink() };
        private readonly AcRenderer mAcRenderer = new AcRenderer();

        public CameraOpsRendererTests()
        {
            ModelDocument document = new ModelDocument { ActiveModelSheet = new ModelSheet { Scene = mScene, ActiveCamera = new Camera { Window = mWindow } } };
            mWindow.ModelDocument = document;
            mWindow.MDIChild = mChild;
            mWindow.Renderer = mRenderer;
            mAcRenderer.ModelWindow = mWindow;
        }

        private RendererNative* Native
        {
            // Converts the AcRenderer to an AutoCam.Renderer pointer and then to RendererNative*,
            // the pointer the Module1 callbacks take.
            get { return (RendererNative*)(AutoCam.Renderer*)mAcRenderer; }
        }

        [Fact]
        public void ScenePickWritesTheFirstHitBack()
        {
            mScene.Result = new PickList();
            mScene.Result.AddLast(new PickItem { PointWorld = new Point3d(1, 2, 3) });
            mScene.Result.AddLast(new PickItem { PointWorld = new Point3d(7, 7, 7) });
            AutoCam.Vector3 origin = new AutoCam.Vector3 { z = 10 }, direction = new AutoCam.Vector3 { z = -1 }, hit = default(AutoCam.Vector3);

            // Of two hits, only the first, (1, 2, 3), is written back. The scene sees a ray
            // starting at z 10 and pointing along -z.
            Assert.True(Module1.PickSceneIntersection(Native, &origin, &direction, &hit));
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { hit.x, hit.y, hit.z });
            Assert.Equal(10.0, mScene.Ray.pointOnLine.z);
            Assert.Equal(-1.0, mScene.Ray.direction.z);

            // An empty pick list and a null one both return false. Hit stays zeroed, so nothing is
            // written when there is no hit.
            mScene.Result = new PickList();
            hit = default(AutoCam.Vector3);
            Assert.False(Module1.PickSceneIntersection(Native, &origin, &direction, &hit));
            mScene.Result = null;
            Assert.False(Module1.PickSceneIntersection(Native, &origin, &direction, &hit));
            Assert.Equal(0.0, hit.x);
        }

        [Fact]
        public void CursorPositionFlipsYAgainstTheClientHeight()
        {
            // With a client height of 600, y 100 becomes 600 - 100 = 500 before PointToScreen. x
            // stays 10.
            Assert.True(Module1.SetCursorScreenPosition(Native, 10, 100));
            Assert.Equal(new Point(10, 500), mChild.ClientPoint);
        }

        [Fact]
        public void FlushRunsQueuedRequestsWithOurReceiverAndRestoresTheOld()
        {
            Receiver ours = new Receiver(), previous = new Receiver();
            mRenderer.AutoCamLink.AppReceiver = previous;
            mAcRenderer.AppReceiver = ours;

            // The link's receiver is ours while the queued requests run and goes back to previous
            // afterwards.
            mAcRenderer.FlushQueuedActions();

            Assert.Same(ours, mRenderer.ReceiverDuringProcessing);
            Assert.Same(previous, mRenderer.AutoCamLink.AppReceiver);
        }

        [Fact]
        public void RedrawRequestReachesTheActiveCameraWindowOnly()
        {
            Ops ops = new Ops();
            // The native pointer comes from the CameraOps itself, so the callbacks reach these
            // overrides.
            CameraOperationsNative* native = (CameraOperationsNative*)ops.op_Implicit();
            // Ops has no document yet, so no window is redrawn.
            Module1.RedrawActiveCamera(native);
            Assert.Equal(0, mWindow.Redraws);

            ops.ModelDocument = mWindow.ModelDocument;
            Module1.RedrawActiveCamera(native);
            Assert.Equal(1, mWindow.Redraws);
            // With no active camera there is no window to redraw, and the count stays at 1.
            mWindow.ModelDocument.ActiveModelSheet.ActiveCamera = null;
            Module1.RedrawActiveCamera(native);
            Assert.Equal(1, mWindow.Redraws);

            Module1.NotifyShotBegin(native, null);
            Module1.NotifyShotEnd(native, null);
            Module1.RecalculateCameraBounds(native);
            // Shot begin, shot end and bounds recalculation each reach their override once, in
            // call order.
            Assert.Equal("begin;end;global;", ops.Calls);
            ops.Dispose();
            // A second Dispose must not throw.
            ops.Dispose();
        }

        [Fact]
        public void MenusOpenOnlyThroughASetProvider()
        {
            // With no menu provider set, opening a menu returns false.
            Assert.False(Module1.OpenMenu2(Native, (AutoCam.MenuID)3));
            Menus menus = new Menus();
            mAcRenderer.MenuProvider = menus;
            Assert.True(Module1.OpenMenu2(Native, (AutoCam.MenuID)3));
            // The menu id passes through unchanged as 3.
            Assert.Equal((eMenuID_t)3, menus.Opened);
            // The UCS menu result comes from the provider, which returns true only for a center x
            // of 5.
            Assert.True(Module1.OpenUcsMenu(Native, 5, 0));
            mAcRenderer.Dispose();
            mAcRenderer.Dispose();
        }
    }
}
