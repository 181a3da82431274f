/*
 * Wraps a native block of three doubles that is either owned or borrowed from a parent object. The
 * copy constructor allocates and fills an owned block, while the internal constructor and
 * op_Implicit make views that share memory and carry a parent. The assignment overloads overwrite
 * the three slots in place. Disposal frees the block only when no parent is set, then nulls the
 * pointer so a second Dispose does nothing.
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

    public partial class ArrayDouble3Base : IDisposable
    {
        /// <summary>
        /// Points at three consecutive doubles; this object owns that memory only while _mpParent
        /// is null.
        /// </summary>
        private unsafe double* _array;
        private object _mpParent;

        public unsafe ArrayDouble3Base(ArrayDouble3Base other) 
        {
            _mpParent = null;
            // 24 bytes hold three 8-byte doubles; because _mpParent is null, Dispose will free
            // this block.
            _array = (double*)Module1.AllocateArray(24u);
            double* source = other._array;
            double* target = _array;
            *target = *source;
            target[1] = source[1];
            target[2] = source[2];
        }

        /// <summary>
        /// No copy is made: the wrapper reads and writes inArray directly, and a non-null parent
        /// keeps it from ever freeing that memory.
        /// </summary>
        internal unsafe ArrayDouble3Base(object mpParent, double* inArray) 
        {
            _mpParent = mpParent;
            _array = inArray;
        }

        /// <summary>
        /// Wraps the same pointer, parented to the source's owner, so the result shares memory with
        /// the source instead of copying it.
        /// </summary>
        [SpecialName]
        protected static unsafe ArrayDouble3 op_Implicit(ArrayDouble3Base other) 
        {
            ArrayDouble3 result = new ArrayDouble3(other._mpParent ?? other, other._array);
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
        public unsafe ArrayDouble3Base op_Assign(ArrayDouble3Base other) 
        {
            // Copies element by element into this object's own block, so both objects keep
            // separate storage, and assigning an object to itself leaves the values unchanged.
            double* local_reference;
            double* cur_of_reference;
            cur_of_reference = other._array;
            local_reference = _array;
            *local_reference = *cur_of_reference;
            local_reference[1] = cur_of_reference[1];
            local_reference[2] = cur_of_reference[2];
            return this;
        }

        /// <summary>
        /// Copies the x, y and z of a Point3d or a Vector3d into the three doubles.
        /// </summary>
        [SpecialName]
        public unsafe ArrayDouble3Base op_Assign(ValueType other) 
        {
            double x;
            double y;
            double z;
            // Any value that is not a Point3d is unboxed as a Vector3d. Another value type throws
            // InvalidCastException and null throws NullReferenceException, both before anything is
            // written.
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
            double* local_reference = _array;
            *local_reference = x;
            local_reference[1] = y;
            local_reference[2] = z;
            return this;
        }

        public ArrayDouble3Base AssignFromValue(ValueType other) 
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
