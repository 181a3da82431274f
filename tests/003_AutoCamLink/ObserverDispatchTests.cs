/*
 * Sends each kind of native observer notification through the Module1 entry points and checks that
 * the matching managed override ran with its arguments intact. Every test builds a managed
 * observer subclass and takes its native pointer through that observer type's op_Implicit
 * conversion. It then fires notifications on that pointer and compares the string the overrides
 * appended to. Enum arguments cross as casts between the native and managed enum types, so each
 * expected string pins down either a number or an enum name. Each observer is used only inside its
 * own test and is disposed at the end of it.
 */
extern alias AutoCamLink;
// A6: native observer callbacks reaching the managed observers through their handle slots.
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;
using Module1 = AutoCamLink::Module1;

namespace Tests.AutoCamLink
{
    /// <summary>
    /// Tests in the "AutoCamLink" collection are run by xUnit one after another, not in parallel
    /// with each other.
    /// </summary>
    [Collection("AutoCamLink")]
    public unsafe class ObserverDispatchTests
    {
        /// <summary>
        /// The begin entry prints the operation type by enum name and the camera's eye x, so it
        /// checks both the type conversion and that the native camera arrives as a readable
        /// CameraParameters.
        /// </summary>
        private class Operations : OperationObserver
        {
            /// <summary>
            /// Calls starts empty and each override appends one entry ending in ';', so the final
            /// string lists the callbacks that ran, in call order.
            /// </summary>
            public string Calls = "";
            public override void OnBeginOperation(eOperationType_t type, CameraParameters camera) { Calls += "begin " + type + " " + camera.eye.x + ";"; }
            public override void OnPerformOperation(eOperationType_t type, double deltaTime, CameraParameters camera) { Calls += "perform " + deltaTime + ";"; }
            public override void OnEndOperation(eOperationType_t type) { Calls += "end;"; }
        }

        private class Cube : ViewCubeObserver
        {
            public string Calls = "";
            public override void OnClicked(eViewCubePart_t part) { Calls += "clicked " + (int)part + ";"; }
            public override void OnDragBegin(eViewCubePart_t part) { Calls += "drag " + (int)part + ";"; }
            public override void OnDragEnd() { Calls += "dragged;"; }
        }

        private class Bar : NavigationBarObserver
        {
            public string Calls = "";
            public override void OnButtonClicked(NavigationBar.eNavBarItems_t item) { Calls += "clicked " + (int)item + ";"; }
            /// <summary>
            /// The flyout and context-menu overrides write 9 into the ref item and return true, so
            /// the tests can see whether a write through the ref reaches the native caller's value.
            /// </summary>
            public override bool OnButtonFlyoutPressed(ref NavigationBar.eNavBarItems_t item, int x, int y) { item = (NavigationBar.eNavBarItems_t)9; return true; }
            public override bool OnCustomizationPressed(int x, int y) { return false; }
            public override bool OnButtonContextMenu(ref NavigationBar.eNavBarItems_t item, int x, int y) { item = (NavigationBar.eNavBarItems_t)9; return true; }
            public override void OnItemsPopulated() { Calls += "populated;"; }
            /// <summary>
            /// Returns x + y, so the checked result of 3 + 4 = 7 shows that both coordinates and
            /// the return value cross the boundary.
            /// </summary>
            public override int OnMoreControlsPressed(int x, int y) { return x + y; }
            public override void OnPositionChanged(bool dragged) { Calls += "moved " + dragged + ";"; }
        }

