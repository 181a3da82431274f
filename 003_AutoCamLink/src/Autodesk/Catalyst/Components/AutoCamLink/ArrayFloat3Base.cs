/*
 * Wraps a native block of three floats that is either owned or borrowed from a parent object. The
 * copy constructor allocates and fills an owned block, while the internal constructor and
 * op_Implicit produce views that share memory. The assignment overloads write in place; the
 * ValueType overload narrows double coordinates to float. Disposal frees the block only when no
 * parent is set and nulls the pointer, so repeated Dispose calls are harmless.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    using System;

    public partial class ArrayFloat3Base : IDisposable
    {
        /// <summary>
        /// Points at three consecutive floats; this object frees them only while _mpParent is null.
        /// </summary>
        private unsafe float* _array;
        private object _mpParent;

        public unsafe ArrayFloat3Base(ArrayFloat3Base other) 
        {
            _mpParent = null;
            // 12 bytes hold three 4-byte floats; the block is owned because _mpParent was just set
            // to null.
            _array = (float*)Module1.AllocateArray(12u);
            float* source = other._array;
            float* target = _array;
            *target = *source;
            target[1] = source[1];
            target[2] = source[2];
        }

        /// <summary>
        /// Shares inArray without copying; with a non-null parent, neither Dispose nor
        /// _destroyFunction will delete it.
        /// </summary>
        internal unsafe ArrayFloat3Base(object mpParent, float* inArray) 
        {
            _mpParent = mpParent;
            _array = inArray;
        }

        /// <summary>
        /// Wraps the same pointer, with the source as parent when it has none, so the result shares
        /// memory with the source instead of copying it and never frees it.
        /// </summary>
        [SpecialName]
        protected static unsafe ArrayFloat3 op_Implicit(ArrayFloat3Base other) 
        {
            ArrayFloat3 result = new ArrayFloat3(other._mpParent ?? other, other._array);
            return result;
        }

        private unsafe void _destroyFunction() 
        {
            if ((null != _array) && (null == _mpParent)) 
            {
                Module1.DeleteArray((void*)_array);
                _array = null;
            }
        }

        [SpecialName]
        public unsafe ArrayFloat3Base op_Assign(ArrayFloat3Base other) 
        {
            float* local_reference;
            float* cur_of_reference;
            cur_of_reference = other._array;
            local_reference = _array;
            *local_reference = *cur_of_reference;
            local_reference[1] = cur_of_reference[1];
            local_reference[2] = cur_of_reference[2];
            return this;
        }

        /// <summary>
        /// Copies the x, y and z of a Point3d or a Vector3d into the three floats.
        /// </summary>
        [SpecialName]
        public unsafe ArrayFloat3Base op_Assign(ValueType other) 
        {
            double x;
            double y;
            double z;
            // A value that is not a Point3d is unboxed as a Vector3d, so any other type or null
            // throws before the floats change.
            if (other is Point3d)
            {
                Point3d point = (Point3d)other;
                x = point.x;
                y = point.y;
                z = point.z;
            }
            else
            {
                Vector3d vector = (Vector3d)other;
                x = vector.x;
                y = vector.y;
                z = vector.z;
            }
            // Each double is narrowed to the nearest float: 0.1 is stored as about 0.100000001,
            // and a magnitude beyond about 3.4e38, such as 1e39, becomes infinity.
            float* local_reference = _array;
            *local_reference = (float)x;
            local_reference[1] = (float)y;
            local_reference[2] = (float)z;
            return this;
        }

        public ArrayFloat3Base AssignFrom(ValueType other) 
        {
            op_Assign(other);
            return this;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        {
            if (disposing) 
            {
                if ((null != _array) && (null == _mpParent)) 
                {
                    Module1.DeleteArray((void*)_array);
                    _array = null;
                }
            }
            if (!disposing) 
            {
                _destroyFunction();
            }
        }
        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
