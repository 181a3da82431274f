/*
 * Typed wrapper over three native doubles whose constructors forward to the base class; its one
 * addition assigns from a Vector3d and returns a second view of the same memory.
 */
using System;

using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using ArrayDouble3Base = Autodesk.Catalyst.Components.AutoCamLink.ArrayDouble3Base;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public class ArrayDouble3 : ArrayDouble3Base
    {
        public ArrayDouble3(ArrayDouble3 other) : base(other) { }

        internal unsafe ArrayDouble3(object mpParent, double* inArray) : base(mpParent, inArray) { }

        public ArrayDouble3 AssignFromVector3d(Vector3d other)
        {
            op_Assign((ValueType)other);
            // The returned object shares this array and always has a parent, so disposing it frees
            // nothing.
            return ArrayDouble3Base.op_Implicit(this);
        }
    }
}