        private class Board : StoryboardObserver
        {
            public string Calls = "";
            public override void OnOpened(Storyboard.eMode_t mode) { Calls += "opened " + (int)mode + ";"; }
            public override void OnClosed() { Calls += "closed;"; }
            public override void OnModeChanged(Storyboard.eMode_t mode) { Calls += "mode " + (int)mode + ";"; }
            /// <summary>
            /// Prints the part's enum name rather than its number, so the expected "ShotCreate"
            /// checks the value after its round trip through the native part enum.
            /// </summary>
            public override void OnPartClicked(eStoryboardPart_t part) { Calls += part + ";"; }
            public override void OnShotCreated() { }
            public override void OnPlaybackStory(Story story) { }
            public override void OnPlaybackSequence(Sequence sequence) { }
            public override void OnPlaybackSingleShot(ShotSpecification shot) { }
            public override void OnPreviewShot(ShotSpecification shot, bool looped) { }
            public override void OnTargetShot(ShotSpecification shot) { }
            public override void OnPlaybackStopped() { Calls += "stopped;"; }
            public override void OnPlaybackResumed() { }
        }

        private class Mouse : SpaceMouseObserver
        {
            public string Calls = "";
            /// <summary>
            /// The six doubles are concatenated without separators, so 1 through 6 print as
            /// "123456".
            /// </summary>
            public override void On3DControllerInputChange(double transX, double transY, double transZ, double rotX, double rotY, double rotZ) { Calls += "input " + transX + transY + transZ + rotX + rotY + rotZ + ";"; }
            public override void On3DControllerKeyDown(int keyCode) { Calls += "down " + keyCode + ";"; }
            public override void On3DControllerKeyUp(int keyCode) { }
            public override void On3DControllerNavigationModeChanged(SpaceMouseParameters.eNavigationMode_t newMode) { Calls += "mode " + (int)newMode + ";"; }
        }

        private class Wheel : SteeringWheelObserver
        {
            public string Calls = "";
            public override void OnActivated(SteeringWheel.eWheelType_t type) { Calls += "activated " + (int)type + ";"; }
            public override void OnClosed() { }
            public override void OnClicked(eSteeringWheelZone_t zone) { Calls += "clicked " + (int)zone + ";"; }
            public override void OnDragBegin(eSteeringWheelZone_t zone) { }
            public override void OnDragEnd() { }
            public override void OnKeyDown(eKeyID_t key) { Calls += "key " + (int)key + ";"; }
            public override void OnKeyUp(eKeyID_t key) { }
            public override void OnWelcomeClicked(eWelcomeMenuPart_t part) { }
            public override void OnWelcomeClosed() { }
            public override void OnWelcomeEntered() { Calls += "welcome;"; }
            public override void OnWelcomeExited() { }
        }

        [Fact]
        public void OperationCallbacksWrapTheNativeCamera()
        {
            Operations observer = new Operations();
            // The observer's implicit conversion yields the native observer that Module1 calls
            // back through, and the cast gives it the native struct type that the Notify functions
            // take.
            OperationObserverNative* native = (OperationObserverNative*)OperationObserver.op_Implicit(observer);
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(4, 0, 0);

            // Native type 0 must come back under the managed name "All". The camera's eye x of 4
            // must reach the override, and deltaTime 2.0 formats as "2".
            Module1.NotifyOperationBegin(native, (AutoCam.OperationType)0, camera.op_Implicit());
            Module1.NotifyOperationPerform(native, (AutoCam.OperationType)0, 2.0, camera.op_Implicit());
            Module1.NotifyOperationEnd(native, (AutoCam.OperationType)0);

            Assert.Equal("begin All 4;perform 2;end;", observer.Calls);
            // Dispose is called twice, and the second call must not throw.
            observer.Dispose();
            observer.Dispose();
        }

