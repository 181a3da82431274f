/*
 * CameraParameters and ApplicationParameters are checked against the native blocks they wrap. A
 * camera copies every field through op_Assign, and its vector properties view its own block. A
 * camera built from a native pointer keeps its own values and rejects every write.
 * ApplicationParameters writes into a native struct owned by the test, checked at fixed byte
 * offsets, and exposes the home camera as a read-only view of that struct.
 */
extern alias AutoCamLink;
// A1: camera and application parameters over their native blocks.
using System;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;

namespace Tests.AutoCamLink
{
    [Collection("AutoCamLink")]
    public unsafe class CameraParametersTests
    {
        [Fact]
        public void FieldsRoundTripAndAssignCopiesEveryField()
        {
            CameraParameters camera = new CameraParameters();
            camera.eye = new Point3d(1, 2, 3);
            camera.center = new Point3d(4, 5, 6);
            camera.up = new Vector3d(0, 0, 1);
            camera.pivot = new Point3d(7, 8, 9);
            camera.leftFOV = 0.1;
            camera.rightFOV = 0.2;
            camera.topFOV = 0.3;
            camera.bottomFOV = 0.4;
            camera.orthoWidth = 10;
            camera.orthoHeight = 20;
            camera.projectionType = (eProjectionType_t)1;
            camera.perspWithOrtho = true;
            camera.projTransition = 0.5;

            CameraParameters copy = new CameraParameters();
            // op_Assign copies from another CameraParameters. The asserts then cover every field
            // set above.
            copy.op_Assign(camera);

            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { copy.eye.x, copy.eye.y, copy.eye.z });
            Assert.Equal(new[] { 4.0, 5, 6 }, new[] { copy.center.x, copy.center.y, copy.center.z });
            Assert.Equal(1.0, copy.up.z);
            Assert.Equal(8.0, copy.pivot.y);
            Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.4, 10, 20, 0.5 },
                new[] { copy.leftFOV, copy.rightFOV, copy.topFOV, copy.bottomFOV, copy.orthoWidth, copy.orthoHeight, copy.projTransition });
            Assert.Equal((eProjectionType_t)1, copy.projectionType);
            Assert.True(copy.perspWithOrtho);
        }

        [Fact]
        public void VectorPropertiesViewTheBlockAndConstCopyRefusesWrites()
        {
            CameraParameters camera = new CameraParameters();
            // eye returns a Vector3 viewing the camera's block, so setting x through it changes
            // camera.eye.
            Vector3 eye = camera.eye;
            eye.x = 5;
            Assert.Equal(5.0, camera.eye.x);

            // Built from the native pointer, the copy keeps 5 after camera moves to 9s, and it
            // throws InvalidOperationException on any write, op_Assign included.
            CameraParameters constCopy = new CameraParameters(camera.op_Implicit());
            camera.eye = new Point3d(9, 9, 9);
            Assert.Equal(5.0, constCopy.eye.x);
            Assert.Throws<InvalidOperationException>(() => constCopy.leftFOV = 1);
            Assert.Throws<InvalidOperationException>(() => constCopy.eye = new Point3d(1, 1, 1));
            Assert.Throws<InvalidOperationException>(() => constCopy.op_Assign(camera.op_Implicit()));
            constCopy.Dispose();
            constCopy.Dispose();
        }

        [Fact]
        public void ApplicationParametersReadAndWriteTheNativeBlock()
        {
            AutoCam.ApplicationParameters native = default(AutoCam.ApplicationParameters);
            // The wrapper reads and writes native through its address. Native is a local, so it
            // stays in place for the whole test.
            ApplicationParameters settings = new ApplicationParameters(this, &native);
            settings.FlyMoveMultiplier = 2.5;
            settings.zoomOutSnapSize = 7;
            settings.lookInvertVerticalAxis = true;
            settings.viewportHeight = 480;
            settings.sceneUpDirection.AssignFromVector3d(new Vector3d(0, 0, 1));

            // The raw bytes show where each setter lands: zoomOutSnapSize at 152, viewportHeight
            // at 1984, and the z of sceneUpDirection at 168 + 16, two doubles past its start.
            byte* block = (byte*)&native;
            Assert.Equal(2.5, settings.FlyMoveMultiplier);
            Assert.Equal(7, *(int*)(block + 152));
            Assert.True(settings.lookInvertVerticalAxis);
            Assert.Equal(480, *(int*)(block + 1984));
            Assert.Equal(1.0, *(double*)(block + 168 + 16));

            // Each bound's center follows its radius by 320 bytes.
            settings.globalBoundCenter.AssignFromVector3d(new Vector3d(1, 2, 3));
            // The center's x, y and z are consecutive doubles at 896, 904 and 912.
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { *(double*)(block + 896), *(double*)(block + 904), *(double*)(block + 912) });

            *(double*)(block + 1664) = 3;
            // A raw write at 1664 shows through homeCamera.eye.x, so homeCamera views the block
            // rather than copying it, yet its setters still throw.
            Assert.Equal(3.0, settings.homeCamera.eye.x);
            Assert.Throws<InvalidOperationException>(() => settings.homeCamera.leftFOV = 1);
        }
    }
}
