/*
 * Typed wrapper over three native floats whose constructors forward to the base class; its one
 * addition assigns from a boxed point or vector and returns a second view of the same memory.
 */
using System;

using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using ArrayFloat3Base = Autodesk.Catalyst.Components.AutoCamLink.ArrayFloat3Base;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public class ArrayFloat3 : ArrayFloat3Base
    {
        public ArrayFloat3(ArrayFloat3 other) : base(other) { }

        internal unsafe ArrayFloat3(object mpParent, float* inArray) : base(mpParent, inArray) { }

        public ArrayFloat3 AssignFrom(ValueType other)
        {
            op_Assign(other);
            // The result shares this array and always has a parent, so disposing it never frees
            // the floats.
            return ArrayFloat3Base.op_Implicit(this);
        }
    }
}