        [Fact]
        public void ViewCubeAndNavigationBarCallbacksKeepTheirValues()
        {
            Cube cube = new Cube();
            ViewCubeObserverNative* cubeNative = ViewCubeObserver.op_Implicit(cube);
            // Parts 3 and 1 are expected to arrive as the same numbers, and DragEnd carries no
            // part at all.
            Module1.NotifyViewCubeClicked(cubeNative, (AutoCam.ViewCubeObserver.ViewCubePart)3);
            Module1.NotifyViewCubeDragBegin(cubeNative, (AutoCam.ViewCubeObserver.ViewCubePart)1);
            Module1.NotifyViewCubeDragEnd(cubeNative);
            Assert.Equal("clicked 3;drag 1;dragged;", cube.Calls);

            Bar bar = new Bar();
            NavBarObserverNative* barNative = NavigationBarObserver.op_Implicit(bar);
            // tag is passed by address. The override writes 9 into its ref item, and the next
            // assertion checks that the native int now holds 9 instead of 2.
            int tag = 2;
            Assert.True(Module1.NotifyNavBarFlyout(barNative, &tag, 0, 0));
            Assert.Equal(9, tag);
            // The context menu takes the item by value here, so only the true return is checked.
            Assert.True(Module1.NotifyNavBarContextMenu(barNative, 2, 0, 0));
            Assert.Equal(7, Module1.NotifyNavBarMoreControls(barNative, 3, 4));
            // Only the click and position overrides append to Calls, so the string holds just
            // "clicked 5" and "moved True" after the flyout, context-menu and more-controls calls.
            Module1.NotifyNavBarButtonClicked(barNative, 5);
            Module1.NotifyNavBarPositionChanged(barNative, true);
            Assert.Equal("clicked 5;moved True;", bar.Calls);
            cube.Dispose();
            bar.Dispose();
        }

        [Fact]
        public void StoryboardSpaceMouseAndWheelCallbacksReachTheirObservers()
        {
            Board board = new Board();
            StoryboardObserverNative* boardNative = (StoryboardObserverNative*)StoryboardObserver.op_Implicit(board);
            Module1.OnStoryboardOpened(boardNative, (AutoCam.Storyboard.Mode)1);
            // The managed ShotCreate is cast to the native part type, and the name printed back
            // shows the value survived both conversions.
            Module1.OnStoryboardPartClicked(boardNative, (AutoCam.StoryboardObserver.StoryboardPart)StoryboardObserver.eStoryboardPart_t.ShotCreate);
            Module1.OnStoryboardPlaybackStopped(boardNative);
            Assert.Equal("opened 1;ShotCreate;stopped;", board.Calls);

            Mouse mouse = new Mouse();
            SpaceMouseObserverNative* mouseNative = SpaceMouseObserver.op_Implicit(mouse);
            // The motion call passes six values in translation-then-rotation order, matching the
            // override's parameter order.
            Module1.ForwardSpaceMouseMotion(mouseNative, 1, 2, 3, 4, 5, 6);
            Module1.ForwardSpaceMouseKeyDown(mouseNative, 31);
            // Navigation mode 2 is expected to reach the override as the managed mode numbered 2.
            Module1.ForwardSpaceMouseNavigationMode(mouseNative, (AutoCam.Cam3DControllerParameters.NavigationMode)2);
            Assert.Equal("input 123456;down 31;mode 2;", mouse.Calls);

            Wheel wheel = new Wheel();
            SteeringWheelObserverNative* wheelNative = SteeringWheelObserver.op_Implicit(wheel);
            // Wheel type 1, zone 4 and key 2 must each arrive with the same number, and the
            // welcome notification carries no argument.
            Module1.OnSteeringWheelActivated(wheelNative, (AutoCam.SteeringWheel.WheelType)1);
            Module1.OnSteeringWheelClicked(wheelNative, (AutoCam.SteeringWheelObserver.SteeringWheelZone)4);
            Module1.OnSteeringWheelKeyDown(wheelNative, (AutoCam.KeyID)2);
            Module1.OnSteeringWheelWelcomeEntered(wheelNative);
            Assert.Equal("activated 1;clicked 4;key 2;welcome;", wheel.Calls);
            // The three observers are disposed only after all assertions, so their native pointers
            // stay in use until the checks are done.
            board.Dispose();
            mouse.Dispose();
            wheel.Dispose();
        }
    }
}
