/*
 * Checks value views over native memory. These are vectors and boxes that read and write a native
 * struct, const views that refuse writes, and fixed-size arrays that write through to their parent
 * memory while copies own separate storage. A view built from an owner and a pointer writes
 * straight into that memory, so the assertions read the native variables directly.
 */
extern alias AutoCamLink;
// A2: vector, box and array views over native memory.
using System;
using AutoCamLink::Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Xunit;
using AutoCam = AutoCamLink::AutoCam;

namespace Tests.AutoCamLink
{
    [Collection("AutoCamLink")]
    public unsafe class ValueViewTests
    {
        [Fact]
        public void VectorsReadWriteAndConvert()
        {
            // The implicit conversion from Point3d creates a Vector3. z is set to 6, and the value
            // converts back to both a Point3d and a Vector3d.
            Vector3 vector = new Point3d(1, 2, 3);
            vector.z = 6;
            Point3d point = vector;
            Vector3d direction = vector.ToVector3d();
            Assert.Equal(new[] { 1.0, 2, 6 }, new[] { point.x, point.y, point.z });
            Assert.Equal(6.0, direction.z);
            vector.Dispose();

            // A Vector2 is built from a boxed Point2d or a boxed Vector2d. op_Assign copies
            // fromVector's values, so fromPoint then reads 5 and 6.
            Vector2 fromPoint = (ValueType)new Point2d(3, 4);
            Vector2 fromVector = (ValueType)new Vector2d(5, 6);
            fromPoint.op_Assign(fromVector);
            Assert.Equal(5.0, fromPoint.ToPoint2d().x);
            Assert.Equal(6.0, ((Vector2d)fromPoint).y);
        }

        [Fact]
        public void ConstViewsRefuseWrites()
        {
            AutoCam.Vector3 native = new AutoCam.Vector3 { x = 1 };
            // The true argument makes the view const: reads work, while setting x or assigning a
            // whole value throws InvalidOperationException.
            Vector3 view = new Vector3(this, &native, true);
            Assert.Equal(1.0, view.x);
            Assert.Throws<InvalidOperationException>(() => view.x = 2);
            Assert.Throws<InvalidOperationException>(() => view.op_Assign(new Point3d(1, 1, 1)));

            AutoCam.Box2 box = default(AutoCam.Box2);
            Box2 constBox = new Box2(this, &box, true);
            // A const box passes its constness on to the center view it returns, so writing
            // center.x throws just as assigning extent does.
            Assert.Throws<InvalidOperationException>(() => constBox.center.x = 1);
            Assert.Throws<InvalidOperationException>(() => constBox.extent = (ValueType)new Vector2d(1, 1));
        }

        [Fact]
        public void BoxViewsCenterAndExtent()
        {
            AutoCam.Box2 native = default(AutoCam.Box2);
            // Writes through box.center and box.extent land in the fields of the native struct.
            Box2 box = new Box2(this, &native);
            box.center.x = 1;
            box.extent = (ValueType)new Vector2d(3, 4);
            Assert.Equal(1.0, native.center.x);
            Assert.Equal(new[] { 3.0, 4 }, new[] { native.extent.x, native.extent.y });
            Assert.Equal(4.0, box.extent.y);
        }

        [Fact]
        public void ArraysWriteParentMemoryAndCopiesOwnTheirs()
        {
            // stackalloc memory lasts only until the method returns, so the views over it are used
            // only inside this test.
            double* doubles = stackalloc double[3];
            ArrayDouble3 view = new ArrayDouble3(this, doubles);
            view.AssignFromVector3d(new Vector3d(1, 2, 3));
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { doubles[0], doubles[1], doubles[2] });
            view.AssignFromValue(new Point3d(4, 5, 6));
            Assert.Equal(5.0, doubles[1]);

            // The copy constructor gives copy its own storage. Zeroing the view leaves copy at 4,
            // 5, 6, and assigning copy back restores doubles[2] to 6.
            ArrayDouble3 copy = new ArrayDouble3(view);
            view.AssignFromVector3d(new Vector3d(0, 0, 0));
            view.op_Assign(copy);
            Assert.Equal(6.0, doubles[2]);

            // Assigning through an owned copy returns a view of its memory; disposing the view
            // leaves the copy's values in place.
            copy.AssignFromVector3d(new Vector3d(7, 8, 9)).Dispose();
            view.op_Assign(copy);
            Assert.Equal(new[] { 7.0, 8, 9 }, new[] { doubles[0], doubles[1], doubles[2] });
            copy.Dispose();

            float* floats = stackalloc float[3];
            ArrayFloat3 floatView = new ArrayFloat3(this, floats);
            // AssignFrom narrows each double to a float. 0.5, 1.5 and 2.5 are exact in float, so
            // the comparison can be exact.
            floatView.AssignFrom(new Vector3d(0.5, 1.5, 2.5));
            Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, new[] { floats[0], floats[1], floats[2] });

            ArrayFloat3 floatCopy = new ArrayFloat3(floatView);
            floatCopy.AssignFrom(new Vector3d(3.5, 4.5, 5.5)).Dispose();
            floatView.op_Assign(floatCopy);
            Assert.Equal(new[] { 3.5f, 4.5f, 5.5f }, new[] { floats[0], floats[1], floats[2] });
            floatCopy.Dispose();
        }
    }
}
