/*
 * Exercises the rewind history wrapper and its observer. One test adds cameras to a RewindHistory,
 * reads them back by index and clears it. The other gets a NativeRewindHistoryObserver pointer
 * from a managed Observer, sends native notifications through it, and checks that the overrides
 * ran in order with their arguments.
 */
extern alias AutoCamLink;
// A4: rewind history pass-throughs and its observer.
using System;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;
using Module1 = AutoCamLink::Module1;

namespace Tests.AutoCamLink
{
    [Collection("AutoCamLink")]
    public unsafe class RewindHistoryTests
    {
        /// <summary>
        /// Records each callback in Calls and keeps the camera of the last element added, so the
        /// test can inspect that camera after the notification has returned.
        /// </summary>
        internal class Observer : RewindHistoryObserver
        {
            public string Calls = "";
            public CameraParameters Camera;
            public override void OnTimelineOpened() { Calls += "opened;"; }
            public override void OnTimelineClosed() { Calls += "closed;"; }
            public override void OnTimelineSlide(int index, double weight) { Calls += "slide " + index + " " + weight + ";"; }
            public override void OnElementAdded(int index, CameraParameters camera) { Calls += "added " + index + ";"; Camera = camera; }
            public override void OnElementUpdated(int index, CameraParameters camera) { Calls += "updated " + index + ";"; }
            public override void OnCurrentIndexChanged(int index) { Calls += "current " + index + ";"; }
            public override void OnElementWillBeRemoved(int index) { Calls += "removing " + index + ";"; }
            public override void OnHistoryCleared() { Calls += "cleared;"; }
        }

        [Fact]
        public void HistoryKeepsAddedCamerasAndHandsThemBack()
        {
            RewindHistory history = new RewindHistory();
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(1, 0, 0);
            // AddHistoryElement returns the new element's index: 0 for the first add, then 1 for
            // the second, made after eye x is changed to 2.
            Assert.Equal(0, history.AddHistoryElement(camera));
            camera.eye = new Point3d(2, 0, 0);
            Assert.Equal(1, history.AddHistoryElement(camera));
            Assert.Equal(2, history.ElementCount);

            CameraParameters back = new CameraParameters();
            // GetElementCamera fills the given camera and returns true for a valid index. Index 2
            // equals ElementCount and returns false.
            Assert.True(history.GetElementCamera(0, back));
            Assert.Equal(1.0, back.eye.x);
            Assert.False(history.GetElementCamera(2, back));
            // The assertion expects filling a CameraParameters constructed from a native pointer
            // to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => history.GetElementCamera(0, new CameraParameters(camera.op_Implicit())));

            history.ClearHistory();
            Assert.Equal(0, history.ElementCount);
            history.Dispose();
            // The second Dispose must not throw.
            history.Dispose();
        }

        [Fact]
        public void NativeNotificationsReachTheManagedObserver()
        {
            Observer observer = new Observer();
            // The managed observer converts to the native observer pointer and is then cast to the
            // NativeRewindHistoryObserver type that the Notify functions take.
            NativeRewindHistoryObserver* native = (NativeRewindHistoryObserver*)(AutoCam.RewindHistoryObserver*)observer;
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(3, 0, 0);

            Module1.NotifyTimelineOpened(native);
            Module1.NotifyElementAdded(native, 4, camera.op_Implicit());
            Module1.NotifyTimelineSlide(native, 2, 3.0);
            Module1.NotifyCurrentIndexChanged(native, 1);
            Module1.NotifyHistoryCleared(native);

            Assert.Equal("opened;added 4;slide 2 3;current 1;cleared;", observer.Calls);
            // The observer's camera still reads 3 after the caller's eye changes to 9, and writing
            // to it throws. So the camera handed to OnElementAdded is neither tied to the caller's
            // object nor writable.
            camera.eye = new Point3d(9, 0, 0);
            Assert.Equal(3.0, observer.Camera.eye.x);
            Assert.Throws<InvalidOperationException>(() => observer.Camera.leftFOV = 1);
            observer.Dispose();
        }
    }
}
