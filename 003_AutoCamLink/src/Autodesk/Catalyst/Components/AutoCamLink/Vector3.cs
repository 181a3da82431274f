/*
 * Wraps a native triple of doubles using the same three-pointer scheme as Vector2. A read pointer
 * serves the getters and conversions, a write pointer (null when read-only) serves the setters and
 * assignments, and an owned pointer marks memory allocated by _makeVec. Owned instances come from
 * the parameterless, Vector3d and Point3d constructors, including through the implicit
 * conversions. Parented constructors make views into memory held elsewhere. Every write path
 * throws InvalidOperationException on a read-only view. Disposal destroys and deletes the native
 * vector only when it is owned and no parent is set.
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
    public class Vector3 : IDisposable
    {
        /// <summary>
        /// A non-null parent means the native memory is owned elsewhere and never released here.
        /// </summary>
        private object _mpParent;
        /// <summary>
        /// Read pointer behind the x, y and z getters and every conversion to Point3d or Vector3d.
        /// </summary>
        private unsafe AutoCam.Vector3* _rNative;
        /// <summary>
        /// Write pointer; null makes the object read-only, and each setter and op_Assign checks it
        /// first.
        /// </summary>
        private unsafe AutoCam.Vector3* _pWriteNative;
        /// <summary>
        /// Set only by _makeVec; it is the one pointer the release code destroys and deletes.
        /// </summary>
        private unsafe AutoCam.Vector3* _pNative;

        /// <summary>
        /// Allocates 24 bytes, three doubles, and constructs them with 0.0. If ConstructVector3
        /// throws, the finally block deletes the raw allocation. A null allocation leaves all
        /// pointers null.
        /// </summary>
        private unsafe AutoCam.Vector3* _makeVec()
        {
            AutoCam.Vector3* result;
            AutoCam.Vector3* test = (AutoCam.Vector3*)Module1.@new(24u);
            bool constructed = false;
            try
            {
                if (null != test)
                {
                    result = Module1.ConstructVector3(test, 0.0);
                }
                else
                {
                    result = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete((void*)test);
                }
            }
            _pNative = result;
            _pWriteNative = result;
            return result;
        }

        /// <summary>
        /// Allocates owned storage, then copies vec; a failed allocation makes op_Assign throw
        /// InvalidOperationException.
        /// </summary>
        internal unsafe Vector3(Vector3d vec) 
        {
            _mpParent = null;
            _rNative = _makeVec();
            op_Assign(vec);
        }

        internal unsafe Vector3(Point3d pt) 
        {
            _mpParent = null;
            _rNative = _makeVec();
            op_Assign(pt);
        }

        /// <summary>
        /// Owned, writable and initialised to zero, so it can be filled through the setters or
        /// passed as an output via nativeRef.
        /// </summary>
        internal unsafe Vector3() 
        {
            _mpParent = null;
            _rNative = _makeVec();
        }

        /// <summary>
        /// A writable view sharing rNative's memory; _pNative stays null, so it never frees that
        /// memory.
        /// </summary>
        internal unsafe Vector3(object pParent, AutoCam.Vector3* rNative) 
        {
            _mpParent = pParent;
            _rNative = rNative;
            _pWriteNative = rNative;
            _pNative = null;
        }

        /// <summary>
        /// The bool's value is never read: any call to this overload gives a read-only view.
        /// </summary>
        internal unsafe Vector3(object pParent, AutoCam.Vector3* rNative, bool readOnly) 
        {
            _mpParent = pParent;
            _rNative = rNative;
            _pWriteNative = null;
            _pNative = null;
        }

        /// <summary>
        /// Releasing nulls _pNative, so a repeated call finds nothing to destroy.
        /// </summary>
        private unsafe void _destroyFunction() 
        {
            if (null == _mpParent) 
            {
                AutoCam.Vector3* pt;
                AutoCam.Vector3* localPNative = _pNative;
                if (null != localPNative) 
                {
                    pt = localPNative;
                    Module1.DestroyVector3(pt, 0u);
                    Module1.delete((void*)pt);
                    _pNative = null;
                }
            }
        }

        [SpecialName]
        internal unsafe AutoCam.Vector3* op_Implicit() 
        {
            // Returns the read pointer for native calls that only read; it may be a read-only
            // view.
            AutoCam.Vector3* pNative = _rNative;
            return pNative;
        }

        /// <summary>
        /// Used where native code writes into the vector; read-only objects throw rather than hand
        /// out memory.
        /// </summary>
        internal unsafe AutoCam.Vector3* nativeRef 
        {
            get 
            {
                AutoCam.Vector3* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                return pWriteNative;
            }
        }

        public static implicit operator Vector3(Vector3d other) 
        {
            // Creates an owned Vector3 with fresh native storage; the caller must dispose it to
            // free that storage.
            Vector3 result = new Vector3(other);
            return result;
        }

        public static implicit operator Vector3(Point3d other) 
        {
            Vector3 result = new Vector3(other);
            return result;
        }

        public unsafe Point3d ToPoint3d() 
        {
            AutoCam.Vector3* pNative = _rNative;
            // Copies the three doubles by value, so the point does not track later changes to this
            // vector.
            Point3d result = new Point3d(*((double*)pNative), ((double*)pNative)[1], ((double*)pNative)[2]);
            return result;
        }

        public static unsafe implicit operator Point3d(Vector3 here) 
        {
            AutoCam.Vector3* pNative = here._rNative;
            Point3d result = new Point3d(*((double*)pNative), ((double*)pNative)[1], ((double*)pNative)[2]);
            return result;
        }

        public unsafe Vector3d ToVector3d() 
        {
            AutoCam.Vector3* pNative = _rNative;
            Vector3d result = new Vector3d(*((double*)pNative), ((double*)pNative)[1], ((double*)pNative)[2]);
            return result;
        }

        public static unsafe implicit operator Vector3d(Vector3 here) 
        {
            AutoCam.Vector3* pNative = here._rNative;
            Vector3d result = new Vector3d(*((double*)pNative), ((double*)pNative)[1], ((double*)pNative)[2]);
            return result;
        }

        [SpecialName]
        public unsafe Vector3 op_Assign(Vector3 other) 
        {
            AutoCam.Vector3* local_reference;
            // Each component is read from the source immediately before it is written, so
            // assigning a vector to itself leaves it unchanged, and a read-only source is fine.
            AutoCam.Vector3* cur_of_reference = other._rNative;
            double val = *((double*)cur_of_reference);
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            *((double*)local_reference) = val;
            val = ((double*)cur_of_reference)[1];
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[1] = val;
            // The third component is read through other._rNative and the write pointer is re-read
            // before the store; the result is the same as for the first two components.
            val = ((double*)other._rNative)[2];
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[2] = val;
            return this;
        }

        [SpecialName]
        public unsafe Vector3 op_Assign(Point3d other) 
        {
            AutoCam.Vector3* local_reference;
            // Copies the point's x, y and z one at a time, checking writability before each store;
            // on a read-only target nothing is written, because the first check throws.
            double val = other.x;
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            *((double*)local_reference) = val;
            val = other.y;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[1] = val;
            val = other.z;
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[2] = val;
            return this;
        }

        [SpecialName]
        public unsafe Vector3 op_Assign(Vector3d other) 
        {
            AutoCam.Vector3* local_reference;
            // Same copy as the Point3d overload; the two overloads differ only in the value type
            // they accept.
            double val = other.x;
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            *((double*)local_reference) = val;
            val = other.y;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[1] = val;
            val = other.z;
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[2] = val;
            return this;
        }

        public unsafe double x 
        {
            get 
            {
                // The getters read through _rNative, so they work on read-only views as well.
                double result = *((double*)_rNative);
                return result;
            }
            set 
            {
                AutoCam.Vector3* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                *((double*)pWriteNative) = value;
            }
        }

        public unsafe double y 
        {
            get 
            {
                double result = ((double*)_rNative)[1];
                return result;
            }
            set 
            {
                AutoCam.Vector3* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                ((double*)pWriteNative)[1] = value;
            }
        }

        public unsafe double z 
        {
            get 
            {
                double result = ((double*)_rNative)[2];
                return result;
            }
            set 
            {
                AutoCam.Vector3* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                ((double*)pWriteNative)[2] = value;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        {
            if (disposing) 
            {
                // Repeats _destroyFunction's steps inline: only an unparented object holding owned
                // memory destroys and deletes it, and clearing _pNative makes a second Dispose a
                // no-op.
                if (null == _mpParent) 
                {
                    AutoCam.Vector3* pt;
                    AutoCam.Vector3* localPNative = _pNative;
                    if (null != localPNative) 
                    {
                        pt = localPNative;
                        Module1.DestroyVector3(pt, 0u);
                        Module1.delete((void*)pt);
                        _pNative = null;
                    }
                }
            }
            // The finalizer path reaches the same release through _destroyFunction.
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
